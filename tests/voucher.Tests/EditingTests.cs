/*
 * Drives the voucher form through typed header fields, lookups and detail-grid edits, and checks
 * what each edit recomputes. It uses Catalogue and Voucher, which ImportTests and PriceAndLotTests
 * also load. The worked numbers come from SP1's structure, split type K01, and SP1 stock in K1 of
 * 40 received and 15 issued. EditVoucher loads V1 and puts the form in edit mode, after which Grid
 * and Lines read the first detail grid and its view, ListDataViews[1].
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FA.Form;
using FA.Form.Control;
using FA.Global;
using Xunit;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>The header fields' lookups and what they compute, the grid's edits, LookUpLib and Stock.</summary>
    [Collection("db")]
    public class EditingTests
    {
        /// <summary>A product SP1 whose structure makes 100 from 20 of VT1, and split type K01 that makes 7 VT1 and 3 VT2 from 10 SP1.</summary>
        internal const string Catalogue = @"
            INSERT INTO dmkh (ma_kh, ten_kh, ong_ba) VALUES ('KH1', 'Khách một', 'Ông Một');
            INSERT INTO dmkho (ma_kho, ten_kho, status, ma_dvcs2) VALUES ('K1', 'Kho một', 1, 'CTY');
            INSERT INTO dmnx (tk, ten_tk) VALUES ('154', 'Chi phí dở dang'), ('1551', 'Thành phẩm'), ('1521', 'Nguyên liệu');
            INSERT INTO dmvt (ma_vt, ten_vt, dvt, tk_vt, ma_kho, lo_yn) VALUES ('SP1', 'Sản phẩm một', 'CAI', '1551', 'K1', 1),
                ('SP2', 'Sản phẩm hai', 'CAI', '1551', 'K1', 0), ('VT1', 'Vật tư một', 'KG', '1521', 'K1', 0), ('VT2', 'Vật tư hai', 'KG', '1521', 'K1', 0);
            INSERT INTO dmqddvt (ma_vt, dvt, he_so) VALUES ('SP1', 'CAI', 1), ('SP2', 'CAI', 1), ('SP1', 'THUNG', 12);
            INSERT INTO dmbom (ma_cau_truc, ma_sp, ngay_hl1, ngay_hl2) VALUES ('BOM1', 'SP1', '2000-01-01', '2099-12-31');
            INSERT INTO dmbom1 (ma_cau_truc, ma_vt, status, dvt, sl_sp, he_so, so_luong) VALUES ('BOM1', 'VT1', '1', 'KG', 100, 1, 20);
            INSERT INTO dmxuattach (ma_kieu, ma_vt, ngay_hl1, ngay_hl2, so_luong) VALUES ('K01', 'SP1', '2000-01-01', '2099-12-31', 10);
            INSERT INTO dmxuattach1 (ma_kieu, ma_vt, ngay_hl1, ngay_hl2, ma_vt1, dvt, so_luong, tyle) VALUES
                ('K01', 'SP1', '2000-01-01', '2099-12-31', 'VT1', 'KG', 7, 0.7), ('K01', 'SP1', '2000-01-01', '2099-12-31', 'VT2', 'KG', 3, 0.3);
            INSERT INTO ledger_stock (stt_rec, ln, ma_ct, ngay_ct, ma_dvcs, ma_kho, ma_vt, nxt, so_luong) VALUES
                ('X1', 1, 'PNE', '2024-01-01', 'CTY', 'K1', 'SP1', 1, 40), ('X2', 1, 'PNE', '2024-01-02', 'CTY', 'K1', 'SP1', 2, 15);";

        /// <summary>Voucher V1 (ma_gd 2, 50 received, linked to a rework line) with lines of 4 and 2 and a cost of 90.</summary>
        internal const string Voucher = @"
            INSERT INTO ph88 (stt_rec, ma_ct, so_ct, ngay_ct, ma_dvcs, status, ma_gd, ma_nt, ty_gia, ln, so_luongn, t_cp_nt, t_cp, stt_rec_rew, ln_rew)
                VALUES ('V1', 'PNE', '1', CURRENT_DATE, 'CTY', '2', 2, 'VND', 1, -32768, 50, 90, 90, 'R1', 1);
            INSERT INTO ct88 (stt_rec, ln, ma_vt, ma_kho, so_luong, gia_nt, gia) VALUES ('V1', -32760, 'VT1', 'K1', 4, 1, 1), ('V1', -32752, 'VT2', 'K1', 2, 1, 1);
            INSERT INTO ctlo (stt_rec, ln_item, ln, ma_vt, ma_lo, so_luong) VALUES ('V1', -32760, 1, 'VT1', 'L1', 4), ('V1', -32752, 1, 'VT2', 'L2', 2);
            INSERT INTO ctserial (stt_rec, ln_item, ln, ma_vt, so_seri_vt) VALUES ('V1', -32752, 1, 'VT2', 'S1');";

        /// <summary>
        /// Each test starts from a reset database holding only Catalogue; V1 is added only by
        /// EditVoucher.
        /// </summary>
        public EditingTests()
        {
            TestDb.Reset();
            TestDb.Exec(Catalogue);
        }

        /// <summary>
        /// Grid row 1 is the first line, ListDataViews[1][0], and row 2 is the second.
        /// </summary>
        static FAGrid Grid { get { return vl.ListGridDetails[0]; } }

        internal static string Lines()
        {
            // Lines render in view order as item:quantity with up to two decimals, so V1 as loaded
            // gives "VT1:4 VT2:2".
            return string.Join(" ", vl.ListDataViews[1].Cast<DataRowView>().Select(r => r["ma_vt"] + ":" + Public.Get_Decimal(r["so_luong"]).ToString("0.##")));
        }

        static voucher EditVoucher()
        {
            TestDb.Exec(Voucher);
            voucher f = App.Open("V1");
            Assert.True(vl.DoCommand("Edit"));
            return f;
        }

        [Fact]
        public void Choosing_a_product_fills_the_header_and_expands_its_structure()
        {
            voucher f = EditVoucher();
            // ton13 is 40 − 15 = 25. The single line VT1:10 is the 50 received × 20 / 100 from
            // BOM1, and it replaces V1's two lines.
            Ui.Type(f.txtMa_vtn, "SP1");
            Assert.Equal("Sản phẩm một|CAI|1|1551|154|K1|25", string.Join("|", new[] { "ten_vtn", "dvtn", "he_son", "tk_vtn", "ma_nx", "ma_khon", "ton13" }
                .Select(c => c == "he_son" || c == "ton13" ? Public.Get_Decimal(vl.drvPh[c]).ToString("0.##") : Public.Get_String(vl.drvPh[c]))));
            Assert.Equal("VT1:10", Lines());
        }

        [Fact]
        public void A_production_order_code_is_looked_up_and_names_the_header_items_lot()
        {
            TestDb.Exec("INSERT INTO dmpokhsx (po_khsx, ten_po_khsx) VALUES ('P01', 'Kế hoạch một');");
            voucher f = EditVoucher();
            Ui.Type(f.txtMa_vtn, "SP1");
            // Once SP1 is the header item, typing P01 gives a lot row whose code begins "P01-".
            Ui.Type(f.txtpo_khsx, "P01");
            Assert.Equal("P01", vl.drvPh["po_khsx"]);
            Assert.Contains("P01-", vl.ListDataViews[2].Cast<DataRowView>().Select(r => Public.Get_String(r["ma_lo"])));
        }

        [Fact]
        public void Changing_the_quantity_rescales_the_lines()
        {
            voucher f = EditVoucher();
            Ui.Type(f.txtMa_vtn, "SP1");
            // 100 × 20 / 100 gives 20 of VT1.
            Ui.Type(Ui.Field<FANumericSoLuong>(f, "txtSo_luongn"), 100m);
            Assert.Equal("VT1:20", Lines());
        }

        [Fact]
        public void Choosing_a_split_type_fills_the_header_and_the_split_lines()
        {
            voucher f = App.Open();
            Assert.True(vl.DoCommand("New"));
            // The quantity is typed first. K01 then sets SP1 as the header item and gives 30 × 7 /
            // 10 = 21 VT1 and 30 × 3 / 10 = 9 VT2.
            Ui.Type(Ui.Field<FANumericSoLuong>(f, "txtSo_luongn"), 30m);
            Ui.Type(f.txtMa_kieu, "K01");
            Assert.Equal("SP1 K01", vl.drvPh["ma_vtn"] + " " + vl.drvPh["ma_kieu"]);
            Assert.Equal("VT1:21 VT2:9", Lines());
        }

        [Fact]
        public void Transaction_code_relabels_the_product_fields_and_shows_ty_le_only_under_1()
        {
            voucher f = App.Open();
            Assert.True(vl.DoCommand("New"));
            Ui.Type(f.txtMa_Gd, 2m);
            Assert.Equal("Mã hàng nhập", Ui.Field<FALabel>(f, "lblMa_vt").Value);
            Assert.False(Grid.Cols["ty_le"].Visible);
            Assert.StartsWith("Lắp ráp", Public.Get_String(vl.drvPh["ten_gd"]));
            Ui.Type(f.txtMa_Gd, 1m);
            Assert.Equal("Mã hàng xuất", Ui.Field<FALabel>(f, "lblMa_vt").Value);
            Assert.True(Grid.Cols["ty_le"].Visible);
        }

        [Fact]
        public void A_partial_code_opens_the_pick_list_and_cancelling_leaves_the_field_as_typed()
        {
            voucher f = App.Open();
            Assert.True(vl.DoCommand("New"));
            int listed = -1;
            // The queued handler answers the pick list when it opens: it counts the rows and
            // cancels.
            Dialogs.Next(d => { listed = Dialogs.Find<DataGridView>(d, "grdList").Rows.Count; Dialogs.Click(d, "btnCancel"); });
            Ui.Type(f.txtMa_vtn, "SP");
            // "SP" matches SP1 and SP2. The first line of Dialogs.Last is the list's title, and
            // cancelling keeps the typed text and leaves the name blank.
            Assert.Equal(2, listed);
            Assert.Equal("Danh mục vật tư", Dialogs.Last.Split('\n')[0]);
            Assert.Equal("SP", f.txtMa_vtn.Value);
            Assert.Equal("", Public.Get_String(vl.drvPh["ten_vtn"]));
        }

        [Fact]
        public void Changing_a_quantity_or_price_in_the_grid_recomputes_amounts_totals_and_cost_allocation()
        {
            EditVoucher();
            Grid.SetCellValue(1, "gia_nt", 5m);
            // The local cost is shared out like the foreign one, and each amount carries its share.
            Assert.Equal("80|80|60|30|60|30", string.Join("|", new object[] { vl.ListDataViews[1][0]["tien"], vl.ListDataViews[1][0]["tien_nt"],
                vl.ListDataViews[1][0]["cp_nt"], vl.ListDataViews[1][1]["cp_nt"], vl.ListDataViews[1][0]["cp"], vl.ListDataViews[1][1]["cp"] }.Select(v => Public.Get_Decimal(v).ToString("0.##"))));
            Grid.SetCellValue(2, "so_luong", 3m);
            Assert.Equal(7m, Public.Get_Decimal(vl.drvPh["t_so_luong"]));
            Assert.Equal("51|39", Public.Get_Decimal(vl.ListDataViews[1][0]["cp_nt"]).ToString("0") + "|" + Public.Get_Decimal(vl.ListDataViews[1][1]["cp_nt"]).ToString("0"));
            // The shares still add up to 90, so t_tien is 20 + 3 + 90 = 113, written here with the
            // rounded shares.
            Assert.Equal(20m + 51m + 3m + 39m, Public.Get_Decimal(vl.drvPh["t_tien"]));
        }

        [Fact]
        public void Deleting_a_grid_row_removes_its_lots_and_serials_and_recomputes_the_totals()
        {
            EditVoucher();
            // Row 2 is line -32752 (VT2). Its lot L2 and serial S1 go with it, and CurrentRows
            // skips the rows left in the tables as deleted.
            Grid.DeleteRow(2);
            DataTable lots = vl.dsVoucher.Tables["Ctlo"], serials = vl.dsVoucher.Tables["Ctserial"];
            Assert.Equal("-32760", string.Join(",", lots.Select("", "", DataViewRowState.CurrentRows).Select(r => r["ln_item"])));
            Assert.Empty(serials.Select("", "", DataViewRowState.CurrentRows));
            Assert.Equal(4m, Public.Get_Decimal(vl.drvPh["t_so_luong"]));
        }

        [Fact]
        public void Width_reduction_tick_shows_the_split_type_and_its_document_instead_of_the_rework_document()
        {
            voucher f = App.Open();
            Assert.True(vl.DoCommand("New"));
            FACheckBox tick = Ui.Field<FACheckBox>(f, "txtHa_kho_yn");
            // A new voucher shows the tick and the rework document and hides the split type.
            Assert.True(tick.Visible && Ui.Field<Control>(f, "txtSo_ct_rew").Visible && !f.txtMa_kieu.Visible);
            Ui.Type(tick, true);
            // Ui.Type sets the tick, then the click handler is invoked by name to switch which
            // document fields show.
            Ui.Call(f, "txtHa_kho_yn_MouseClick", tick, null);
            Assert.True(f.txtMa_kieu.Visible && Ui.Field<Control>(f, "txtSo_ct_hkg").Visible && !Ui.Field<Control>(f, "txtSo_ct_rew").Visible);
            Ui.Type(f.txtMa_Gd, 2m);
            // Under ma_gd 2, a refresh hides the tick, the split type and the rework document.
            vl.Refresh();
            Assert.False(tick.Visible || f.txtMa_kieu.Visible || Ui.Field<Control>(f, "txtSo_ct_rew").Visible);
        }

        [Fact]
        public void LookUpLib_takes_a_single_exact_match_under_its_filter_without_a_window()
        {
            // THUNG is the unit of only one dmqddvt row, so its he_so of 12 comes back without a
            // window. CAI belongs to SP1 and SP2, and the filter leaves only SP2's row.
            Assert.Equal(12m, Public.Get_Decimal(new LookUpLib("THUNG", true, true, "dmqddvt").drvReturn["he_so"]));
            Assert.Equal("SP2", new LookUpLib("CAI", true, true, "ma_vt = 'SP2'", "dmqddvt").drvReturn["ma_vt"]);
            Assert.Empty(Dialogs.Seen);
            // Without the filter CAI is the unit of two items, so the list opens.
            Dialogs.Next(d => { Dialogs.Find<DataGridView>(d, "grdList").CurrentCell = Dialogs.Find<DataGridView>(d, "grdList").Rows[1].Cells[0]; Dialogs.Click(d, "btnOK"); });
            // The handler picks row index 1. Both CAI rows have he_so 1, so either one gives 1.
            Assert.Equal(1m, Public.Get_Decimal(new LookUpLib("CAI", true, true, "dmqddvt").drvReturn["he_so"]));
            Assert.Single(Dialogs.Seen);
        }

        [Fact]
        public void Stock_on_hand_is_receipts_less_issues_and_recalc_posts_the_item_vouchers_first()
        {
            // V9 is an unposted ma_gd 1 voucher for 5 SP1 in K1.
            TestDb.Exec(@"INSERT INTO ph88 (stt_rec, ma_ct, ngay_ct, ma_dvcs, status, ma_gd, ma_vtn, ma_khon, so_luongn, he_son)
                VALUES ('V9', 'PNE', '2024-02-01', 'CTY', '2', 1, 'SP1', 'K1', 5, 1)");
            // Without recalculation only ledger_stock counts, giving 40 − 15 = 25. With it, V9 is
            // posted first as an issue of 5, leaving 20.
            Assert.Equal(25m, solib.Stock.Get_Ton13("K1", "SP1", false));
            Assert.Equal(20m, solib.Stock.Get_Ton13("K1", "SP1", true));
        }
    }
}
