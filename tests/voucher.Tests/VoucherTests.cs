/*
 * Drives adding, saving, editing, cancelling and deleting assembly vouchers through vl.DoCommand
 * and checks what reaches ph88, ct88 and ledger_stock. The constructor sets up a product SP kept
 * in K1 and two materials VT1 and VT2 kept in K2, with opening stock of 10 and 40 posted under the
 * key DK. NewVoucher and Line type a voucher the way a user would, and Saved adds one and saves
 * it. Postings and Written read the database back as short strings, so a whole save or a refused
 * one is checked in one assertion. The vdefault setting allow_xuat_am decides whether an issue
 * beyond stock is refused (1) or only warned about (2).
 */
using System;
using System.Windows.Forms;
using FA.Form.Control;
using FA.Global;
using Xunit;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>Adding, saving, editing, cancelling and deleting vouchers through the form's commands.</summary>
    [Collection("db")]
    public class VoucherTests : IDisposable
    {
        /// <summary>A table SP assembled in K1 from a top VT1 and legs VT2 kept in K2 (10 tops, 40 legs in stock).</summary>
        public VoucherTests()
        {
            TestDb.Reset();
            // The opening entries have nxt 1, a receipt, and are the only rows with stt_rec DK,
            // which Postings leaves out.
            TestDb.Exec(@"INSERT INTO dmkh (ma_kh, ten_kh) VALUES ('KH1', 'Xưởng mộc Hòa Bình');
                INSERT INTO dmvt (ma_vt, ten_vt, dvt, tk_vt, ma_kho) VALUES ('SP', 'Bàn gỗ', 'cái', '155', 'K1'),
                    ('VT1', 'Mặt bàn', 'tấm', '152', 'K2'), ('VT2', 'Chân bàn', 'cái', '152', 'K2');
                INSERT INTO dmkho (ma_kho, ten_kho, ma_dvcs2) VALUES ('K1', 'Kho thành phẩm', 'CTY'), ('K2', 'Kho vật tư', 'CTY');
                INSERT INTO dmnx (tk, ten_tk) VALUES ('152', 'Nguyên vật liệu'), ('154', 'Chi phí dở dang'), ('155', 'Thành phẩm');
                INSERT INTO ledger_stock (stt_rec, ln, ma_ct, ngay_ct, ma_dvcs, ma_kho, ma_vt, nxt, so_luong) VALUES
                    ('DK', 1, 'DK', '2024-01-01', 'CTY', 'K2', 'VT1', 1, 10), ('DK', 2, 'DK', '2024-01-01', 'CTY', 'K2', 'VT2', 1, 40);");
        }

        public void Dispose() { App.Close(); }

        /// <summary>
        /// Sets a form field by name the way typing would.
        /// </summary>
        static void Type(string field, object value) { Ui.Type(Ui.Field<Control>(App.Form, field), value); }

        static FAGrid Grid { get { return vl.ListGridDetails[0]; } }

        static void Line(string ma_vt, decimal so_luong)
        {
            // Every material line is taken from K2, where the opening stock sits.
            int r = Grid.AddNewRow();
            Grid.SetCellValue(r, "ma_vt", ma_vt);
            Grid.SetCellValue(r, "ma_kho", "K2");
            Grid.SetCellValue(r, "so_luong", so_luong);
        }

        /// <summary>Types an assembly (ma_gd 2) of qty tables from qty tops and legs legs.</summary>
        static void NewVoucher(decimal qty, decimal legs, string ma_kh = "KH1")
        {
            Assert.True(vl.DoCommand("New"));
            // Transaction code 2 is an assembly; a null ma_kh leaves the customer empty so the
            // required-field check can be reached.
            Type("txtMa_Gd", 2);
            if (ma_kh != null) Type("txtMa_Kh", ma_kh);
            Type("txtMa_vtn", "SP");
            Type("txtSo_luongn", qty);
            // One top per table, then the given number of legs.
            Line("VT1", qty);
            Line("VT2", legs);
        }

        /// <summary>Adds and saves a voucher of two tables; gives its key.</summary>
        static string Saved()
        {
            // Opens the form only the first time, so a second call adds to the list already shown.
            if (App.Form == null) App.Open();
            NewVoucher(2, 8);
            // If Save is refused, the last dialog text becomes the failure message.
            Assert.True(vl.DoCommand("Save"), Dialogs.Last);
            return vl.curVoucherID;
        }

        static string Postings()
        {
            // Each posting reads item:nxt:quantity, ordered by voucher key and line, without the
            // DK opening entries; e.g. SP:1:2 receives two tables and VT2:2:8 issues eight legs.
            // With no rows string_agg gives null and the result is empty.
            return Public.Get_String(TestDb.Scalar("SELECT string_agg(ma_vt || ':' || nxt || ':' || so_luong::float8, ' ' ORDER BY stt_rec, ln) FROM ledger_stock WHERE stt_rec <> 'DK'"));
        }

        static string Written()
        {
            // Header count, line count and postings joined by slashes; "0/0/" means nothing was
            // written.
            return TestDb.Scalar("SELECT count(*) FROM ph88") + "/" + TestDb.Scalar("SELECT count(*) FROM ct88") + "/" + Postings();
        }

        [Fact]
        public void Added_voucher_gets_its_defaults_and_line_numbers_and_is_saved_with_its_postings()
        {
            voucher f = App.Open();
            Assert.True(vl.DoCommand("New"));
            // A new header defaults to unit CTY, today, VND at rate 1, transaction code 1, number
            // 00000001 and ln equal to short.MinValue, -32768.
            Assert.Equal(new object[] { "CTY", DateTime.Today, "VND", 1m, 1, "00000001", (int)short.MinValue },
                new[] { vl.drvPh["ma_dvcs"], vl.drvPh["ngay_ct"], vl.drvPh["ma_nt"], vl.drvPh["ty_gia"], vl.drvPh["ma_gd"], vl.drvPh["so_ct"], vl.drvPh["ln"] });
            Assert.Equal("Tháo dỡ: xuất hàng, nhập thành phần", Ui.Field<FALabel>(f, "txtTen_gd").Value);
            // The key is unit CTY, code PNE and a ten-digit counter.
            Assert.Equal("CTYPNE0000000001", vl.curVoucherID);
            Assert.True(vl.DoCommand("Cancel"));

            string id = Saved();
            Assert.Empty(Dialogs.Seen);
            Assert.Equal('U', vl.M_MODE);
            // The cancelled voucher still used counter 1, so the saved one gets 2.
            Assert.Equal("CTYPNE0000000002", id);
            // Lines are numbered from -32760 in steps of 8.
            Assert.Equal("-32760 VT1 2, -32752 VT2 8", TestDb.Scalar("SELECT string_agg(ln || ' ' || ma_vt || ' ' || so_luong::float8, ', ' ORDER BY ln) FROM ct88 WHERE stt_rec = '" + id + "'"));
            // ma_khon K1 comes from SP's catalogue warehouse, as it is never typed, and ma_nx is
            // 154.
            Assert.Equal("KH1 SP K1 154 2", TestDb.Scalar("SELECT ma_kh || ' ' || ma_vtn || ' ' || ma_khon || ' ' || ma_nx || ' ' || so_luongn::float8 FROM ph88"));
            // Saving posts the two tables in and the 2 tops and 8 legs out.
            Assert.Equal("SP:1:2 VT1:2:2 VT2:2:8", Postings());
        }

        [Fact]
        public void Edited_line_quantity_is_saved_and_posted_again_when_the_stock_covers_the_increase()
        {
            // allow_xuat_am 1 turns an issue beyond stock into a refusal.
            TestDb.Exec("UPDATE vdefault SET allow_xuat_am = 1");
            Saved();
            Assert.True(vl.DoCommand("Edit"));
            // 32 legs are left besides the 8 this voucher took.
            Grid.SetCellValue(2, "so_luong", 41m);
            // 41 exceeds the 32 left plus the voucher's own 8, and the message reports 32.
            Assert.False(vl.DoCommand("Save"));
            Assert.StartsWith("Không cho phép xuất âm kho! \n\n - Kiểm tra lại mã hàng:VT2 \n - Số lượng tồn kho:32", Dialogs.Last);
            // 40 is exactly 32 plus 8, so this save goes through.
            Grid.SetCellValue(2, "so_luong", 40m);
            Assert.True(vl.DoCommand("Save"), Dialogs.Last);
            Assert.Equal('U', vl.M_MODE);
            Assert.Equal(40m, TestDb.Scalar("SELECT so_luong FROM ct88 WHERE ma_vt = 'VT2'"));
            // t_so_luong is the sum of the lines, 2 tops plus 40 legs.
            Assert.Equal(42m, TestDb.Scalar("SELECT t_so_luong FROM ph88"));
            Assert.Equal("SP:1:2 VT1:2:2 VT2:2:40", Postings());
        }

        [Fact]
        public void Save_refuses_a_zero_quantity_an_empty_required_field_and_an_issue_beyond_stock_and_writes_nothing()
        {
            TestDb.Exec("UPDATE vdefault SET allow_xuat_am = 1");
            App.Open();
            // 11 tables with 11 tops, 0 legs and no customer.
            NewVoucher(11, 0, null);
            Assert.False(vl.DoCommand("Save"));
            // The zero quantity is reported although the customer is also empty, so that check
            // comes first.
            Assert.Equal("Số lượng bằng 0, không lưu được!", Dialogs.Last);

            // With the legs filled in, the empty customer is reported next.
            Grid.SetCellValue(2, "so_luong", 40m);
            Assert.False(vl.DoCommand("Save"));
            Assert.StartsWith("Chưa nhập", Dialogs.Last);

            Type("txtMa_Kh", "KH1");
            Assert.False(vl.DoCommand("Save"));
            // 11 tops against 10 in stock: the stock check comes last and reports 10.
            Assert.StartsWith("Không cho phép xuất âm kho! \n\n - Kiểm tra lại mã hàng:VT1 \n - Số lượng tồn kho:10", Dialogs.Last);
            // The refused save stays in add mode and writes no row.
            Assert.Equal('A', vl.M_MODE);
            Assert.Equal("0/0/", Written());

            // 10 tops fit the stock, so this save succeeds.
            Grid.SetCellValue(1, "so_luong", 10m);
            Assert.True(vl.DoCommand("Save"), Dialogs.Last);
        }

        [Fact]
        public void Issue_beyond_stock_under_allow_xuat_am_2_is_saved_only_when_the_warning_is_answered_OK()
        {
            // Setting 2 turns the stock refusal into a warning the user may accept.
            TestDb.Exec("UPDATE vdefault SET allow_xuat_am = 2");
            App.Open();
            // 11 tops exceed the 10 in stock and 44 legs exceed the 40.
            NewVoucher(11, 44);
            // Cancel on the warning refuses the save and writes nothing.
            Dialogs.Reply = DialogResult.Cancel;
            Assert.False(vl.DoCommand("Save"));
            Assert.StartsWith("Không cho phép xuất âm kho!", Dialogs.Last);
            Assert.Equal("0/0/", Written());

            Dialogs.Reply = DialogResult.OK;
            // OK saves, leaving VT1 at 10 in less 11 out, -1; the sum counts nxt 1 as in and any
            // other value as out.
            Assert.True(vl.DoCommand("Save"));
            Assert.Equal(-1m, TestDb.Scalar("SELECT sum(CASE nxt WHEN 1 THEN so_luong ELSE -so_luong END) FROM ledger_stock WHERE ma_vt = 'VT1'"));
        }

        [Fact]
        public void A_user_who_is_not_an_administrator_saves_only_in_the_warehouses_granted()
        {
            // thukho copies admin's password, has the new and edit rights on PNE and may use only
            // warehouse K1.
            TestDb.Exec(@"INSERT INTO users (user_id, user_name, password, is_admin) SELECT 2, 'thukho', password, 0 FROM users WHERE user_id = 1;
                INSERT INTO voucherrights (user_id, ma_ct, right_id) VALUES (2, 'PNE', 'new'), (2, 'PNE', 'edit');
                INSERT INTO userrights (user_id, stocks) VALUES (2, 'K1');");
            Assert.True(FA.Systems.Security.Login("thukho", "admin"));
            App.Open();
            NewVoucher(2, 8);
            Assert.False(vl.DoCommand("Save"));
            // Both lines take K2, so it is listed once per line.
            Assert.Equal("Kho: K2, K2,  chưa được phân quyền!", Dialogs.Last);
            Assert.Equal("0/0/", Written());

            // Once K2 is granted the same open voucher saves, without reopening the form.
            TestDb.Exec("UPDATE userrights SET stocks = 'K1,K2'");
            Assert.True(vl.DoCommand("Save"), Dialogs.Last);
        }

        [Fact]
        public void Edit_is_refused_while_a_QC_document_or_a_cost_receipt_takes_the_voucher()
        {
            string id = Saved();
            // A QC document with status 1 naming the voucher blocks Edit, and the form stays in
            // 'U' mode.
            TestDb.Exec("INSERT INTO phqc VALUES ('QC1', '1'); INSERT INTO ctqc VALUES ('QC1', 1, '" + id + "');");
            Assert.False(vl.DoCommand("Edit"));
            Assert.Equal("Đã có phiếu QC. Xin kiểm tra lại !", Dialogs.Last);
            Assert.Equal('U', vl.M_MODE);

            // With the QC document at status 0, only the cost receipt blocks Edit now.
            TestDb.Exec("UPDATE phqc SET status = '0'; INSERT INTO ph73 VALUES ('N1', '1'); INSERT INTO ct73 VALUES ('N1', 1, '" + id + "');");
            Assert.False(vl.DoCommand("Edit"));
            Assert.Equal("Đã có phiếu nhập tiền chi phí. Xin kiểm tra lại !", Dialogs.Last);

            // Removing the cost receipt lines lifts the block.
            TestDb.Exec("DELETE FROM ct73");
            Assert.True(vl.DoCommand("Edit"));
        }

        [Fact]
        public void Delete_asks_removes_the_voucher_and_moves_to_the_next()
        {
            // Two saved vouchers; reopening the form shows the first.
            string first = Saved(), second = Saved();
            App.Open();
            Assert.Equal(first, vl.curVoucherID);
            // No on the confirmation deletes nothing: still 2 headers and 4 lines.
            Dialogs.Reply = DialogResult.No;
            vl.DoCommand("Delete");
            Assert.Equal("Có chắc chắn xóa chứng từ này không?", Dialogs.Last);
            Assert.StartsWith("2/4/", Written());

            Dialogs.Reply = DialogResult.Yes;
            Assert.True(vl.DoCommand("Delete"));
            // Only the second voucher and its postings remain.
            Assert.Equal("1/2/SP:1:2 VT1:2:2 VT2:2:8", Written());
            Assert.Equal(0L, TestDb.Scalar("SELECT count(*) FROM ph88 WHERE stt_rec = '" + first + "'"));
            // The form moves on to the second voucher, number 00000002.
            Assert.Equal(second, vl.curVoucherID);
            Assert.Equal("00000002", Ui.Field<FATextBoxPadL>(App.Form, "txtSo_Ct").Value);
        }

        [Fact]
        public void Deleting_the_last_voucher_leaves_the_header_fields_blank()
        {
            Saved();
            Dialogs.Reply = DialogResult.Yes;
            Assert.True(vl.DoCommand("Delete"));
            // After the only voucher is deleted, the text fields show empty strings and the
            // quantity shows 0.
            Assert.Equal(new object[] { "", "", 0m }, new[] { Ui.Field<FATextBox>(App.Form, "txtMa_Kh").Value,
                Ui.Field<FATextBox>(App.Form, "txtMa_vtn").Value, Ui.Field<FANumericSoLuong>(App.Form, "txtSo_luongn").Value });
        }

        [Fact]
        public void New_from_a_field_of_the_shown_voucher_opens_no_pick_list_and_starts_in_the_first_field()
        {
            Saved();
            // The customer field is focused and the seen dialogs cleared, so any dialog New raised
            // would show up.
            App.Form.ActiveControl = Ui.Field<FATextBox>(App.Form, "txtMa_Kh");
            Dialogs.Seen.Clear();
            Assert.True(vl.DoCommand("New"));
            Assert.Empty(Dialogs.Seen);
            // New leaves the focus in the transaction code field.
            Assert.Same(App.Form.txtMa_Gd, App.Form.ActiveControl);
        }

        [Fact]
        public void Delete_is_refused_while_a_line_lot_has_less_left_than_the_line_took()
        {
            Saved();
            // The VT2 line of 8 legs is put on lot L1, which has only 5 on hand.
            TestDb.Exec(@"UPDATE ct88 SET ma_lo = 'L1' WHERE ma_vt = 'VT2';
                INSERT INTO ledger_lot (stt_rec, ln_item, ln, ngay_ct, ma_kho, ma_vt, ma_lo, nxt, so_luong) VALUES ('DK', 1, 1, CURRENT_DATE, 'K2', 'VT2', 'L1', 1, 5);");
            App.Open();
            Assert.False(vl.DoCommand("Delete"));
            Assert.Equal("Tồn lô L1 của vật tư VT2 nhỏ hơn số lượng muốn xóa. Xin kiểm tra lại!", Dialogs.Last);
            // With 8 left in the lot the delete goes through and removes everything.
            TestDb.Exec("UPDATE ledger_lot SET so_luong = 8");
            Dialogs.Reply = DialogResult.Yes;
            Assert.True(vl.DoCommand("Delete"));
            Assert.Equal("0/0/", Written());
        }

        [Fact]
        public void Cancel_leaves_an_unsaved_edit_or_add_with_the_data_as_it_was()
        {
            string id = Saved();
            Assert.True(vl.DoCommand("Edit"));
            // Changes to a line and to the description, made in edit mode.
            Grid.SetCellValue(2, "so_luong", 10m);
            Type("txtDien_giai", "đổi");
            Assert.True(vl.DoCommand("Cancel"));
            Assert.Equal('U', vl.M_MODE);
            // Cancel brings back the stored 8 and the empty description.
            Assert.Equal(8m, vl.ListDataViews[1][1]["so_luong"]);
            Assert.Equal("", Public.Get_String(Ui.Field<FATextBox>(App.Form, "txtDien_giai").Value));

            // New with one typed line, then Cancel.
            Assert.True(vl.DoCommand("New"));
            Line("VT1", 1);
            Assert.True(vl.DoCommand("Cancel"));
            // The form returns to the saved voucher with its one header and two lines, and the
            // database is unchanged.
            Assert.Equal(id, vl.curVoucherID);
            Assert.Equal(1, vl.ListDataViews[0].Count);
            Assert.Equal(2, vl.ListDataViews[1].Count);
            Assert.Equal("1/2/SP:1:2 VT1:2:2 VT2:2:8", Written());
        }
    }
}
