using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetRebate
    {
        public GetRebate CalcRebate(int rebateId, GetRebate objGetRebate) { throw new NotImplementedException(); }
        public clsGetRebate objclsGetRebate { get; set; }
    }

    public class clsGetRebate
    {
        public double AdjforPrint { get; set; }
        public double BM { get; set; }
        public double dRebateRate { get; set; }
        public double EC { get; set; }
        public double FC { get; set; }
        public double GOKforPrint { get; set; }
        public int NoofConn { get; set; }
        public string prevreadingdate { get; set; }
        public double Rebate { get; set; }
        public int RebateCode { get; set; }
        public string RebateDetails { get; set; }
        public string RebateEndDate { get; set; }
        public double RebateforPrint { get; set; }
        public string RebateStartDate { get; set; }
        public double Single_Rebate { get; set; }
        public string sReadingDate { get; set; }
        public string sRebateName { get; set; }
        public int TariffCode { get; set; }
        public double Units { get; set; }
    }
}
