using System;
using System.Globalization;
using System.Windows.Forms;

namespace FA.Form.Control
{
    /// <summary>
    /// A number box. Value is always a decimal (null, DBNull and blank give 0), shown with
    /// CustomFormat, or the kind's default format; typed numbers may carry thousands separators.
    /// </summary>
    public class FANumeric : FAValueBox
    {
        string customFormat;

        public FANumeric()
        {
            PostValidation = new PostValidation();
            PreValidation = new PreValidation();
            TextAlign = HorizontalAlignment.Right;
            Value = 0m;
        }

        public PostValidation PostValidation { get; private set; }
        public PreValidation PreValidation { get; private set; }

        public string CustomFormat
        {
            get { return customFormat; }
            set { customFormat = value; ShowValue(); }
        }

        protected virtual string DefaultFormat { get { return "#,##0.###"; } }

        protected override object ToValue(object v)
        {
            if (v == null || v == DBNull.Value) return 0m;
            string s = v as string;
            if (s != null) return s.Trim() == "" ? 0m : decimal.Parse(s, NumberStyles.Number, CultureInfo.CurrentCulture);
            return Convert.ToDecimal(v);
        }

        protected override string ToText(object v)
        {
            return v == null ? "" : ((decimal)v).ToString(string.IsNullOrEmpty(customFormat) ? DefaultFormat : customFormat);
        }
    }

    /// <summary>Exchange rate.</summary>
    public class FANumericTyGia : FANumeric
    {
        protected override string DefaultFormat { get { return "#,##0.##"; } }
    }

    /// <summary>Amount in base currency.</summary>
    public class FANumericTien : FANumeric
    {
        protected override string DefaultFormat { get { return "#,##0"; } }
    }

    /// <summary>Amount in foreign currency (the form sets CustomFormat from the currency options).</summary>
    public class FANumericTienNt : FANumeric
    {
        protected override string DefaultFormat { get { return "#,##0.##"; } }
    }

    /// <summary>Quantity (the default format).</summary>
    public class FANumericSoLuong : FANumeric
    {
    }

    /// <summary>Unit price in foreign currency.</summary>
    public class FANumericGiaNt : FANumeric
    {
        protected override string DefaultFormat { get { return "#,##0.##"; } }
    }
}
