/*
 * Checks how the voucher form shows, navigates, locks and edits vouchers, through vl's commands
 * and the form's fields and detail grid. The constructor reloads the database with three vouchers
 * whose currency, transaction code and status differ, so captions and column visibility can be
 * compared between VND and USD. Most tests open the form with App.Open and then issue commands
 * with vl.DoCommand, whose boolean result tells whether the command ran. Two tests start through
 * App.RunMain with command-line arguments and a login instead.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FA.Form.Control;
using FA.Global;
using Xunit;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>The voucher form opens, shows and moves through the vouchers (voucherlib, DBindings, MenuLib).</summary>
    [Collection("db")]
    public class ViewTests : IDisposable
    {
        /// <summary>Three vouchers: A1 (two lines), A2 in USD at 25,000, A3 a disassembly.</summary>
        public ViewTests()
        {
            TestDb.Reset();
            // A2's local amounts are its nt amounts times the rate 25000: price 5 gives 125000 and
            // amount 10 gives 250000.
            TestDb.Exec(EditingTests.Catalogue + @"
                INSERT INTO ph88 (stt_rec, ma_ct, so_ct, ngay_ct, ngay_lct, ma_dvcs, status, ma_kh, dien_giai, ma_gd, ma_nt, ty_gia, ma_vtn, dvtn, he_son,
                    tk_vtn, ma_nx, ma_khon, so_luongn, t_so_luong, t_tien, t_tien_nt) VALUES
                    ('A1', 'PNE', 'PNE001', '2024-01-10', '2024-01-10', 'CTY', '2', 'KH1', 'Lắp tủ', 2, 'VND', 1, 'SP1', 'cái', 1, '1551', '154', 'K1', 1, 3, 1021000, 1021000),
                    ('A2', 'PNE', 'PNE002', '2024-02-10', '2024-02-10', 'CTY', '2', 'KH1', 'Lắp tủ USD', 2, 'USD', 25000, 'SP1', 'cái', 1, '1551', '154', 'K1', 2, 2, 250000, 10),
                    ('A3', 'PNE', 'PNE003', '2024-03-10', '2024-03-10', 'CTY', '0', 'KH1', 'Tháo tủ', 1, 'VND', 1, 'SP1', 'cái', 1, '1551', '154', 'K1', 1, 2, 5, 5);
                INSERT INTO ct88 (stt_rec, ln, ma_vt, dvt, he_so, ma_kho, so_luong, gia, gia_nt, tien, tien_nt) VALUES
                    ('A1', -32760, 'VT1', 'tấm', 1, 'K1', 2, 510000, 510000, 1020000, 1020000),
                    ('A1', -32752, 'VT2', 'kg', 1, 'K1', 1, 1000, 1000, 1000, 1000),
                    ('A2', -32760, 'VT1', 'tấm', 1, 'K1', 2, 125000, 5, 250000, 10),
                    ('A3', -32760, 'VT2', 'kg', 1, 'K1', 2, 2.5, 2.5, 5, 5);");
        }

        public void Dispose() { App.Close(); }

        /// <summary>
        /// Looks a field up on vl.frmVoucher, the form the current test opened.
        /// </summary>
        static T Field<T>(string name) where T : Control { return Ui.Field<T>((voucher)vl.frmVoucher, name); }

        /// <summary>
        /// The first detail grid, holding the material lines.
        /// </summary>
        static FAGrid Grid { get { return vl.ListGridDetails[0]; } }

        static string Lines()
        {
            // Row 0 of the grid is its header, so data rows run from 1 to Count-1; their item
            // codes are joined with spaces, e.g. "VT1 VT2" for A1.
            return string.Join(" ", Enumerable.Range(1, Grid.Rows.Count - 1).Select(r => ((System.Data.DataRowView)Grid.Rows[r].DataSource)["ma_vt"]));
        }

        [Fact]
        public void After_the_login_the_form_opens_on_the_first_voucher_with_its_header_lines_totals_and_captions()
        {
            // PNE is the voucher code the form opens with; the callback runs once the form is up
            // after logging in as admin.
            Assert.True(App.RunMain(new[] { "PNE" }, "admin", "admin", f =>
            {
                Assert.Equal("A1", vl.curVoucherID);
                Assert.Equal("PNE001", Field<FATextBoxPadL>("txtSo_Ct").Value);
                Assert.Equal("Khách một", Field<FALabel>("txtTen_Kh").Value);
                Assert.Equal(new DateTime(2024, 1, 10), Field<FADateTime>("txtNgay_Ct").Value);
                Assert.Equal("2", Field<FACombo>("txtStatus").Value);
                // A1's two lines and its nt total of 1021000.
                Assert.Equal("VT1 VT2", Lines());
                Assert.Equal(1021000m, Field<FANumericTienNt>("txtT_Tien_Nt").Value);
                // For a VND voucher the nt columns carry the plain captions and the local price
                // column is hidden.
                Assert.Equal(new[] { "Giá", "Tiền", "Chi phí" }, new[] { "gia_nt", "tien_nt", "cp_nt" }.Select(c => Grid.Cols[c].Caption));
                Assert.False(Grid.Cols["gia"].Visible);
                Assert.Equal("Phiếu lắp ráp, tháo dỡ", f.Text);
                Assert.Equal("Số chứng từ", Field<FALabel>("faLabel1").Value);
            }));
        }

        [Fact]
        public void First_Previous_Next_and_Last_move_through_the_vouchers_with_the_header_and_lines_following()
        {
            App.Open();
            // Previous fails on the first voucher, as Next does on the last one further down.
            Assert.False(vl.DoCommand("Previous"));
            Assert.True(vl.DoCommand("Next"));
            Assert.Equal("A2", vl.curVoucherID);
            Assert.Equal("PNE002", Field<FATextBoxPadL>("txtSo_Ct").Value);
            Assert.Equal("VT1", Lines());
            Assert.True(vl.DoCommand("Last"));
            // A3 is recognised by its description, being the only disassembly voucher.
            Assert.Equal("Tháo tủ", Field<FATextBox>("txtDien_giai").Value);
            Assert.Equal("VT2", Lines());
            Assert.False(vl.DoCommand("Next"));
            Assert.True(vl.DoCommand("Previous"));
            Assert.Equal("A2", vl.curVoucherID);
            Assert.True(vl.DoCommand("First"));
            Assert.Equal("PNE001", Field<FATextBoxPadL>("txtSo_Ct").Value);
            Assert.Equal("VT1 VT2", Lines());
        }

        [Fact]
        public void A_voucher_key_on_the_command_line_opens_that_voucher_alone()
        {
            // A second argument, a voucher key, narrows the list to that one voucher, so Next has
            // nowhere to go.
            Assert.True(App.RunMain(new[] { "PNE", "A2" }, "admin", "admin", f =>
            {
                Assert.Equal(1, vl.ListDataViews[0].Count);
                Assert.Equal("PNE002", Field<FATextBoxPadL>("txtSo_Ct").Value);
                Assert.Equal("VT1", Lines());
                Assert.False(vl.DoCommand("Next"));
            }));
        }

        [Fact]
        public void A_user_without_the_edit_right_sees_the_fields_and_grids_locked_and_cannot_edit()
        {
            // The new user copies admin's stored password, so the password admin logs in as xem;
            // is_admin 0 means no administrator rights.
            TestDb.Exec("INSERT INTO users (user_id, user_name, password, is_admin) SELECT 2, 'xem', password, 0 FROM users WHERE user_id = 1;");
            Assert.True(FA.Systems.Security.Login("xem", "admin"));
            App.Open();
            Assert.False(Field<FATextBox>("txtMa_Kh").Enabled);
            Assert.False(Field<FANumericSoLuong>("txtSo_luongn").Enabled);
            Assert.False(Grid.AllowEditing);
            // Without any voucher right both Edit and New are refused.
            Assert.False(vl.DoCommand("Edit"));
            Assert.False(vl.DoCommand("New"));

            // Only the edit right is granted; after the form is opened again the fields unlock and
            // Edit works, while New stays refused.
            TestDb.Exec("INSERT INTO voucherrights (user_id, ma_ct, right_id) VALUES (2, 'PNE', 'edit');");
            App.Open();
            Assert.True(Field<FATextBox>("txtMa_Kh").Enabled);
            Assert.False(vl.DoCommand("New"));
            Assert.True(vl.DoCommand("Edit"));
            Assert.True(Grid.AllowEditing);
        }

        [Fact]
        public void A_foreign_currency_voucher_shows_the_nt_captions_with_its_currency_beside_the_local_columns()
        {
            App.Open("A2");
            // In USD the nt captions take the currency suffix, and the local price column is shown
            // with the plain caption.
            Assert.Equal(new[] { "Giá USD", "Tiền USD", "Chi phí USD" }, new[] { "gia_nt", "tien_nt", "cp_nt" }.Select(c => Grid.Cols[c].Caption));
            Assert.True(Grid.Cols["gia"].Visible);
            Assert.Equal("Giá", Grid.Cols["gia"].Caption);
            // The nt amount column gets the TIEN_NT style and a two-decimal format.
            Assert.Same(Grid.Styles["TIEN_NT"], Grid.Cols["tien_nt"].Style);
            Assert.Equal("#,##0.00", Grid.Cols["tien_nt"].Format);
            // The rate field is enabled and the local total is shown for a foreign currency.
            Assert.True(Field<FANumericTyGia>("txtTy_Gia").Enabled);
            Assert.True(Field<Control>("txtT_Tien").Visible);
        }

        [Fact]
        public void View_mode_keeps_the_fields_and_grid_read_only_and_Edit_opens_them_with_Save_and_Cancel()
        {
            App.Open();
            // In view mode the fields are read-only and Save and Copy are refused.
            Assert.True(Field<FATextBox>("txtMa_Kh").ReadOnly);
            Assert.False(Field<FACombo>("cboAction").Enabled);
            Assert.False(Grid.AllowEditing);
            Assert.False(vl.DoCommand("Save"));
            Assert.False(vl.DoCommand("Copy"));

            Assert.True(vl.DoCommand("Edit"));
            // 'E' is the edit mode; the saving tests also see 'U' after a save and 'A' while
            // adding.
            Assert.Equal('E', vl.M_MODE);
            Assert.False(Field<FATextBox>("txtMa_Kh").ReadOnly);
            Assert.True(Field<FACombo>("cboAction").Enabled);
            // The unit field stays read-only even in edit mode.
            Assert.True(Field<FATextBox>("txtMa_dvcs").ReadOnly);
            Assert.True(Grid.AllowEditing);
            // While editing, navigation is refused and the menu and toolbar states change; the
            // indexes are those of vl.vlib's lists.
            Assert.False(vl.DoCommand("Next"));
            Assert.False(vl.vlib.curMenuItemEnableState[1]);
            Assert.True(vl.vlib.MenuItems[3].Enabled && vl.vlib.ToolBarButtons[4].Enabled);

            // Cancel returns to view mode, so Next works again.
            Assert.True(vl.DoCommand("Cancel"));
            Assert.True(Field<FATextBox>("txtMa_Kh").ReadOnly);
            Assert.True(vl.DoCommand("Next"));
            Assert.True(vl.DoCommand("New"));
            // New numbers the voucher PNE004, following PNE003.
            Assert.Equal("PNE004", vl.drvPh["so_ct"]);
        }

        [Fact]
        public void Typed_fields_reach_the_header_and_a_new_rate_or_currency_recomputes_the_lines_and_columns()
        {
            App.Open();
            // Next moves to A2, the USD voucher at rate 25000.
            Assert.True(vl.DoCommand("Next"));
            Assert.True(vl.DoCommand("Edit"));
            Ui.Type(Field<FATextBox>("txtDien_giai"), "Đổi");
            Assert.Equal("Đổi", vl.drvPh["dien_giai"]);
            // OldValue keeps what the field held before typing.
            Assert.Equal("Lắp tủ USD", Field<FATextBox>("txtDien_giai").OldValue);
            Ui.Type(Field<FADateTime>("txtNgay_Ct"), new DateTime(2024, 2, 12));
            // A new voucher date is copied into ngay_lct as well.
            Assert.Equal(new DateTime(2024, 2, 12), vl.drvPh["ngay_lct"]);

            // The rate feeds the line's local columns: 5 × 26000 = 130000 for the price and 10 ×
            // 26000 = 260000 for the amount.
            Ui.Type(Field<FANumericTyGia>("txtTy_Gia"), 26000m);
            Assert.Equal(26000m, vl.Ty_Gia);
            Assert.Equal(130000m, vl.ListDataViews[1][0]["gia"]);
            Assert.Equal(260000m, vl.ListDataViews[1][0]["tien"]);

            // Back in VND the nt price loses its suffix and the local price is hidden again.
            Ui.Type(Field<FATextBox>("txtMa_Nt"), "VND");
            Assert.Equal("Giá", Grid.Cols["gia_nt"].Caption);
            Assert.False(Grid.Cols["gia"].Visible);
        }

        [Fact]
        public void Save_names_a_line_left_without_an_item_and_puts_the_cursor_on_it()
        {
            App.Open();
            Assert.True(vl.DoCommand("Edit"));
            // A1 has grid rows 1 and 2, so the new row, given a quantity but no item, is row 3.
            int r = Grid.AddNewRow();
            Grid.SetCellValue(r, "so_luong", 1m);
            Assert.False(vl.DoCommand("Save"));
            Assert.Equal("Dòng 3: chưa nhập Mã vật tư!", Dialogs.Last);
            Assert.Equal(3, Grid.Row);
            Assert.Equal('E', vl.M_MODE);
        }

        [Fact]
        public void The_subsystem_menu_lists_its_commands_and_each_runs_the_form_method_of_its_name()
        {
            App.Open();
            // The subsystem menu is found by its caption and holds five commands.
            MenuItem menu = App.Form.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Chức năng");
            Assert.Equal(5, menu.MenuItems.Count);
            Assert.True(vl.DoCommand("Edit"));
            // The first command, run in edit mode under transaction code 2, is answered with a
            // message that the code does not have it.
            menu.MenuItems[0].PerformClick();
            Assert.Equal("Mã giao dịch 2 không có chức năng này !", Dialogs.Last);
        }

        [Fact]
        public void A_subsystem_command_first_takes_the_field_being_typed_in()
        {
            App.Open();
            // A new voucher with the tick box focused and checked but not yet left, as a user
            // typing in it would leave it.
            Assert.True(vl.DoCommand("New"));
            var tick = Field<FACheckBox>("txtHa_kho_yn");
            App.Form.ActiveControl = tick;
            tick.Checked = true;
            // The reply Cancel answers the dialog the command opens.
            Dialogs.Reply = DialogResult.Cancel;
            // The second command runs with the box already taken and shows a message starting with
            // its filter condition.
            App.Form.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Chức năng").MenuItems[1].PerformClick();
            Assert.StartsWith("Điều kiện lọc", Dialogs.Last);
        }
    }
}
