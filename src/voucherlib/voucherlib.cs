using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FA.Business;
using FA.Form.Control;
using FA.Global;

namespace voucherlib
{
    /// <summary>
    /// The voucher framework: the state of the open voucher form (its data set, views, header
    /// currency manager and detail grids), its toolbar and menu, the mode (M_MODE 'U' view, 'A' add,
    /// 'E' edit) and the commands, which run the form's own methods (New its AddNew, Edit, Save,
    /// Delete, Print and Search those of their names).
    /// </summary>
    public class voucherlib
    {
        public static FAForm frmVoucher;
        public static Control frmVoucherFirstControl;
        public static Form frmSearch;
        public static voucherlib vlib;
        public static BusinessTier boVoucher;
        public static DmCt boDmct;
        public static DataSet dsVoucher;
        public static string Ma_Ct;
        public static string PhOrderDefault = "ngay_ct, so_ct, stt_rec";
        public static string CtOrderDefault = "stt_rec, ln";
        public static string[] ListTableNames;
        public static DataTable[] ListDataTables;
        public static DataView[] ListDataViews;
        public static FAGrid[] ListGridDetails;
        public static CurrencyManager cmPh;
        public static int posPh = -1;
        public static DataRowView drvPh;
        public static string curVoucherID = "";
        public static char M_MODE = 'U';
        public static FANumericTyGia txtTy_Gia;

        /// <summary>The current header's currency.</summary>
        public static string Ma_Nt
        {
            get { return drvPh == null ? "" : Public.Get_String(drvPh["ma_nt"]); }
        }

        /// <summary>The current header's exchange rate.</summary>
        public static decimal Ty_Gia
        {
            get { return drvPh == null ? 0 : Public.Get_Decimal(drvPh["ty_gia"]); }
        }

        /// <summary>The toolbar and menu commands by index; "-" is a separator. Copy (item 1) has no command.</summary>
        static readonly string[] Commands = { "New", "Copy", "Edit", "Save", "Cancel", "Delete", "-", "Print", "Search", "-", "First", "Previous", "Next", "Last", "Close" };
        static readonly string[] CaptionsV = { "Mới", "Sao chép", "Sửa", "Lưu", "Bỏ qua", "Xóa", "-", "In", "Tìm", "-", "Đầu", "Trước", "Sau", "Cuối", "Đóng" };
        static readonly Shortcut[] Shortcuts = { Shortcut.CtrlN, Shortcut.None, Shortcut.CtrlE, Shortcut.CtrlS, Shortcut.None, Shortcut.CtrlD, Shortcut.None, Shortcut.CtrlP, Shortcut.CtrlF, Shortcut.None, Shortcut.None, Shortcut.None, Shortcut.None, Shortcut.None, Shortcut.None };

        static StatusBar statusBar;
        static bool bound;
        static int posBeforeNew;
        static readonly Dictionary<FAGrid, List<string>> requiredCols = new Dictionary<FAGrid, List<string>>();
        static readonly List<Control> lockedByMode = new List<Control>();

        public BitArray curMenuItemEnableState = new BitArray(Commands.Length, false);
        public MenuItem[] MenuItems;
        public ToolBarButton[] ToolBarButtons;

        #region init

        /// <summary>
        /// Takes the tables of dsVoucher in ListTableNames order, makes a view of each and the
        /// header's currency manager; with newGrids, one detail grid per detail table.
        /// </summary>
        public static void VoucherInit(bool newGrids)
        {
            M_MODE = 'U';
            bound = false;
            requiredCols.Clear();
            lockedByMode.Clear();
            int n = ListTableNames.Length;
            ListDataTables = new DataTable[n];
            ListDataViews = new DataView[n];
            for (int i = 0; i < n; i++)
            {
                ListDataTables[i] = dsVoucher.Tables[ListTableNames[i]];
                ListDataViews[i] = new DataView(ListDataTables[i]);
            }
            if (cmPh != null) cmPh.PositionChanged -= cmPh_PositionChanged;
            cmPh = (CurrencyManager)frmVoucher.BindingContext[ListDataViews[0]];
            cmPh.PositionChanged += cmPh_PositionChanged;
            if (newGrids)
            {
                ListGridDetails = new FAGrid[n - 1];
                for (int i = 0; i < n - 1; i++) ListGridDetails[i] = new FAGrid();
            }
            ReadCurrent();
        }

