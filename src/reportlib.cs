using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using FA.Global;

namespace voucher
{
    /// <summary>
    /// Prints a voucher through a report template of the subsystem: the templates come from
    /// table dmrpt; the report made by the constructor gets its variables from SetReportVar and
    /// SetReportVars, then ShowReport previews it or PrintReport prints it. The renderer is the
    /// stand-in of stubs/ReportViewer.cs, which prints into the folder "printed" of the program.
    /// </summary>
    public class reportlib
    {
        /// <summary>The templates listed in the combo of InitComboReport, in its order.</summary>
        public static DataTable dtReports;
        /// <summary>The header row the report is of.</summary>
        public static DataRow drReportData;

        private static Reports.ReportDocument report;
        private static string title;

        public reportlib(print f_print, string rptFile, DataSet data)
        {
            report = new Reports.ReportDocument(rptFile, data);
            title = Public.Get_String(f_print.txtTitle.Value);
        }

        /// <summary>Lists the templates of the subsystem in cbo and selects the first.</summary>
        public static void InitComboReport(ComboBox cbo, string sysId)
        {
            dtReports = Sql.Query(Public.syscn, "SELECT rep_id, rep_file, title, title2 FROM dmrpt WHERE sysid = @p0 ORDER BY rep_id", sysId);
            cbo.Items.Clear();
            foreach (DataRow dr in dtReports.Rows)
                cbo.Items.Add(Public.Get_Lan(dr, "title"));
            if (cbo.Items.Count > 0) cbo.SelectedIndex = 0;
        }

        public static void SetReportVar(string name, object value)
        {
            report.SetParameterValue(name, value);
        }

        /// <summary>The variables every report of the subsystem has: its id and the voucher's unit name.</summary>
        public static void SetReportVars(string sysId)
        {
            SetReportVar("sysid", sysId);
            object ten_dvcs = Sql.Scalar(Public.cn, "SELECT ten_dvcs" + (Public.M_LAN == "V" ? "" : "2") + " FROM dmdvcs WHERE ma_dvcs = @p0", Public.Get_String(drReportData["ma_dvcs"]));
            SetReportVar("ten_dvcs", Public.Get_String(ten_dvcs));
        }

        public static void ShowReport()
        {
            report.Preview(title);
        }

        public static void PrintReport(int copies)
        {
            report.Print(copies, Path.Combine(Public.AppPath, "printed"));
        }

        private static readonly string[] digits = { "không", "một", "hai", "ba", "bốn", "năm", "sáu", "bảy", "tám", "chín" };

        /// <summary>
        /// Reads an amount in Vietnamese words, rounded to whole đồng: 1021 gives "Một nghìn
        /// không trăm hai mươi mốt đồng", 0 gives "Không đồng", a negative amount starts with "Âm".
        /// </summary>
        public static string Num2Words(object amount)
        {
            decimal n = System.Math.Round(Public.Get_Decimal(amount), 0);
            string s = n == 0 ? digits[0] : (n < 0 ? "âm " : "") + Read(System.Math.Abs(n), false);
            return char.ToUpper(s[0]) + s.Substring(1) + " đồng";
        }

        /// <summary>n &gt; 0 in words; inner: n follows a higher group, so its hundreds are read even when 0.</summary>
        private static string Read(decimal n, bool inner)
        {
            const decimal billion = 1000000000m;
            if (n >= billion)
            {
                decimal low = n % billion;
                string s = Read(decimal.Floor(n / billion), inner) + " tỷ";
                return low == 0 ? s : s + " " + Read(low, true);
            }
            int[] groups = { (int)(n / 1000000), (int)(n / 1000 % 1000), (int)(n % 1000) };
            string[] names = { " triệu", " nghìn", "" };
            string words = "";
            for (int i = 0; i < 3; i++)
            {
                if (groups[i] == 0) continue;
                words += (words == "" ? "" : " ") + Read3(groups[i], inner || words != "") + names[i];
            }
            return words;
        }

        /// <summary>A group of three digits, 1..999; full reads "không trăm" and "lẻ" as in 1005.</summary>
        private static string Read3(int n, bool full)
        {
            int hundreds = n / 100, tens = n / 10 % 10, ones = n % 10;
            string s = (full || hundreds > 0) ? digits[hundreds] + " trăm" : "";
            if (tens == 0 && ones > 0 && s != "") s += " lẻ";
            else if (tens == 1) s += " mười";
            else if (tens > 1) s += " " + digits[tens] + " mươi";
            if (ones == 1 && tens > 1) s += " mốt";
            else if (ones == 5 && tens > 0) s += " lăm";
            else if (ones > 0) s += " " + digits[ones];
            return s.Trim();
        }
    }
}
