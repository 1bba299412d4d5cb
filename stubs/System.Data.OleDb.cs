// Stand-in for System.Data.OleDb over the ACE provider (Microsoft.ACE.OLEDB.12.0 is a Windows part):
// reads the workbook named as Data Source in the connection string with ExcelDataReader. Worksheets
// are listed by GetOleDbSchemaTable as TABLE_NAME "Name$"; "SELECT * FROM [Name$]" fills a table
// with the first row as column names (HDR=YES) and the cells as the sheet gives them (date ->
// DateTime, number -> double, text -> string), each column typed as its values are.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        private readonly string path;
        internal readonly DataSet Sheets = new DataSet();

        public OleDbConnection(string connectionString)
        {
            path = Convert.ToString(new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"]);
        }

        public void Open()
        {
            // ExcelDataReader asks for code page 1252, which .NET has only through this provider.
            Text.Encoding.RegisterProvider(Text.CodePagesEncodingProvider.Instance);
            using (FileStream stream = File.OpenRead(path))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        rows.Add(Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue).ToArray());
                    }
                    DataTable sheet = Sheets.Tables.Add(reader.Name + "$");
                    for (int c = 0; rows.Count > 0 && c < rows[0].Length; c++)
                    {
                        List<Type> types = rows.Skip(1).Where(r => r[c] != null).Select(r => r[c].GetType()).Distinct().ToList();
                        sheet.Columns.Add(Convert.ToString(rows[0][c]), types.Count == 1 ? types[0] : typeof(object));
                    }
                    foreach (object[] row in rows.Skip(1))
                    {
                        sheet.Rows.Add(row);
                    }
                } while (reader.NextResult());
            }
        }

        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable tables = new DataTable();
            tables.Columns.Add("TABLE_NAME");
            foreach (DataTable sheet in Sheets.Tables)
            {
                tables.Rows.Add(sheet.TableName);
            }
            return tables;
        }

        public void Dispose()
        {
            Sheets.Dispose();
        }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        private readonly string sheetName;
        private readonly OleDbConnection connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            sheetName = selectCommandText.Split('[', ']')[1];
            connection = selectConnection;
        }

        public int Fill(DataTable dataTable)
        {
            dataTable.Merge(connection.Sheets.Tables[sheetName]);
            return dataTable.Rows.Count;
        }

        public void Dispose()
        {
        }
    }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }
}
