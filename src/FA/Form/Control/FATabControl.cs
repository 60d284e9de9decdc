using System;
using System.Windows.Forms;
using FA.Global;

namespace FA.Form.Control
{
    public class FATabControl : TabControl
    {
    }

    /// <summary>A check box whose Value is 1 when checked and 0 otherwise, for int flag columns.</summary>
    public class FACheckBox : CheckBox
    {
        public object OldValue { get; set; }

        public object Value
        {
            get { return Checked ? 1 : 0; }
            set { Checked = Public.Get_Decimal(value) != 0; }
        }

        public event EventHandler ValueChanged;

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (ValueChanged != null) ValueChanged(this, e);
        }
    }
}
