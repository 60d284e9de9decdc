using System;
using System.Windows.Forms;

namespace FA.Global
{
    public static class Msg
    {
        public static void Alert(string text)
        {
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Asks yes or no; defaultButton 2 makes No the default. Gives 1 for Yes, else 0.</summary>
        public static int Question(string text, int defaultButton)
        {
            DialogResult dr = MessageBox.Show(text, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                defaultButton == 2 ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1);
            return dr == DialogResult.Yes ? 1 : 0;
        }
    }
}
