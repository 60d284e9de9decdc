using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FA.Global;

namespace MgBatch
{
    /// <summary>
    /// Lots of a voucher's lines. GetItemBatch gives the lines whose item is lot-tracked with the
    /// quantity still to allocate ("item") and their lot rows with each lot's stock ("batch"), which
    /// frmDetail / frmDetail2 show for editing. The helpers are shared with MgSerial.
    /// </summary>
    public class MgBatch
    {
        /// <param name="maCt">Voucher type of the caller.</param>
        /// <param name="master">The lines: stt_rec, ln, ma_vt, ma_kho, dvt, he_so, so_luong, gia_nt, gia
        /// (the ct88 lines, or the header with its columns renamed to these).</param>
        /// <param name="lots">The lines' lot rows so far (Ctlo rows).</param>
        /// <param name="mode">true when the user asks for the lots (the context menu); false on save,
        /// which asks only while a line is not fully allocated.</param>
        /// <returns>null when no line's item has dmvt.lo_yn = 1, or with mode false when every line is
        /// allocated in full; else the tables "item" and "batch".</returns>
        public static DataSet GetItemBatch(string maCt, DataView master, DataView lots, bool mode)
        {
            DataTable item = Items(master, "lo_yn");
            if (item == null)
                return null;
            DataTable batch = Details(lots, item, "batch");
            FillStock(batch.Select());
            foreach (DataRow b in batch.Rows)
                SetIfChanged(b, "ok_yn", Kept(b) ? 1 : 0);
            Recount(item, batch);
            return Result(item, batch, mode);
        }

        /// <summary>The dataset of item and detail, or null when nothing is open and mode is false.</summary>
        internal static DataSet Result(DataTable item, DataTable detail, bool mode)
        {
            if (!mode && Public.Get_Int(item.Compute("SUM(t_opened)", "")) == 0)
                return null;
            DataSet ds = new DataSet();
            ds.Tables.Add(item);
            ds.Tables.Add(detail);
            return ds;
        }

        /// <summary>
        /// The rows of master whose item has the dmvt flag set (lo_yn, seri_yn), with ln as ln_item,
        /// or null when there is none. sl_chon and t_opened are left for Count to fill.
        /// </summary>
        internal static DataTable Items(DataView master, string flag)
        {
            string[] codes = master.Cast<DataRowView>().Select(r => Public.Get_String(r["ma_vt"])).Distinct().ToArray();
            HashSet<string> tracked = new HashSet<string>(Sql.Query(Public.cn,
                "SELECT ma_vt FROM dmvt WHERE " + flag + " = 1 AND ma_vt = ANY(@p0)", new object[] { codes })
                .Rows.Cast<DataRow>().Select(r => Public.Get_String(r["ma_vt"])));

            DataTable item = new DataTable("item");
            foreach (string c in new string[] { "stt_rec", "ma_vt", "ten_vt", "ma_kho", "dvt", "po_khsx", "dau_tuan" })
                item.Columns.Add(c, typeof(string));
            item.Columns.Add("ln_item", typeof(int));
            foreach (string c in new string[] { "he_so", "so_luong", "gia_nt", "gia", "sl_chon" })
                item.Columns.Add(c, typeof(decimal));
            item.Columns.Add("t_opened", typeof(int));

            foreach (DataRowView r in master)
            {
                if (!tracked.Contains(Public.Get_String(r["ma_vt"])))
                    continue;
                DataRow i = item.NewRow();
                foreach (DataColumn c in item.Columns)
                    if (master.Table.Columns.Contains(c.ColumnName))
                        i[c] = r[c.ColumnName];
                i["ln_item"] = Public.Get_Int(r["ln"]);
                item.Rows.Add(i);
            }
            return item.Rows.Count == 0 ? null : item;
        }

        /// <summary>A copy of the rows of view that belong to a line of item, as a free table (no keys).</summary>
        internal static DataTable Details(DataView view, DataTable item, string name)
        {
            HashSet<string> lines = new HashSet<string>(item.Rows.Cast<DataRow>().Select(Key));
            DataTable detail = view.Table.Clone();
            detail.TableName = name;
            detail.PrimaryKey = null;
            detail.Constraints.Clear();
            foreach (DataColumn c in detail.Columns)
                c.AllowDBNull = true;
            foreach (DataRowView r in view)
                if (lines.Contains(Key(r.Row)))
                    detail.Rows.Add(r.Row.ItemArray);
            return detail;
        }

        /// <summary>The line a row belongs to: its stt_rec and ln_item.</summary>
        internal static string Key(DataRow r)
        {
            return Public.Get_String(r["stt_rec"]) + "\n" + Public.Get_Int(r["ln_item"]);
        }

        /// <summary>A new detail row takes the line's columns (item, warehouse, unit, ...) but not its quantity.</summary>
        internal static void Fill(DataRow detail, DataRow item)
        {
            foreach (DataColumn c in item.Table.Columns)
                if (c.ColumnName != "so_luong" && detail.Table.Columns.Contains(c.ColumnName))
                    detail[c.ColumnName] = item[c];
        }

