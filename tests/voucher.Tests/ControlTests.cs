/*
 * Checks that editing V1's first foreign price in the detail grid puts the cell's previous value
 * in the grid's Tag, and that the local price is recomputed only when the value actually changes.
 */
using FA.Form.Control;
using FA.Global;
using Xunit;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>The rule of the detail grid that the form's grid handlers rely on.</summary>
    [Collection("db")]
    public class ControlTests
    {
        [Fact]
        public void A_grid_edit_hands_the_old_value_in_Tag_so_an_unchanged_cell_leaves_the_line_alone()
        {
            TestDb.Reset();
            // Setting gia to 3 against gia_nt 1 at rate 1 makes any recompute visible: retyping 1
            // keeps gia at 3, while typing 2 makes it 2.
            TestDb.Exec(EditingTests.Catalogue + EditingTests.Voucher + "UPDATE ct88 SET gia = 3 WHERE ln = -32760;");
            App.Open("V1");
            Assert.True(vl.DoCommand("Edit"));
            FAGrid grid = vl.ListGridDetails[0];

            grid.SetCellValue(1, "gia_nt", 1m);
            Assert.Equal(3m, Public.Get_Decimal(vl.ListDataViews[1][0]["gia"]));

            grid.SetCellValue(1, "gia_nt", 2m);
            Assert.Equal(1m, Public.Get_Decimal(grid.Tag));
            Assert.Equal(2m, Public.Get_Decimal(vl.ListDataViews[1][0]["gia"]));
        }
    }
}
