// STAND-IN for the report renderer (a report document loaded from an .rpt template, its viewer
// window and its printing), which cannot be had. It renders the template's name, the report's
// variables and the rows of its data as plain text; Preview shows that text in a window, Print
// writes it to a text file once per copy. No template file is read or written.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Reports
{
    public class ReportDocument
    {
        private readonly string file;
        private readonly DataSet data;
        private readonly OrderedDictionary vars = new OrderedDictionary();

        public ReportDocument(string file, DataSet data)
        {
            this.file = file;
            this.data = data;
        }

        /// <summary>Sets a variable; setting it again replaces its value in place.</summary>
        public void SetParameterValue(string name, object value)
        {
            vars[name] = value;
        }

        private string Render()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Template: " + Path.GetFileName(file));
            foreach (DictionaryEntry v in vars) sb.AppendLine(v.Key + " = " + Text(v.Value));
            foreach (DataTable dt in data.Tables)
            {
                if (dt.Rows.Count == 0) continue;
                sb.AppendLine().AppendLine("[" + dt.TableName + "]");
                string[] cells = new string[dt.Columns.Count];
                for (int c = 0; c < cells.Length; c++) cells[c] = dt.Columns[c].ColumnName;
                sb.AppendLine(string.Join("\t", cells));
                foreach (DataRow dr in dt.Rows)
                {
                    for (int c = 0; c < cells.Length; c++) cells[c] = Text(dr[c]);
                    sb.AppendLine(string.Join("\t", cells));
                }
            }
            return sb.ToString();
        }

        private static string Text(object value)
        {
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Shows the rendered report in a modal window titled title.</summary>
        public void Preview(string title)
        {
            using (ReportViewer f = new ReportViewer(title, Render())) f.ShowDialog();
        }

        /// <summary>Writes copies copies of the rendered report into one new file of folder.</summary>
        public void Print(int copies, string folder)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Path.GetFileNameWithoutExtension(file) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".txt");
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i <= copies; i++) sb.AppendLine("===== Copy " + i + "/" + copies + " =====").Append(Render());
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }
    }

    /// <summary>The preview window: the rendered report in a read-only text box (txtReport).</summary>
    public class ReportViewer : Form
    {
        public ReportViewer(string title, string text)
        {
            Text = title;
            Size = new Size(900, 600);
            StartPosition = FormStartPosition.CenterParent;
            TextBox box = new TextBox
            {
                Name = "txtReport", Text = text, Multiline = true, ReadOnly = true,
                ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9)
            };
            Controls.Add(box);
        }
    }
}
