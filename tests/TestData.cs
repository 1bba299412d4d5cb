using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using Npgsql;
using Xunit;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE.Tests
{
    /// <summary>
    /// Test data in the database App.config names and on the SFTP server: a fresh schema, consumers,
    /// spreadsheets uploaded and queued, and what the run left behind.
    /// </summary>
    internal static class TestData
    {
        public const string UploadFolder = "/srv/bulkbill-sftp/UPLOADS/";
        public static readonly string[] Header = { "CONSUMER_ID", "KWH", "MAX_DEMAND_KW", "KVAH", "PF", "MAX_DEMAND_KVA", "READING_DATE(DD-MON-YYYY)", "METER_STATUS", "DUE_DATE(DD-MON-YYYY)" };
        public static readonly string Password = ConfigurationManager.AppSettings["pgSQLPassword"];

        /// <summary>Drops every table and function and loads db/schema.sql afresh.</summary>
        public static void ResetDatabase()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "db", "schema.sql")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            Query("DROP SCHEMA public CASCADE; CREATE SCHEMA public; " + File.ReadAllText(Path.Combine(dir, "db", "schema.sql")));
        }

        /// <summary>Runs SQL with the values as $1, $2, ... and returns the rows it gives.</summary>
        public static DataTable Query(string sql, params object[] values)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["pgSql"].ConnectionString + ";Password=" + Password))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
            {
                con.Open();
                foreach (object value in values)
                {
                    cmd.Parameters.Add(new NpgsqlParameter { Value = value });
                }
                DataTable dt = new DataTable();
                dt.Load(cmd.ExecuteReader());
                return dt;
            }
        }

        /// <summary>
        /// Adds a row to "CONSUMER_BILLING_DATA": tariff code 21 (LT2A, LT), 31 (LT3, LT) or 51 (HT2A, HT),
        /// previous kWh/kVAh readings taken on prevReadingDate (YYYY-MM-DD), and any other column as a
        /// member of extra, e.g. new { instalation_status = 4 }; the rest keep their defaults.
        /// </summary>
        public static void AddConsumer(string accountId, int locCode, int tariffCode, double ir, double kvah, string prevReadingDate, object extra = null)
        {
            Dictionary<string, object> columns = new Dictionary<string, object>
            {
                ["bi_accountid"] = accountId, ["bi_loccode"] = locCode, ["bi_tariffcode"] = tariffCode,
                ["bi_tariff"] = tariffCode == 21 ? "LT2A" : tariffCode == 31 ? "LT3" : "HT2A",
                ["tariff_category"] = tariffCode == 51 ? "HT" : "LT",
                ["bi_ir"] = ir, ["bi_readkvah"] = kvah, ["bi_prvs_readingdate"] = prevReadingDate
            };
            foreach (var member in extra?.GetType().GetProperties() ?? new System.Reflection.PropertyInfo[0])
            {
                columns[member.Name] = member.GetValue(extra);
            }
            Query("INSERT INTO \"CONSUMER_BILLING_DATA\" (" + string.Join(", ", columns.Keys) + ") VALUES ("
                + string.Join(", ", columns.Keys.Select((k, i) => "$" + (i + 1))) + ")", columns.Values.ToArray());
        }

        /// <summary>
        /// Writes a one-sheet .xlsx (the Header row, then rows of text, numbers and null for an empty
        /// cell), uploads it with the console's SFTP class into UploadFolder and returns its remote path.
        /// </summary>
        public static string Upload(string fileName, params object[][] rows)
        {
            string local = Path.Combine(Path.GetTempPath(), fileName);
            string sheet = string.Concat(new object[][] { Header }.Concat(rows).Select(row => "<row>" + string.Concat(row.Select(value =>
                value == null ? "<c/>"
                : value is string text ? "<c t=\"inlineStr\"><is><t>" + SecurityElement.Escape(text) + "</t></is></c>"
                : "<c><v>" + Convert.ToString(value, CultureInfo.InvariantCulture) + "</v></c>")) + "</row>"));
            const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main", rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            File.Delete(local);
            using (ZipArchive zip = ZipFile.Open(local, ZipArchiveMode.Create))
            {
                Dictionary<string, string> parts = new Dictionary<string, string>
                {
                    ["[Content_Types].xml"] = "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                        + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>",
                    ["_rels/.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>",
                    ["xl/workbook.xml"] = "<workbook xmlns=\"" + main + "\" xmlns:r=\"" + rel + "\"><sheets><sheet name=\"Readings\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>",
                    ["xl/_rels/workbook.xml.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>",
                    ["xl/worksheets/sheet1.xml"] = "<worksheet xmlns=\"" + main + "\"><sheetData>" + sheet + "</sheetData></worksheet>"
                };
                foreach (var part in parts)
                {
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(part.Key).Open()))
                    {
                        writer.Write(part.Value);
                    }
                }
            }
            Assert.True(Sftp().upload(UploadFolder, local));
            return UploadFolder + fileName;
        }

        /// <summary>The console's SFTP class on the server the settings name.</summary>
        public static SFTP Sftp()
        {
            return new SFTP(ConfigurationManager.AppSettings["SFTPIP"], ConfigurationManager.AppSettings["SFTPUSER"], ConfigurationManager.AppSettings["SFTPPASSWORD"], Convert.ToInt32(ConfigurationManager.AppSettings["SFTPPORT"]));
        }

        /// <summary>Queues the remote file in "BULKBILLGENERATION_FILEUPLOAD" and returns its id.</summary>
        public static int Queue(string remotePath, int locCode, int userId)
        {
            return Convert.ToInt32(Query("INSERT INTO \"BULKBILLGENERATION_FILEUPLOAD\" (\"FILE_PATH\", \"FILE_NAME\", \"LOCCODE\", \"CREATED_BY\") VALUES ($1, $2, $3, $4) RETURNING \"ID\"",
                remotePath, Path.GetFileName(remotePath), locCode, userId).Rows[0][0]);
        }

        /// <summary>The file's row of "BULKBILLGENERATION_FILEUPLOAD".</summary>
        public static DataRow QueueRow(int fileId)
        {
            return Query("SELECT * FROM \"BULKBILLGENERATION_FILEUPLOAD\" WHERE \"ID\" = $1", fileId).Rows[0];
        }

        /// <summary>The error report of the file, read where its history row says it was uploaded.</summary>
        public static string ErrorReport(int fileId)
        {
            return File.ReadAllText(Convert.ToString(Query("SELECT \"BBH_ERROR_FILE_PATH\" FROM \"BULKBILLING_HISTORY\" WHERE \"BBH_FILEID\" = $1", fileId).Rows[0][0]));
        }

        /// <summary>One line of the error report as WriteErrorToFile lays it out.</summary>
        public static string ReportLine(string row, string column, string columnNo, string message)
        {
            return row.PadRight(6) + "|| " + column.PadRight(15) + "|| " + columnNo.PadRight(9) + "||" + message;
        }
    }
}
