/*
 * Checks taking the voucher's header item from approved rework and width-reduction lines, and how
 * much of each rework line stays open. Pick queues answers for the filter dialog and the line list
 * before RetrieveItemsFromREW or RetrieveItemsFromHKG runs. The ticked line fills the header,
 * which then expands into detail lines as in EditingTests. OpenQuantity and the open-quantity test
 * query rewtranpxe directly, after saving or deleting a voucher and with other vouchers' takings
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FA.Form.Control;
using FA.Global;
using Processlib;
using Xunit;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>Taking the header item from rework (REW) and width-reduction (HKG) lines.</summary>
    [Collection("db")]
    public class ImportTests
    {
        /// <summary>Rework R1 (80 SP1 approved, 10 SP2) and width-reduction request H1 (50 SP1 by K01), both of today; R0 of last year.</summary>
        const string Documents = @"
            INSERT INTO phrew (stt_rec, so_ct, ngay_ct, ma_dvcs, status, ma_kh) VALUES ('R1', 'REW001', CURRENT_DATE, 'CTY', '2', 'KH1'),
                ('R0', 'REW000', CURRENT_DATE - 365, 'CTY', '2', 'KH1');
            INSERT INTO ctrew (stt_rec, ln, ma_vt, dvt, he_so, so_luong, sl_duyet) VALUES ('R1', 1, 'SP1', 'CAI', 1, 100, 80),
                ('R1', 2, 'SP2', 'CAI', 1, 10, 10), ('R0', 1, 'SP1', 'CAI', 1, 5, 5);
            INSERT INTO phhkg (stt_rec, so_ct, ngay_ct, ma_dvcs, status, ma_kh) VALUES ('H1', 'HKG001', CURRENT_DATE, 'CTY', '2', 'KH1');
            INSERT INTO cthkg (stt_rec, ln, ma_vt, dvt, he_so, so_luong, sl_duyet, ma_kieu) VALUES ('H1', 1, 'SP1', 'CAI', 1, 50, 50, 'K01');";

        public ImportTests()
        {
            TestDb.Reset();
            TestDb.Exec(EditingTests.Catalogue + Documents);
        }

        /// <summary>Confirms the filter (the voucher date), then ticks line `line` of the list and confirms; the list gets the lines listed.</summary>
        static List<string> Pick(int line)
        {
            List<string> listed = new List<string>();
            // Handlers are queued in the order the dialogs open: the filter first, then the line
            // list.
            Dialogs.Next(d => Dialogs.Click(d, "btnOK"));
            Dialogs.Next(d =>
            {
                DataGridView lines = Dialogs.Find<DataGridView>(d, "grdDetail");
                // Listed quantities are the approved ones, so R1's SP1 line shows 80, not the 100
                // requested.
                listed.AddRange(lines.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ma_vt"].Value + ":" + Public.Get_Decimal(r.Cells["so_luong"].Value).ToString("0.##")));
                lines.Rows[line].Cells["tag"].Value = true;
                Dialogs.Click(d, "btnOK");
            });
            return listed;
        }

        static string OpenQuantity(string ma_vt)
        {
            // rewtranpxe takes 'CTY', a from date and a to date, a customer, '1', and the stt_rec
            // of a voucher being edited. Here both dates are today and the blanks filter nothing,
            // so the row for ma_vt is what is still open.
            return Public.Get_Decimal(Sql.Scalar(Public.cn, "SELECT so_luong FROM rewtranpxe('CTY', @p0, @p0, '', '1', '') WHERE ma_vt = @p1",
                Public.Convert_to_en_US(DateTime.Today), ma_vt)).ToString("0.##");
        }

        /// <summary>A new voucher (ma_gd 1) taking REW line 1 (SP1), its quantity set to 30, saved.</summary>
        static voucher SaveRew()
        {
            voucher f = App.Open();
            Assert.True(vl.DoCommand("New"));
            Ui.Type(f.txtMa_Kh, "KH1");
            Pick(0);
            f.RetrieveItemsFromREW();
            Ui.Type(Ui.Field<FANumericSoLuong>(f, "txtSo_luongn"), 30m);
            // Dialogs.Last is the assertion's message, so a failed save shows the dialog text.
            Assert.True(vl.DoCommand("Save"), Dialogs.Last);
            return f;
        }

        [Fact]
        public void Rew_import_lists_the_open_rework_lines_and_the_ticked_one_fills_the_header_and_its_structure()
        {
            voucher f = App.Open();
            Assert.True(vl.DoCommand("New"));
            List<string> listed = Pick(0);
            f.RetrieveItemsFromREW();
            // R0 is a year before the voucher date the filter confirms, so only R1's two lines are
            // listed.
            Assert.Equal(new[] { "SP1:80", "SP2:10" }, listed);
            Assert.Equal("R1|REW001|1|SP1|Sản phẩm một|CAI|1551|154|K1|80", string.Join("|", new[] { "stt_rec_rew", "so_ct_rew", "ln_rew", "ma_vtn", "ten_vtn", "dvtn", "tk_vtn", "ma_nx", "ma_khon", "so_luongn" }
                .Select(c => c == "so_luongn" ? Public.Get_Decimal(vl.drvPh[c]).ToString("0.##") : Public.Get_String(vl.drvPh[c]))));
            // SP1's structure gives 80 × 20 / 100 = 16 of VT1, and the header item's lot row,
            // ln_item -32768, also takes 80.
            Assert.Equal("VT1:16", EditingTests.Lines());
            Assert.Equal(80m, vl.dsVoucher.Tables["Ctlo"].Select("stt_rec = '" + vl.curVoucherID + "' AND ln_item = -32768").Select(r => Public.Get_Decimal(r["so_luong"])).Single());
        }

        [Fact]
        public void Hkg_import_with_the_width_reduction_tick_fills_the_header_the_split_type_and_the_split_lines()
        {
            voucher f = App.Open();
            Assert.True(vl.DoCommand("New"));
            Ui.Type(Ui.Field<FACheckBox>(f, "txtHa_kho_yn"), true);
            List<string> listed = Pick(0);
            f.RetrieveItemsFromHKG();
            Assert.Equal(new[] { "SP1:50" }, listed);
            Assert.Equal("H1|HKG001|1|SP1|K01|50", string.Join("|", new[] { "stt_rec_hkg", "so_ct_hkg", "ln_hkg", "ma_vtn", "ma_kieu", "so_luongn" }
                .Select(c => c == "so_luongn" ? Public.Get_Decimal(vl.drvPh[c]).ToString("0.##") : Public.Get_String(vl.drvPh[c]))));
            Assert.Equal("K01", f.txtMa_kieu.Value);
            Assert.Equal("HKG001", Ui.Field<FATextBoxPadL>(f, "txtSo_ct_hkg").Value);
            Assert.Equal("", Public.Get_String(vl.drvPh["so_ct_rew"]));
            // K01 splits 50 into 50 × 7 / 10 = 35 VT1 and 50 × 3 / 10 = 15 VT2.
            Assert.Equal("VT1:35 VT2:15", EditingTests.Lines());
        }

        [Fact]
        public void Under_transaction_2_the_width_reduction_import_is_refused_with_the_code_s_message()
        {
            voucher f = App.Open();
            Assert.True(vl.DoCommand("New"));
            Ui.Type(f.txtMa_Gd, 2m);
            // No dialog handler is queued here: under ma_gd 2 the import stops at a message, which
            // is recorded as Dialogs.Last.
            f.RetrieveItemsFromHKG();
            Assert.StartsWith("Mã giao dịch:2, không có chức năng này!", Dialogs.Last);
        }

        [Fact]
        public void Deleting_the_rework_voucher_gives_its_quantity_back()
        {
            SaveRew();
            // 80 approved less the 30 saved leaves 50.
            Assert.Equal("50", OpenQuantity("SP1"));
            // Yes answers the delete confirmation. The 30 becomes open again, and R1 keeps status
            // 2.
            Dialogs.Reply = DialogResult.Yes;
            Assert.True(vl.DoCommand("Delete"), Dialogs.Last);
            Assert.Equal("80", OpenQuantity("SP1"));
            Assert.Equal("2", TestDb.Scalar("SELECT status FROM phrew WHERE stt_rec = 'R1'"));
        }

        [Fact]
        public void Open_quantity_leaves_out_unapproved_takings_the_voucher_being_edited_other_customers_and_dates()
        {
            TestDb.Exec(@"INSERT INTO ph88 (stt_rec, status, stt_rec_rew, ln_rew, so_luongn) VALUES ('A', '2', 'R1', 1, 30), ('B', '0', 'R1', 1, 5), ('C', '2', 'R1', 2, 10);
                INSERT INTO dmkh (ma_kh, ten_kh) VALUES ('KH2', 'Khách hai');");
            Func<string, string, string, string> open = (from, kh, editing) => Public.Get_String(Sql.Scalar(Public.cn,
                "SELECT string_agg(stt_rec || ln || ':' || so_luong::float8, ' ') FROM rewtranpxe('CTY', @p0, @p1, @p2, '1', @p3)",
                from, Public.Convert_to_en_US(DateTime.Today), kh, editing));
            Assert.Equal("R11:50", open(Public.Convert_to_en_US(DateTime.Today), "", ""));
            Assert.Equal("R01:5 R11:80", open("2000-01-01", "KH1", "A"));
            // KH2 has no rework documents, so nothing is open.
            Assert.Equal("", open("2000-01-01", "KH2", ""));
        }

        [Fact]
        public void Cancelling_the_filter_imports_nothing_and_a_second_tick_replaces_the_first()
        {
            voucher f = App.Open();
            Assert.True(vl.DoCommand("New"));
            Dialogs.Next(d => Dialogs.Click(d, "btnCancel"));
            f.RetrieveItemsFromREW();
            // Cancelling the filter leaves ProcessData.dsImp null and the header item blank.
            Assert.Null(ProcessData.dsImp);
            Assert.Equal("", Public.Get_String(vl.drvPh["ma_vtn"]));

            bool documentTicked = false, firstCleared = false;
            Dialogs.Next(d => Dialogs.Click(d, "btnOK"));
            Dialogs.Next(d =>
            {
                DataGridView lines = Dialogs.Find<DataGridView>(d, "grdDetail");
                lines.Rows[0].Cells["tag"].Value = true;
                lines.Rows[1].Cells["tag"].Value = true;
                firstCleared = !(bool)lines.Rows[0].Cells["tag"].Value;
                documentTicked = (bool)Dialogs.Find<DataGridView>(d, "grdList").Rows[0].Cells["tag"].Value;
                Dialogs.Click(d, "btnOK");
            });
            f.RetrieveItemsFromREW();
            Assert.True(firstCleared && documentTicked);
            Assert.Equal("SP2", vl.drvPh["ma_vtn"]);
        }
    }
}
