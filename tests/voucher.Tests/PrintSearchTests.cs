/*
 * Exercises the voucher form's Print and Search commands, the three stock tools and two static
 * production-order queries against a freshly reloaded database. Each test starts from the
 * constructor's three assembly vouchers A1 to A3, dated 10 January, February and March 2024, and
 * with no printed folder. Dialogs are answered by handlers queued with Dialogs.Next before the
 * command runs, in the order the dialogs appear. Print and SearchDates wrap that queueing, then
 * call vl.DoCommand and require it to report success.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FA.Business;
using FA.Form.Control;
using FA.Global;
using Xunit;
using vl = voucherlib.voucherlib;

namespace voucher.Tests
{
    /// <summary>Printing, searching, the stock tools and the production-order calls of Inctpxe.</summary>
    [Collection("db")]
    public class PrintSearchTests : IDisposable
    {
        /// <summary>
        /// Folder where printed copies are written; the tests take its absence as proof that
        /// nothing was printed.
        /// </summary>
        static readonly string Printed = Path.Combine(Public.AppPath, "printed");

        public PrintSearchTests()
        {
            // Reset rebuilds the schema and logs in as admin, so every test sees the same data
            // whatever earlier tests saved.
            TestDb.Reset();
            // A1's only line has an empty warehouse and a price of 510500 on 2 units, giving the
            // 1021000 total that the preview reads out in words; A2 and A3 give Search a range to
            // narrow.
            TestDb.Exec(EditingTests.Catalogue + @"
                INSERT INTO ph88 (stt_rec, ma_ct, so_ct, ngay_ct, ngay_lct, ma_dvcs, status, ma_kh, ma_gd, ma_nt, ty_gia, ma_vtn, dvtn, he_son,
                    ma_khon, so_luongn, t_so_luong, t_tien, t_tien_nt) VALUES
                    ('A1', 'PNE', 'PNE001', '2024-01-10', '2024-01-10', 'CTY', '1', 'KH1', 2, 'VND', 1, 'SP1', 'cái', 1, 'K1', 1, 2, 1021000, 1021000),
                    ('A2', 'PNE', 'PNE002', '2024-02-10', '2024-02-10', 'CTY', '1', 'KH1', 2, 'VND', 1, 'SP1', 'cái', 1, 'K1', 1, 2, 5, 5),
                    ('A3', 'PNE', 'PNE003', '2024-03-10', '2024-03-10', 'CTY', '1', 'KH1', 2, 'VND', 1, 'SP1', 'cái', 1, 'K1', 1, 2, 5, 5);
                INSERT INTO ct88 (stt_rec, ln, ma_vt, dvt, he_so, ma_kho, so_luong, gia, gia_nt, tien, tien_nt) VALUES
                    ('A1', -32760, 'VT1', 'tấm', 1, '', 2, 510500, 510500, 1021000, 1021000),
                    ('A2', -32760, 'VT1', 'tấm', 1, 'K1', 2, 2.5, 2.5, 5, 5),
                    ('A3', -32760, 'VT1', 'tấm', 1, 'K1', 2, 2.5, 2.5, 5, 5);");
            // Output left by an earlier test would break the existence checks and the Single()
            // file lookup, so the folder is removed up front.
            if (Directory.Exists(Printed)) Directory.Delete(Printed, true);
        }

        public void Dispose() { App.Close(); }

        /// <summary>Runs Print, answering the print dialog with answer after checking its defaults, then the next dialog with next.</summary>
        static void Print(Action<Form> answer, Action<Form> next = null)
        {
            // Printing always works on A1, whose number and amount the preview test checks.
            App.Open("A1");
            Dialogs.Next(f =>
            {
                // Every print first checks the dialog defaults, the title and two copies, before
                // the test's own answer runs.
                Assert.Equal("PHIẾU LẮP RÁP, THÁO DỠ", Dialogs.Find<FATextBox>(f, "txtTitle").Value);
                Assert.Equal(2, Public.Get_Int(Dialogs.Find<FANumeric>(f, "txtSo_Lien").Value));
                answer(f);
            });
            // The optional second handler answers whatever opens after the print dialog, such as
            // the preview window.
            if (next != null) Dialogs.Next(next);
            Assert.True(vl.DoCommand("Print"));
        }

        [Fact]
        public void Preview_shows_the_voucher_rendered_with_its_amount_in_words()
        {
            // The preview text is read and the window closed inside its handler, which runs while
            // DoCommand runs, so report is set before the asserts.
            string report = null;
            Print(f => Dialogs.Click(f, "btnPreview"), f => { report = Dialogs.Find<TextBox>(f, "txtReport").Text; f.Close(); });
            Assert.Contains("Template: inctpxe.rpt", report);
            Assert.Contains("title = PHIẾU LẮP RÁP, THÁO DỠ", report);
            Assert.Contains("t_Number = Số: PNE001", report);
            // 1021000 is A1's t_tien, 2 × 510500 from its only line.
            Assert.Contains("s_byword = Bằng chữ: Một triệu không trăm hai mươi mốt nghìn đồng", report);
            Assert.Contains("f_kh = KH1 - Khách một", report);
            Assert.Contains("ten_dvcs = Công ty", report);
            // The tab after VT1 shows the detail line is rendered with the item code as its first
            // column.
            Assert.Contains("VT1\t", report);
            // A preview writes nothing to the printed folder.
            Assert.False(Directory.Exists(Printed));
        }

        [Fact]
        public void Print_writes_the_copies_asked_and_Cancel_or_zero_copies_print_nothing()
        {
            // Cancel and a copy count of 0 both let Print succeed, yet neither creates the printed
            // folder.
            Print(f => Dialogs.Click(f, "btnCancel"));
            Print(f => { Dialogs.Find<FANumeric>(f, "txtSo_Lien").Value = 0; Dialogs.Click(f, "btnPrint"); });
            Assert.False(Directory.Exists(Printed));

            // With 3 copies a single file is written holding all of them, the last marked 3/3.
            Print(f => { Dialogs.Find<FANumeric>(f, "txtSo_Lien").Value = 3; Dialogs.Click(f, "btnPrint"); });
            string text = File.ReadAllText(Directory.GetFiles(Printed).Single());
            Assert.Contains("===== Copy 3/3 =====", text);
        }

        [Fact]
        public void Num2Words_reads_amounts_in_Vietnamese()
        {
            // Null reads as zero; 105.4 is expected to read as a whole amount, so the fraction is
            // not spoken; the billion case checks that a group such as 005 million is still read
            // with its hundreds; a negative gets a leading sign word.
            Assert.Equal("Không đồng", reportlib.Num2Words(null));
            Assert.Equal("Mười lăm đồng", reportlib.Num2Words(15m));
            Assert.Equal("Một trăm lẻ năm đồng", reportlib.Num2Words(105.4m));
            Assert.Equal("Một tỷ không trăm lẻ năm triệu một trăm mười nghìn đồng", reportlib.Num2Words(1005110000m));
            Assert.Equal("Âm hai nghìn tỷ đồng", reportlib.Num2Words(-2000000000000m));
        }

        /// <summary>Runs Search, filling the dialog's date range and pressing OK, then answers the next dialogs with next.</summary>
        static void SearchDates(DateTime from, DateTime to, params Action<Form>[] next)
        {
            Dialogs.Next(f =>
            {
                // Both ends of the range are set before OK is pressed.
                Dialogs.Find<FADateTime>(f, "txtNgay_Ct1").Value = from;
                Dialogs.Find<FADateTime>(f, "txtNgay_Ct2").Value = to;
                // Pressed once this handler returns, so a message box it raises is answered too.
                f.BeginInvoke((Action)(() => Dialogs.Click(f, "btnOK")));
            });
            // Each further handler answers the next dialog in turn, after the search dialog.
            foreach (Action<Form> n in next) Dialogs.Next(n);
            Assert.True(vl.DoCommand("Search"));
        }

        [Fact]
        public void Search_by_date_range_shows_only_the_vouchers_in_it()
        {
            App.Open();
            // Before searching, all three vouchers are listed.
            Assert.Equal(3, vl.ListDataViews[0].Count);
            // 1 February to 31 March takes A2 (10 February) and A3 (10 March) and leaves A1 (10
            // January) out.
            SearchDates(new DateTime(2024, 2, 1), new DateTime(2024, 3, 31));
            // The keys are sorted before comparing so the assertion does not rely on the list's
            // order.
            Assert.Equal(new[] { "A2", "A3" }, vl.ListDataViews[0].Cast<DataRowView>().Select(r => (string)r["stt_rec"]).OrderBy(s => s));
            // The form moves to the first voucher of the result, and the header fields follow it.
            Assert.Equal("A2", vl.curVoucherID);
            Assert.Equal("PNE002", Ui.Field<FATextBoxPadL>(App.Form, "txtSo_Ct").Value);
        }

        [Fact]
        public void Search_without_a_match_says_so_and_keeps_the_current_list()
        {
            // All three vouchers are dated 2024, so the 2025 range below matches none.
            App.Open();
            // The message box is closed, then the dialog, which stays open, is cancelled.
            SearchDates(new DateTime(2025, 1, 1), new DateTime(2025, 12, 31), f => f.Close(), f => Dialogs.Click(f, "btnCancel"));
            // The no-match message was shown, and the list and current voucher stay as they were
            // before the search.
            Assert.Contains(SysMessage.Str("S07"), Dialogs.Seen);
            Assert.Equal(3, vl.ListDataViews[0].Count);
            Assert.Equal("A1", vl.curVoucherID);
        }

        [Fact]
        public void Stock_tools_start_their_stand_in_with_the_current_line()
        {
            // The log is deleted so the lines counted below come only from this run; File.Delete
            // does nothing when the file is absent.
            string log = Path.Combine(Public.AppPath, "insd.log");
            File.Delete(log);
            App.Open("A1");
            // Row 1 is the first detail row, since row 0 holds the column headers; it is A1's VT1
            // line, which the tools receive.
            vl.ListGridDetails[0].Select(1, 1);
            string[] lines = new string[0];
            // One tool at a time: the stand-ins append to one log, and Mono's append does not
            // keep two processes from writing at the same place.
            foreach (Action start in new Action[] { App.Form.ItemAvailabilityByPeriod, App.Form.ItemAvailabilityByWarehouse, App.Form.ItemPhysicalAvailabilityByWarehouse })
            {
                start();
                // Each tool is awaited until the log holds one more line than before, polling
                // every 100 ms for at most 300 rounds, about 30 seconds; on timeout the loop goes
                // on and the final assertion fails.
                int n = lines.Length + 1;
                for (int i = 0; i < 300 && lines.Length < n; i++)
                {
                    Thread.Sleep(100);
                    // The log is read only once it exists, as the first tool creates it.
                    if (File.Exists(log)) lines = File.ReadAllLines(log);
                }
            }
            // Mono runs the stand-ins as mono processes: they are told by their command line.
            foreach (Process p in Process.GetProcesses())
                if (File.Exists("/proc/" + p.Id + "/cmdline") && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(Path.Combine(Public.AppPath, "insd"))) p.Kill();
            // Every tool gets VT1 and A1's date 2024-01-10, insd7 also the line's unit and factor;
            // the tools still running were killed just above, and sorting makes the comparison
            // independent of the order lines were appended.
            Assert.Equal(new[] { "insd5.exe VT1 # 2024-01-10", "insd6.exe VT1 2024-01-10", "insd7.exe VT1 tấm 1 2024-01-10" }, lines.OrderBy(s => s));
        }

        [Fact]
        public void Production_order_components_and_the_transfer_check_follow_the_order_lines()
        {
            TestDb.Exec(@"UPDATE dmkho SET ma_dvcs = 'CTY'; INSERT INTO dmkho (ma_kho, ten_kho, ma_dvcs) VALUES ('K9', 'Kho khác', 'CT2');
                INSERT INTO ph87 (stt_rec, so_ct, ngay_ct, status) VALUES ('O1', 'LSX1', '2024-01-05', '3'), ('O2', 'LSX2', '2024-01-05', '1'), ('O3', 'LSX3', '2024-02-05', '3');
                INSERT INTO ct87 (stt_rec, ln, ngay_ct, so_ct, ma_vt, dvt, ma_kho, so_luong_yeu_cau, so_luong0_yeu_cau, he_so, so_luong_da_chuyen, so_luong0_da_chuyen) VALUES
                    ('O1', 1, '2024-01-05', 'LSX1', 'VT1', 'tấm', 'K1', 10, 10, 1, 4, 4),
                    ('O1', 2, '2024-01-05', 'LSX1', 'SP1', 'cái', 'K1', 3, 3, 1, 3, 3),
                    ('O1', 3, '2024-01-05', 'LSX1', 'VT1', 'tấm', 'K9', 5, 5, 1, 0, 0),
                    ('O2', 1, '2024-01-05', 'LSX2', 'VT1', 'tấm', 'K1', 10, 10, 1, 0, 0),
                    ('O3', 1, '2024-02-05', 'LSX3', 'VT1', 'tấm', 'K1', 10, 10, 1, 0, 0);
                UPDATE ct88 SET stt_rec_pd1 = 'O1', ln_tp_pd1 = 1 WHERE stt_rec = 'A1';");
            DataView dv = Inctpxe.GetProductionOrderComponent("A1", "CTY", "KH1", new DateTime(2024, 1, 31));
            // For A1 at unit CTY, customer KH1, up to 31 January 2024, a single row of O1 comes
            // back.
            Assert.Equal("O1", Assert.Single(dv.Cast<DataRowView>())["stt_rec"]);
            Assert.Equal("Vật tư một", dv[0]["ten_vt"]);
            // The expected 2 equals the stored 4 already transferred, less the 2 on A1's own
            // linked line.
            Assert.Equal(2m, dv[0]["so_luong_da_chuyen"]);

            // A ct88 row built in memory with just these five columns; ln and ln_tp_pd1 are typed
            // int and so_luong decimal.
            DataTable ct88 = new DataTable();
            foreach (string c in new[] { "stt_rec", "stt_rec_pd1" }) ct88.Columns.Add(c);
            foreach (string c in new[] { "ln", "ln_tp_pd1" }) ct88.Columns.Add(c, typeof(int));
            ct88.Columns.Add("so_luong", typeof(decimal));
            ct88.Rows.Add("A1", "O1", -32760, 1, 8m);
            Assert.Equal(1, Inctpxe.PostISDetailsCheck(ct88.DefaultView[0]));
            // 8.5 goes past the 10 asked by 0.5, and the check gives 0.
            ct88.Rows[0]["so_luong"] = 8.5m;
            Assert.Equal(0, Inctpxe.PostISDetailsCheck(ct88.DefaultView[0]));
        }
    }
}
