using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using Npgsql;

namespace FA.Global
{
    /// <summary>
    /// Shared state of the program: the two connections, the settings read from the options
    /// table and the conversions every form uses to read row cells and control values.
    /// </summary>
    public static class Public
    {
        public static NpgsqlConnection cn;
        public static NpgsqlConnection syscn;

        public static string SysID = "";
        public static string M_LAN = "V";
        public static string AppPath = Path.GetDirectoryName(typeof(Public).Assembly.Location) + Path.DirectorySeparatorChar;
        public static string Rpts_Path = Path.Combine(AppPath, "Reports") + Path.DirectorySeparatorChar;
        public static int M_ROUND_SL, M_ROUND_TIEN, M_ROUND_TIEN_NT;
        public static CultureInfo ci = CultureInfo.InvariantCulture;

        private static readonly DateTime EmptyDate = new DateTime(1900, 1, 1);

        /// <summary>
        /// Opens cn and syscn from the connection strings of the program's settings file
        /// (voucher.exe.config), which the tests read too since they load voucher.exe.
        /// </summary>
        public static void CreateConnection()
        {
            ConnectionStringSettingsCollection settings = ConfigurationManager.OpenExeConfiguration(typeof(Public).Assembly.Location).ConnectionStrings.ConnectionStrings;
            CloseConnection();
            cn = new NpgsqlConnection(settings["cn"].ConnectionString);
            cn.Open();
            syscn = new NpgsqlConnection(settings["syscn"].ConnectionString);
            syscn.Open();
        }

        /// <summary>
        /// Reads the program-wide figures from the options table; call after CreateConnection.
        /// </summary>
        public static void CreatePublic()
        {
            M_ROUND_SL = Options.Int("M_ROUND_SL");
            M_ROUND_TIEN = Options.Int("M_ROUND_TIEN");
            M_ROUND_TIEN_NT = Options.Int("M_ROUND_TIEN_NT");
            string lan = Options.Str("M_LAN"), rpts = Options.Str("M_RPTS_PATH"), date = Options.Str("M_DATE_FORMAT");
            M_LAN = lan == "" ? "V" : lan;
            if (rpts != "")
                Rpts_Path = Path.Combine(AppPath, rpts) + Path.DirectorySeparatorChar;

            // Numbers keep the invariant separators (the code puts some into SQL text); dates
            // show day first.
            ci = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            ci.DateTimeFormat.ShortDatePattern = date == "" ? "dd/MM/yyyy" : date;
        }

        public static void CloseConnection()
        {
            if (cn != null) cn.Dispose();
            if (syscn != null) syscn.Dispose();
            cn = syscn = null;
        }

        public static bool FileExists(string fileName)
        {
            return File.Exists(fileName);
        }

        public static void PrintError(Exception ex)
        {
            Console.Error.WriteLine(ex);
            Msg.Alert(ex.Message);
        }

        #region conversions

        private static bool IsEmpty(object value)
        {
            return value == null || value is DBNull || (value is string && ((string)value).Trim() == "");
        }

        public static string Get_String(object value)
        {
            return IsEmpty(value) ? "" : Convert.ToString(value);
        }

        public static decimal Get_Decimal(object value)
        {
            if (IsEmpty(value)) return 0;
            if (value is string)
            {
                decimal d;
                if (decimal.TryParse((string)value, NumberStyles.Any, CultureInfo.InvariantCulture, out d)) return d;
                return decimal.TryParse((string)value, NumberStyles.Any, CultureInfo.CurrentCulture, out d) ? d : 0;
            }
            try
            {
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Whole part of the value (a fraction is cut off, not rounded); text that is not a
        /// number gives 0.
        /// </summary>
        public static int Get_Int(object value)
        {
            decimal d = Get_Decimal(value);
            return (d > int.MaxValue || d < int.MinValue) ? 0 : (int)decimal.Truncate(d);
        }

        public static float Get_Single(object value)
        {
            return (float)Get_Decimal(value);
        }

        public static DateTime Get_DateTime(object value)
        {
            if (IsEmpty(value)) return EmptyDate;
            if (value is DateTime) return (DateTime)value;
            DateTime d;
            string s = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (DateTime.TryParseExact(s, new string[] { "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyyMMdd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ? d : EmptyDate;
        }

        public static string Convert_to_en_US(object value)
        {
            return Get_DateTime(value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>The row's text in the user's language: column (Vietnamese) or column + "2".</summary>
        internal static string Get_Lan(DataRow dr, string column)
        {
            return Get_String(dr[M_LAN == "V" ? column : column + "2"]);
        }

        #endregion conversions
    }
}