        /// <summary>
        /// Puts the toolbar, the menu of the commands and the status line on the form (its own
        /// controls move into a panel below the toolbar) and shows the view mode's commands.
        /// </summary>
        public void frmVoucher_Init(Form form)
        {
            MainMenu mainMenu = form.Menu ?? new MainMenu();
            MenuItem top = new MenuItem(Public.M_LAN == "V" ? "Chứng từ" : "Voucher");
            ToolBar toolBar = new ToolBar { Appearance = ToolBarAppearance.Flat, TextAlign = ToolBarTextAlign.Right, Wrappable = false, Dock = DockStyle.Top };
            MenuItems = new MenuItem[Commands.Length];
            ToolBarButtons = new ToolBarButton[Commands.Length];
            for (int i = 0; i < Commands.Length; i++)
            {
                string name = Commands[i], caption = Public.M_LAN == "V" ? CaptionsV[i] : name;
                MenuItems[i] = new MenuItem(caption, delegate { RunCommand(name); }, Shortcuts[i]);
                top.MenuItems.Add(MenuItems[i]);
                ToolBarButtons[i] = new ToolBarButton(name == "-" ? "" : caption) { Tag = name };
                if (name == "-") ToolBarButtons[i].Style = ToolBarButtonStyle.Separator;
                toolBar.Buttons.Add(ToolBarButtons[i]);
            }
            toolBar.ButtonClick += delegate (object s, ToolBarButtonClickEventArgs e) { RunCommand((string)e.Button.Tag); };
            mainMenu.MenuItems.Add(0, top);
            statusBar = new StatusBar { Dock = DockStyle.Bottom };

            form.SuspendLayout();
            Size client = form.ClientSize;
            Panel body = new Panel { Name = "pnlVoucher", Location = new Point(0, 0), Size = client };
            Control[] controls = new Control[form.Controls.Count];
            form.Controls.CopyTo(controls, 0);
            body.Controls.AddRange(controls);
            form.Menu = mainMenu;
            form.Controls.Add(toolBar);
            form.Controls.Add(statusBar);
            form.Controls.Add(body);
            body.Dock = DockStyle.Fill;
            body.BringToFront();
            form.ClientSize = new Size(client.Width, client.Height + toolBar.Height + statusBar.Height);
            SetCaptions(form);
            form.ResumeLayout();

            curMenuItemEnableState = MenuState();
            frmVoucher_Refresh_Menu(curMenuItemEnableState, MenuItems, ToolBarButtons);
        }

        /// <summary>
        /// Gives each control tagged #L=id# the subsystem's message id, and each tagged #LSid# the
        /// system's, as its text; a control whose message is missing keeps the designer's text.
        /// </summary>
        static void SetCaptions(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                string tag = c.Tag as string ?? "";
                if (tag.Length > 4 && (tag.StartsWith("#L=") || tag.StartsWith("#LS")) && tag.EndsWith("#"))
                {
                    string id = tag.Substring(3, tag.Length - 4);
                    string text = tag[2] == '=' ? FA.Global.Message.Str(id) : SysMessage.Str(id);
                    if (text != "") c.Text = text;
                }
                SetCaptions(c);
            }
        }

        public void frmVoucher_Refresh_Menu(BitArray state, MenuItem[] menuItems, ToolBarButton[] toolBarButtons)
        {
            for (int i = 0; i < state.Count; i++)
            {
                menuItems[i].Enabled = state[i];
                toolBarButtons[i].Enabled = state[i];
            }
        }

        public static void frmVoucher_Init_Status(FACombo cbo)
        {
            cbo.List = ListEntries("status");
        }

        public static void frmVoucher_Init_Actions(FACombo cbo)
        {
            cbo.List = ListEntries("action");
            cbo.Value = ListDefault("action");
        }

        /// <summary>A new rate recomputes the local amounts (the form's vFCRate); a new currency lays out the grid's amount columns.</summary>
        public static void frmVoucher_InitFC(FATextBox txtMaNt, FANumericTyGia txtTyGia)
        {
            txtTy_Gia = txtTyGia;
            txtTyGia.Validated += delegate
            {
                if (M_MODE == 'A' || M_MODE == 'E') CallForm("vFCRate");
            };
            txtMaNt.Validated += delegate
            {
                if ((M_MODE == 'A' || M_MODE == 'E') && Public.Get_String(txtMaNt.Value) != Public.Get_String(txtMaNt.OldValue))
                    CallForm("ApplyCurrencyColumns");
            };
        }

