using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FA.Form;
using FA.Form.Control;
using FA.Global;

namespace Processlib
{
    /// <summary>
    /// Takes lines from earlier documents into a voucher: asks for the date range (and the
    /// customer), runs the SQL that lists the open lines, and lets the user tick them in frmList.
    /// </summary>
    public static class ProcessData
    {
        public static string SysID, Gridid;
        public static bool MultiSelect, AutoSelectCt, Ma_Kh_Visible;
        public static DateTime DfDFrom, DfDTo;
        /// <summary>Tables "ph" (documents) and "ct" (lines), or null when the user cancelled.</summary>
        public static DataSet dsImp;
        public static DataView dvImp, dvImp1;

        /// <summary>
        /// The source and target tables, quantities and link columns describe what sqlTemplate
        /// computes (the open quantity of each source line, less what the target vouchers already
        /// took); only sqlTemplate runs. Its '{0}' to '{3}' receive the date from, the date to, the
        /// customer code (empty for all) and the current voucher (whose own share stays open).
        /// The template returns one row per line, document columns first, then ln and the line
        /// columns.
        /// </summary>
        public static void GetDataFromPrevious(int nType, string phSource, string ctSource, string phWhere, string ctWhere,
            string slSource, string phTarget, string ctTarget, string phTargetWhere, string ctTargetWhere, string slTarget,
            string linkStt_rec, string linkLn, string linkSo_ct, string selectExtra, string joinExtra, string fieldExtra,
            string reserved1, string reserved2, string sqlTemplate)
        {
            dsImp = null;
            object[] args;
            using (frmFilter f = new frmFilter())
            {
                if (f.ShowDialog() != DialogResult.OK) return;
                args = new object[] { Public.Convert_to_en_US(f.txtDFrom.Value), Public.Convert_to_en_US(f.txtDTo.Value),
                    Public.Get_String(f.txtMa_Kh.Value).Trim(), voucherlib.voucherlib.curVoucherID ?? "" };
            }
            string sql = sqlTemplate;
            for (int i = 0; i < args.Length; i++)
                sql = sql.Replace("'{" + i + "}'", "@p" + i);

            DataTable ct = Sql.Query(Public.cn, sql, args);
            ct.TableName = "ct";
            ct.Columns.Add(new DataColumn("tag", typeof(bool)) { DefaultValue = false });
            ct.Columns["tag"].SetOrdinal(0);
            string[] phColumns = ct.Columns.Cast<DataColumn>().TakeWhile(c => c.ColumnName != "ln").Select(c => c.ColumnName).ToArray();
            DataTable ph = new DataView(ct).ToTable("ph", true, phColumns);

            DataSet ds = new DataSet();
            ds.Tables.Add(ph);
            ds.Tables.Add(ct);
            using (frmList f = new frmList("Chọn chứng từ", ph.DefaultView, ct.DefaultView, "stt_rec", MultiSelect, AutoSelectCt))
            {
                if (f.ShowDialog() != DialogResult.OK) return;
            }
            dsImp = ds;
            dvImp = ph.DefaultView;
            dvImp1 = ct.DefaultView;
        }

        /// <summary>The date range, starting at DfDFrom and DfDTo, and the customer when Ma_Kh_Visible.</summary>
        class frmFilter : System.Windows.Forms.Form
        {
            public FADateTime txtDFrom = new FADateTime { Name = "txtDFrom", Left = 100, Top = 12, Width = 110, Height = 20 };
            public FADateTime txtDTo = new FADateTime { Name = "txtDTo", Left = 100, Top = 40, Width = 110, Height = 20 };
            public FATextBox txtMa_Kh = new FATextBox { Name = "txtMa_Kh", Left = 100, Top = 68, Width = 110 };

            public frmFilter()
            {
                Text = "Điều kiện lọc";
                Width = 300;
                Height = 170;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                txtDFrom.Value = DfDFrom;
                txtDTo.Value = DfDTo;
                txtMa_Kh.Visible = Ma_Kh_Visible;
                Controls.AddRange(new Control[] {
                    new Label { Text = "Từ ngày", Left = 10, Top = 15, AutoSize = true }, txtDFrom,
                    new Label { Text = "Đến ngày", Left = 10, Top = 43, AutoSize = true }, txtDTo,
                    new Label { Text = "Mã khách", Left = 10, Top = 71, AutoSize = true, Visible = Ma_Kh_Visible }, txtMa_Kh });
                AcceptButton = frmList.AddButtons(this);
            }
        }
    }
}
