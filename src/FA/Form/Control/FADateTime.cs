using System;
using System.Globalization;

namespace FA.Form.Control
{
    /// <summary>
    /// A date box. Value is a DateTime (the date part), or null when empty (null, DBNull or blank);
    /// shown and typed as dd/MM/yyyy (also d/M/yy, ddMMyyyy or yyyy-MM-dd).
    /// </summary>
    public class FADateTime : FAValueBox
    {
        static readonly string[] Formats = { "dd/MM/yyyy", "d/M/yyyy", "d/M/yy", "ddMMyyyy", "yyyy-MM-dd" };

        public FADateTime()
        {
            ShowValue();
        }

        public bool AttachInGrid { get; set; }
        public bool EmptyAsNull { get; set; }

        protected override object ToValue(object v)
        {
            if (v == null || v == DBNull.Value || Convert.ToString(v).Trim() == "") return null;
            string s = v as string;
            if (s == null) return Convert.ToDateTime(v).Date;
            DateTime d;
            if (DateTime.TryParseExact(s.Trim(), Formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return DateTime.Parse(s, CultureInfo.CurrentCulture).Date;
        }

        protected override string ToText(object v)
        {
            return v == null ? "" : ((DateTime)v).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }
    }
}
