using System;
using System.Reflection;
using System.Windows.Forms;
using FA.Business;
using FA.Global;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>Opens the voucher form the way Main does once the user has logged in.</summary>
    public static class App
    {
        public static global::voucher.voucher Form;

        public static global::voucher.voucher Open(string stt_rec = "", string ma_ct = "PNE")
        {
            Close();
            Public.SysID = "ISAssembly";
            FA.Global.Message.InitMessage(Public.SysID);
            var vlib = new vl();
            BusinessTier boVoucher = new Inctpxe();
            boVoucher.PhOrder = vl.PhOrderDefault;
            boVoucher.CtOrder = vl.CtOrderDefault;
            string where = stt_rec != "" ? string.Format("status <> '*' AND stt_rec = '{0}'", stt_rec.Replace("'", "''")) : "status <> '*'";
            var frm = new global::voucher.voucher();
            var dmct = new DmCt(ma_ct);
            vl.Ma_Ct = ma_ct;
            vl.boDmct = dmct;
            vl.boVoucher = boVoucher;
            boVoucher.PhWhere = vl.GetPhWhere(where);
            vl.boVoucher.First = dmct.M_Sl_Ct0;
            vl.dsVoucher = boVoucher.ReadData();
            vl.ListTableNames = new string[] { "ph88", "ct88", "ctlo" };
            vl.frmVoucher = frm;
            vl.frmVoucherFirstControl = frm.txtMa_Gd;
            vl.vlib = vlib;
            vl.frmSearch = null;
            vl.VoucherInit(true);
            vlib.frmVoucher_Init(frm);
            frm.Text = FA.Global.Message.Str("000");
            vl.ListDataViews[0].RowFilter = "status <> '*'";
            frm.Show();
            Application.DoEvents();
            return Form = frm;
        }

        public static void Close()
        {
            if (Form != null && !Form.IsDisposed) Form.Dispose();
            Form = null;
        }

        /// <summary>
        /// Runs the program's own Main with these arguments: the login dialog is answered with the
        /// given name and password, and once the voucher form shows, body runs on it and the form closes.
        /// Returns false when the form never showed.
        /// </summary>
        public static bool RunMain(string[] args, string user, string password, Action<global::voucher.voucher> body)
        {
            Exception error = null;
            bool shown = false;
            Dialogs.Next(f =>
            {
                TextBox name = null, pass = null;
                foreach (Control c in Dialogs.All(f))
                {
                    var t = c as TextBox;
                    if (t == null) continue;
                    if (t.PasswordChar != '\0' || t.UseSystemPasswordChar) pass = t; else if (name == null) name = t;
                }
                name.Text = user;
                pass.Text = password;
                f.AcceptButton.PerformClick();
            });
            vl.frmVoucher = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = vl.frmVoucher as global::voucher.voucher;
                if (f == null || !f.Visible) return;
                timer.Stop();
                shown = true;
                try { body(f); } catch (Exception ex) { error = ex; } finally { f.Close(); }
            };
            timer.Start();
            typeof(global::voucher.MainApp).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            timer.Dispose();
            if (error != null) throw new Exception("in the running program", error);
            // A refused login leaves the login dialog's handler unanswered after Main returns.
            return shown;
        }
    }
}