        /// <summary>
        /// Per line: sl_chon = the sum of amount over its detail rows, t_opened = 1 while that differs
        /// from needed (the line is not fully allocated), else 0.
        /// </summary>
        internal static void Count(DataTable item, DataTable detail, Func<DataRow, decimal> amount, Func<DataRow, decimal> needed)
        {
            Dictionary<string, decimal> sums = new Dictionary<string, decimal>();
            foreach (DataRow d in detail.Select())
            {
                decimal s;
                sums.TryGetValue(Key(d), out s);
                sums[Key(d)] = s + amount(d);
            }
            foreach (DataRow i in item.Rows)
            {
                decimal s;
                sums.TryGetValue(Key(i), out s);
                SetIfChanged(i, "sl_chon", s);
                SetIfChanged(i, "t_opened", s != needed(i) ? 1 : 0);
            }
        }

        internal static void SetIfChanged(DataRow r, string column, object value)
        {
            if (!r[column].Equals(value))
                r[column] = value;
        }

        /// <summary>Lot rows that AddBatchNo* keep: an item, a lot or a location, and a quantity.</summary>
        internal static bool Kept(DataRow b)
        {
            return Public.Get_String(b["ma_vt"]) != "" && (Public.Get_String(b["ma_lo"]) != "" || Public.Get_String(b["ma_vi_tri"]) != "")
                && Public.Get_Decimal(b["so_luong"]) != 0;
        }

        internal static void Recount(DataTable item, DataTable batch)
        {
            Count(item, batch, b => Kept(b) ? Public.Get_Decimal(b["so_luong"]) : 0, i => Public.Get_Decimal(i["so_luong"]));
        }

        /// <summary>
        /// Fills each lot row's stock from the lot ledger, leaving out the voucher's own postings, in the
        /// row's unit (ledger quantity / he_so): ton13 the balance at the voucher date, ton14 the balance
        /// over all dates, ton_lk the quantity received up to the voucher date.
        /// </summary>
        internal static void FillStock(DataRow[] rows)
        {
            if (rows.Length == 0)
                return;
            DateTime ngay_ct = voucherlib.voucherlib.drvPh == null ? DateTime.Today : Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
            DataTable stock = Sql.Query(Public.cn,
                "SELECT ma_kho, ma_vt, ma_lo, sum(CASE WHEN ngay_ct <= @p2 THEN s ELSE 0 END) AS ton13, sum(s) AS ton14,"
                + " sum(CASE WHEN ngay_ct <= @p2 AND nxt = 1 THEN so_luong ELSE 0 END) AS ton_lk"
                + " FROM (SELECT *, CASE nxt WHEN 1 THEN so_luong ELSE -so_luong END AS s FROM ledger_lot"
                + " WHERE ma_vt = ANY(@p0) AND stt_rec <> ALL(@p1)) l GROUP BY ma_kho, ma_vt, ma_lo",
                rows.Select(r => Public.Get_String(r["ma_vt"])).Distinct().ToArray(),
                rows.Select(r => Public.Get_String(r["stt_rec"])).Distinct().ToArray(), ngay_ct.Date);
            foreach (DataRow r in rows)
            {
                DataRow s = stock.Rows.Cast<DataRow>().FirstOrDefault(x => Public.Get_String(x["ma_kho"]) == Public.Get_String(r["ma_kho"])
                    && Public.Get_String(x["ma_vt"]) == Public.Get_String(r["ma_vt"]) && Public.Get_String(x["ma_lo"]) == Public.Get_String(r["ma_lo"]));
                decimal he_so = Public.Get_Decimal(r["he_so"]) == 0 ? 1 : Public.Get_Decimal(r["he_so"]);
                foreach (string c in new string[] { "ton13", "ton14", "ton_lk" })
                    SetIfChanged(r, c, s == null ? 0 : Public.Get_Decimal(s[c]) / he_so);
            }
        }

        /// <summary>
        /// Keeps a lot row's derived values as the user edits it: the stock when the lot or warehouse
        /// changes, the amounts (quantity × price) and ok_yn (the row will be kept).
        /// </summary>
        internal static void LotChanged(DataRow b, string column)
        {
            if (column == "ma_lo" || column == "ma_kho" || column == "ma_vt")
                FillStock(new DataRow[] { b });
            if (column == "so_luong" || column == "gia" || column == "gia_nt")
            {
                decimal so_luong = Public.Get_Decimal(b["so_luong"]);
                SetIfChanged(b, "tien", FA.Global.Math.Round(so_luong * Public.Get_Decimal(b["gia"]), Public.M_ROUND_TIEN));
                SetIfChanged(b, "tien_nt", FA.Global.Math.Round(so_luong * Public.Get_Decimal(b["gia_nt"]), Public.M_ROUND_TIEN_NT));
            }
            SetIfChanged(b, "ok_yn", Kept(b) ? 1 : 0);
        }
    }
}
