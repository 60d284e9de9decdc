using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FA.Global;

namespace FA.Form
{
    /// <summary>
    /// A modal list. As a pick list (LookUpLib) it shows some columns of one view, and OK or a
    /// double click takes the current row. As a selection list (ProcessData) it shows documents
    /// in grdList and the lines of the current document in grdDetail, both with a tick column
    /// (tag) that the user sets; OK leaves the documents, with their ticks, in dv.
    /// </summary>
    public class frmList : System.Windows.Forms.Form
    {
        /// <summary>The documents of the last selection confirmed with OK.</summary>
        public static DataView dv;

        DataGridView grdList, grdDetail;
        DataView master, lines;
        string key;
        bool multiSelect, autoSelectCt, busy;

        public frmList(string title, DataView rows, string[] columns)
        {
            grdList = Grid("grdList", rows, columns);
            Init(title, grdList);
            grdList.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) DialogResult = DialogResult.OK; };
        }

        /// <param name="key">Column that ties a line to its document.</param>
        /// <param name="multiSelect">More than one line may be ticked; otherwise a tick clears the others.</param>
        /// <param name="autoSelectCt">Ticking a document ticks all its lines.</param>
        public frmList(string title, DataView master, DataView detail, string key, bool multiSelect, bool autoSelectCt)
        {
            this.master = master;
            this.lines = new DataView(detail.Table);
            this.key = key;
            this.multiSelect = multiSelect;
            this.autoSelectCt = autoSelectCt;
            grdDetail = Grid("grdDetail", lines, null);
            grdList = Grid("grdList", master, null);
            grdList.Dock = DockStyle.Top;
            grdList.Height = 170;
            Init(title, grdDetail, grdList);
            grdList.SelectionChanged += (s, e) => ShowLines();
            grdList.CellValueChanged += (s, e) => Ticked(grdList, e);
            grdDetail.CellValueChanged += (s, e) => Ticked(grdDetail, e);
            Load += (s, e) => ShowLines();
            FormClosed += (s, e) => { if (DialogResult == DialogResult.OK) dv = master; };
        }

        /// <summary>The row under the cursor of grdList.</summary>
        public DataRowView Current
        {
            get { return grdList.CurrentRow == null ? null : (DataRowView)grdList.CurrentRow.DataBoundItem; }
        }

        /// <summary>Adds the grids (the first one fills), the OK and Cancel buttons and the title.</summary>
        void Init(string title, params System.Windows.Forms.Control[] grids)
        {
            Text = title;
            Width = 760;
            Height = 480;
            Controls.AddRange(grids);
            AcceptButton = AddButtons(this);
        }

        /// <summary>
        /// Makes f a modal dialog with OK and Cancel on a panel at its bottom (added after the form's
        /// docked controls, so they fill the rest); Cancel is the cancel button. Gives the OK button.
        /// </summary>
        internal static Button AddButtons(System.Windows.Forms.Form f)
        {
            f.StartPosition = FormStartPosition.CenterParent;
            f.MinimizeBox = f.MaximizeBox = f.ShowInTaskbar = false;
            bool v = Public.M_LAN == "V";
            Button ok = new Button { Name = "btnOK", Text = v ? "Nhận" : "OK", DialogResult = DialogResult.OK, Left = 8, Top = 6 };
            Button cancel = new Button { Name = "btnCancel", Text = v ? "Hủy bỏ" : "Cancel", DialogResult = DialogResult.Cancel, Left = 90, Top = 6 };
            Panel pnl = new Panel { Name = "pnlButtons", Dock = DockStyle.Bottom, Height = 36 };
            pnl.Controls.AddRange(new System.Windows.Forms.Control[] { ok, cancel });
            f.Controls.Add(pnl);
            f.CancelButton = cancel;
            return ok;
        }

        /// <summary>A read-only grid of the view's columns (the given ones, in that order); only tag can be changed.</summary>
        static DataGridView Grid(string name, DataView view, string[] columns)
        {
            DataGridView g = new DataGridView
            {
                Name = name, Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false,
                AllowUserToDeleteRows = false, RowHeadersVisible = false, MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
            };
            foreach (string c in columns ?? view.Table.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray())
            {
                DataGridViewColumn col = c == "tag" ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn { ReadOnly = true };
                col.Name = col.DataPropertyName = col.HeaderText = c;
                g.Columns.Add(col);
            }
            g.DataSource = view;
            g.DataBindingComplete += (s, e) => g.AutoResizeColumns();
            // A click on a tick box is committed at once, so CellValueChanged follows the click.
            g.CurrentCellDirtyStateChanged += (s, e) => g.CommitEdit(DataGridViewDataErrorContexts.Commit);
            return g;
        }

        void ShowLines()
        {
            lines.RowFilter = Current == null ? "1=0" : key + " = '" + Public.Get_String(Current[key]).Replace("'", "''") + "'";
        }

        IEnumerable<DataRow> Of(DataView view, string id)
        {
            return view.Table.Rows.Cast<DataRow>().Where(r => Public.Get_String(r[key]) == id);
        }

        /// <summary>
        /// Keeps the ticks consistent: a document is ticked while any of its lines is; a ticked
        /// document ticks its lines when autoSelectCt, an unticked one clears them; without
        /// multiSelect a new tick clears every other document and line.
        /// </summary>
        void Ticked(DataGridView g, DataGridViewCellEventArgs e)
        {
            if (busy || e.RowIndex < 0 || g.Columns[e.ColumnIndex].Name != "tag") return;
            busy = true;
            DataRowView row = (DataRowView)g.Rows[e.RowIndex].DataBoundItem;
            row.EndEdit();
            bool on = Public.Get_Int(row["tag"]) != 0;
            string id = Public.Get_String(row[key]);
            if (on && !multiSelect)
                foreach (DataRow r in master.Table.Rows.Cast<DataRow>().Concat(lines.Table.Rows.Cast<DataRow>()))
                    if (r != row.Row) r["tag"] = false;
            if (g == grdDetail)
                foreach (DataRow h in Of(master, id)) h["tag"] = Of(lines, id).Any(r => Public.Get_Int(r["tag"]) != 0);
            else if (autoSelectCt || !on)
                foreach (DataRow r in Of(lines, id)) r["tag"] = on;
            busy = false;
        }
    }
}
