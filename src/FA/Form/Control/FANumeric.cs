using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1Input;

namespace FA.Form.Control
{
    /// <summary>
    /// A number box. Value is always a decimal (null, DBNull and blank give 0); it is shown with
    /// CustomFormat, or the kind's default format. Typed text is read back into Value when the box
    /// is validated, only if the user changed it, so a value never loses digits the format hides.
    /// Setting an equal Value keeps the stored object, so Value == OldValue holds until it changes.
    /// </summary>
    public class FANumeric : TextBox, ISupportInitialize
    {
        object value = 0m;
        string customFormat;
        bool typed;

        public FANumeric()
        {
            PostValidation = new PostValidation();
            PreValidation = new PreValidation();
            TextAlign = HorizontalAlignment.Right;
            ShowValue();
        }

        public FormatTypeEnum FormatType { get; set; }
        public DropDownControlButtonFlags VisibleButtons { get; set; }
        public object OldValue { get; set; }
        public PostValidation PostValidation { get; private set; }
        public PreValidation PreValidation { get; private set; }

        public string CustomFormat
        {
            get { return customFormat; }
            set { customFormat = value; ShowValue(); }
        }

        protected virtual string DefaultFormat { get { return "#,##0.###"; } }

        public object Value
        {
            get { return value; }
            set
            {
                decimal d = ToDecimal(value);
                if ((decimal)this.value == d) { ShowValue(); return; }
                this.value = d;
                ShowValue();
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler ValueChanged;

        static decimal ToDecimal(object v)
        {
            if (v == null || v == DBNull.Value) return 0m;
            string s = v as string;
            if (s != null) return s.Trim() == "" ? 0m : decimal.Parse(s, NumberStyles.Number, CultureInfo.CurrentCulture);
            return Convert.ToDecimal(v);
        }

        void ShowValue()
        {
            Text = ((decimal)value).ToString(string.IsNullOrEmpty(customFormat) ? DefaultFormat : customFormat);
            typed = false;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            typed = true;
            base.OnTextChanged(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (typed)
            {
                decimal d;
                if (Text.Trim() == "") Value = 0m;
                else if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out d)) Value = d;
                else ShowValue();
            }
            base.OnValidating(e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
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

    /// <summary>Quantity.</summary>
    public class FANumericSoLuong : FANumeric
    {
        protected override string DefaultFormat { get { return "#,##0.###"; } }
    }

    /// <summary>Unit price in foreign currency.</summary>
    public class FANumericGiaNt : FANumeric
    {
        protected override string DefaultFormat { get { return "#,##0.##"; } }
    }
}
