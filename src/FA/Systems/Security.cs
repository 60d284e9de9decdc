/*
 * Checks a user name and password against the users table. isLogin loops a modal LoginForm and
 * passes each try to Login. Login fetches the user's row, and Verify re-derives a PBKDF2 hash from
 * the stored salt and count and compares it with the stored hash. Session is written only after a
 * match.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Windows.Forms;
using FA.Global;

namespace FA.Systems
{
    /// <summary>
    /// The program's own login against the users table. A user row keeps its password as
    /// "pbkdf2$iterations$salt$hash" (PBKDF2-HMAC-SHA1, salt and hash in base 64), never as text.
    /// </summary>
    public static class Security
    {
        /// <summary>Shows the login dialog until a name and password pass Login or the user gives up.</summary>
        public static bool isLogin()
        {
            using (LoginForm f = new LoginForm())
            {
                // The same form is reused for every try. Cancel, Esc or closing the window returns
                // Cancel, which ends the loop with false.
                while (f.ShowDialog() == DialogResult.OK)
                {
                    if (Login(f.txtUser.Text, f.txtPassword.Text)) return true;
                    Msg.Alert("Tên đăng nhập hoặc mật khẩu không đúng!");
                    // Only the password is cleared, so the user name stays for the next try.
                    f.txtPassword.Text = "";
                }
            }
            return false;
        }

        /// <summary>Checks the pair against the users table; on success sets Session.</summary>
        public static bool Login(string userName, string password)
        {
            DataTable dt = Sql.Query(Public.syscn, "SELECT user_id, password, is_admin FROM users WHERE user_name = @p0", userName ?? "");
            // Only the first matching row is checked, and a null password is compared as empty.
            if (dt.Rows.Count == 0 || !Verify(password ?? "", Public.Get_String(dt.Rows[0]["password"])))
                return false;
            Session.CurrUserId = Public.Get_Int(dt.Rows[0]["user_id"]);
            Session.Is_Admin = Public.Get_Int(dt.Rows[0]["is_admin"]) == 1;
            return true;
        }

        private static bool Verify(string password, string stored)
        {
            string[] part = stored.Split('$');
            // Any string not in the four-part pbkdf2 form fails without hashing. A non-numeric
            // count or bad base-64 text throws instead.
            if (part.Length != 4 || part[0] != "pbkdf2") return false;
            byte[] expected = Convert.FromBase64String(part[3]);
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, Convert.FromBase64String(part[2]), int.Parse(part[1])))
            {
                // Derives as many bytes as the stored hash holds, so a stored hash of any length
                // can be checked.
                byte[] actual = kdf.GetBytes(expected.Length);
                int diff = 0;
                // ORs the XOR of every byte pair, so all bytes are visited even after a mismatch.
                // diff stays 0 only when every byte agrees.
                for (int i = 0; i < expected.Length; i++) diff |= expected[i] ^ actual[i];
                return diff == 0;
            }
        }
    }

    /// <summary>
    /// Built in code rather than in the designer. OK and Cancel set DialogResult, and Enter and Esc
    /// trigger them through AcceptButton and CancelButton.
    /// </summary>
    internal class LoginForm : System.Windows.Forms.Form
    {
        internal TextBox txtUser = new TextBox { Left = 110, Top = 15, Width = 160, Name = "txtUser" };
        internal TextBox txtPassword = new TextBox { Left = 110, Top = 45, Width = 160, Name = "txtPassword", UseSystemPasswordChar = true };

        internal LoginForm()
        {
            Button ok = new Button { Text = "Đăng nhập", Left = 110, Top = 80, Width = 75, DialogResult = DialogResult.OK, Name = "btnOk" };
            Button cancel = new Button { Text = "Thoát", Left = 195, Top = 80, Width = 75, DialogResult = DialogResult.Cancel, Name = "btnCancel" };
            Controls.AddRange(new System.Windows.Forms.Control[] {
                new Label { Text = "Tên đăng nhập", Left = 10, Top = 18, Width = 95 }, txtUser,
                new Label { Text = "Mật khẩu", Left = 10, Top = 48, Width = 95 }, txtPassword, ok, cancel });
            Text = "Đăng nhập";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(290, 115);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
