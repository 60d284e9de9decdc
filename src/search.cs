using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FA.Business;
using FA.Form.Control;
using FA.Global;

namespace voucher
{
    /// <summary>
    /// The search dialog: vouchers by number range, date range, customer and item (the header's
    /// item or a line's); a blank condition does not restrict. OK reads the matching vouchers
    /// through voucherlib.boVoucher and shows the first; with no match it says so, keeps the
    /// current list and stays open.
    /// </summary>
    public class search : Form
    {
        public FATextBox txtSo_Ct1 = new FATextBox();
        public FATextBox txtSo_Ct2 = new FATextBox();
        public FADateTime txtNgay_Ct1 = new FADateTime();
        public FADateTime txtNgay_Ct2 = new FADateTime();
        public FATextBox txtMa_Kh = new FATextBox();
        public FATextBox txtMa_Vt = new FATextBox();

        public search()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(480, 175);
            print.AddRow(this, 0, "S01", txtSo_Ct1, "txtSo_Ct1", 120);
            print.AddRow(this, 1, "S03", txtNgay_Ct1, "txtNgay_Ct1", 120);
            print.AddRow(this, 2, "S04", txtMa_Kh, "txtMa_Kh", 120);
            print.AddRow(this, 3, "S05", txtMa_Vt, "txtMa_Vt", 120);
            AddTo(0, "S02", txtSo_Ct2, "txtSo_Ct2");
            AddTo(1, "S02", txtNgay_Ct2, "txtNgay_Ct2");
            Button ok = print.AddButton(this, 1, "btnOK", "S06", DialogResult.None);
            ok.Click += btnOK_Click;
            AcceptButton = ok;
            CancelButton = print.AddButton(this, 2, "btnCancel", "P08", DialogResult.Cancel);
        }

        private void AddTo(int row, string captionId, Control c, string name)
        {
            print.AddRow(this, row, captionId, c, name, 120);
            Controls[Controls.Count - 2].Left = 300;
            c.Left = 340;
        }

        /// <summary>The conditions as a filter on ph88; values are quoted with quotes doubled.</summary>
        public string Where()
        {
            List<string> w = new List<string> { "status <> '*'" };
            string so_ct1 = Quote(txtSo_Ct1.Value), so_ct2 = Quote(txtSo_Ct2.Value), ma_kh = Quote(txtMa_Kh.Value), ma_vt = Quote(txtMa_Vt.Value);
            if (so_ct1 != "") w.Add("trim(so_ct) >= " + so_ct1);
            if (so_ct2 != "") w.Add("trim(so_ct) <= " + so_ct2);
            if (txtNgay_Ct1.Value != null) w.Add("ngay_ct >= '" + Public.Convert_to_en_US(txtNgay_Ct1.Value) + "'");
            if (txtNgay_Ct2.Value != null) w.Add("ngay_ct <= '" + Public.Convert_to_en_US(txtNgay_Ct2.Value) + "'");
            if (ma_kh != "") w.Add("ma_kh = " + ma_kh);
            if (ma_vt != "") w.Add("(ma_vtn = " + ma_vt + " OR stt_rec IN (SELECT stt_rec FROM ct88 WHERE ma_vt = " + ma_vt + "))");
            return string.Join(" AND ", w.ToArray());
        }

        private static string Quote(object value)
        {
            string s = Public.Get_String(value).Trim();
            return s == "" ? "" : "'" + s.Replace("'", "''") + "'";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            BusinessTier bo = voucherlib.voucherlib.boVoucher;
            string oldWhere = bo.PhWhere;
            bo.PhWhere = voucherlib.voucherlib.GetPhWhere(Where());
            DataSet ds = bo.ReadData();
            if (ds.Tables["ph88"].Rows.Count == 0)
            {
                bo.PhWhere = oldWhere;
                Msg.Alert(SysMessage.Str("S07"));
                return;
            }
            // The found rows replace the loaded ones in the same tables, so the form's bindings stay.
            voucherlib.voucherlib.dsVoucher.Clear();
            voucherlib.voucherlib.dsVoucher.Merge(ds);
            voucherlib.voucherlib.dsVoucher.AcceptChanges();
            voucherlib.voucherlib.cmPh.Position = 0;
            DialogResult = DialogResult.OK;
        }
    }
}
