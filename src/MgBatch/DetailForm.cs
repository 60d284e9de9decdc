using System;
using System.Data;
using System.Windows.Forms;
using FA.Global;
using FA.Form.Control;

namespace MgBatch
{
    /// <summary>
    /// The dialog over a voucher's tracked lines (grdItem, above) and the rows of the current line
    /// (grdBatch, below), which can be added, edited and deleted in modes A and E. A new row takes
    /// the line's item, warehouse and unit; each change recounts what the lines still lack. OK and
    /// Cancel set DialogResult; Show() is modal, as the callers read DialogResult on the next line.
    /// </summary>
    public abstract class DetailForm : FAForm
    {
        protected readonly DataView items, details;
        protected readonly FAGrid grdItem = new FAGrid(), grdBatch = new FAGrid();
        readonly CurrencyManager cmItem;

        /// <param name="gridid">Layout (griddef of the voucher type) of grdItem; grididCt that of grdBatch.</param>
        protected DetailForm(DataView dv, DataView dvCt, string gridid, string grididCt, char mode, string title)
        {
            items = dv;
            details = dvCt;
            Text = title;
            grdItem.Name = "grdItem";
            grdItem.Dock = DockStyle.Top;
            grdItem.Height = 160;
            voucherlib.voucherlib.SetGridDefine(voucherlib.voucherlib.Ma_Ct, gridid, grdItem);
            grdItem.AllowAddNew = grdItem.AllowEditing = grdItem.AllowDelete = false;
            grdBatch.Name = "grdBatch";
            grdBatch.Dock = DockStyle.Fill;
            voucherlib.voucherlib.SetGridDefine(voucherlib.voucherlib.Ma_Ct, grididCt, grdBatch);
            grdBatch.AllowAddNew = grdBatch.AllowEditing = grdBatch.AllowDelete = mode == 'A' || mode == 'E';
            Controls.Add(grdBatch);
            Controls.Add(grdItem);
            FA.Form.frmList.AddButtons(this);

            details.Table.TableNewRow += delegate (object s, DataTableNewRowEventArgs e) { if (Line != null) NewRow(e.Row, Line.Row); };
            details.Table.ColumnChanged += delegate (object s, DataColumnChangeEventArgs e) { Changed(e.Row, e.Column.ColumnName); };
            details.Table.RowChanged += delegate { Recount(); };
            details.Table.RowDeleted += delegate { Recount(); };
            cmItem = (CurrencyManager)BindingContext[items];
            cmItem.PositionChanged += delegate { ShowRows(); };
            ShowRows();
            grdItem.SetDataBinding(items, null, false);
            grdBatch.SetDataBinding(details, null, false);
            // A value still being typed in a cell counts when the user presses OK.
            FormClosing += delegate { if (DialogResult == DialogResult.OK) Validate(); };
        }

        /// <summary>The caller reads DialogResult right after Show(), so the dialog is modal.</summary>
        public new void Show()
        {
            ShowDialog();
        }

        /// <summary>The line under grdItem's cursor.</summary>
        protected DataRowView Line
        {
            get { return cmItem.Position < 0 || cmItem.Position >= items.Count ? null : items[cmItem.Position]; }
        }

        /// <summary>Defaults of a row the user adds to the current line.</summary>
        protected virtual void NewRow(DataRow row, DataRow line)
        {
            MgBatch.Fill(row, line);
        }

        /// <summary>Keeps a row's derived values when the user changes column.</summary>
        protected virtual void Changed(DataRow row, string column)
        {
        }

        /// <summary>Recounts sl_chon and t_opened of the lines.</summary>
        protected abstract void Recount();

        /// <summary>Shows the rows of the line under grdItem's cursor.</summary>
        void ShowRows()
        {
            DataRowView line = Line;
            details.RowFilter = line == null ? "1 = 0"
                : "stt_rec = '" + Public.Get_String(line["stt_rec"]).Replace("'", "''") + "' AND ln_item = " + Public.Get_Int(line["ln_item"]);
        }
    }

    /// <summary>The lot dialog (AddBatchNo2, AddBatchNo4): the lines and their lots with the lots' stock.</summary>
    public class frmDetail : DetailForm
    {
        public static DataView dv;
        public static DataView dvCt;
        public static string gridid;
        public static string grididCt;
        public static char M_MODE;

        public frmDetail()
            : base(dv, dvCt, gridid, grididCt, M_MODE, SysMessage.Str("M12"))
        {
        }

        /// <summary>A new lot row takes the line's item and prices and what the line still lacks.</summary>
        protected override void NewRow(DataRow row, DataRow line)
        {
            base.NewRow(row, line);
            decimal rest = Public.Get_Decimal(line["so_luong"]) - Public.Get_Decimal(line["sl_chon"]);
            row["so_luong"] = rest > 0 ? rest : 0;
        }

        protected override void Changed(DataRow row, string column)
        {
            MgBatch.LotChanged(row, column);
        }

        protected override void Recount()
        {
            MgBatch.Recount(items.Table, details.Table);
        }
    }

    /// <summary>The same lot dialog as opened by AddBatchNo and AddBatchNo3 (shares frmDetail's statics).</summary>
    public class frmDetail2 : frmDetail
    {
    }
}
