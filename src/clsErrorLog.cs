/*
 * Records one error in up to two places, chosen by app settings: a daily text file when
 * ERRORLOG_FILE is "ON", and a database call to sp_insert_errlog when ERRORLOG is "ON".
 * File-writing failures are swallowed. Database failures are rethrown, so they reach whoever
 * called LogError, including the catch blocks in Program and SFTP.download.
 */
using System;
using System.Configuration;
using System.IO;
using Npgsql;
using ZALDENIX.PGSQL.DAL;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    class clsErrorLog
    {
        /// <summary>
        /// This static field is shared and reassigned on every call that writes the file log.
        /// </summary>
        private static string FilePath = null;
        //Writes the Error in to the file.............
        public static void LogError(string Pagename, string Eventname, string Error, string Errortype, string Stacktrace)
        {
            if (Convert.ToString(ConfigurationSettings.AppSettings["ERRORLOG_FILE"]) == "ON")
            {
                FilePath = Convert.ToString(ConfigurationManager.AppSettings["ErrorLogPath"]);
                string FolderPath;
                // Folders are named MM-yyyy and files WEBAPP-dd-MM-yyyy_ErrLog.txt, so each month
                // gets its own folder and each day one file that later calls append to.
                FolderPath = Path.Combine(FilePath, DateTime.Now.ToString("MM-yyyy"));
                if (!Directory.Exists(FolderPath))
                {
                    Directory.CreateDirectory(FolderPath);
                }

                string strPath;
                strPath = Path.Combine(FolderPath, "WEBAPP" + "-" + DateTime.Now.ToString("dd-MM-yyyy") + "_ErrLog.txt");

                if (!File.Exists(strPath))
                {
                    // Close releases the handle that File.Create opened, so the StreamWriter below
                    // can open the file.
                    File.Create(strPath).Close();
                }
                // The "GMT" label holds the hours of the local time zone's offset from UTC.
                double zone = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;
                string GMT = null;

                // Zero and negative offsets get no added sign, because zone.ToString() already
                // prints the minus. For example, -5 gives "(GMT -5)" and 5.5 gives "(GMT +5.5)".
                if (zone > 0)
                {
                    GMT = "+";
                }
                else
                {
                    GMT = "";
                }
                // Each part reads DateTime.Now on its own and has no zero padding, so a time of
                // 9:05:03 prints as "9:5:3".
                String strDateAndTime = DateTime.Now.Year.ToString() + "." + DateTime.Now.Month.ToString() + "." + DateTime.Now.Day.ToString() + " @ " + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " (GMT " + GMT + zone.ToString() + ")";

                try
                {
                    // The location code and user id are written as 0 on every entry.
                    int Userid = 0;
                    int Locationcode = 0;

                    //Pass the file path and file name to the StreamWriter constructor.............
                    using StreamWriter sw = new StreamWriter(strPath, true);

                    //Write a line of text......
                    sw.WriteLine(Environment.NewLine);
                    sw.WriteLine("Date And Time - " + strDateAndTime);
                    sw.WriteLine("Location Code - " + Locationcode);
                    sw.WriteLine("User Id - " + Userid);
                    sw.WriteLine("Area Name - WEBAPP");
                    sw.WriteLine("Class Name - " + Pagename);
                    sw.WriteLine("Function Name - " + Eventname);
                    sw.WriteLine("Error Message - " + Error);
                    sw.WriteLine("Stack Trace - " + Stacktrace);
                    sw.WriteLine("##################################################################");
                    sw.Close();
                }
                catch (Exception)
                {
                }
            }

            if (Convert.ToString(ConfigurationSettings.AppSettings["ERRORLOG"]) == "ON")
            {
                try
                {
                    // The connection is built from the pgSQLPassword setting. The command carries
                    // five named parameters and goes to Execute with an empty name array, and
                    // errtype is sent as the fixed text "WEB".
                    PGSqlConnection ObjpgSQLConnection = new PGSqlConnection(Convert.ToString(ConfigurationSettings.AppSettings["pgSQLPassword"]));

                    string[] param_names = new string[0];

                    NpgsqlCommand npgSqParams = new NpgsqlCommand("sp_insert_errlog");
                    npgSqParams.Parameters.AddWithValue("pagename", Pagename);
                    npgSqParams.Parameters.AddWithValue("funname", Eventname);
                    npgSqParams.Parameters.AddWithValue("errlog", Error);
                    npgSqParams.Parameters.AddWithValue("errtype", "WEB");
                    npgSqParams.Parameters.AddWithValue("stacktrace", Stacktrace);
                    ObjpgSQLConnection.Execute(npgSqParams, param_names, 0);

                }
                catch (Exception)
                {
                    // The exception is rethrown here, unlike in the file branch, so a database
                    // failure propagates out of LogError.
                    throw;
                }
            }
        }
    }
}
