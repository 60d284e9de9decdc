using System;
using System.Data;
using System.Windows.Forms;
using FA.Global;

namespace FA.Form
{
    /// <summary>Adds a subsystem's commands (table menudef) to a form's menu.</summary>
    public class MenuLib
    {
        readonly System.Windows.Forms.Form form;
        readonly string sysId;

        public MenuLib(System.Windows.Forms.Form form, string sysId)
        {
            this.form = form;
            this.sysId = sysId;
        }

        /// <summary>
        /// Puts a menu of the subsystem's commands on the form; each item runs the form's public
        /// method named by the row.
        /// </summary>
        public void AddMenuToForm()
        {
            DataTable dt = Sql.Query(Public.cn, "SELECT method, bar, bar2 FROM menudef WHERE sysid = @p0 ORDER BY stt", sysId);
            if (dt.Rows.Count == 0) return;
            MenuItem top = new MenuItem(Public.M_LAN == "V" ? "Chức năng" : "Functions");
            foreach (DataRow dr in dt.Rows)
            {
                string method = Public.Get_String(dr["method"]);
                top.MenuItems.Add(new MenuItem(Public.Get_Lan(dr, "bar"), delegate
                {
                    try
                    {
                        // As the toolbar's Lưu does, the field being typed in is taken first.
                        if (voucherlib.voucherlib.ValidateActiveField())
                            voucherlib.voucherlib.Invoke(form, method);
                    }
                    catch (Exception ex)
                    {
                        Public.PrintError(ex);
                    }
                }));
            }
            if (form.Menu == null) form.Menu = new MainMenu();
            form.Menu.MenuItems.Add(top);
        }
    }
}
