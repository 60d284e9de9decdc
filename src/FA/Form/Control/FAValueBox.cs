using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input;

namespace FA.Form.Control
{
    /// <summary>
    /// A text box holding a typed Value, shown as text. Typed text is read back into Value when the
    /// box is validated, only if the user changed it (so a value never loses what its display hides);
    /// text that cannot be read is replaced by the value again. Setting an equal Value keeps the
    /// stored object, so Value == OldValue holds until the value really changes.
    /// </summary>
    public abstract class FAValueBox : TextBox, ISupportInitialize
    {
        object value;
        bool typed;

        public FormatTypeEnum FormatType { get; set; }
        public DropDownControlButtonFlags VisibleButtons { get; set; }
        public object OldValue { get; set; }

        public object Value
        {
            get { return value; }
            set
            {
                object v = ToValue(value);
                if (!Equals(v, this.value))
                {
                    this.value = v;
                    ShowValue();
                    if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
                }
                else ShowValue();
            }
        }

        public event EventHandler ValueChanged;

        /// <summary>Converts what code, a binding or the user's text gives into the stored value.</summary>
        protected abstract object ToValue(object v);

        protected abstract string ToText(object v);

        protected void ShowValue()
        {
            Text = ToText(value);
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
                try
                {
                    Value = ToValue(Text);
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    ShowValue();
                }
            }
            base.OnValidating(e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
