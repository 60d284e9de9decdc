/*
 * Checks the data tier against the test database. Inctpxe reads and saves a voucher's header,
 * lines and lots as one DataSet and posts them to ledger_stock and ledger_lot, and postie posts a
 * single voucher. The generic Table class, Security.Login and the Public conversions are tested
 * separately. Read and Save wrap Inctpxe and assert that no error came back, and Ledger turns both
 * ledgers into one string so a whole posting can be compared at once.
 */
using System;
using System.Data;
using FA.Business;
using FA.Data;
using FA.Global;
using FA.Systems;
using Xunit;

namespace voucher.Tests
{
    /// <summary>The data layer, the voucher's business class, postie and the login.</summary>
    [Collection("db")]
    public class DataTests
    {
        /// <summary>
        /// Every test starts from a reset database with one customer, items TP, C1 and C2, and
        /// warehouses K1 and K2. Ma_Ct is set before any Inctpxe is created.
        /// </summary>
        public DataTests()
        {
            TestDb.Reset();
            TestDb.Exec(@"INSERT INTO dmkh (ma_kh, ten_kh, dia_chi) VALUES ('KH1', 'Khách một', 'Hà Nội');
                INSERT INTO dmvt (ma_vt, ten_vt, dvt) VALUES ('TP', 'Thành phẩm', 'cái'), ('C1', 'Linh kiện 1', 'cái'), ('C2', 'Linh kiện 2', 'kg');
                INSERT INTO dmkho (ma_kho, ten_kho) VALUES ('K1', 'Kho thành phẩm'), ('K2', 'Kho linh kiện');");
            voucherlib.voucherlib.Ma_Ct = "PNE";
        }

        /// <summary>
        /// Errors come back in Exception rather than being thrown, as the failed save below shows,
        /// so both helpers assert that it is null.
        /// </summary>
        private static DataSet Read(string where)
        {
            Inctpxe bo = new Inctpxe { PhWhere = where, PhOrder = "stt_rec", CtOrder = "stt_rec, ln" };
            DataSet ds = bo.ReadData();
            Assert.Null(bo.Exception);
            return ds;
        }

        private static void Save(DataSet ds)
        {
            Inctpxe bo = new Inctpxe();
            bo.SaveData(ds);
            Assert.Null(bo.Exception);
        }

        /// <summary>
        /// Stock rows render as item:warehouse:nxt:quantity in ln order and lot rows as
        /// lot:nxt:quantity, joined by " | ". With both ledgers empty, string_agg gives null and
        /// Get_String turns it into "", so the result is just " | ". The float8 cast prints 1.5 and
        /// 2 without trailing zeros.
        /// </summary>
        private static string Ledger()
        {
            return Public.Get_String(TestDb.Scalar(@"SELECT string_agg(ma_vt || ':' || ma_kho || ':' || nxt || ':' || so_luong::float8, ' ' ORDER BY ln) FROM ledger_stock"))
                + " | " + Public.Get_String(TestDb.Scalar(@"SELECT string_agg(ma_lo || ':' || nxt || ':' || so_luong::float8, ' ') FROM ledger_lot"));
        }

        [Fact]
        public void Voucher_is_saved_read_back_changed_and_deleted_through_Inctpxe_with_its_postings()
        {
            // The database has no vouchers yet, so this read only supplies the empty ph88, ct88
            // and Ctlo tables that the new rows are built on.
            DataSet ds = Read("status <> '*'");
            DataRow ph = ds.Tables["ph88"].NewRow();
            ph["stt_rec"] = "PNE0000001"; ph["ma_ct"] = "PNE"; ph["so_ct"] = "1"; ph["ngay_ct"] = new DateTime(2024, 3, 1);
            ph["status"] = "1"; ph["ma_gd"] = 2; ph["ma_kh"] = "KH1"; ph["ma_vtn"] = "TP"; ph["ma_khon"] = "K1"; ph["so_luongn"] = 2m;
            // ten_kh is not stored: the read-back below shows the name from dmkh instead of this
            // text.
            ph["ten_kh"] = "typed, not stored";
            ds.Tables["ph88"].Rows.Add(ph);
            foreach (object[] line in new[] { new object[] { -32760, "C1", 4m }, new object[] { -32752, "C2", 1.5m } })
            {
                DataRow ct = ds.Tables["ct88"].NewRow();
                ct["stt_rec"] = "PNE0000001"; ct["ln"] = line[0]; ct["ma_vt"] = line[1]; ct["ma_kho"] = "K2"; ct["so_luong"] = line[2];
                ds.Tables["ct88"].Rows.Add(ct);
            }
            DataRow lo = ds.Tables["Ctlo"].NewRow();
            lo["stt_rec"] = "PNE0000001"; lo["ln_item"] = -32768; lo["ln"] = 1; lo["ma_vt"] = "TP"; lo["ma_kho"] = "K1"; lo["ma_lo"] = "L1"; lo["nxt"] = 1; lo["so_luong"] = 2m;
            ds.Tables["Ctlo"].Rows.Add(lo);
            Save(ds);
            Assert.False(ds.HasChanges());
            // Under ma_gd 2 the header item TP is received into K1 (nxt 1) and both lines are
            // issued from K2 (nxt 2). The lot row posts L1 as received 2.
            Assert.Equal("TP:K1:1:2 C1:K2:2:4 C2:K2:2:1.5 | L1:1:2", Ledger());

            ds = Read("stt_rec = 'PNE0000001'");
            ph = ds.Tables["ph88"].Rows[0];
            // Names are filled in on reading: the customer's name and address from dmkh, item and
            // warehouse names for the header and lines, and the name of ma_gd 2.
            Assert.Equal("Khách một", ph["ten_kh"]);
            Assert.Equal("Hà Nội", ph["dia_chi"]);
            Assert.Equal("Thành phẩm", ph["ten_vtn"]);
            Assert.Equal("Lắp ráp: nhập hàng, xuất thành phần", ph["ten_gd"]);
            Assert.Equal(new[] { "Linh kiện 1", "Linh kiện 2" }, new[] { ds.Tables["ct88"].Rows[0]["ten_vt"], ds.Tables["ct88"].Rows[1]["ten_vt"] });
            Assert.Equal("Kho linh kiện", ds.Tables["ct88"].Rows[0]["ten_kho"]);
            Assert.Single(ds.Tables["Ctlo"].Rows);

            // Only quantities change, and the save reposts, so the ledger rows carry 3, 2.5 and 3
            // in place of 2, 1.5 and 2.
            ph["so_luongn"] = 3m;
            ds.Tables["ct88"].Rows[1]["so_luong"] = 2.5m;
            ds.Tables["Ctlo"].Rows[0]["so_luong"] = 3m;
            Save(ds);
            Assert.Equal(2.5m, TestDb.Scalar("SELECT so_luong FROM ct88 WHERE ln = -32752"));
            Assert.Equal("TP:K1:1:3 C1:K2:2:4 C2:K2:2:2.5 | L1:1:3", Ledger());

            // Deleting only the header row is enough: the save removes its lines and lots too and
            // empties both ledgers.
            ph.Delete();
            Save(ds);
            Assert.Equal(0L, TestDb.Scalar("SELECT (SELECT count(*) FROM ph88) + (SELECT count(*) FROM ct88) + (SELECT count(*) FROM ctlo)"));
            Assert.Equal(" | ", Ledger());
        }

        [Fact]
        public void Lines_changed_alone_are_saved_and_posted_and_a_failed_line_save_posts_nothing()
        {
            TestDb.Exec(@"INSERT INTO ph88 (stt_rec, ma_ct, ngay_ct, status, ma_gd, ma_vtn, ma_khon, so_luongn) VALUES ('A', 'PNE', '2024-03-01', '1', 2, 'TP', 'K1', 2);
                INSERT INTO ct88 (stt_rec, ln, ma_vt, ma_kho, so_luong) VALUES ('A', 1, 'C1', 'K2', 4);
                SELECT postie('A');");
            DataSet ds = Read("stt_rec = 'A'");
            // Only a line changes here; the save still writes it and reposts, giving C1 5.
            ds.Tables["ct88"].Rows[0]["so_luong"] = 5m;
            Save(ds);
            Assert.False(ds.HasChanges());
            Assert.Equal("TP:K1:1:2 C1:K2:2:5 | ", Ledger());

            // Line 2 is already stored, so the lines fail to save after the header has.
            TestDb.Exec("INSERT INTO ct88 (stt_rec, ln, ma_vt, ma_kho, so_luong) VALUES ('A', 2, 'C2', 'K2', 1)");
            ds.Tables["ph88"].Rows[0]["so_luongn"] = 3m;
            DataRow ct = ds.Tables["ct88"].NewRow();
            ct["stt_rec"] = "A"; ct["ln"] = 2; ct["ma_vt"] = "C2"; ct["ma_kho"] = "K2"; ct["so_luong"] = 1m;
            ds.Tables["ct88"].Rows.Add(ct);
            Inctpxe bo = new Inctpxe();
            bo.SaveData(ds);
            Assert.NotNull(bo.Exception);
            // The ledger still shows TP at 2 and no C2 issue, so the failed save posted nothing,
            // not even the header's new quantity 3.
            Assert.Equal("TP:K1:1:2 C1:K2:2:5 | ", Ledger());
        }

        [Fact]
        public void Postie_moves_header_and_lines_opposite_ways_by_ma_gd_and_skips_unposted_vouchers()
        {
            TestDb.Exec(@"INSERT INTO ph88 (stt_rec, ngay_ct, status, ma_gd, ma_vtn, ma_khon, so_luongn, he_son) VALUES ('A', '2024-03-01', '1', 1, 'TP', 'K1', 1, 12), ('B', '2024-03-01', '0', 2, 'TP', 'K1', 5, 1);
                INSERT INTO ct88 (stt_rec, ln, ma_vt, ma_kho, so_luong) VALUES ('A', 1, 'C1', 'K2', 4), ('B', 1, 'C1', 'K2', 4);");
            Sql.SQLExecute(Public.cn, "SELECT postie('A')");
            Sql.SQLExecute(Public.cn, "SELECT postie('B')");
            // ma_gd 1 issues the header (in its base unit, 1 x 12) and receives the line; the draft B posts nothing.
            Assert.Equal("TP:K1:2:12 C1:K2:1:4 | ", Ledger());
        }

        [Fact]
        public void SaveData_locates_a_changed_key_by_its_original_value_and_writes_nothing_when_a_row_fails()
        {
            TestDb.Exec("INSERT INTO dmnx (tk, ten_tk) VALUES ('154', 'Chi phí sản xuất'), ('155', 'Thành phẩm');");
            // Table wraps dmnx by name. Order sorts the read so row 0 is 154 and row 1 is 155, and
            // AffectedRecords counts the 2 rows read.
            Table tier = new Table("dmnx") { Order = "tk" };
            DataTable dt = tier.ReadData();
            Assert.Equal(2, tier.AffectedRecords);
            dt.Rows[0]["tk"] = "1541";
            dt.Rows[1].Delete();
            // GetChanges passes only the modified row and the deleted row. The update finds 154 by
            // its original key, so 1541 is the only row left.
            tier.SaveData(dt.GetChanges());
            Assert.Null(tier.Exception);
            Assert.Equal("1541", TestDb.Scalar("SELECT string_agg(tk, ',') FROM dmnx"));

            // AcceptChanges makes the current rows original, so the next GetChanges holds just the
            // two added rows. Their values follow the column order tk, ten_tk.
            dt.AcceptChanges();
            dt.Rows.Add("156", "Hàng hóa");
            dt.Rows.Add("1541", "trùng khóa");
            // 1541 already exists, so the second insert fails with a PostgresException.
            // AffectedRecords is 0 and the count stays at 1, so 156 was not kept either.
            tier.SaveData(dt.GetChanges());
            Assert.IsType<Npgsql.PostgresException>(tier.Exception);
            Assert.Equal(0, tier.AffectedRecords);
            Assert.Equal(1L, TestDb.Scalar("SELECT count(*) FROM dmnx"));
        }

        [Fact]
        public void Login_refuses_a_wrong_password_and_accepts_the_right_one()
        {
            Session.CurrUserId = 0;
            Session.Is_Admin = false;
            // The password check is case-sensitive, an unknown user fails, and failed logins leave
            // CurrUserId at 0.
            Assert.False(Security.Login("admin", "Admin"));
            Assert.False(Security.Login("nobody", "admin"));
            Assert.Equal(0, Session.CurrUserId);
            Assert.True(Security.Login("admin", "admin"));
            Assert.Equal(1, Session.CurrUserId);
            Assert.True(Session.Is_Admin);
            Assert.DoesNotContain("admin", Public.Get_String(TestDb.Scalar("SELECT password FROM users")));
        }

        [Fact]
        public void Get_conversions_turn_null_DBNull_and_blanks_into_empty_values()
        {
            // Null, DBNull and a blank string all give "", 0 and 1 January 1900.
            foreach (object empty in new object[] { null, DBNull.Value, "  " })
            {
                Assert.Equal("", Public.Get_String(empty));
                Assert.Equal(0m, Public.Get_Decimal(empty));
                Assert.Equal(new DateTime(1900, 1, 1), Public.Get_DateTime(empty));
            }
            // Get_Int gives 0 for non-numeric text and 2, not 3, for 2.9. Get_Decimal reads
            // "1234.5" with a point as the decimal separator.
            Assert.Equal(0, Public.Get_Int("*"));
            Assert.Equal(2, Public.Get_Int(2.9m));
            Assert.Equal(1234.5m, Public.Get_Decimal("1234.5"));
        }
    }
}
