using System;
using System.Drawing;
using System.Windows.Forms;
using FA.Form.Control;
using FA.Global;

namespace voucher
{
    /// <summary>
    /// The print dialog: title, copies, original documents attached and template. Preview
    /// closes it with Yes, Print with OK, Cancel with Cancel.
    /// </summary>
    public class print : Form
    {
        public FATextBox txtTitle = new FATextBox();
        public FANumeric txtSo_Lien = new FANumeric();
        public FANumeric txtSo_Ct_Goc = new FANumeric();
        public FACombo cboMau_Bao_Cao = new FACombo();

        public print()
        {
            Text = SysMessage.Str("P01");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 175);
            AddRow(this, 0, "P02", txtTitle, "txtTitle", 290);
            AddRow(this, 1, "P03", txtSo_Lien, "txtSo_Lien", 60);
            AddRow(this, 2, "P04", txtSo_Ct_Goc, "txtSo_Ct_Goc", 60);
            AddRow(this, 3, "P05", cboMau_Bao_Cao, "cboMau_Bao_Cao", 290);
            AddButton(this, 0, "btnPreview", "P06", DialogResult.Yes);
            AcceptButton = AddButton(this, 1, "btnPrint", "P07", DialogResult.OK);
            CancelButton = AddButton(this, 2, "btnCancel", "P08", DialogResult.Cancel);
        }

        /// <summary>Adds a captioned field on row row of the dialog.</summary>
        internal static void AddRow(Form f, int row, string captionId, Control c, string name, int width)
        {
            f.Controls.Add(new Label { Text = SysMessage.Str(captionId), Location = new Point(12, 15 + row * 30), AutoSize = true });
            c.Name = name;
            c.Location = new Point(170, 12 + row * 30);
            c.Width = width;
            f.Controls.Add(c);
        }

        /// <summary>Adds the button at place i (from the left) of the dialog's bottom row.</summary>
        internal static Button AddButton(Form f, int i, string name, string captionId, DialogResult result)
        {
            Button b = new Button { Name = name, Text = SysMessage.Str(captionId), DialogResult = result, Size = new Size(90, 26) };
            b.Location = new Point(f.ClientSize.Width - 3 * 96 - 6 + i * 96, f.ClientSize.Height - 36);
            f.Controls.Add(b);
            return b;
        }
    }
}
