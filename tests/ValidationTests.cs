/*
 * Tests that run the console's bulk-file run end to end against PostgreSQL and the SFTP server,
 * using the TestData helpers. Each database test resets the schema, adds consumers, uploads a
 * spreadsheet and queues it, and only then calls BulkBillProcess.ProcessFile. It then checks what
 * the run left behind: the queue row, the stored billing details, the history row, the error
 * report and the error log. The SFTP test touches no database.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using ZALDENIX.PGSQL.DAL;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE.Tests
{
    /// <summary>
    /// A queued spreadsheet downloaded, read, validated, stored and reported, as Program starts the run.
    /// </summary>
    public class ValidationTests
    {
        [Fact]
        public void QueuedFileIsDownloadedReadValidatedStoredAndReported()
        {
            // Dropping and reloading the schema leaves only this test's queued rows for
            // ProcessFile to pick up.
            TestData.ResetDatabase();
            // The previous readings were taken on 3 Feb 2026 and the sheet reads on 5 Mar 2026, 30
            // days later, so no row here trips the 15-day billing-cycle refusal.
            TestData.AddConsumer("DB1001", 7701, 21, 1200, 1300, "2026-02-03");
            // Location codes 7701 and 7702 both pass the location check for a file queued under
            // 77. Code 8801 is refused in RefusedRowsAreReportedWithTheirMessages.
            TestData.AddConsumer("DB1002", 7702, 31, 52000, 56000, "2026-02-03", new { bi_meterconst = 10 });
            // Three data rows follow the header: a normal OK reading, an IDF row with empty
            // reading cells, and DB9999, which is not a consumer. With the header as row 1, DB9999
            // is reported as row 4.
            string remotePath = TestData.Upload("db_flow.xlsx",
                new object[] { "DB1001", 1350, 4.2, 1460, 0.92, 4.6, "05-Mar-2026", "OK", "19-Mar-2026" },
                new object[] { "DB1002", null, null, null, null, null, "05-Mar-2026", "IDF", "19-Mar-2026" },
                new object[] { "DB9999", 10, 1, 10, 0.9, 1, "05-Mar-2026", "OK", "19-Mar-2026" });
            int fileId = TestData.Queue(remotePath, 77, 3001);

            new BulkBillProcess().ProcessFile();

            DataRow file = TestData.QueueRow(fileId);
            // The header is not counted: 3 records, with 2 passing validation and 1 failing, and
            // the file is left not running with status 1.
            Assert.Equal("0 3 1 Validation completed 2 1", string.Join(" ", new[] { "IS_RUNNING", "TOTAL_RECORDS", "STATUS", "MESSAGE", "SUCCESS_VALIDATION", "FAILURE_VALIDATION" }.Select(c => file[c])));
            Assert.False(file["START_TIME"] is DBNull || file["END_TIME"] is DBNull);
            // After the run, FetchFileStatus finds no file left to handle.
            Assert.Empty(new ValidateBulkFile().FetchFileStatus().Rows);
            // The downloaded copy in LOCALPATH is deleted once the file is done.
            Assert.False(File.Exists(Path.Combine(ConfigurationManager.AppSettings["LOCALPATH"], "db_flow.xlsx")));

            // Valid rows are stored; the IDF row takes the previous reading as its present one.
            DataTable stored = TestData.Query("SELECT \"SACCOUNTID\", \"DPRESENTREADING\"::float8, \"SREADINGDATE\", \"STARIF\", \"SCURMNTHMETERSTATUS\" FROM \"BULKFILE_BILLING_DETAILS\" WHERE \"REF_ID\" = $1 ORDER BY 1", fileId);
            // ORDER BY 1 sorts by account id. The OK row keeps its 1350 reading with status "3".
            // The IDF row stores its previous kWh of 52000 with status "1". The reading date comes
            // back as YYYY-MM-DD.
            Assert.Equal("DB1001 1350 2026-03-05 LT2A 3|DB1002 52000 2026-03-05 LT3 1", string.Join("|", stored.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray))));

            // The refused row is reported in the error report uploaded under the month and day folders.
            DataRow history = TestData.Query("SELECT * FROM \"BULKBILLING_HISTORY\" WHERE \"BBH_FILEID\" = $1", fileId).Rows[0];
            // The report path is built from DateTime.Now, so it holds a month-year folder and then
            // a day folder.
            Assert.StartsWith(ConfigurationManager.AppSettings["BULKBILLINGVALIDATIONFILEPATH"] + DateTime.Now.ToString("MMM-yyyy") + "/" + DateTime.Now.ToString("ddMMyyyy") + "/", Convert.ToString(history["BBH_ERROR_FILE_PATH"]));
            Assert.Equal(3, history["BBH_ERROR_STATUS"]);
            // ReportLine pads each field as the report does, so the whole line must match,
            // including row 4 and column number 1.
            Assert.Contains(TestData.ReportLine("4", "CONSUMER_ID", "1", "Consumer ID DB9999 does not exists"), TestData.ErrorReport(fileId));

            // Both halves of the error log hold the download's entry.
            Assert.Single(TestData.Query("SELECT 1 FROM \"ERRORLOG\" WHERE \"FUNNAME\" = 'ProcessFile' AND \"ERRLOG\" = $1", remotePath).Rows);
            // The log file sits in a MM-yyyy folder and is named by the day, and its entry carries
            // the remote path under "Error Message - ".
            string logFile = Path.Combine(ConfigurationManager.AppSettings["ErrorLogPath"], DateTime.Now.ToString("MM-yyyy"), "WEBAPP-" + DateTime.Now.ToString("dd-MM-yyyy") + "_ErrLog.txt");
            Assert.Contains("Error Message - " + remotePath, File.ReadAllText(logFile));
        }

        [Fact]
        public void FailedDownloadStillFinishesTheFile()
        {
            TestData.ResetDatabase();
            // This path was never uploaded, so the download fails before any row is read.
            int fileId = TestData.Queue(TestData.UploadFolder + "db_missing.xlsx", 77, 3002);

            new BulkBillProcess().ProcessFile();

            DataRow file = TestData.QueueRow(fileId);
            // TOTAL_RECORDS stays null, which DBNull turns into an empty string, hence the
            // trailing space in "0 0 ". The file is still marked stopped, with status 0 and an end
            // time.
            Assert.Equal("0 0 ", string.Join(" ", file["IS_RUNNING"], file["STATUS"], file["TOTAL_RECORDS"]));
            Assert.False(file["END_TIME"] is DBNull);
        }

        [Fact]
        public void FileThatFailsIsFinishedAndTheRunGoesOn()
        {
            TestData.ResetDatabase();
            TestData.AddConsumer("DB4001", 7701, 21, 1200, 1300, "2026-02-03");
            string local = Path.Combine(Path.GetTempPath(), "db_broken.xlsx");
            // Plain text under an .xlsx name is uploaded directly, bypassing TestData.Upload, so
            // reading the workbook fails.
            File.WriteAllText(local, "not a workbook");
            Assert.True(TestData.Sftp().upload(TestData.UploadFolder, local));
            int brokenId = TestData.Queue(TestData.UploadFolder + "db_broken.xlsx", 77, 3005);
            // An empty due date does not stop the row from being billed.
            int fileId = TestData.Queue(TestData.Upload("db_after.xlsx", new object[] { "DB4001", 1350, 4, 1460, 0.9, 5, "05-Mar-2026", "OK", null }), 77, 3005);

            new BulkBillProcess().ProcessFile();

            DataRow broken = TestData.QueueRow(brokenId), file = TestData.QueueRow(fileId);
            // The broken file is still finished, with its running flag cleared and an end time.
            // The second file is processed in the same run and bills its one row.
            Assert.Equal("0 True|0 1 1", broken["IS_RUNNING"] + " " + !(broken["END_TIME"] is DBNull) + "|" + file["IS_RUNNING"] + " " + file["STATUS"] + " " + file["SUCCESS_BILLING"]);
        }

        [Fact]
        public void SftpReplacesTheLocalCopyAndUploadsIntoTheFoldersItMakes()
        {
            SFTP sftp = TestData.Sftp();
            string local = Path.Combine(Path.GetTempPath(), "sftp_copy.txt");
            File.WriteAllText(local, "new");

            // A relative folder with backslashes is made from the root and uploaded into.
            Assert.True(sftp.upload(TestData.UploadFolder.TrimStart('/').Replace('/', '\\') + "sub", local));
            // The server's files are read through the local file system, so this test needs the
            // SFTP server on the same machine.
            Assert.Equal("new", File.ReadAllText(TestData.UploadFolder + "sub/sftp_copy.txt"));

            // The local file is made longer than the remote one, so a download that did not
            // truncate it would leave trailing text behind.
            File.WriteAllText(local, "an older and longer copy");
            Assert.True(sftp.download(TestData.UploadFolder + "sub/sftp_copy.txt", local));
            Assert.Equal("new", File.ReadAllText(local));

            Assert.True(sftp.createDirectory(TestData.UploadFolder + "made"));
            Assert.True(Directory.Exists(TestData.UploadFolder + "made"));
        }

        [Fact]
        public void RefusedRowsAreReportedWithTheirMessages()
        {
            TestData.ResetDatabase();
            TestData.AddConsumer("DB2001", 7701, 21, 1200, 1300, "2026-02-03");
            // Each consumer below is set up to hit one refusal: location 8801, the BS tariff, a
            // bill 8 days old, installation status 4, a DTC failure flag and the TOD flag. DB2006
            // and DB2008 are instead refused for their sheet status.
            TestData.AddConsumer("DB2002", 8801, 21, 1200, 1300, "2026-02-03");
            TestData.AddConsumer("DB2003", 7701, 21, 1200, 1300, "2026-02-03", new { bi_tariff = "BS" });
            TestData.AddConsumer("DB2004", 7701, 31, 1200, 1300, "2026-02-25");
            TestData.AddConsumer("DB2005", 7701, 21, 1200, 1300, "2026-02-03", new { instalation_status = 4 });
            TestData.AddConsumer("DB2006", 7701, 21, 1200, 1300, "2026-02-03");
            TestData.AddConsumer("DB2007", 7701, 51, 1200, 1300, "2026-02-03", new { dtc_fail_flag = 1 });
            TestData.AddConsumer("DB2008", 7701, 21, 1200, 1300, "2026-02-03");
            TestData.AddConsumer("DB2009", 7701, 21, 1200, 1300, "2026-02-03", new { bi_todflg = 1 });
            object[][] rows = new[] { "DB9999", "DB2001", "DB2002", "DB2003", "DB2004", "DB2005", "DB2006", "DB2007", "DB2008", "DB2009" }
                .Select(id => new object[] { id, id == "DB2001" ? 1100 : 1350, 4, 1460, 0.9, 5, "05-Mar-2026", id == "DB2006" ? "OK (Disconnected)" : id == "DB2008" ? "OK (DTC Failure)" : "OK", null }).ToArray();
            int fileId = TestData.Queue(TestData.Upload("db_refused.xlsx", rows), 77, 3003);

            new BulkBillProcess().ProcessFile();

            string report = TestData.ErrorReport(fileId);
            string[] expected =
            {
                TestData.ReportLine("2", "CONSUMER_ID", "1", "Consumer ID DB9999 does not exists"),
                TestData.ReportLine("3", "KWH", "2", "Consumer ID DB2001 : KWH cannot be smaller than the existing KWH 1200"),
                TestData.ReportLine("4", "CONSUMER_ID", "1", "Consumer ID DB2002 :  does not belong to your location "),
                TestData.ReportLine("5", "CONSUMER_ID", "1", "Consumer Id DB2003 belong to BS is not allowed for bulk billing. Excluded category - BPL(UM),PL(UM),BS,CCTV "),
                TestData.ReportLine("6", "CONSUMER_ID", "1", "Consumer Id DB2004 Bill has been Issued on " + new DateTime(2026, 2, 25).ToString("dd-MMM-yyyy") + ", Cannot Proceed for Billing if the Billing Cycle is within 15 Days..."),
                TestData.ReportLine("7", "METER_STATUS", "8", "Consumer ID DB2005 belongs to DC_NP bill METER_STATUS should be for this OK (DISCONNECTED)"),
                TestData.ReportLine("8", "METER_STATUS", "8", "Consumer ID DB2006 does not belongs to DC_NP bill METER_STATUS should not be OK (DISCONNECTED)"),
                TestData.ReportLine("9", "METER_STATUS", "8", "Consumer ID DB2007 belongs to DTC failure METER_STATUS should be OK (DTC Failure)"),
                TestData.ReportLine("10", "METER_STATUS", "8", "Consumer ID DB2008 does not belong to DTC failure METER_STATUS should not be OK (DTC Failure)"),
                TestData.ReportLine("11", "CONSUMER_ID", "1", "Consumer ID DB2009 : belongs to TOD, cannot get billed in the Bulk Billing")
            };
            // The date in DB2004's message is formatted in the current culture, as the report
            // formats it.
            Assert.All(expected, line => Assert.Contains(line, report));
            // Exactly one line besides the ten entries holds "||", so the report lists no other
            // refusal.
            Assert.Equal(expected.Length, report.Split('\n').Count(line => line.Contains("||")) - 1);
            DataRow file = TestData.QueueRow(fileId);
            // With every row refused, the file ends with status 0, 10 failures and 0 successes.
            Assert.Equal("0 10 0", string.Join(" ", file["STATUS"], file["FAILURE_VALIDATION"], file["SUCCESS_VALIDATION"]));
        }

        [Fact]
        public void DalCallsRunAgainstPostgreSql()
        {
            TestData.ResetDatabase();
            TestData.AddConsumer("DB3001", 7701, 31, 500, 600, "2026-02-03");

            // The status comes back as "1" with an empty message, and the row holds the sheet's
            // date as 2026-03-05 and the tariff LT3.
            DataTable billData = new ValidateBulkFile().FetchAccountDetails("DB3001", "", 0, 0, "05-Mar-2026", 3004, out string status, out string message);
            Assert.Equal("1 | 2026-03-05 LT3", status + " |" + message + " " + billData.Rows[0]["bi_reading_date"] + " " + billData.Rows[0]["bi_tariff"]);

            BillGeneration bill = new BillGeneration { shiddenAccountid = "DB3001", sReadingDate = "2026-03-05" };
            // With no ledger row for the account and date, the bill is not a duplicate, so
            // StatusId is 0.
            Assert.Equal(0, new BillCalculation().CheckDuplicateBill(bill).StatusId);
            new PGSqlConnection(TestData.Password).ExecuteQry("");
            // A ledger row for the same account and reading date makes the next check report -1.
            TestData.Query("INSERT INTO \"TBLLEDGER\" (\"BO_ACCOUNTID\", \"BO_READINGDATE\") VALUES ($1, $2)", "DB3001", new DateTime(2026, 3, 5));
            Assert.Equal(-1, new BillCalculation().CheckDuplicateBill(bill).StatusId);
        }
    }
}
