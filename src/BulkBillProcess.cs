/*
 * Works through a queue of uploaded bulk-billing files and records the outcome of each one.
 * ProcessFile takes each pending row from ValidateBulkFile and marks it running in
 * BULKBILLGENERATION_FILEUPLOAD. It then downloads the file over SFTP, parses and validates its
 * rows, inserts the validated list as JSON and, when the insert reports Success, runs
 * BillCalculation for the file. Errors from validation and calculation go through
 * WriteErrorToFile, which writes a text report and hands it to UploadToSFTP; SaveBulkBillHistory
 * then stores the report's remote path. After each file the queue is fetched again, so files
 * queued during a run are also picked up. UpdateStatus calls a status database function and
 * reports only whether the call completed.
 */
using ZALDENIX.PGSQL.DAL;
using Nancy.Json;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    internal class BulkBillProcess
    {
        /// <summary>
        /// Each file is marked as running, downloaded over SFTP, validated, stored and calculated,
        /// and then marked as finished. Exceptions are logged and never rethrown; a file that
        /// fails is marked as finished and the run goes on with the rest of the queue.
        /// </summary>
        public void ProcessFile()
        {
            // Reset to 0 for each file. It becomes 1 after a successful insert and -3 when the
            // insert fails, and it is replaced by 3 whenever errors were gathered. A failed insert
            // always adds an error, so the history row then gets 3.
            int validationStatus = 0;
            string fileId = string.Empty;
            string excelPath = string.Empty;
            // One ValidateBulkFile instance serves the run. FetchAccountIdDetails receives it and
            // its return value replaces it.
            var validate = new ValidateBulkFile();
            try
            {

                // objCon is declared inside the try, so the catch cannot use it and builds its own
                // connection.
                PGSqlConnection objCon = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]));

                DataTable dt = validate.FetchFileStatus();//Get file pool           
                Console.WriteLine("Fetching File record");

                // An empty queue returns at once without any update.
                if (dt.Rows.Count == 0)
                    return;

                bool fetchAgain;
                // When the refetch after a file finds rows, the foreach breaks and this loop
                // restarts over the new table. Each pass therefore starts with the first row of a
                // fresh fetch. If the refetch is empty, the foreach carries on over the rows of
                // the table it began with, because reassigning dt does not change the enumerator
                // already in use.
                do
                {
                    fetchAgain = false;
                    foreach (DataRow drow in dt.Rows)
                    {
                        validationStatus = 0;
                        string path = Convert.ToString(drow["fpath"]);
                        fileId = Convert.ToString(drow["FILEID"]);
                        string strupdateQry = string.Empty;
                        Console.WriteLine("Looping File record - " + fileId);
                        // Convert.ToInt32 throws on a non-numeric FILEID, which sends control
                        // straight to the catch.
                        strupdateQry = "UPDATE \"BULKBILLGENERATION_FILEUPLOAD\" SET \"IS_RUNNING\"=1,\"START_TIME\"=NOW() WHERE \"ID\" = '" + Convert.ToInt32(fileId) + "'";
                        objCon.ExecuteQry(strupdateQry);
                        string ip = ConfigurationManager.AppSettings["SFTPIP"];
                        string user = ConfigurationManager.AppSettings["SFTPUSER"];
                        string password = ConfigurationManager.AppSettings["SFTPPASSWORD"];
                        string port = ConfigurationManager.AppSettings["SFTPPORT"];
                        string localpath = ConfigurationManager.AppSettings["LOCALPATH"];
                        string filename = Convert.ToString(drow["filename"]);
                        string loccode = Convert.ToString(drow["loccodes"]);
                        int userId = Convert.ToInt32(drow["userid"]);
                        // The download target is LOCALPATH joined with the file's name. The same
                        // local path is deleted after the file is handled.
                        excelPath = Path.Combine(localpath, filename);
                        SFTP sftp = new SFTP(ip, user, password, Convert.ToInt32(port));
                        Console.WriteLine("Downloading File record - " + fileId);
                        // Records the remote path and the local target through the error log
                        // before the download begins.
                        clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, path, "FILEPATH", excelPath);
                        // If the download reports false, parsing and validation are skipped, but
                        // the file is still marked as not running below.
                        bool result = sftp.download(path, excelPath);
                        //end of SFTP flow
                        Console.WriteLine("File record Downloaded - " + fileId);
                        if (result)
                        {
                            string resultval = string.Empty;
                            Console.WriteLine("Processing File record of excel - " + fileId);

                            DataTable dtBulkBillingData = validate.ProcessData(excelPath);

                            // TOTAL_RECORDS is written even when the file has no data rows. In
                            // that case it is 0 and nothing further is validated or recorded in
                            // history.
                            strupdateQry = "UPDATE \"BULKBILLGENERATION_FILEUPLOAD\" SET \"TOTAL_RECORDS\"=" + dtBulkBillingData.Rows.Count + " WHERE \"ID\" = '" + Convert.ToInt32(fileId) + "'";
                            objCon.ExecuteQry(strupdateQry);

                            if (dtBulkBillingData.Rows.Count > 0)
                            {
                                Console.WriteLine("Fetching the detals of account id in the file present - " + fileId);
                                // Looks up the account IDs from the parsed rows for this location
                                // and user. Its result supplies both listBulkBill and
                                // listErrorValidation, which are used below.
                                validate = validate.FetchAccountIdDetails(validate, dtBulkBillingData, loccode, userId, fileId);

                                // With no accounts to insert, the insert and calculation are
                                // skipped, but any errors already gathered still produce a report.
                                if (validate.listBulkBill.Count > 0)
                                {
                                    Console.WriteLine("Inserting account id details to the temp datatable in the file present - " + fileId);
                                    string jsonlist = new JavaScriptSerializer().Serialize(validate.listBulkBill);

                                    DataTable ds = validate.InsertValidated_Data(jsonlist, fileId, userId);
                                    if (ds.Rows.Count > 0)
                                    {
                                        // The comparison ignores case, so "success" or "SUCCESS"
                                        // also counts as success.
                                        if (Convert.ToString(ds.Rows[0]["status"]).Equals("Success", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            validationStatus = 1;
                                            resultval = "Validation completed";
                                            strupdateQry = "UPDATE \"BULKBILLGENERATION_FILEUPLOAD\" SET \"STATUS\"=" + validationStatus + ",\"MESSAGE\"='" + resultval + "' WHERE \"ID\" = '" + Convert.ToInt32(fileId) + "'";
                                            objCon.ExecuteQry(strupdateQry);
                                            //Bill generation Flow
                                            BillCalculation oCalculation = new BillCalculation();
                                            Console.WriteLine("Calculating Bill for the account id present in file - " + fileId);
                                            // loccodes and FILEID are converted to int here, so a
                                            // non-numeric value throws and ends in the catch.
                                            ValidateBulkFile calcResult = oCalculation.CalculateBulkBill(Convert.ToInt32(fileId), Convert.ToInt32(loccode), userId);
                                            // The calculation's errors are added to the validation
                                            // errors, so one report covers both stages. The
                                            // null-conditional guards against a null list.
                                            if (calcResult.listErrorValidation?.Count > 0)
                                                validate.listErrorValidation.AddRange(calcResult.listErrorValidation);
                                        }
                                        else
                                        {
                                            validationStatus = -3;
                                            resultval = "Bulk Validation Insertion failed";
                                            ErrorValidation errorValidation = new ErrorValidation()
                                            {
                                                columnName = "GENERAL",
                                                columnNumber = "",
                                                rowNumber = "",
                                                message = resultval,
                                                Type = "GENERAL"
                                            };
                                            validate.listErrorValidation.Add(errorValidation);
                                        }
                                    }
                                    else
                                    {
                                        validationStatus = -3;
                                        resultval = "Bulk Validation Insertion failed";
                                        ErrorValidation errorValidation = new ErrorValidation()
                                        {
                                            columnName = "GENERAL",
                                            columnNumber = "",
                                            rowNumber = "",
                                            message = resultval,
                                            Type = "GENERAL"
                                        };
                                        validate.listErrorValidation.Add(errorValidation);
                                    }
                                }
                                // Any gathered error leads to a report and a history row with
                                // status 3. If the upload fails, the path is empty and the history
                                // row is saved anyway.
                                if (validate.listErrorValidation.Count > 0)
                                {
                                    validationStatus = 3;
                                    resultval = "Failed";
                                    string errorPath = WriteErrorToFile(validate.listErrorValidation, userId);
                                    SaveBulkBillHistory(loccode, validationStatus, "", errorPath, userId, resultval, "", Convert.ToInt32(fileId));
                                }
                            }
                        }



                        #region Update Status
                        // Runs for every file, whatever the outcome, unless an exception is
                        // thrown. After an exception the catch below marks the file instead.
                        strupdateQry = "UPDATE \"BULKBILLGENERATION_FILEUPLOAD\" SET \"IS_RUNNING\"=0,\"END_TIME\"=NOW() WHERE \"ID\" = '" + Convert.ToInt32(fileId) + "'";
                        objCon.ExecuteQry(strupdateQry);

                        #endregion

                        #region ExcelDelete
                        // The local copy is removed whether or not processing went ahead.
                        if (File.Exists(excelPath))
                            File.Delete(excelPath);
                        // The queue is read again after each file.
                        dt = validate.FetchFileStatus();
                        if (dt.Rows.Count > 0)
                        {
                            fetchAgain = true;
                            break;
                        }
                        #endregion
                    }
                } while (fetchAgain);
            }
            catch (Exception ex)
            {
                // Logs the exception message and stack trace under the
                // BULKBILLING_VALIDATION_CONSOLE tag.
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
                // The file that failed is marked as finished, so it leaves the queue, and the run
                // goes on with the files still queued.
                if (fileId.Length > 0)
                {
                    // Uses a new connection and a named parameter to mark only the file whose
                    // fileId was last set.
                    new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"])).ExecuteQry("UPDATE \"BULKBILLGENERATION_FILEUPLOAD\" SET \"IS_RUNNING\"=0,\"END_TIME\"=NOW() WHERE \"ID\" = @id", new NpgsqlParameter("id", Convert.ToInt32(fileId)));
                    // Starts the whole process again, with a fresh queue fetch and fresh local
                    // state. If the exception came before any file was read, fileId is empty and
                    // no restart happens.
                    ProcessFile();
                }
            }
        }


        /// <summary>
        /// Returns true whenever Execute completes without throwing. The values of the output
        /// parameters do not affect the result, and exceptions are logged, not rethrown.
        /// </summary>
        public bool UpdateStatus(string msg, int id, int status, int loccode)
        {
            string[] arrResult = new string[3];
            bool boolResult = false;
            try
            {
                // Builds its own connection with the pgSql argument.
                PGSqlConnection objCon = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]), "pgSql");

                NpgsqlCommand command = new NpgsqlCommand("bulkfilegen_updatestatus");
                command.Parameters.AddWithValue("message", msg);
                command.Parameters.AddWithValue("id", id);
                command.Parameters.AddWithValue("statusid", status);
                command.Parameters.AddWithValue("loccode", loccode);
                // msgcode and msg are output parameters of type Text, declared after the four
                // inputs.
                command.Parameters.Add("msgcode", NpgsqlDbType.Text);
                command.Parameters.Add("msg", NpgsqlDbType.Text);
                command.Parameters["msgcode"].Direction = ParameterDirection.Output;
                command.Parameters["msg"].Direction = ParameterDirection.Output;
                // arrResult lists the output parameter names in the same order, and the count 2
                // passed to Execute matches them.
                arrResult[0] = "msgcode";
                arrResult[1] = "msg";
                arrResult = objCon.Execute(command, arrResult, 2);
                boolResult = true;
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
            }

            return boolResult;
        }

        /// <summary>
        /// excelPath is not sent to the database function, and fieldId is sent as fileid. A
        /// non-numeric locCode throws in Convert.ToInt32 and results in false.
        /// </summary>
        public bool SaveBulkBillHistory(string locCode, int errorStatus, string excelPath, string errorPath, int userid, string errormessage, string accountid, int fieldId)
        {
            try
            {
                bool boolResult = false;
                string[] arrResults = new string[2];
                PGSqlConnection objCon = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]));
                NpgsqlCommand command = new NpgsqlCommand("bulkbilling_updatebilledhistory");
                command.Parameters.AddWithValue("bbh_loccode", Convert.ToInt32(locCode));
                command.Parameters.AddWithValue("bbh_error_status", errorStatus);
                command.Parameters.AddWithValue("bbh_error_file_path", errorPath);
                command.Parameters.AddWithValue("crby", userid);
                command.Parameters.AddWithValue("fileid", fieldId);
                command.Parameters.AddWithValue("errormsg", errormessage);
                command.Parameters.AddWithValue("accountid", accountid);
                // The single output parameter status is named again in arrResults, and the count 1
                // matches it.
                command.Parameters.Add("status", NpgsqlDbType.Text).Direction = ParameterDirection.Output;
                arrResults[0] = "status";
                arrResults = objCon.Execute(command, arrResults, 1);
                boolResult = true;
                return boolResult;
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes the errors as a pipe-separated text file, uploads it and returns the remote path
        /// including the file name. If writing or the upload fails, the result is empty.
        /// </summary>
        public string WriteErrorToFile(List<ErrorValidation> errorValidation, int userId)
        {
            // sftpPath stays empty unless the upload succeeds, so callers get either a full remote
            // file path or "".
            string filepath = string.Empty, sftpPath = string.Empty;

            /* Local File Creation Starts*/

            try
            {

                //Dump on local SFTP location
                String sftpDir = ConfigurationManager.AppSettings["LOCALPATH"] + "/BULKBILL_FILE/ValidationFile/";
                // The timestamp is precise to the millisecond, so two reports for the same user
                // within one minute get names of their own.
                string fileName = DateTime.Now.ToString("ddMMMyyyyHHmmssfff") + "_" + Convert.ToString(userId) + "_BulkBillErrorValidate.txt";
                filepath = Path.Combine(sftpDir, fileName);
                // CreateDirectory does nothing if the directory already exists, so repeated runs
                // can write here.
                Directory.CreateDirectory(sftpDir);
                using (StreamWriter file = new StreamWriter(filepath, false))
                {
                    file.WriteLine("ROWNo.|| COLUMNNAME     || COLUMNNo.||  MESSAGE");
                    foreach (var item in errorValidation)
                    {
                        // The dash line is as wide as the four fields padded to 6, 15, 9 and 75
                        // characters. Short values give 6+15+9+75 = 105 dashes, and longer values
                        // widen it. A null field throws here, and the catch then makes the result
                        // empty.
                        file.WriteLine(new string('-', item.rowNumber.PadRight(6, ' ').Length + item.columnName.PadRight(15, ' ').Length + item.columnNumber.PadRight(9, ' ').Length + item.message.PadRight(75, ' ').Length));
                        // Each field is padded to a minimum width and followed by "||". For
                        // example, row "12" and column "GENERAL" give "12    || GENERAL        ||
                        // ".
                        file.WriteLine(item.rowNumber.PadRight(6, ' ') + "|| "
                        + item.columnName.PadRight(15, ' ') + "|| "
                        + item.columnNumber.PadRight(9, ' ') + "||"
                        + item.message.PadRight(10, ' '));
                    }
                }

                //Local file creation ends
                sftpPath = UploadToSFTP(filepath);
                if (sftpPath.Length > 0)
                    sftpPath += fileName;
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
            }
            return sftpPath;
        }
        private string UploadToSFTP(string sourceFile)
        {
            bool response = false;

            string filePath = string.Empty;
            try
            {
                string ip = Convert.ToString(ConfigurationManager.AppSettings["SFTPIP"]);
                string username = Convert.ToString(ConfigurationManager.AppSettings["SFTPUSER"]);
                string password = Convert.ToString(ConfigurationManager.AppSettings["SFTPPASSWORD"]);
                int port = Convert.ToInt32(ConfigurationManager.AppSettings["SFTPPORT"]);
                // Convert.ToString passes a null string straight through, so the ?? default
                // applies when the key is missing.
                string destFilePath = Convert.ToString(ConfigurationManager.AppSettings["BULKBILLINGVALIDATIONFILEPATH"]) ?? "/BULK_BILLING/ERROR_VALIDATION/";
                SFTP sftp = new SFTP(ip, username, password, port);
                // Remote files go into month folders and then day folders, formatted as MMM-yyyy
                // and ddMMyyyy, below the base path. The base path is used as is, so it needs its
                // own trailing slash.
                filePath = destFilePath + DateTime.Now.ToString("MMM-yyyy") + "/" + DateTime.Now.ToString("ddMMyyyy") + "/";
                response = sftp.upload(filePath, sourceFile);
                // The local report is deleted only after a successful upload. On failure it stays
                // on disk and the method returns an empty string.
                if (response == true)
                {
                    File.Delete(sourceFile);
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
                // Any exception, including a bad SFTPPORT value, gives an empty path, the same
                // result as a failed upload.
                filePath = string.Empty;
            }

            return filePath;
        }
    }
}