        /// <summary>While the document date still equals the voucher date, it follows a new voucher date.</summary>
        public static void frmVoucher_InitDateVoucher(FADateTime txtNgayLct, FADateTime txtNgayCt)
        {
            txtNgayCt.Validated += delegate
            {
                if ((M_MODE == 'A' || M_MODE == 'E') && drvPh != null && Equals(txtNgayLct.Value, txtNgayCt.OldValue))
                    drvPh["ngay_lct"] = txtNgayLct.Value = txtNgayCt.Value ?? (object)DBNull.Value;
            };
        }

        /// <summary>Binds the form's fields and grids (the form's SetDBindings).</summary>
        public static void SetDBindings()
        {
            CallForm("SetDBindings");
            bound = true;
        }

        /// <summary>
        /// Lays out the grid of table (a voucher type's griddef rows, in order): captions, widths,
        /// formats and styles (gridstyle), locked columns; nb columns are checked by CheckRowColEmpty.
        /// </summary>
        public static void SetGridDefine(string maCt, string table, FAGrid grid)
        {
            DataTable def = Sql.Query(Public.cn, "SELECT * FROM griddef WHERE ma_ct = @p0 AND tablename = @p1 ORDER BY stt", maCt, table);
            if (def.Rows.Count == 0) return;
            foreach (DataRow dr in Sql.Query(Public.cn, "SELECT style, format FROM gridstyle").Rows)
                grid.Styles[Public.Get_String(dr["style"])].Format = Public.Get_String(dr["format"]);
            List<string> required = new List<string>();
            grid.Cols.Clear();
            foreach (DataRow dr in def.Rows)
            {
                string field = Public.Get_String(dr["field"]), style = Public.Get_String(dr["style"]);
                if (grid.DataView != null && !grid.DataView.Table.Columns.Contains(field)) continue;
                C1.Win.C1FlexGrid.Column c = grid.Cols.Add(field, Public.Get_Lan(dr, "bar"), Public.Get_Int(dr["width"]), Public.Get_String(dr["format"]), Public.Get_Int(dr["visible"]) != 0);
                c.AllowEditing = Public.Get_Int(dr["locked"]) == 0;
                if (style != "") c.Style = grid.Styles[style];
                if (Public.Get_Int(dr["nb"]) != 0) required.Add(field);
            }
            requiredCols[grid] = required;
        }

        #endregion

        #region position and mode

        /// <summary>Takes the current header and shows it: its lines and lots, captions, field states and menu.</summary>
        public static void cmPh_PositionChanged(object sender, EventArgs e)
        {
            ReadCurrent();
            RefreshForm();
        }

        /// <summary>Shows the current voucher again.</summary>
        public static void Refresh()
        {
            cmPh.Refresh();
            cmPh_PositionChanged(null, null);
        }

        static void ReadCurrent()
        {
            posPh = cmPh.Position;
            drvPh = cmPh.Count > 0 && posPh >= 0 ? (DataRowView)cmPh.Current : null;
            curVoucherID = drvPh == null ? "" : Public.Get_String(drvPh["stt_rec"]);
            // A line added to a detail view belongs to the current voucher.
            for (int i = 1; i < ListDataViews.Length; i++)
            {
                ListDataViews[i].RowFilter = "stt_rec = '" + curVoucherID.Replace("'", "''") + "'";
                ListDataTables[i].Columns["stt_rec"].DefaultValue = curVoucherID;
            }
        }

        /// <summary>
        /// The menu state of the mode, then the form's vCaptionRefresh (captions, rights) and, in view
        /// mode, the fields and grids made read-only; last the form's vTextRefresh.
        /// </summary>
        static void RefreshForm()
        {
            vlib.curMenuItemEnableState = MenuState();
            if (!bound)
            {
                vlib.frmVoucher_Refresh_Menu(vlib.curMenuItemEnableState, vlib.MenuItems, vlib.ToolBarButtons);
                return;
            }
            foreach (Control c in lockedByMode) SetLocked(c, false);
            lockedByMode.Clear();
            // Bindings show nothing when no voucher is left, so the fields are emptied here.
            if (drvPh == null) ClearFields(frmVoucher);
            CallForm("vCaptionRefresh");
            if (M_MODE == 'U')
            {
                LockFields(frmVoucher);
                foreach (FAGrid g in ListGridDetails)
                    g.AllowAddNew = g.AllowEditing = g.AllowDelete = false;
            }
            CallForm("vTextRefresh");
        }

