// Stand-in for the ComponentOne C1FlexGrid (C1.Win.C1FlexGrid), which cannot be had here: a Control
// hosting a DataGridView that does the real work, bound to a DataView, with the C1 members the program
// uses. Grid row 0 is the fixed header row, data row r is view index r-1; grid column 0 is the fixed
// row-header column, data column c is Cols[c] (c >= 1).
//
// Columns: SetDataBinding makes one column per data column when none is defined yet. A caller that
// wants its own layout calls Cols.Clear() and then, in display order,
//     Cols.Add(string name, string caption, int width, string format, bool visible)
// (name = the data column; width <= 0 keeps the default; format e.g. "#,##0" or ""). Cols["name"]
// returns null when there is no such column. Styles["X"] is created on demand; a column whose Style is
// set takes the style's Format (also when the style's Format is set later).
//
// Events: AfterAddRow, AfterEdit, BeforeDeleteRow, AfterDeleteRow are raised when a user adds (Insert,
// or Down on the last row), edits or deletes (Delete) a row in the grid, and by AddNewRow(),
// SetCellValue() and DeleteRow(), which run the same steps for code and tests. When AfterEdit fires,
// Tag holds the cell's value from before the edit and the row is already committed to its table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; private set; }
        public int Col { get; private set; }
    }

    public class CellStyle
    {
        readonly C1FlexGridBase grid;
        string format = "";

        internal CellStyle(C1FlexGridBase grid)
        {
            this.grid = grid;
        }

        public string Format
        {
            get { return format; }
            set
            {
                format = value ?? "";
                foreach (Column c in grid.Cols)
                    if (c.Style == this) c.Format = format;
            }
        }
    }

    public class CellStyleCollection
    {
        readonly C1FlexGridBase grid;
        readonly Dictionary<string, CellStyle> styles = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);

        internal CellStyleCollection(C1FlexGridBase grid)
        {
            this.grid = grid;
        }

        public CellStyle this[string name]
        {
            get
            {
                CellStyle s;
                if (!styles.TryGetValue(name, out s)) styles[name] = s = new CellStyle(grid);
                return s;
            }
        }
    }

    /// <summary>A grid column; the fixed column 0 has no DataGridView column and ignores settings.</summary>
    public class Column
    {
        internal readonly DataGridViewColumn View;
        CellStyle style;

        internal Column(DataGridViewColumn view)
        {
            View = view;
        }

        public string Name { get { return View == null ? "" : View.Name; } }

        public string Caption
        {
            get { return View == null ? "" : View.HeaderText; }
            set { if (View != null) View.HeaderText = value; }
        }

        public bool Visible
        {
            get { return View == null || View.Visible; }
            set { if (View != null) View.Visible = value; }
        }

        public int Width
        {
            get { return View == null ? 0 : View.Width; }
            set { if (View != null && value > 0) View.Width = value; }
        }

        public bool AllowEditing
        {
            get { return View != null && !View.ReadOnly; }
            set { if (View != null) View.ReadOnly = !value; }
        }

        /// <summary>A .NET format string; a numeric one also right-aligns the column.</summary>
        public string Format
        {
            get { return View == null ? "" : View.DefaultCellStyle.Format; }
            set
            {
                if (View == null) return;
                View.DefaultCellStyle.Format = value ?? "";
                View.DefaultCellStyle.Alignment = (value ?? "").IndexOfAny(new[] { '0', '#' }) >= 0
                    ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.NotSet;
            }
        }

        public CellStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                if (value != null) Format = value.Format;
            }
        }
    }

    /// <summary>
    /// A text cell that reads typed numbers with thousands separators (and a blank as DBNull) for
    /// numeric data columns; Mono's DataGridView never raises CellParsing, so this is done here.
    /// </summary>
    class TextCell : DataGridViewTextBoxCell
    {
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            DataView dv = DataGridView == null ? null : DataGridView.DataSource as DataView;
            string s = formattedValue as string;
            if (dv != null && s != null && dv.Table.Columns.Contains(OwningColumn.DataPropertyName))
            {
                Type t = dv.Table.Columns[OwningColumn.DataPropertyName].DataType;
                decimal d;
                if (t == typeof(decimal) || t == typeof(double) || t == typeof(int) || t == typeof(short) || t == typeof(long))
                {
                    if (s.Trim() == "") return DBNull.Value;
                    if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.CurrentCulture, out d)) return Convert.ChangeType(d, t);
                }
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }
    }

    public class ColumnCollection : IEnumerable<Column>
    {
        readonly DataGridView view;
        readonly List<Column> cols = new List<Column> { new Column(null) };

        internal ColumnCollection(DataGridView view)
        {
            this.view = view;
        }

        public int Count { get { return cols.Count; } }

        public Column this[int index] { get { return cols[index]; } }

        public Column this[string name] { get { int i = IndexOf(name); return i < 0 ? null : cols[i]; } }

        public int IndexOf(string name)
        {
            return cols.FindIndex(c => c.View != null && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Removes every data column (the fixed column stays).</summary>
        public void Clear()
        {
            cols.RemoveRange(1, cols.Count - 1);
            view.Columns.Clear();
        }

        /// <summary>Adds a column showing data column <paramref name="name"/> after the existing ones.</summary>
        public Column Add(string name, string caption, int width, string format, bool visible)
        {
            DataGridViewTextBoxColumn v = new DataGridViewTextBoxColumn();
            v.CellTemplate = new TextCell();
            v.Name = name;
            v.DataPropertyName = name;
            v.HeaderText = caption;
            v.SortMode = DataGridViewColumnSortMode.NotSortable;
            view.Columns.Add(v);
            Column c = new Column(v);
            c.Width = width;
            c.Format = format;
            c.Visible = visible;
            cols.Add(c);
            return c;
        }

        public IEnumerator<Column> GetEnumerator() { return cols.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Row
    {
        internal Row(object dataSource)
        {
            DataSource = dataSource;
        }

        /// <summary>The row's DataRowView; null for the header row and rows past the end.</summary>
        public object DataSource { get; private set; }
    }

    public class RowCollection
    {
        readonly C1FlexGridBase grid;

        internal RowCollection(C1FlexGridBase grid)
        {
            this.grid = grid;
        }

        public int Count { get { return grid.DataView == null ? 1 : grid.DataView.Count + 1; } }

        public Row this[int index]
        {
            get
            {
                DataView dv = grid.DataView;
                return new Row(dv != null && index >= 1 && index <= dv.Count ? dv[index - 1] : null);
            }
        }
    }

    public class C1FlexGridBase : Control
    {
        /// <summary>
        /// The hosted grid. Rows are added and deleted here, not by the DataGridView (whose new-row
        /// handling recurses endlessly under Mono, and whose Delete raises no events there): Insert,
        /// or Down on the last row, runs AddNewRow; Delete (outside a cell edit) runs DeleteRow.
        /// </summary>
        class GridView : DataGridView
        {
            internal C1FlexGridBase Owner;

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (Owner.DataView != null)
                {
                    int row = CurrentCell == null ? -1 : CurrentCell.RowIndex;
                    if (keyData == Keys.Delete && !IsCurrentCellInEditMode && Owner.AllowDelete && row >= 0)
                    {
                        Owner.DeleteRow(row + 1);
                        return true;
                    }
                    if ((keyData == Keys.Insert || keyData == Keys.Down && row == RowCount - 1) && Owner.AllowAddNew)
                    {
                        EndEdit();
                        int col = CurrentCell == null ? 1 : CurrentCell.ColumnIndex + 1;
                        int added = Owner.AddNewRow();
                        if (added > 0) Owner.Select(added, col);
                        return true;
                    }
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        readonly GridView grid = new GridView();
        object oldValue;

        public C1FlexGridBase()
        {
            grid.Owner = this;
            AllowAddNew = AllowDelete = true;
            grid.Dock = DockStyle.Fill;
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.CellBeginEdit += delegate (object s, DataGridViewCellCancelEventArgs e) { oldValue = grid[e.ColumnIndex, e.RowIndex].Value; };
            grid.CellEndEdit += Grid_CellEndEdit;
            grid.DataError += delegate (object s, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; };
            Controls.Add(grid);
            Cols = new ColumnCollection(grid);
            Rows = new RowCollection(this);
            Styles = new CellStyleCollection(this);
        }

        public event RowColEventHandler AfterAddRow;
        public event RowColEventHandler AfterEdit;
        public event RowColEventHandler BeforeDeleteRow;
        public event RowColEventHandler AfterDeleteRow;

        public ColumnCollection Cols { get; private set; }
        public RowCollection Rows { get; private set; }
        public CellStyleCollection Styles { get; private set; }

        /// <summary>The bound view (null before SetDataBinding).</summary>
        public DataView DataView { get; private set; }

        public bool AllowAddNew { get; set; }

        public bool AllowEditing
        {
            get { return !grid.ReadOnly; }
            set { grid.ReadOnly = !value; }
        }

        public bool AllowDelete { get; set; }

        /// <summary>The current grid row, -1 when there is none.</summary>
        public int Row
        {
            get { return grid.CurrentCell == null ? -1 : grid.CurrentCell.RowIndex + 1; }
        }

        /// <summary>Binds to a DataView (or a DataTable's default view); member and the flag are ignored.</summary>
        public void SetDataBinding(object dataSource, string dataMember, bool hold)
        {
            DataTable table = dataSource as DataTable;
            DataView = table != null ? table.DefaultView : (DataView)dataSource;
            if (Cols.Count == 1 && DataView != null)
                foreach (DataColumn dc in DataView.Table.Columns)
                    Cols.Add(dc.ColumnName, dc.ColumnName, 0, "", true);
            grid.DataSource = DataView;
        }

        /// <summary>Ends any edit in progress, then makes (row, col) the current cell.</summary>
        public void Select(int row, int col)
        {
            grid.EndEdit();
            DataGridViewColumn c = grid.Columns[col - 1];
            if (!c.Visible) c = grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            grid.CurrentCell = grid[c.Index, row - 1];
        }

        /// <summary>Adds a row to the bound view as a user does: AfterAddRow, then the row is committed.
        /// Returns its grid row (-1 if the view's filter no longer shows it).</summary>
        public int AddNewRow()
        {
            if (!AllowAddNew) throw new InvalidOperationException("The grid does not allow adding rows.");
            DataRowView drv = DataView.AddNew();
            Raise(AfterAddRow, DataView.Count, 0);
            drv.EndEdit();
            Resync();
            return RowOf(drv.Row);
        }

        /// <summary>Edits a cell as a user does: sets and commits the value, Tag = old value, AfterEdit.</summary>
        public void SetCellValue(int row, string colName, object value)
        {
            int col = Cols.IndexOf(colName);
            if (col < 1) throw new ArgumentException("No column " + colName, "colName");
            if (!AllowEditing || !Cols[col].AllowEditing) throw new InvalidOperationException("The cell cannot be edited.");
            DataRowView drv = DataRowAt(row);
            object old = drv[colName];
            drv[colName] = value ?? DBNull.Value;
            EndEditAndRaise(drv, row, col, old);
        }

        /// <summary>Deletes a row as a user does: BeforeDeleteRow, delete, AfterDeleteRow.</summary>
        public void DeleteRow(int row)
        {
            if (!AllowDelete) throw new InvalidOperationException("The grid does not allow deleting rows.");
            DataRowView drv = DataRowAt(row);
            Raise(BeforeDeleteRow, row, 0);
            // Mono's DataGridView would keep the deleted row's cell as the current one.
            grid.CurrentCell = null;
            drv.Delete();
            Resync();
            Raise(AfterDeleteRow, row, 0);
        }

        protected override void OnContextMenuChanged(EventArgs e)
        {
            base.OnContextMenuChanged(e);
            grid.ContextMenu = ContextMenu;
        }

        DataRowView DataRowAt(int row)
        {
            DataRowView drv = Rows[row].DataSource as DataRowView;
            if (drv == null) throw new ArgumentOutOfRangeException("row");
            return drv;
        }

        int RowOf(DataRow row)
        {
            for (int i = 0; i < DataView.Count; i++)
                if (DataView[i].Row == row) return i + 1;
            return -1;
        }

        void Raise(RowColEventHandler handler, int row, int col)
        {
            if (handler != null) handler(this, new RowColEventArgs(row, col));
        }

        /// <summary>
        /// Rebuilds the grid's rows from the view. Mono's DataView reports a committed new row as
        /// added a second time, which leaves a blank extra row in the DataGridView otherwise.
        /// </summary>
        void Resync()
        {
            if (grid.DataSource != null && grid.BindingContext != null)
                ((CurrencyManager)grid.BindingContext[DataView]).Refresh();
        }

        void EndEditAndRaise(DataRowView drv, int row, int col, object old)
        {
            drv.EndEdit();
            int r = RowOf(drv.Row);
            Tag = old;
            Raise(AfterEdit, r < 0 ? row : r, col);
        }

        void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (DataView == null || e.RowIndex >= DataView.Count) return;
            EndEditAndRaise(DataView[e.RowIndex], e.RowIndex + 1, e.ColumnIndex + 1, oldValue);
        }
    }
}
