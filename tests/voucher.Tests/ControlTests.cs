using FA.Form.Control;
using FA.Global;
using Xunit;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>Issue 2: the rule of the detail grid that the form's grid handlers rely on.</summary>
    [Collection("db")]
    public class ControlTests
    {
        [Fact]
        public void A_grid_edit_hands_the_old_value_in_Tag_so_an_unchanged_cell_leaves_the_line_alone()
        {
            TestDb.Reset();
            TestDb.Exec(EditingTests.Catalogue + @"
                INSERT INTO ph88 (stt_rec, ma_ct, so_ct, ngay_ct, ma_dvcs, status, ma_gd, ma_nt, ty_gia, ln, so_luongn)
                    VALUES ('V1', 'PNE', '1', CURRENT_DATE, 'CTY', '2', 2, 'VND', 1, -32768, 50);
                INSERT INTO ct88 (stt_rec, ln, ma_vt, ma_kho, so_luong, gia_nt, gia) VALUES ('V1', -32760, 'VT1', 'K1', 4, 1, 3);");
            App.Open("V1");
            Assert.True(vl.DoCommand("Edit"));
            FAGrid grid = vl.ListGridDetails[0];

            grid.SetCellValue(1, "gia_nt", 1m);
            Assert.Equal(1m, Public.Get_Decimal(grid.Tag));
            Assert.Equal(3m, Public.Get_Decimal(vl.ListDataViews[1][0]["gia"]));

            grid.SetCellValue(1, "gia_nt", 2m);
            Assert.Equal(1m, Public.Get_Decimal(grid.Tag));
            Assert.Equal(2m, Public.Get_Decimal(vl.ListDataViews[1][0]["gia"]));
            Assert.Equal(8m, Public.Get_Decimal(vl.ListDataViews[1][0]["tien_nt"]));
        }
    }
}
