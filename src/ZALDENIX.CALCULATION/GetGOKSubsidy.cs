using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetGOKSubsidy
    {
        public GetGOKSubsidy CalculateGOKSubsidy(GetGOKSubsidy objGetGOKSubsidy) { throw new NotImplementedException(); }
        public clsGetGOKSubsidy objclsGetGOKSubsidy { get; set; }
    }

    public class clsGetGOKSubsidy
    {
        public double BM { get; set; }
        public int ClientCode { get; set; }
        public double EC { get; set; }
        public double FAC { get; set; }
        public int GJ_is_eligible { get; set; }
        public double GOKAmnt { get; set; }
        public double GOKforPrint { get; set; }
        public double MCUnits { get; set; }
        public double Rebate { get; set; }
        public double Revised_tariff_diff { get; set; }
        public int TariffCode { get; set; }
        public double Units { get; set; }
    }
}
