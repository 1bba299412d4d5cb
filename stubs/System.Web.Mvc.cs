using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;

namespace System.Web.Mvc
{
    public class SelectListItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
