/*
 * Thin text controls whose Value is their text. FATextBox converts any assigned object with
 * Convert.ToString and raises ValueChanged on each text change. FATextBoxPadL adds optional
 * trimming of leading whitespace, and FALabel shows a value without raising an event. The
 * validation objects are only held for the designer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;

namespace FA.Form.Control
{
    /// <summary>Validation settings the designer assigns (kept, not enforced).</summary>
    public class PostValidation
    {
        public PostValidationTypeEnum Validation { get; set; }
    }

    public class PreValidation
    {
        public PreValidationInheritFlags Inherit { get; set; }
        public PreValidationTypeEnum Validation { get; set; }
    }

    /// <summary>A text box whose Value is its text.</summary>
    public class FATextBox : TextBox, ISupportInitialize
    {
        public FATextBox()
        {
            // Created up front because the setters are private and the designer sets their members
            // directly.
            PostValidation = new PostValidation();
            PreValidation = new PreValidation();
            BorderColor = Color.Gray;
        }

        public bool AcceptsEscape { get; set; }
        public bool AttachInGrid { get; set; }
        public Color BorderColor { get; set; }
        public object Items { get; set; }
        public object OldValue { get; set; }
        public PostValidation PostValidation { get; private set; }
        public PreValidation PreValidation { get; private set; }

        public virtual object Value
        {
            get { return Text; }
            // Convert.ToString turns null into an empty string, so assigning null clears the box.
            set { Text = Convert.ToString(value); }
        }

        public event EventHandler ValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Fires for programmatic Value sets as well as for typing.
            if (ValueChanged != null) ValueChanged(this, e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A voucher-number box; with TrimStart the leading padding is dropped.</summary>
    public class FATextBoxPadL : FATextBox
    {
        public bool TrimStart { get; set; }

        public override object Value
        {
            // TrimStart() drops leading whitespace only, so "   123 " reads as "123 ".
            get { return TrimStart ? Text.TrimStart() : Text; }
            // Trimming on write keeps leading spaces out of Text while the flag is on. Turning the
            // flag on does not rewrite existing Text; the getter still trims it on read.
            set { Text = TrimStart ? Convert.ToString(value).TrimStart() : Convert.ToString(value); }
        }
    }

    /// <summary>A label whose Value is its text (shown only, so it has no ValueChanged).</summary>
    public class FALabel : Label, ISupportInitialize
    {
        public object Value
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
