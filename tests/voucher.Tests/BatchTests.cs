/*
 * Tests how lots and serial numbers are collected and saved for an assembly voucher, both through
 * the voucher form and by calling MgBatch.GetItemBatch and MgSerial.GetItemSeris directly. The
 * constructor rebuilds the database and seeds customers, a warehouse, accounts and items flagged
 * for lot or serial tracking. Each test then writes a voucher with the Voucher helper and opens it
 * with App.Open. Form tests queue a dialog handler through Dialogs.Next before the command that
 * opens the dialog. They check the saved ctlo or ctserial rows as one string built by Saved.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FA.Form.Control;
using FA.Global;
using Xunit;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>Lots (MgBatch) and serial numbers (MgSerial) of a voucher, from the form and directly.</summary>
    [Collection("db")]
    public class BatchTests
    {
        /// <summary>
        /// Every voucher, lot and serial row in these tests uses this one stt_rec, so the helpers
        /// and row filters all key on it.
        /// </summary>
        const string Id = "PNE0000001";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a freshly reset and
        /// reseeded database. Being in the "db" collection keeps these tests from running in
        /// parallel with the others that share it.
        /// </summary>
        public BatchTests()
        {
            TestDb.Reset();
            TestDb.Exec(@"INSERT INTO dmkh (ma_kh, ten_kh) VALUES ('KH1', 'Khách một');
                INSERT INTO dmkho (ma_kho, ten_kho, status) VALUES ('K1', 'Kho một', 1);
                INSERT INTO dmnx (tk, ten_tk) VALUES ('154', 'Chi phí dở dang'), ('1561', 'Hàng hóa');
                INSERT INTO dmvt (ma_vt, ten_vt, dvt, tk_vt, ma_kho, lo_yn, seri_yn) VALUES
                    ('TP', 'Thành phẩm', 'cái', '1561', 'K1', 0, 0), ('TPL', 'Thành phẩm theo lô', 'cái', '1561', 'K1', 1, 0),
                    ('C1', 'Linh kiện theo lô', 'cái', '1561', 'K1', 1, 0), ('C2', 'Linh kiện', 'cái', '1561', 'K1', 0, 0),
                    ('S1', 'Linh kiện có serial', 'cái', '1561', 'K1', 0, 1);");
        }

        /// <summary>An assembly voucher (ma_gd 2) of header item ma_vtn with component lines (item, quantity).</summary>
        static void Voucher(string ma_vtn, decimal so_luongn, params object[] lines)
        {
            // The header row takes ln -32768, which later shows up as the header item's ln_item in
            // ctlo and as the base the lot ln values count from.
            TestDb.Exec(string.Format(@"INSERT INTO ph88 (stt_rec, ma_ct, so_ct, ngay_ct, ngay_lct, ma_dvcs, status, ma_gd, ma_nt, ty_gia, ln,
                    ma_kh, ma_vtn, dvtn, he_son, tk_vtn, ma_nx, ma_khon, so_luongn, ha_kho_yn, ma_kieu)
                VALUES ('{0}', 'PNE', '1', '2024-03-01', '2024-03-01', 'CTY', '1', 2, 'VND', 1, -32768, 'KH1', '{1}', 'cái', 1, '1561', '154', 'K1', {2}, 0, '')",
                Id, ma_vtn, so_luongn));
            // Arguments come in (item, quantity) pairs, so i steps by 2 and ln is -32760 + 4 * i.
            // Three pairs give lines -32760, -32752 and -32744.
            for (int i = 0; i < lines.Length; i += 2)
                TestDb.Exec(string.Format(@"INSERT INTO ct88 (stt_rec, ln, ma_vt, dvt, he_so, tk_vt, ma_nx, ma_kho, so_luong, gia, gia_nt, tien, tien_nt)
                    VALUES ('{0}', {1}, '{2}', 'cái', 1, '1561', '154', 'K1', {3}, 0, 0, 0, 0)", Id, -32760 + 4 * i, lines[i], lines[i + 1]));
        }

        static void Edit()
        {
            App.Open(Id);
            Assert.True(vl.DoCommand("Edit"));
        }

        /// <summary>
        /// Types the lots of each line of the dialog in turn (lot, quantity; a null quantity keeps what
        /// the line still lacks) and presses OK.
        /// </summary>
        static void EnterLots(params object[][] lines)
        {
            // The handler passed to Dialogs.Next drives the dialog that the next command opens, so
            // this call must come before that command.
            Dialogs.Next(f =>
            {
                FAGrid item = Dialogs.Find<FAGrid>(f, "grdItem"), grid = Dialogs.Find<FAGrid>(f, "grdBatch");
                for (int line = 0; line < lines.Length; line++)
                {
                    // Row 0 of these grids is their heading row, so dialog line n sits at row n +
                    // 1.
                    item.Select(line + 1, 1);
                    // The lot grid holds only its heading row when a line is selected, so each
                    // line starts with no lots.
                    Assert.Equal(1, grid.Rows.Count);
                    object[] lots = lines[line];
                    for (int i = 0; i < lots.Length; i += 2)
                    {
                        int r = grid.AddNewRow();
                        grid.SetCellValue(r, "ma_lo", lots[i]);
                        if (lots[i + 1] != null) grid.SetCellValue(r, "so_luong", lots[i + 1]);
                    }
                }
                Dialogs.Click(f, "btnOK");
            });
        }

        /// <summary>
        /// string_agg orders by ln_item, then ln, which makes the result independent of insert
        /// order.
        /// </summary>
        static string Saved(string table, string columns)
        {
            return Public.Get_String(TestDb.Scalar("SELECT string_agg(" + columns + ", ' ' ORDER BY ln_item, ln) FROM " + table));
        }

        [Fact]
        public void Lots_typed_for_a_component_after_Ctrl_F2_become_its_Ctlo_rows_and_are_saved()
        {
            Voucher("TP", 1, "C1", 5, "C2", 1, "C1", 2);
            Edit();
            EnterLots(new object[] { "L1", 3m, "L2", null }, new object[] { "L3", null });
            vl.ListGridDetails[0].ContextMenu.MenuItems[0].PerformClick();

            // Only the lot dialog has appeared. Saving adds none because every lot-tracked line is
            // now fully allocated.
            Assert.Single(Dialogs.Seen);
            Assert.True(vl.DoCommand("Save"));
            Assert.Single(Dialogs.Seen);
            // AddBatchNo: nxt 2, ln from the header's ln + 4; a lot without a quantity took what its line still lacked.
            Assert.Equal("-32760:-32764:2:L1:3 -32760:-32760:2:L2:2 -32744:-32756:2:L3:2", Saved("ctlo", "ln_item || ':' || ln || ':' || nxt || ':' || ma_lo || ':' || so_luong::float8"));
        }

        [Fact]
        public void Lots_typed_for_the_header_item_after_Ctrl_F1_are_saved_with_the_voucher()
        {
            Voucher("TPL", 2, "C2", 4);
            Edit();
            EnterLots(new object[] { "LA", 2m });
            // The form's own context menu opens the lot dialog for the header item TPL.
            App.Form.ContextMenu.MenuItems[0].PerformClick();

            Assert.True(vl.DoCommand("Save"));
            Assert.Single(Dialogs.Seen);
            // AddBatchNo4: the header's line -32768, nxt 1, ln from -32768 + 4, the header's warehouse.
            Assert.Equal("-32768:-32764:1:LA:K1:2", Saved("ctlo", "ln_item || ':' || ln || ':' || nxt || ':' || ma_lo || ':' || ma_kho || ':' || so_luong::float8"));
        }

        [Fact]
        public void Save_asks_for_one_serial_number_to_each_unit_and_saves_them_to_Ctserial()
        {
            // Saving opens the serial dialog by itself, since S1 is serial-tracked and has no
            // numbers yet.
            Voucher("TP", 1, "S1", 2);
            Edit();
            Dialogs.Next(f =>
            {
                FAGrid grid = Dialogs.Find<FAGrid>(f, "grdBatch");
                // There are two units, so the grid has a heading row plus one row for each unit.
                Assert.Equal(3, grid.Rows.Count);
                grid.SetCellValue(1, "so_seri_vt", "SN-1");
                grid.SetCellValue(2, "so_seri_vt", "SN-2");
                Dialogs.Click(f, "btnOK");
            });
            Assert.True(vl.DoCommand("Save"));

            Assert.Single(Dialogs.Seen);
            // Serial ln values start at -32768 and step by 4, and each row holds a quantity of 1.
            Assert.Equal("-32760:-32768:2:SN-1:1 -32760:-32764:2:SN-2:1", Saved("ctserial", "ln_item || ':' || ln || ':' || nxt || ':' || so_seri_vt || ':' || so_luong::float8"));
        }

        static DataView Lots()
        {
            // The filter drops the header item's lots (ln_item -32768) and keeps only this
            // voucher's component lots.
            return new DataView(vl.dsVoucher.Tables["Ctlo"]) { RowFilter = "stt_rec = '" + Id + "' AND ln_item <> -32768" };
        }

        static void Lot(int ln_item, int ln, string ma_lo, decimal so_luong)
        {
            TestDb.Exec(string.Format("INSERT INTO ctlo (stt_rec, ln_item, ln, ma_vt, ma_kho, ma_lo, so_luong, nxt) VALUES ('{0}', {1}, {2}, 'C1', 'K1', '{3}', {4}, 2)",
                Id, ln_item, ln, ma_lo, so_luong));
        }

        [Fact]
        public void GetItemBatch_is_null_without_lot_tracked_lines_and_on_save_when_all_are_allocated()
        {
            // C2 is at -32760 and C1 is at -32752, and the lot below gives all 5 units of C1 to
            // L1.
            Voucher("TP", 1, "C2", 4, "C1", 5);
            Lot(-32752, 1, "L1", 5);
            App.Open(Id);
            // With the last argument true, data is returned even though every line is allocated.
            // With false, as on save, the result is null.
            Assert.NotNull(MgBatch.MgBatch.GetItemBatch("PNE", vl.ListDataViews[1], Lots(), true));
            Assert.Null(MgBatch.MgBatch.GetItemBatch("PNE", vl.ListDataViews[1], Lots(), false));
            vl.ListDataViews[1].RowFilter = "ma_vt = 'C2'";
            // Once the view shows only C2, no lot-tracked line is left, so the result is null even
            // with true.
            Assert.Null(MgBatch.MgBatch.GetItemBatch("PNE", vl.ListDataViews[1], Lots(), true));
        }

        [Fact]
        public void GetItemBatch_counts_the_lines_not_fully_allocated_and_fills_lot_stock_from_the_ledger()
        {
            // Lines are C1 5 at -32760, C1 3 at -32752 and C2 1 at -32744. The lots cover 5 of 5
            // and 1 of 3. The L9 lot sits on the C2 line, which is not lot-tracked.
            Voucher("TP", 1, "C1", 5, "C1", 3, "C2", 1);
            Lot(-32760, 1, "L1", 5);
            Lot(-32752, 1, "L1", 1);
            Lot(-32744, 1, "L9", 1);
            // L1 at K1: +10, -4 before the voucher date, +7 after it; the voucher's own -6 does not count.
            TestDb.Exec(@"INSERT INTO ledger_lot (stt_rec, ln_item, ln, ngay_ct, ma_kho, ma_vt, ma_lo, nxt, so_luong) VALUES
                ('A', 0, 1, '2024-02-01', 'K1', 'C1', 'L1', 1, 10), ('B', 0, 1, '2024-02-15', 'K1', 'C1', 'L1', 2, 4),
                ('C', 0, 1, '2024-04-01', 'K1', 'C1', 'L1', 1, 7), ('" + Id + "', 0, 1, '2024-03-01', 'K1', 'C1', 'L1', 2, 6)");
            App.Open(Id);
            DataSet ds = MgBatch.MgBatch.GetItemBatch("PNE", vl.ListDataViews[1], Lots(), false);

            DataTable item = ds.Tables["item"], batch = ds.Tables["batch"];
            // The item table holds only the two C1 lines. The first is fully allocated (t_opened
            // 0), while the second has 1 of 3 chosen and stays open.
            Assert.Equal(new[] { "5:0", "1:1" }, item.Rows.Cast<DataRow>().Select(r => Public.Get_Decimal(r["sl_chon"]).ToString("0.##") + ":" + r["t_opened"]));
            Assert.Equal(1, Public.Get_Int(item.Compute("SUM(t_opened)", "")));
            // There is one batch row for each C1 lot. L9 on the C2 line is absent.
            Assert.Equal(2, batch.Rows.Count);
            DataRow b = batch.Rows[0];
            // ton13 is 10 - 4 = 6 from before the voucher date, and ton14 adds the later +7 to
            // give 13.
            Assert.Equal(new decimal[] { 6, 13, 10, 1 }, new[] { b["ton13"], b["ton14"], b["ton_lk"], b["ok_yn"] }.Select(Public.Get_Decimal));
        }

        [Fact]
        public void GetItemSeris_gives_a_row_to_each_unit_and_is_open_until_each_has_a_number()
        {
            Voucher("TP", 1, "S1", 3);
            // The stored serial SN-1 takes the first unit row, at ln -32768.
            TestDb.Exec("INSERT INTO ctserial (stt_rec, ln_item, ln, ma_vt, so_seri_vt, so_luong) VALUES ('" + Id + "', -32760, -32768, 'S1', 'SN-1', 1)");
            App.Open(Id);
            DataView serials = new DataView(vl.dsVoucher.Tables["Ctserial"]);
            DataSet ds = MgSerial.MgSerial.GetItemSeris("PNE", vl.ListDataViews[1], serials, false);

            DataTable seri = ds.Tables["seri"];
            Assert.Equal(new[] { "SN-1", "", "" }, seri.Rows.Cast<DataRow>().Select(r => Public.Get_String(r["so_seri_vt"])));
            Assert.Equal(new[] { 1, 1, 1 }, seri.Rows.Cast<DataRow>().Select(r => Public.Get_Int(r["so_luong"])));
            // Two of the three units still lack a number, so the line is open.
            Assert.Equal(1, ds.Tables["item"].Rows[0]["t_opened"]);

            TestDb.Exec("INSERT INTO ctserial (stt_rec, ln_item, ln, ma_vt, so_seri_vt, so_luong) VALUES ('" + Id + "', -32760, -32764, 'S1', 'SN-2', 1), ('" + Id + "', -32760, -32760, 'S1', 'SN-3', 1)");
            App.Open(Id);
            // Once all three units have numbers, the call with false returns null.
            Assert.Null(MgSerial.MgSerial.GetItemSeris("PNE", vl.ListDataViews[1], new DataView(vl.dsVoucher.Tables["Ctserial"]), false));
        }
    }
}
