using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetTax
    {
        public GetTax CalcTax(GetTax objGetTax) { throw new NotImplementedException(); }
        public clsGetTax objclsGetTax { get; set; }
    }

    public class clsGetTax
    {
        public double BM { get; set; }
        public double dECTaxSRFTP { get; set; }
        public double dECTaxWheeledOAConsum { get; set; }
        public double dNetConsumptionSecondary { get; set; }
        public double EC { get; set; }
        public double EC_HIG_LOW { get; set; }
        public double ECTOD { get; set; }
        public int TariffCode { get; set; }
        public double Tax { get; set; }
        public int TaxExcept { get; set; }
        public double TaxRate { get; set; }
        public int TODFlag { get; set; }
        public double TODOffPeakAmount { get; set; }
        public double TODONPeakAmount { get; set; }
        public double Units { get; set; }
    }
}
