using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : System.IDisposable
    {
        public OleDbConnection(string connectionString) { }
        public void Dispose() { throw new NotImplementedException(); }
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions) { throw new NotImplementedException(); }
        public void Open() { throw new NotImplementedException(); }
    }

    public sealed class OleDbDataAdapter : System.IDisposable
    {
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection) { }
        public void Dispose() { throw new NotImplementedException(); }
        public int Fill(DataTable dataTable) { throw new NotImplementedException(); }
    }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables;
    }
}
