using System;
using System.Data;
using System.Linq;
using FA.Form.Control;
using FA.Global;
using Xunit;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>The plain slips mended in voucher.2.cs, voucher.5.cs and voucher.7.cs, each shown by a user's steps.</summary>
    [Collection("db")]
    public class SlipTests : IDisposable
    {
        public SlipTests()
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
            Ui.Call(form, "AddBatchNo4", true);
            DataRow lot = Assert.Single(vl.dsVoucher.Tables["Ctlo"].Select("stt_rec = 'A3'"));
            Assert.Equal("P01", lot["po_khsx"]);
        }

        [Fact]
        public void A_price_equal_to_the_old_quantity_is_still_spread_over_the_lines()
        {
            var form = Edit("A1");
            var qty = Ui.Field<FANumericSoLuong>(form, "txtSo_luongn");
            Ui.Type(qty, 10m);
            Ui.Type(qty, 10m);
            Ui.Type(Ui.Field<FANumericGiaNt>(form, "txtGia_vtn_nt"), 10m);
            Assert.Equal(new[] { 60m, 40m }, vl.ListDataViews[1].Cast<DataRowView>().Select(r => (decimal)r["tien_nt"]));
        }

        [Fact]
        public void Receipt_in_a_foreign_currency_shows_the_foreign_unit_price_in_the_header()
        {
            var form = Edit("A2");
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
