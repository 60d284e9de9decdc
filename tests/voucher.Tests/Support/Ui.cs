using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace voucher.Tests
{
    /// <summary>Types into a form's field as a user does: enters it, sets its value, leaves it.</summary>
    public static class Ui
    {
        static void Raise(Control c, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        public static void Type(Control c, object value)
        {
            Raise(c, "OnEnter", EventArgs.Empty);
            if (c is CheckBox) ((CheckBox)c).Checked = Convert.ToBoolean(value);
            else c.GetType().GetProperty("Value").SetValue(c, value);
            var cancel = new CancelEventArgs();
            Raise(c, "OnValidating", cancel);
            if (!cancel.Cancel) Raise(c, "OnValidated", EventArgs.Empty);
            Raise(c, "OnLeave", EventArgs.Empty);
            Application.DoEvents();
        }

        /// <summary>A field of the voucher form by its name (the designer's fields are private).</summary>
        public static T Field<T>(global::voucher.voucher form, string name) where T : Control
        {
            return (T)typeof(global::voucher.voucher).GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Runs one of the form's private handlers (a context-menu item, a key handler).</summary>
        public static object Call(global::voucher.voucher form, string method, params object[] args)
        {
            return typeof(global::voucher.voucher).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(form, args);
        }
    }
}
