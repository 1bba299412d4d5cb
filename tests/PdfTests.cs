using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using Npgsql;
using Xunit;
using ZALDENIX.CALCULATION;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE.Tests
{
    public class PdfTests
    {
        [Fact]
        public void ConvertHtmlToPdf_UploadsOnePagePerBillAndRecordsThePath()
        {
            const int locCode = 9071;
            // SaveBulkBill hands over the holder whose lstSaveCalcDet holds the saved bills.
            BillGeneration holder = new BillGeneration();
            holder.lstSaveCalcDet.Add(Bill("907100000001", "PDF9071A", 125, 1234.5));
            holder.lstSaveCalcDet.Add(Bill("907100000002", "PDF9071B", 42, 321.25));
            holder.lstSaveCalcDet[0].lstECSlabDetailsTemp.Add(new clsGetEC { ECUnitsSlab = 125, ECRateSlab = 9.876, ECSlabAmount = 1234.5 });
            holder.lstSaveCalcDet[1].lstECSlabDetailsTemp = null;
            holder.lstSaveCalcDet[1].lstFCSlabDetailsTemp = null;
            holder.lstSaveCalcDet[1].lstFACDetails = null;
            holder.lstSaveCalcDet[1].lstEDSlabDetailsTemp = null;

            string connectionString = ConfigurationManager.ConnectionStrings["pgSql"].ConnectionString + ";Password=" + ConfigurationManager.AppSettings["pgSQLPassword"];
            int fileId;
            using (NpgsqlConnection con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                NpgsqlCommand insert = new NpgsqlCommand("INSERT INTO \"BULKBILLGENERATION_FILEUPLOAD\" (\"LOCCODE\") VALUES (@loc) RETURNING \"ID\"", con);
                insert.Parameters.AddWithValue("loc", locCode);
                fileId = Convert.ToInt32(insert.ExecuteScalar());
            }

            PdfGeneratorr.ConvertHtmlToPdf(holder, locCode, fileId);

            string pdfPath;
            using (NpgsqlConnection con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                NpgsqlCommand select = new NpgsqlCommand("SELECT \"PDF_PATH\" FROM \"BULKBILLGENERATION_FILEUPLOAD\" WHERE \"ID\" = @id", con);
                select.Parameters.AddWithValue("id", fileId);
                pdfPath = Convert.ToString(select.ExecuteScalar());
            }
            Assert.StartsWith(ConfigurationManager.AppSettings["SFTPBULKDIRECTORY"], pdfPath);
            string pdfFile = Path.GetTempFileName();
            File.WriteAllBytes(pdfFile, Convert.FromBase64String(File.ReadAllText(pdfPath)));
            File.Delete(pdfPath);
            Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "-layout " + pdfFile + " -") { RedirectStandardOutput = true });
            string[] pages = pdftotext.StandardOutput.ReadToEnd().TrimEnd('\f').Split('\f');
            pdftotext.WaitForExit();
            File.Delete(pdfFile);

            Assert.Equal(2, pages.Length);
            for (int i = 0; i < 2; i++)
            {
                BillGeneration bill = holder.lstSaveCalcDet[i];
                Assert.Matches(@"Bill No\s+" + bill.Billnumber, pages[i]);
                Assert.Contains(bill.sAccountid, pages[i]);
                Assert.Matches(@"Units\s+" + bill.iUnits + @"\s", pages[i]);
                Assert.Contains(bill.FinalNetAmount.ToString("0.00"), pages[i]);
            }
            Assert.Contains("9.876", pages[0]);
        }

        private static BillGeneration Bill(string billNumber, string account, double units, double netAmount)
        {
            return new BillGeneration { Billnumber = billNumber, sAccountid = account, shiddenAccountid = account, iUnits = units, EC = netAmount, FinalNetAmount = netAmount };
        }
    }
}
