/*
 * Turns a batch of bill records into one PDF and records where it was stored. Each bill gets
 * parameter labels, logos, a client code and its amount in words, is rendered through a Razor
 * template read from disk, and is joined to the others with page breaks. The PDF is written
 * Base64-encoded to a temporary local file, uploaded over SFTP, deleted locally, and its remote
 * path saved to the database row. Each upload method reads the SFTP settings itself, with built-in
 * defaults. Upload and fetch failures are logged and become empty results, while a template error
 * abandons the whole PDF.
 */
using NReco.PdfGenerator;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ZALDENIX.PGSQL.DAL;
using Npgsql;
using Newtonsoft.Json;
using System.Web;
using System.Web.Mvc;
using static ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE.BillGeneration;
using RazorEngine;
using RazorEngine.Templating;


namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    public static class PdfGenerator
    {


        /// <summary>
        /// Returns null on every path; its results are the uploaded file and the database update.
        /// Any exception is logged and ends the method, so one raised while rendering or converting
        /// means nothing is uploaded or saved.
        /// </summary>
        public static byte[] ConvertHtmlToPdf(BillGeneration objBill, int locCode, int fileId)
        {
            var generatePDF = new HtmlToPdfConverter();
            try
            {

                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "Converting file to pdf " + locCode, "BULK_BILLING", "Converting file to pdf fileId " + fileId);


                StringBuilder htmlContentBuilder = new StringBuilder();


                for (int i = 0; i < objBill.lstSaveCalcDet.Count; i++)
                {
                    var item = objBill.lstSaveCalcDet[i];
                    // Each bill gets its own label list from a fresh database query; if that query
                    // fails the list is empty.
                    item.lstParameterNames = FetchParameters();

                    item.Logo1 = Convert.ToString(ConfigurationManager.AppSettings["BILL_LOGO1"]);
                    item.Logo2 = Convert.ToString(ConfigurationManager.AppSettings["BILL_LOGO2"]);
                    // A missing CLIENTCODE setting gives 200; a non-numeric one throws and ends
                    // the whole PDF.
                    item.ClientCode = Convert.ToInt32(ConfigurationManager.AppSettings["CLIENTCODE"] ?? "200");
                    // Math.Round on a decimal rounds halves to even, so 2.5 gives 2 and 3.5 gives
                    // 4; -1234.6 becomes -1235.
                    decimal roundedAmount = Math.Round(Convert.ToDecimal(item.FinalNetAmount));

                    // The sign comes from the amount before rounding, and the words are built from
                    // the absolute value with 'Negative ' in front, so -1235 reads 'Negative one
                    // thousand two hundred and thirty-five' rather than using the 'minus'
                    // NumberToWords would add.
                    if (Convert.ToInt32(item.FinalNetAmount) < 0)
                    {
                        string amountWords = NumberToWords(Math.Abs(Convert.ToInt32(roundedAmount)));
                        item.AmountInWords = "Negative " + amountWords;
                    }
                    else
                    {
                        string amountWords = NumberToWords(Convert.ToInt32(roundedAmount));
                        item.AmountInWords = amountWords;
                    }

                    // A bill whose template fails to render throws, and no PDF is made.
                    string htmlContent = RenderPartialViewToString("_BulkBilling.cshtml", item);

                    // The break goes only before bills after the first, so each later bill starts
                    // a new page.
                    if (i > 0)
                    {
                        htmlContentBuilder.Append("<div style='page-break-before: always;'></div>"); // Page break
                    }


                    htmlContentBuilder.Append(htmlContent);
                }





                // All bills reach the converter as one HTML string, giving a single PDF.
                var pdfBytes = generatePDF.GeneratePdf(htmlContentBuilder.ToString());


                // The uploaded file holds this Base64 text of the PDF under an .html name, not the
                // raw PDF bytes.
                string pdfContent = Convert.ToBase64String(pdfBytes);


                Directory.CreateDirectory(PathHelper.MapPath("TEMPHTMLFILE"));
                var directoryPath = PathHelper.MapPath("TEMPHTMLFILE");
                // The name is the local time to the second, with the current culture's month
                // abbreviation, then the location code and .html.
                var fileName = DateTime.Now.ToString("dd-MMM-yyyy-HH-mm-ss-") + locCode + ".html";
                File.WriteAllText(directoryPath + "\\" + fileName, pdfContent);
                // An empty string comes back when the upload fails; the path is then not written
                // to the database below.
                string sftpPath = UploadFileToSftp(directoryPath + "\\" + fileName, fileName);

                
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "Converting file to pdf sftpPath " + sftpPath, "BULK_BILLING", "Converting file to pdf fileId " + fileId);

                // A failed delete of the local copy is only logged, so the database update still
                // runs.
                try
                {
                    if (File.Exists(directoryPath + "\\" + fileName))
                        File.Delete(directoryPath + "\\" + fileName);
                }
                catch(Exception ex)
                {
                    clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);

                }

                PGSqlConnection objpg = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]));
                // Single quotes in the path are doubled so it stays inside the SQL string literal,
                // and a null path becomes an empty one.
                string Qry = "UPDATE \"BULKBILLGENERATION_FILEUPLOAD\" SET \"PDF_PATH\"='" + (sftpPath ?? "").Replace("'", "''") + "'  WHERE \"ID\"=" + fileId + " AND \"LOCCODE\"='" + locCode + "' ";

                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "Converting file to pdf sftpPath " + sftpPath, "BULK_BILLING", "Qry " + Qry);
                if (sftpPath.Length > 0)
                    objpg.ExecuteQry(Qry);
                    return null;
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULK_BILLING", ex.StackTrace);
                return null;
            }
        }



        /// <summary>
        /// Uploads an in-memory PDF into the configured folder and returns the remote file path, or
        /// an empty string after logging a failure. No remote folders are created here.
        /// </summary>
        public static string UploadStreamPdfToSftp(MemoryStream pdfStream, string remoteFileName)
        {
            // Each missing setting falls back to a built-in default; a non-numeric SFTPPORT makes
            // Convert.ToInt32 throw here, before the try, so that error reaches the caller instead
            // of being logged.
            var sftpHost = ConfigurationManager.AppSettings["SFTPIP"] ?? "sftp.billing.example";
            var sftpPort = Convert.ToInt32(ConfigurationManager.AppSettings["SFTPPORT"] ?? "22");
            var sftpUsername = Convert.ToString(ConfigurationManager.AppSettings["SFTPUSER"] ?? "FTP_USER");
            var sftpPassword = Convert.ToString(ConfigurationManager.AppSettings["SFTPPASSWORD"] ?? "<SFTP_PASSWORD>");
            var sftpRemoteDirectory = Convert.ToString(ConfigurationManager.AppSettings["SFTPBULKDIRECTORY"] ?? "/VALVANEX/BULKBILLCOPY/");

            // Despite its name this is the full remote file path, the folder setting plus the file
            // name, so that setting needs a trailing slash.
            string remoteDirectory = sftpRemoteDirectory + remoteFileName;
            try
            {
                using (var sftpClient = new SftpClient(sftpHost, sftpPort, sftpUsername, sftpPassword))
                {
                    sftpClient.Connect();
                    // Rewinding lets a stream that was just written to be sent from its start.
                    pdfStream.Position = 0;
                    sftpClient.UploadFile(pdfStream, remoteDirectory);

                    sftpClient.Disconnect();
                }
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULK_BILLING", ex.StackTrace);
                return "";
            }
            return remoteDirectory;
        }




        /// <summary>
        /// Creates each folder of the configured remote path, uploads the local file and returns
        /// its remote path; any failure, including a missing local file or a non-numeric port, is
        /// logged and gives an empty string.
        /// </summary>
        private static string UploadFileToSftp(string localFilePath, string remoteFileName)
        {
            try
            {
                var sftpHost = ConfigurationManager.AppSettings["SFTPIP"] ?? "sftp.billing.example";
                var sftpPort = Convert.ToInt32(ConfigurationManager.AppSettings["SFTPPORT"] ?? "22");
                var sftpUsername = Convert.ToString(ConfigurationManager.AppSettings["SFTPUSER"] ?? "FTP_USER");
                var sftpPassword = Convert.ToString(ConfigurationManager.AppSettings["SFTPPASSWORD"] ?? "<SFTP_PASSWORD>");
                var sftpRemoteDirectory = Convert.ToString(ConfigurationManager.AppSettings["SFTPBULKDIRECTORY"] ?? "/VALVANEX/BULKBILLCOPY/");


                using (var sftp = new SftpClient(sftpHost, sftpPort, sftpUsername, sftpPassword))
                {
                    sftp.Connect();
                    // Check if the remote directory exists, create it if not
                    string remoteDirectory = string.Empty;
                    // A setting such as /A/B/ splits into an empty part, A, B and another empty
                    // part, so the loop checks /, /A/, /A/B/ and /A/B// in turn, creating any that
                    // are missing, each parent before its child.
                    string[] pathParts = sftpRemoteDirectory.Split('/');

                    foreach (var part in pathParts)
                    {
                        if (!sftp.Exists(remoteDirectory + part + "/"))
                        {
                            sftp.CreateDirectory(remoteDirectory + part + "/");
                        }
                        remoteDirectory = remoteDirectory + part + "/";
                   }


                    // Upload the file
                    using (var uploadFileStream = new FileStream(localFilePath, FileMode.Open))
                    {

                        // The upload path comes from the setting itself, not from the path the
                        // loop built up.
                        sftp.UploadFile(uploadFileStream, sftpRemoteDirectory + remoteFileName);
                    }

                    sftp.Disconnect();
                }
                return sftpRemoteDirectory + remoteFileName;
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULK_BILLING", ex.StackTrace);
                return "";

            }
        }


        /// <summary>
        /// Uploads PDF bytes into the configured folder under one fixed file name, so every call
        /// writes to the same remote file. Failures are only logged, and the caller gets no sign of
        /// them.
        /// </summary>
        private static void SavePdfToSftp(byte[] pdfBytes, string locCode)
        {
            try
            {
                var sftpHost = ConfigurationManager.AppSettings["SFTPIP"] ?? "sftp.billing.example";
                var sftpPort = Convert.ToInt32(ConfigurationManager.AppSettings["SFTPPORT"] ?? "22");
                var sftpUsername = Convert.ToString(ConfigurationManager.AppSettings["SFTPUSER"] ?? "FTP_USER");
                var sftpPassword = Convert.ToString(ConfigurationManager.AppSettings["SFTPPASSWORD"] ?? "<SFTP_PASSWORD>");
                var sftpRemoteDirectory = Convert.ToString(ConfigurationManager.AppSettings["SFTPBULKDIRECTORY"] ?? "/VALVANEX/BULKBILLCOPY/");

                using (var sftp = new SftpClient(sftpHost, sftpPort, sftpUsername, sftpPassword))
                {
                    sftp.Connect();

                    // Create the remote directory if it doesn't exist
                    CreateRemoteDirectoryIfNotExist(sftp, sftpRemoteDirectory);

                    // Upload the PDF file
                    using (var stream = new MemoryStream(pdfBytes))
                    {
                        sftp.UploadFile(stream, sftpRemoteDirectory + "Viewtrtr.pdf");
                    }

                    sftp.Disconnect();
                }
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULK_BILLING", ex.StackTrace);

            }
        }

        /// <summary>
        /// Walks the path from the root one segment at a time so each parent exists before its
        /// child. For /A/B/ the empty parts are dropped, Path.Combine gives /A and then /A\B on
        /// Windows, and the backslash becomes a slash before each check.
        /// </summary>
        private static void CreateRemoteDirectoryIfNotExist(SftpClient sftp, string remoteDirectory)
        {
            string[] directories = remoteDirectory.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string path = "/";

            foreach (string directory in directories)
            {
                path = Path.Combine(path, directory).Replace("\\", "/");
                if (!sftp.Exists(path))
                {
                    sftp.CreateDirectory(path);
                }
            }
        }


        /// <summary>
        /// Reads the template from the VIEWPATH folder by plain concatenation, so that setting must
        /// end with a separator, and runs it through RazorEngine with the bill as model. The new
        /// Guid in the key makes every call compile the template again.
        /// </summary>
        private static string RenderPartialViewToString(string viewPath, BillGeneration model)
        {

            try
            { 
                string basePath = ConfigurationManager.AppSettings["VIEWPATH"] ?? @"D://TRM_JOBS//VALVANEX_JOBS//BULKBILLING//Views//";
            
                // Read the Razor view content
                string viewContent = System.IO.File.ReadAllText(basePath + viewPath);

                // Generate a unique key for the template
                string templateKey = viewPath + Guid.NewGuid().ToString();

                // Compile the view using RazorEngine
                string htmlContent = RazorEngine.Engine.Razor.RunCompile(viewContent, templateKey, typeof(BillGeneration), model);

                return htmlContent;
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULK_BILLING", ex.StackTrace);

                // The error goes on to the caller, so no PDF is made with a bill missing.
                throw;
            }
        }
        /// <summary>
        /// Builds one BillingParametres from the procedure's rows: each row's name picks a property
        /// and its param_name is the value, so a row named Tariff with param_name X sets Tariff to
        /// X. Unmatched names are ignored, a repeated name keeps its last value, and the list is
        /// empty if the query or a row read fails.
        /// </summary>
        public static List<BillingParametres> FetchParameters()
        {
            List<BillingParametres> lstFetchParameters = new List<BillingParametres>();
            try
            {
                BillingParametres billingParametres = new BillingParametres();
                PGSqlConnection objPg = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]), "pgSqlSlave");
                DataTable dtParams = new DataTable();
                NpgsqlCommand cmd = new NpgsqlCommand("billgeneration_fetch_parameters");
                dtParams = objPg.FetchDataTable(cmd);

                foreach (DataRow dr in dtParams.Rows)
                {
                    string paramKey = Convert.ToString(dr["name"]);
                    string paramName = Convert.ToString(dr["param_name"]);

                    switch (paramKey)
                    {
                        case "AccountId":
                            billingParametres.AccountId = paramName;
                            break;
                        case "RRNo":
                            billingParametres.RRNo = paramName;
                            break;
                        case "Tariff":
                            billingParametres.Tariff = paramName;
                            break;
                        case "MeterStatus":
                            billingParametres.MeterStatus = paramName;
                            break;
                        case "Interest":
                            billingParametres.Interest = paramName;
                            break;
                        case "Arrears":
                            billingParametres.Arrears = paramName;
                            break;
                        case "Net Payable Amount":
                            billingParametres.NetPayableAmount = paramName;
                            break;
                        case "Current Demand Payable":
                            billingParametres.CurrentDemandPayable = paramName;
                            break;
                        case "Present Reading":
                            billingParametres.PresentReading = paramName;
                            break;
                        case "Meter Constant":
                            billingParametres.MeterConstant = paramName;
                            break;
                        case "Credits/Adjustment":
                            billingParametres.Credits_Adjustment = paramName;
                            break;
                    }
                }

                lstFetchParameters.Add(billingParametres);




            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULK_BILLING", ex.StackTrace);

            }
            return lstFetchParameters;
        }




        /// <summary>
        /// Spells out an int by recursing on the millions, thousands and hundreds groups, then the
        /// last two digits. For example 1234567 gives 'one million two hundred and thirty-four
        /// thousand five hundred and sixty-seven' and 1005 gives 'one thousand and five'. Round
        /// values keep a trailing space, as in 'two thousand ', and int.MinValue makes Math.Abs
        /// throw OverflowException.
        /// </summary>
        public static string NumberToWords(int number)
        {
            if (number == 0)
                return "zero";

            if (number < 0)
                return "minus " + NumberToWords(Math.Abs(number));

            string words = "";

            if (number / 1000000 > 0)
            {
                words += NumberToWords(number / 1000000) + " million ";
                number %= 1000000;
            }

            if (number / 1000 > 0)
            {
                words += NumberToWords(number / 1000) + " thousand ";
                number %= 1000;
            }

            if (number / 100 > 0)
            {
                words += NumberToWords(number / 100) + " hundred ";
                number %= 100;
            }

            if (number > 0)
            {
                // 'and' is added only after a higher group has been written, so 34 on its own
                // reads 'thirty-four'.
                if (words != "")
                    words += "and ";

                var unitsMap = new[] { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen" };
                var tensMap = new[] { "zero", "ten", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety" };

                // Below 20 the word comes whole from unitsMap; otherwise the tens word is followed
                // by a hyphen and the unit, as in 'forty-two', or stands alone, as in 'forty'.
                if (number < 20)
                    words += unitsMap[number];
                else
                {
                    words += tensMap[number / 10];
                    if ((number % 10) > 0)
                        words += "-" + unitsMap[number % 10];
                }
            }

            return words;
        }



        /// <summary>
        /// Resolves a relative folder name against the application's base directory;
        /// ConvertHtmlToPdf uses it for its temporary folder.
        /// </summary>
        public static class PathHelper
        {
            public static string MapPath(string relativePath)
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                return Path.Combine(baseDirectory, relativePath);
            }
        }

    }

}
