using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetCreditAmount
    {
        public GetCreditAmount CalculateCreditAmount(GetCreditAmount objGetCreditAmount) { throw new NotImplementedException(); }
        public clsGetCreditAmount objclsGetCreditAmount { get; set; }
    }

    public class clsGetCreditAmount
    {
        public double AdjforPrint { get; set; }
        public double CCBCreditAdj { get; set; }
        public double CreditorRebate { get; set; }
        public double DLAdjustment { get; set; }
        public double dOffclightamnt { get; set; }
        public double EC { get; set; }
        public double FAC { get; set; }
        public double FinalFC { get; set; }
        public int TariffCode { get; set; }
        public double Tax { get; set; }
    }
}
