using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input;

namespace FA.Form.Control
{
    /// <summary>
    /// A date box: a DateTimePicker inside. Value is a DateTime (the date part), or null when empty
    /// (null, DBNull or blank set; shown blank).
    /// </summary>
    public class FADateTime : System.Windows.Forms.Control, ISupportInitialize
    {
        const string DateFormat = "dd/MM/yyyy";
        readonly DateTimePicker picker = new DateTimePicker();
        object value;
        bool showing;

        public FADateTime()
        {
            SetStyle(ControlStyles.Selectable, false);
            picker.Dock = DockStyle.Fill;
            picker.Format = DateTimePickerFormat.Custom;
            picker.ValueChanged += delegate
            {
                if (!showing) Value = picker.Value.Date;
            };
            Controls.Add(picker);
            ShowValue();
        }

        public bool AttachInGrid { get; set; }
        public bool EmptyAsNull { get; set; }
        public FormatTypeEnum FormatType { get; set; }
        public DropDownControlButtonFlags VisibleButtons { get; set; }
        public object OldValue { get; set; }

        public object Value
        {
            get { return value; }
            set
            {
                object d = null;
                if (value != null && value != DBNull.Value && Convert.ToString(value).Trim() != "")
                    d = Convert.ToDateTime(value).Date;
                if (Equals(d, this.value)) return;
                this.value = d;
                ShowValue();
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler ValueChanged;

        void ShowValue()
        {
            showing = true;
            picker.CustomFormat = value == null ? " " : DateFormat;
            if (value != null) picker.Value = (DateTime)value;
            showing = false;
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
