using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        public byte[] GeneratePdf(string htmlContent) { throw new NotImplementedException(); }
    }
}
