/*
 * Opens a database connection, reads a voucher code and an optional record key from the command
 * line, and after a login check loads the matching data and sets the shared static fields in
 * voucherlib. VoucherInit and frmVoucher_Init are called only after all those fields are assigned,
 * and then the voucher form runs. The connection is closed when the form exits, or after an
 * exception is caught and printed.
 */
using System;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

using FA;
using FA.Global;
using FA.Systems;
using FA.Business;

using voucherlib;
using LookUplib;
using FA.AppCode;
using voucherlib.Template;

namespace voucher
{
    public partial class voucher : FA.Form.Control.FAForm
    {
        public static int CurrentLineNo = int.MinValue;
    }

    public class MainApp
    {
        [STAThread]
        static void Main(string[] args)
        {
            Public.CreateConnection();
            Public.CreatePublic();
            voucherlib.voucherlib vlib = new voucherlib.voucherlib();

            string ma_ct = "";
            string stt_rec0 = "";

            // With two arguments the first is the voucher code and the second the record key; with
            // one, only the code is set; any other count leaves both empty.
            if (args.Length == 2)
            {
                stt_rec0 = args[1];
                ma_ct = args[0];
            }
            else if (args.Length == 1)
            {
                ma_ct = args[0];
            }

            Application.CurrentCulture = Public.ci;
            try
            {
                if (Security.isLogin())
                {
                    Public.SysID = "ISAssembly";
                    FA.Global.Message.InitMessage(Public.SysID);

                    BusinessTier boVoucher = new Inctpxe();

                    boVoucher.PhOrder = voucherlib.voucherlib.PhOrderDefault;
                    boVoucher.CtOrder = voucherlib.voucherlib.CtOrderDefault;

                    string _PhWhere;

                    // Single quotes are doubled, so a key such as a'b becomes a''b inside the SQL
                    // literal; with no key, every row whose status is not '*' is selected.
                    if (stt_rec0 != string.Empty)
                        _PhWhere = string.Format("status <> '*' AND stt_rec = '{0}'", stt_rec0.Replace("'", "''"));
                    else
                        _PhWhere = "status <> '*'";

                    voucher frmVoucher = new voucher();
                    DmCt boDmct = new DmCt(ma_ct);
                    voucherlib.voucherlib.Ma_Ct = ma_ct;
                    voucherlib.voucherlib.boDmct = boDmct;
                    voucherlib.voucherlib.boVoucher = boVoucher;
                    boVoucher.PhWhere = voucherlib.voucherlib.GetPhWhere(_PhWhere);
                    // First is set before ReadData, so it is in place when the data is read.
                    voucherlib.voucherlib.boVoucher.First = boDmct.M_Sl_Ct0;
                    voucherlib.voucherlib.dsVoucher = boVoucher.ReadData();

                    voucherlib.voucherlib.ListTableNames = new string[] { "ph88", "ct88", "ctlo" };
                    voucherlib.voucherlib.frmVoucher = frmVoucher;
                    voucherlib.voucherlib.frmVoucherFirstControl = frmVoucher.txtMa_Gd;
                    voucherlib.voucherlib.vlib = vlib;
                    voucherlib.voucherlib.VoucherInit(true);
                    vlib.frmVoucher_Init(frmVoucher);
                    frmVoucher.Text = FA.Global.Message.Str("000");
                    voucherlib.voucherlib.ListDataViews[0].RowFilter = "status <> '*'";
                    Application.Run(frmVoucher);
                    // Reached only after the form closes, because Application.Run blocks until
                    // then.
                    Public.CloseConnection();
                }
            }
            catch (Exception err)
            {
                Public.PrintError(err);
                Public.CloseConnection();
            }
        }
    }
}
