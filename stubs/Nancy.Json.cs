using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;

namespace Nancy.Json
{
    public class JavaScriptSerializer
    {
        public string Serialize(object obj) { throw new NotImplementedException(); }
    }
}