        static BitArray MenuState()
        {
            bool view = M_MODE == 'U', row = drvPh != null;
            int pos = cmPh == null ? -1 : cmPh.Position, count = cmPh == null ? 0 : cmPh.Count;
            bool[] s = {
                view && CheckRights("new"), false, view && row && CheckRights("edit"), !view, !view,
                view && row && CheckRights("delete"), true, view && row, view, true,
                view && pos > 0, view && pos > 0, view && pos < count - 1, view && pos < count - 1, true };
            return new BitArray(s);
        }

        static void ClearFields(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                foreach (Binding b in c.DataBindings) c.GetType().GetProperty(b.PropertyName).SetValue(c, null);
                ClearFields(c);
            }
        }

        /// <summary>Makes the form's input fields read-only, remembering which ones it changed.</summary>
        static void LockFields(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is FAGrid) continue;
                bool field = c is TextBoxBase ? !((TextBoxBase)c).ReadOnly
                    : c is CheckBox ? ((CheckBox)c).AutoCheck
                    : (c is ComboBox || c is FADateTime) && c.Enabled;
                if (field)
                {
                    SetLocked(c, true);
                    lockedByMode.Add(c);
                }
                else if (!(c is FADateTime)) LockFields(c);
            }
        }

        static void SetLocked(Control c, bool locked)
        {
            if (c is TextBoxBase) ((TextBoxBase)c).ReadOnly = locked;
            else if (c is CheckBox) ((CheckBox)c).AutoCheck = !locked;
            else c.Enabled = !locked;
        }

        #endregion

        #region commands

        static void RunCommand(string name)
        {
            try
            {
                DoCommand(name);
            }
            catch (Exception ex)
            {
                Public.PrintError(ex);
            }
        }

        /// <summary>
        /// Runs a toolbar/menu command by name; false when it is not enabled in the current mode or
        /// the form refused it.
        /// </summary>
        public static bool DoCommand(string name)
        {
            int i = Array.IndexOf(Commands, name);
            if (i < 0 || name == "-" || !vlib.curMenuItemEnableState[i]) return false;
            switch (name)
            {
                case "New":
                    return New();
                case "Edit":
                    if (!(bool)CallForm("Edit")) return false;
                    SetMode('E');
                    return true;
                case "Save":
                    if (!ValidateActiveField()) return false;
                    foreach (DataView dv in ListDataViews)
                        frmVoucher.BindingContext[dv].EndCurrentEdit();
                    if (!(bool)CallForm("Save")) return false;
                    return AfterSave(M_MODE);
                case "Cancel":
                    foreach (DataView dv in ListDataViews)
                        frmVoucher.BindingContext[dv].CancelCurrentEdit();
                    dsVoucher.RejectChanges();
                    if (M_MODE == 'A' && posBeforeNew < cmPh.Count) cmPh.Position = posBeforeNew;
                    M_MODE = 'U';
                    Refresh();
                    return true;
                case "Delete":
                    bool deleted = (bool)CallForm("Delete");
                    return AfterSave('U') && deleted;
                case "Print":
                    CallForm("Print");
                    return true;
                case "Search":
                    CallForm("Search");
                    cmPh_PositionChanged(null, null);
                    return true;
                case "First":
                    cmPh.Position = 0;
                    return true;
                case "Previous":
                    cmPh.Position = posPh - 1;
                    return true;
                case "Next":
                    cmPh.Position = posPh + 1;
                    return true;
                case "Last":
                    cmPh.Position = cmPh.Count - 1;
                    return true;
                case "Close":
                    frmVoucher.Close();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Validates the field being typed in (and its containers) as leaving it does, so a toolbar
        /// click takes its value: ContainerControl.Validate, which Mono does not have.
        /// </summary>
        internal static bool ValidateActiveField()
        {
            Control c = frmVoucher.ActiveControl;
            while (c is ContainerControl && ((ContainerControl)c).ActiveControl != null) c = ((ContainerControl)c).ActiveControl;
            MethodInfo validating = typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo validated = typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance);
            for (; c != null && c != frmVoucher; c = c.Parent)
            {
                CancelEventArgs e = new CancelEventArgs();
                validating.Invoke(c, new object[] { e });
                if (e.Cancel) return false;
                validated.Invoke(c, new object[] { EventArgs.Empty });
            }
            return true;
        }

        /// <summary>A failed write is shown and keeps the mode the form had before; otherwise back to view.</summary>
        static bool AfterSave(char modeBefore)
        {
            bool ok = boVoucher.Exception == null;
            if (!ok) Msg.Alert(boVoucher.Exception.Message);
            SetMode(ok ? 'U' : modeBefore);
            return ok;
        }

        static void SetMode(char mode)
        {
            M_MODE = mode;
            RefreshForm();
            if (mode != 'U' && frmVoucherFirstControl != null) frmVoucherFirstControl.Focus();
        }

        /// <summary>
        /// Adds a header with a new key, the next voucher number and the defaults (today, the unit,
        /// the base currency at rate 1, transaction 1, the default status), shows it and runs the
        /// form's AddNew.
        /// </summary>
        static bool New()
        {
            // The field being typed in is left while the shown voucher is still in view mode, so its
            // handlers do not run on the blank one.
            if (frmVoucherFirstControl != null) frmVoucherFirstControl.Focus();
            string ma_dvcs = drvPh == null ? "" : Public.Get_String(drvPh["ma_dvcs"]);
            if (ma_dvcs == "") ma_dvcs = Public.Get_String(Sql.Scalar(Public.cn, "SELECT ma_dvcs FROM dmdvcs ORDER BY ma_dvcs LIMIT 1"));
            DataTable ph = ListDataTables[0];
            DataRow r = ph.NewRow();
            r["stt_rec"] = NewSttRec(ma_dvcs);
            r["ma_ct"] = Ma_Ct;
            r["so_ct"] = NewSoCt(ma_dvcs);
            r["ngay_ct"] = r["ngay_lct"] = DateTime.Today;
            r["ma_dvcs"] = ma_dvcs;
            r["ma_nt"] = Options.Str("M_MA_NT0");
            r["ty_gia"] = r["ma_gd"] = 1;
            string status = ListDefault("status");
            r["status"] = status == "" ? "2" : status;
            posBeforeNew = System.Math.Max(posPh, 0);
            ph.Rows.Add(r);

            M_MODE = 'A';
            for (int i = 0; i < ListDataViews[0].Count; i++)
                if (ListDataViews[0][i].Row == r) cmPh.Position = i;
            if (drvPh == null || drvPh.Row != r) ReadCurrent();
            CallForm("AddNew");
            SetMode('A');
            return true;
        }

        /// <summary>Unit + voucher type + a number from the stt_rec_seq sequence, skipping keys in use.</summary>
        static string NewSttRec(string ma_dvcs)
        {
            while (true)
            {
                long n = Convert.ToInt64(Sql.Scalar(Public.cn, "SELECT nextval('stt_rec_seq')"));
                string id = ma_dvcs.Trim() + Ma_Ct + n.ToString("D10");
                if (ListDataTables[0].Select("stt_rec = '" + id.Replace("'", "''") + "'").Length == 0
                    && Sql.Scalar(Public.cn, "SELECT 1 FROM ph88 WHERE stt_rec = @p0", id) == null)
                    return id;
            }
        }

        /// <summary>The unit's highest voucher number of the type with its trailing number plus one (same width).</summary>
        static string NewSoCt(string ma_dvcs)
        {
            string last = Public.Get_String(Sql.Scalar(Public.cn,
                "SELECT trim(so_ct) FROM ph88 WHERE ma_ct = @p0 AND ma_dvcs = @p1 AND trim(so_ct) ~ '[0-9]$' " +
                "ORDER BY substring(trim(so_ct) from '[0-9]+$')::numeric DESC, length(trim(so_ct)) DESC LIMIT 1", Ma_Ct, ma_dvcs));
            if (last == "") return "00000001";
            Match m = Regex.Match(last, "[0-9]+$");
            return last.Substring(0, m.Index) + (decimal.Parse(m.Value) + 1).ToString().PadLeft(m.Length, '0');
        }

        #endregion

        #region checks and helpers

        /// <summary>Whether the logged-in user has the right (new, edit, delete) on the voucher type; administrators have all.</summary>
        public static bool CheckRights(string right)
        {
            if (Session.Is_Admin) return true;
            return Sql.Scalar(Public.cn, "SELECT 1 FROM voucherrights WHERE user_id = @p0 AND ma_ct = @p1 AND right_id = @p2", Session.CurrUserId, Ma_Ct, right) != null;
        }

        /// <summary>
        /// False, with a message naming the field and the field focused, when a header field tagged
        /// #NB# is empty or a line leaves a required (griddef nb) column empty.
        /// </summary>
        public static bool CheckRowColEmpty()
        {
            bool v = Public.M_LAN == "V";
            for (Control c = frmVoucher.GetNextControl(null, true); c != null; c = frmVoucher.GetNextControl(c, true))
            {
                PropertyInfo value = c.GetType().GetProperty("Value");
                if (!(c.Tag is string) || !((string)c.Tag).Contains("#NB#") || value == null || !IsEmpty(value.GetValue(c))) continue;
                Msg.Alert(string.Format(v ? "Chưa nhập {0}!" : "{0} must be filled in!", FieldCaption(c)));
                c.Focus();
                return false;
            }
            foreach (FAGrid grid in ListGridDetails)
            {
                List<string> required;
                if (grid.DataView == null || !requiredCols.TryGetValue(grid, out required)) continue;
                for (int r = 0; r < grid.DataView.Count; r++)
                    foreach (string col in required)
                    {
                        if (Public.Get_String(grid.DataView[r][col]).Trim() != "") continue;
                        Msg.Alert(string.Format(v ? "Dòng {0}: chưa nhập {1}!" : "Line {0}: {1} must be filled in!", r + 1, grid.Cols[col].Caption));
                        grid.Focus();
                        grid.Select(r + 1, grid.Cols.IndexOf(col));
                        return false;
                    }
            }
            return true;
        }

        static bool IsEmpty(object value)
        {
            if (value is decimal) return (decimal)value == 0;
            return Public.Get_String(value).Trim() == "";
        }

        /// <summary>The text of the label left of the field on its line, else the field's column name.</summary>
        static string FieldCaption(Control field)
        {
            Label best = null;
            foreach (Control c in field.Parent.Controls)
                if (c is Label && System.Math.Abs(c.Top - field.Top) < field.Height && c.Right <= field.Left + 2 && (best == null || c.Right > best.Right))
                    best = (Label)c;
            return best != null ? best.Text : field.Name.Substring(3);
        }

        /// <summary>The headers of the voucher type that satisfy where.</summary>
        public static string GetPhWhere(string where)
        {
            string ct = "ma_ct = '" + Ma_Ct.Replace("'", "''") + "'";
            return string.IsNullOrEmpty(where) ? ct : ct + " AND (" + where + ")";
        }

        /// <summary>Shows text on the form's status line.</summary>
        public static void SetNotify(string text)
        {
            if (statusBar == null) return;
            statusBar.Text = text;
            statusBar.Update();
        }

        static FAList[] ListEntries(string list)
        {
            DataTable dt = Sql.Query(Public.cn, "SELECT value, bar, bar2 FROM voucherlist WHERE ma_ct = @p0 AND list = @p1 ORDER BY stt", Ma_Ct, list);
            FAList[] entries = new FAList[dt.Rows.Count];
            for (int i = 0; i < entries.Length; i++)
                entries[i] = new FAList { Value = Public.Get_String(dt.Rows[i]["value"]), Display = Public.Get_Lan(dt.Rows[i], "bar") };
            return entries;
        }

        static string ListDefault(string list)
        {
            return Public.Get_String(Sql.Scalar(Public.cn, "SELECT value FROM voucherlist WHERE ma_ct = @p0 AND list = @p1 AND df = 1 ORDER BY stt LIMIT 1", Ma_Ct, list));
        }

        static object CallForm(string method)
        {
            return Invoke(frmVoucher, method);
        }

        /// <summary>Runs the target's public parameterless method of that name; its exception is thrown as is.</summary>
        internal static object Invoke(object target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            try
            {
                return m.Invoke(target, null);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        #endregion
    }
}
