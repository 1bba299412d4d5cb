/*
 * Each test resets the database, queues an uploaded spreadsheet of readings, runs
 * BulkBillProcess.ProcessFile once, and then reads back through SQL the ledger, slab, per-row
 * status and queue-file rows it left behind. Rows flattens a result into one string, with the
 * values of a row joined by spaces and the rows joined by "|", so one Assert.Equal checks a whole
 * table. Together the tests cover a two-bill file and its PDF, a resubmitted file, quoted and
 * repeated consumers, a due date that cannot be parsed, a missing bill view and an empty queue.
 */
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE.Tests
{
    /// <summary>
    /// Queued files billed, saved, printed and refused as duplicates, as Program starts the run.
    /// </summary>
    public class BillingTests
    {
        [Fact]
        public void QueuedRowsAreBilledSavedAndPrintedOnceOnly()
        {
            // Starting from an empty database is what lets the later counts, such as two TBLLEDGER
            // rows, stand as exact totals.
            TestData.ResetDatabase();
            // As the hand calculation below shows, tariff 21 is billed as LT2A and 51 as HT2A, and
            // the LT units are counted from 1200: 1450 - 1200 = 250.
            TestData.AddConsumer("E2E1001", 7901, 21, 1200, 1300, "2026-02-03", new { bi_sanction_loadkw = 2 });
            TestData.AddConsumer("E2E1002", 7901, 51, 40000, 42000, "2026-02-03", new { contract_demand = 100 });
            // The last cell of each row is the bill's due date; the second test shows that each
            // bill keeps the date from its own row.
            string remotePath = TestData.Upload("e2e_bills.xlsx",
                new object[] { "E2E1001", 1450, 2, 1560, 0.95, 2, "05-Mar-2026", "OK", null },
                new object[] { "E2E1002", 42000, 90, 44100, 0.95, 95, "05-Mar-2026", "OK", null });
            // The returned id selects this file's queue row and its BULKFILE_BILLING_DETAILS rows.
            int fileId = TestData.Queue(remotePath, 79, 3101);

            new BulkBillProcess().ProcessFile();

            // By hand, one month, one connection, from the test rates:
            // LT2A 250 units (1450 - 1200): EC 100 x 4.00 + 100 x 5.50 + 50 x 7.00 = 1300; FC 2 kW: 1 x 60 + 1 x 80 = 140;
            // FAC 25 a connection; ED 100 x 0.10 + 150 x 0.20 = 40; rural rebate 250 x 0.50 = 125; net 140 + 1300 + 25 + 40 - 125 = 1380.
            // HT2A billed on 2100 kVAh (44100 - 42000): EC 2100 x 6.50 = 13650; demand 100 kVA (recorded 95 is below the contract)
            // x 250 = 25000; FAC 25; ED 2100 x 0.40 = 840; no PF (0.95) or demand penalty, no rebate; net 39515.
            Assert.Equal("E2E1001 790199000001 250 140 1300 25 40 125 1380|E2E1002 790199000002 2100 25000 13650 25 840 0 39515",
                Rows("SELECT \"BO_ACCOUNTID\", \"BO_BILLNO\", \"BO_TOT_UNITS\", \"BO_FC\", \"BO_EC\", \"BO_FAC\", \"BO_TAX\", \"BO_RURAL_REBATE_AMT\", \"BO_NETAMNT\" FROM \"TBLLEDGER\" ORDER BY 2"));
            // There is one web-billing row per bill, carrying 7901 and the 3101 passed to Queue.
            Assert.Equal("E2E1001 790199000001 7901 3101|E2E1002 790199000002 7901 3101", Rows("SELECT * FROM \"TBLWEBBILLINGDETAILS\" ORDER BY 2"));
            // Slab rows by type (1 EC, 2 FC/demand, 3 FAC, 6 ED, 4 rural rebate) and amount, in their order.
            Assert.Equal("790199000001 1:400 1:550 1:350 2:60 2:80 3:25 6:10 6:30 4:125|790199000002 1:13650 2:25000 3:25 6:840",
                Rows("SELECT \"BILLNO\", string_agg(\"TYPE\" || ':' || \"AMOUNT\", ' ' ORDER BY \"SEQUENCE\") FROM \"TBLBILLINGSLABDETAILS\" GROUP BY 1 ORDER BY 1"));
            // Only the HT bill gets a row in the other-charges ledger.
            Assert.Equal("E2E1002 790199000002", Rows("SELECT \"LOC_ACCOUNT_ID\", \"LOC_BILLNO\" FROM \"TBLLEDGER_OTHER_CHARGES\""));
            Assert.Equal("E2E1001 2|E2E1002 2", Rows("SELECT \"SACCOUNTID\", \"BILLINGSTATUS\" FROM \"BULKFILE_BILLING_DETAILS\" WHERE \"REF_ID\" = $1 ORDER BY 1", fileId));
            DataRow file = TestData.QueueRow(fileId);
            Assert.Equal("2 0", file["SUCCESS_BILLING"] + " " + file["FAILURE_BILLING"]);
            // This run writes no history rows.
            Assert.Empty(TestData.Query("SELECT 1 FROM \"BULKBILLING_HISTORY\"").Rows);

            // The PDF: Base64 text under SFTPBULKDIRECTORY, one page per bill.
            string pdfPath = Convert.ToString(file["PDF_PATH"]);
            // The stored file holds the PDF as Base64 text, so it is decoded into a temporary file
            // before pdftotext can read it.
            Assert.StartsWith(ConfigurationManager.AppSettings["SFTPBULKDIRECTORY"], pdfPath);
            string pdf = Path.GetTempFileName();
            File.WriteAllBytes(pdf, Convert.FromBase64String(File.ReadAllText(pdfPath)));
            Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "-layout " + pdf + " -") { RedirectStandardOutput = true });
            // pdftotext ends each page with a form feed; trimming the last one before the split
            // leaves exactly one entry per page, and the pages come in bill-number order.
            string[] pages = pdftotext.StandardOutput.ReadToEnd().TrimEnd('\f').Split('\f');
            pdftotext.WaitForExit();
            File.Delete(pdf);
            File.Delete(pdfPath);
            Assert.Equal(2, pages.Length);
            Assert.Matches(@"Bill No\s+790199000001[\s\S]*E2E1001[\s\S]*Units\s+250\s[\s\S]*1380\.00", pages[0]);
            Assert.Matches(@"Bill No\s+790199000002[\s\S]*E2E1002[\s\S]*Units\s+2100\s[\s\S]*39515\.00", pages[1]);
            // 350.00 is the LT bill's third energy slab, 50 units x 7.00.
            Assert.Contains("350.00", pages[0]);

            // The same spreadsheet queued again is refused as billed, and nothing is saved twice.
            int againId = TestData.Queue(remotePath, 79, 3101);

            // This second run works on the resubmitted copy of the same spreadsheet.
            new BulkBillProcess().ProcessFile();

            string report = TestData.ErrorReport(againId);
            Assert.Contains(TestData.ReportLine("", "CONSUMER_ID", "1", "Bill already generated for the Consumer Id E2E1001"), report);
            Assert.Contains(TestData.ReportLine("", "CONSUMER_ID", "1", "Bill already generated for the Consumer Id E2E1002"), report);
            file = TestData.QueueRow(againId);
            // No bill succeeds, both fail, and PDF_PATH stays empty because no PDF is made for
            // this file.
            Assert.Equal("0 2 ", file["SUCCESS_BILLING"] + " " + file["FAILURE_BILLING"] + " " + file["PDF_PATH"]);
            // The ledger still holds only the two bills from the first run.
            Assert.Equal("2", Rows("SELECT COUNT(*) FROM \"TBLLEDGER\""));
        }

        [Fact]
        public void EachConsumerIsBilledOnceWithItsOwnRowsValues()
        {
            TestData.ResetDatabase();
            // The quotes in the account id, RR number and meter-reader code must come back
            // unchanged in the ledger.
            TestData.AddConsumer("Q'1001", 7901, 21, 1200, 1300, "2026-02-03", new { bi_rrno = "RR'1", bi_mrcode = "M'1" });
            TestData.AddConsumer("Q1002", 7901, 21, 1200, 1300, "2026-02-03");
            TestData.AddConsumer("Q1003", 7901, 21, 1200, 1300, "2026-02-03");
            // Q1002's first reading, 1100, is below the existing 1200 and is refused, so its 1300
            // row is billed for 100 units; Q1003 appears twice, and only its first row (1250, 50
            // units, due 23-Mar) is billed.
            int fileId = TestData.Queue(TestData.Upload("e2e_rows.xlsx",
                new object[] { "Q'1001", 1450, 2, 1560, 0.95, 2, "05-Mar-2026", "OK", "20-Mar-2026" },
                new object[] { "Q1002", 1100, 2, 1560, 0.95, 2, "05-Mar-2026", "OK", "21-Mar-2026" },
                new object[] { "Q1002", 1300, 2, 1560, 0.95, 2, "05-Mar-2026", "OK", "22-Mar-2026" },
                new object[] { "Q1003", 1250, 2, 1560, 0.95, 2, "05-Mar-2026", "OK", "23-Mar-2026" },
                new object[] { "Q1003", 1260, 2, 1560, 0.95, 2, "05-Mar-2026", "OK", "24-Mar-2026" }), 79, 3103);

            new BulkBillProcess().ProcessFile();

            // A quote is stored as it is; the refused row of Q1002 and the repeat of Q1003 are not billed;
            // each bill keeps the due date of its own row.
            Assert.Equal("Q'1001 RR'1 M'1 250 2026-03-20|Q1002   100 2026-03-22|Q1003   50 2026-03-23",
                Rows("SELECT \"BO_ACCOUNTID\", \"BO_RRNO\", \"BO_MRCODE\", \"BO_TOT_UNITS\", \"BO_DUEDATE\"::text FROM \"TBLLEDGER\" ORDER BY 1"));
            Assert.Equal("Q'1001 2 7|Q1002 2 4|Q1003 2 4", Rows("SELECT d.\"SACCOUNTID\", d.\"BILLINGSTATUS\", COUNT(s.*) FROM \"BULKFILE_BILLING_DETAILS\" d LEFT JOIN \"TBLBILLINGSLABDETAILS\" s ON s.\"ACCOUNTID\" = d.\"SACCOUNTID\" GROUP BY 1, 2 ORDER BY 1"));
            DataRow file = TestData.QueueRow(fileId);
            // The three validation and billing successes are one per consumer, and the single
            // validation failure is Q1002's low reading.
            Assert.Equal("3 1 3", file["SUCCESS_VALIDATION"] + " " + file["FAILURE_VALIDATION"] + " " + file["SUCCESS_BILLING"]);
            Assert.Contains(TestData.ReportLine("3", "KWH", "2", "Consumer ID Q1002 : KWH cannot be smaller than the existing KWH 1200"), TestData.ErrorReport(fileId));
        }

        [Fact]
        public void BillThatCannotBeSavedIsReported()
        {
            TestData.ResetDatabase();
            TestData.AddConsumer("E2E3001", 7901, 21, 1200, 1300, "2026-02-03");
            // The due-date cell "soon" cannot be parsed as a date.
            int fileId = TestData.Queue(TestData.Upload("e2e_unsaved.xlsx", new object[] { "E2E3001", 1450, 2, 1560, 0.95, 2, "05-Mar-2026", "OK", "soon" }), 79, 3104);

            new BulkBillProcess().ProcessFile();

            // The parse failure is reported under GENERAL, and no ledger row is kept.
            Assert.Contains(TestData.ReportLine("", "GENERAL", "", "The string 'soon' was not recognized as a valid DateTime."), TestData.ErrorReport(fileId));
            Assert.Equal("0", Rows("SELECT COUNT(*) FROM \"TBLLEDGER\""));
        }

        [Fact]
        public void MissingBillViewMakesNoPdf()
        {
            TestData.ResetDatabase();
            TestData.AddConsumer("E2E4001", 7901, 21, 1200, 1300, "2026-02-03");
            int fileId = TestData.Queue(TestData.Upload("e2e_noview.xlsx", new object[] { "E2E4001", 1450, 2, 1560, 0.95, 2, "05-Mar-2026", "OK", null }), 79, 3105);
            // The bill view is moved aside so the run finds no template.
            string view = ConfigurationManager.AppSettings["VIEWPATH"] + "_BulkBilling.cshtml";
            File.Move(view, view + ".away");
            try
            {
                new BulkBillProcess().ProcessFile();
            }
            finally
            {
                // Restoring the view in finally keeps it in place for later tests even if
                // ProcessFile throws.
                File.Move(view + ".away", view);
            }

            // The bill itself still counts as a success; only the PDF is missing, so PDF_PATH is
            // left empty.
            Assert.Equal("1 ", TestData.QueueRow(fileId)["SUCCESS_BILLING"] + " " + TestData.QueueRow(fileId)["PDF_PATH"]);
        }

        [Fact]
        public void EmptyQueueEndsTheRunWritingNothing()
        {
            TestData.ResetDatabase();
            int fileId = TestData.Queue(TestData.UploadFolder + "e2e_done.xlsx", 79, 3102);
            // Setting END_TIME on every queued file leaves the run nothing to pick up.
            TestData.Query("UPDATE \"BULKBILLGENERATION_FILEUPLOAD\" SET \"END_TIME\" = NOW()");
            string before = string.Join(" ", TestData.QueueRow(fileId).ItemArray);

            new BulkBillProcess().ProcessFile();

            // The queue row must match its snapshot exactly, and ERRORLOG must stay empty.
            Assert.Equal(before, string.Join(" ", TestData.QueueRow(fileId).ItemArray));
            Assert.Empty(TestData.Query("SELECT 1 FROM \"ERRORLOG\"").Rows);
        }

        /// <summary>
        /// The values go to TestData.Query as positional parameters, such as $1 for the file id.
        /// </summary>
        private static string Rows(string sql, params object[] values)
        {
            return string.Join("|", TestData.Query(sql, values).Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
        }
    }
}
