using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetFC
    {
        public GetFC CaluclateFC(GetFC objGetFC) { throw new NotImplementedException(); }
        public DataTable GetCableTVAmount(int noOfPoles, int noOfLineAmplifiers, int noOfPassAmplifiers, string readingDate) { throw new NotImplementedException(); }
        public List<clsGetFC> lstFCSlabDetails { get; set; }
        public List<clsGetFC> lstFCSlabDetailsTemp { get; set; }
        public clsGetFC objclsGetFC { get; set; }
    }

    public class clsGetFC
    {
        public string AccountId { get; set; }
        public double ActualLoadinHP { get; set; }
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
        public string FCUnitofMeasure { get; set; }
        public double FCUnitsSlab { get; set; }
        public int Is_permanent_flag { get; set; }
        public double LastFCRate { get; set; }
        public double Load { get; set; }
        public double LoadinHP { get; set; }
        public int NoofConn { get; set; }
        public string PrevReadingDate { get; set; }
        public double RecordedBMD { get; set; }
        public string sReadingDate { get; set; }
        public string sTariff { get; set; }
        public string TariffCategory { get; set; }
        public int TariffCode { get; set; }
        public int TODFlag { get; set; }
        public double Units { get; set; }
    }
}
