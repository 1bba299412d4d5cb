using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetContractDemand
    {
        public GetContractDemand CaluclateContractDemand(GetContractDemand objGetContractDemand) { throw new NotImplementedException(); }
        public List<clsGetContractDemand> lstFCSlabDetails { get; set; }
        public List<clsGetContractDemand> lstFCSlabDetailsTemp { get; set; }
        public clsGetContractDemand objclsGetContractDemand { get; set; }
    }

    public class clsGetContractDemand
    {
        public string AccountId { get; set; }
        public double BM { get; set; }
        public int ClientCode { get; set; }
        public int Daydiff { get; set; }
        public double dBMDCalcRate { get; set; }
        public double dContractKVALoad { get; set; }
        public double Diss_Reconn_BM { get; set; }
        public double DTCFailureBM { get; set; }
        public double FC { get; set; }
        public double FCRateSlab { get; set; }
        public double FCSlabAmount { get; set; }
        public double FCUnitsSlab { get; set; }
        public double LastFCRate { get; set; }
        public double Load { get; set; }
        public string PrevReadingDate { get; set; }
        public string sReadingDate { get; set; }
        public int TariffCode { get; set; }
    }
}
