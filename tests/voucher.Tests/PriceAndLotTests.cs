/*
 * Seeds three stored vouchers on top of the catalogue. A1 is in VND under ma_gd 1, with lines of 6
 * and 4 split 0.6 and 0.4. A2 is in USD at 25000 under ma_gd 2, with one line of 4. A3 is for SP1,
 * with production order P01 and lot P01-W1. The tests type header prices and quantities or edit
 * grid cells, and trace how header price, a line's ty_le share, quantity and exchange rate give
 * prices and amounts in both currencies. Each test opens the form itself, and Dispose closes it
 * afterwards.
 */
using System;
using System.Data;
using System.Linq;
using FA.Form.Control;
using FA.Global;
using Xunit;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>How the form prices the lines and the header in both currencies and keeps a lot's production order, each shown by a user's steps.</summary>
    [Collection("db")]
    public class PriceAndLotTests : IDisposable
    {
        public PriceAndLotTests()
        {
            TestDb.Reset();
            TestDb.Exec(EditingTests.Catalogue + @"
                INSERT INTO ph88 (stt_rec, ma_ct, so_ct, ngay_ct, ngay_lct, ma_dvcs, status, ma_kh, ma_gd, ma_nt, ty_gia, ln, ma_vtn, dvtn, he_son,
                    tk_vtn, ma_nx, ma_khon, so_luongn, so_luongn0, po_khsx, dau_tuan) VALUES
                    ('A1', 'PNE', 'PNE001', '2024-01-10', '2024-01-10', 'CTY', '1', 'KH1', 1, 'VND', 1, -32768, 'SP2', 'cái', 1, '155', '154', 'K1', 10, 10, '', ''),
                    ('A2', 'PNE', 'PNE002', '2024-01-11', '2024-01-11', 'CTY', '1', 'KH1', 2, 'USD', 25000, -32768, 'SP2', 'cái', 1, '155', '154', 'K1', 2, 2, '', ''),
                    ('A3', 'PNE', 'PNE003', '2024-01-12', '2024-01-12', 'CTY', '1', 'KH1', 1, 'VND', 1, -32768, 'SP1', 'cái', 1, '155', '154', 'K1', 5, 5, 'P01', 'W1');
                INSERT INTO ct88 (stt_rec, ln, ma_vt, dvt, he_so, tk_vt, ma_nx, ma_kho, so_luong, so_luong0, tyle, gia, gia_nt, tien, tien_nt, cp, cp_nt) VALUES
                    ('A1', -32760, 'VT1', 'tấm', 1, '152', '154', 'K1', 6, 6, 0.6, 0, 0, 0, 0, 0, 0),
                    ('A1', -32752, 'VT2', 'kg', 1, '152', '154', 'K1', 4, 4, 0.4, 0, 0, 0, 0, 0, 0),
                    ('A2', -32760, 'VT1', 'tấm', 1, '152', '154', 'K1', 4, 4, 1, 0, 0, 0, 0, 0, 0);
                INSERT INTO ctlo (stt_rec, ln_item, ln, ma_ct, so_ct, ngay_ct, ma_kho, ma_vt, ma_lo, dvt, he_so, so_luong, po_khsx, dau_tuan, ngay_sx, nxt, ma_gd) VALUES
                    ('A3', -32768, -32764, 'PNE', 'PNE003', '2024-01-12', 'K1', 'SP1', 'P01-W1', 'cái', 1, 5, 'P01', 'W1', '2024-01-02', 1, 1);");
        }

        public void Dispose() { App.Close(); }

        /// <summary>
        /// Opens the stored voucher, asserts that the Edit command succeeds, and returns the form
        /// App holds.
        /// </summary>
        static global::voucher.voucher Edit(string stt_rec)
        {
            App.Open(stt_rec);
            Assert.True(vl.DoCommand("Edit"));
            return App.Form;
        }

        [Fact]
        public void Lots_taken_from_the_lot_dialog_keep_their_production_order()
        {
            var form = Edit("A3");
            Dialogs.Next(f => Dialogs.Click(f, "btnOK"));
            // The lot dialog that AddBatchNo4 opens is confirmed by the queued handler, and the
            // single lot row left for A3 carries po_khsx P01.
            Ui.Call(form, "AddBatchNo4", true);
            DataRow lot = Assert.Single(vl.dsVoucher.Tables["Ctlo"].Select("stt_rec = 'A3'"));
            Assert.Equal("P01", lot["po_khsx"]);
        }

        [Fact]
        public void A_price_equal_to_the_old_quantity_is_still_spread_over_the_lines()
        {
            var form = Edit("A1");
            var qty = Ui.Field<FANumericSoLuong>(form, "txtSo_luongn");
            // Quantity 10, the stored value, is typed twice before the header price of 10. The
            // header amount 10 × 10 = 100 is then spread by 0.6 and 0.4 into 60 and 40.
            Ui.Type(qty, 10m);
            Ui.Type(qty, 10m);
            Ui.Type(Ui.Field<FANumericGiaNt>(form, "txtGia_vtn_nt"), 10m);
            Assert.Equal(new[] { 60m, 40m }, vl.ListDataViews[1].Cast<DataRowView>().Select(r => (decimal)r["tien_nt"]));
        }

        [Fact]
        public void A_rate_typed_into_a_new_base_currency_line_saves_its_local_price_and_amount()
        {
            var form = App.Open();
            Assert.True(vl.DoCommand("New"));
            Ui.Type(Ui.Field<FATextBox>(form, "txtMa_Kh"), "KH1");
            Ui.Type(Ui.Field<FATextBox>(form, "txtMa_vtn"), "SP2");
            Ui.Type(Ui.Field<FANumericSoLuong>(form, "txtSo_luongn"), 2m);
            // In the base currency the header amount is 2 × 500000 = 1,000,000.
            Ui.Type(Ui.Field<FANumericGiaNt>(form, "txtGia_vtn_nt"), 500000m);
            var grid = vl.ListGridDetails[0];
            foreach (var line in new[] { new object[] { "VT1", 2m, 60m }, new object[] { "VT2", 8m, 40m } })
            {
                int r = grid.AddNewRow();
                grid.SetCellValue(r, "ma_vt", line[0]);
                grid.SetCellValue(r, "ma_kho", "K1");
                grid.SetCellValue(r, "so_luong", line[1]);
                // ty_le is a percent of the header amount. 60 gives 600,000, or 300,000 each over
                // 2; 40 gives 400,000, or 50,000 each over 8. t_tien is 1,000,000.
                grid.SetCellValue(r, "ty_le", line[2]);
            }
            Assert.True(vl.DoCommand("Save"), Dialogs.Last);
            Assert.Equal("300000/600000 50000/400000 1000000", TestDb.Scalar(
                "SELECT string_agg(gia::float8 || '/' || tien::float8, ' ' ORDER BY c.ln) || ' ' || max(t_tien)::float8 FROM ct88 c JOIN ph88 USING (stt_rec) WHERE stt_rec = '" + vl.curVoucherID + "'"));
        }

        [Fact]
        public void A_foreign_line_priced_by_its_rate_or_by_a_typed_amount_keeps_both_currencies_at_the_exchange_rate()
        {
            var form = Edit("A2");
            // The header is 50 USD × 2 = 100. ty_le 100 puts all of it on the line: gia_nt is 100
            // / 4 = 25, gia is 25 × 25000 = 625,000, and tien is 100 × 25000 = 2,500,000.
            Ui.Type(Ui.Field<FANumericGiaNt>(form, "txtGia_vtn_nt"), 50m);
            var grid = vl.ListGridDetails[0];
            grid.SetCellValue(1, "ty_le", 100m);
            Func<string> line = () => string.Join("|", new[] { "gia_nt", "gia", "tien_nt", "tien" }.Select(c => Public.Get_Decimal(vl.ListDataViews[1][0][c]).ToString("0.##")));
            Assert.Equal("25|625000|100|2500000", line());
            // A typed amount of 120 keeps gia_nt at 25 and converts tien to 120 × 25000 =
            // 3,000,000, which is also t_tien.
            grid.SetCellValue(1, "tien_nt", 120m);
            Assert.Equal("25|625000|120|3000000", line());
            Assert.Equal(3000000m, Public.Get_Decimal(vl.drvPh["t_tien"]));
        }

        [Fact]
        public void Receipt_in_a_foreign_currency_shows_the_foreign_unit_price_in_the_header()
        {
            var form = Edit("A2");
            // A line price of 25 × 4 = 100 USD over the header quantity of 2 gives a header price
            // of 50 in both the field and the row, and 50 × 25000 = 1,250,000 locally.
            vl.ListGridDetails[0].SetCellValue(1, "gia_nt", 25m);
            Assert.Equal(50m, Ui.Field<FANumericGiaNt>(form, "txtGia_vtn_nt").Value);
            Assert.Equal(50m, vl.drvPh["gia_vtn_nt"]);
            Assert.Equal(1250000m, Public.Get_Decimal(vl.drvPh["gia_vtn"]));
            // With no local amount left, the local price goes to 0 and the foreign one stays.
            vl.ListGridDetails[0].SetCellValue(1, "gia", 0m);
            Assert.Equal(50m, Ui.Field<FANumericGiaNt>(form, "txtGia_vtn_nt").Value);
            Assert.Equal(0m, Public.Get_Decimal(vl.drvPh["gia_vtn"]));
        }
    }
}
