using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using FA.Global;

namespace FA.Form
{
    /// <summary>Binds a form's fields to the columns of a header view by name.</summary>
    public static class DBindings
    {
        /// <summary>
        /// Binds each control of the form (at any depth) named prefix + column of the view (any
        /// case) to that column: its Value, written back when the field is validated. Entering a
        /// field keeps its value in OldValue.
        /// </summary>
        public static void Set(string prefix, System.Windows.Forms.Form form, object dataSource)
        {
            Bind(prefix, form, (DataView)dataSource);
        }

        static void Bind(string prefix, System.Windows.Forms.Control parent, DataView dv)
        {
            foreach (System.Windows.Forms.Control c in parent.Controls)
            {
                Bind(prefix, c, dv);
                if (!c.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) continue;
                DataColumn dc = dv.Table.Columns[c.Name.Substring(prefix.Length)];
                PropertyInfo value = c.GetType().GetProperty("Value");
                if (dc == null || value == null) continue;

                Binding b = new Binding("Value", dv, dc.ColumnName, false, DataSourceUpdateMode.OnValidation);
                Type type = dc.DataType;
                b.Parse += delegate (object s, ConvertEventArgs e) { e.Value = ToColumn(e.Value, type); };
                c.DataBindings.Add(b);

                PropertyInfo old = c.GetType().GetProperty("OldValue");
                if (old != null)
                    c.Enter += delegate { old.SetValue(c, value.GetValue(c)); };
            }
        }

        /// <summary>A field's value as the column's type; nothing typed gives DBNull (text: "").</summary>
        static object ToColumn(object value, Type type)
        {
            if (value == null || value is DBNull) return type == typeof(string) ? (object)"" : DBNull.Value;
            if (type.IsInstanceOfType(value)) return value;
            if (value is string && ((string)value).Trim() == "") return DBNull.Value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
