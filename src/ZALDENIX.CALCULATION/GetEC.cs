using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetEC
    {
        public GetEC CalculateEC(GetEC objGetEC) { throw new NotImplementedException(); }
        public List<clsGetEC> lstECSlabDetails { get; set; }
        public List<clsGetEC> lstECSlabDetailsTemp { get; set; }
        public clsGetEC objclsGetEC { get; set; }
    }

    public class clsGetEC
    {
        public string AccountId { get; set; }
        public double AssessedUnits { get; set; }
        public double AverageUnits { get; set; }
        public double BM { get; set; }
        public string BulksupplyDetails { get; set; }
        public int ClientCode { get; set; }
        public int Daydiff { get; set; }
        public double dNetConsumption { get; set; }
        public double dNetConsumptionSecondary { get; set; }
        public double dNetGeneration { get; set; }
        public double dNetGenerationKVAH { get; set; }
        public double dOpenAccessConsumed { get; set; }
        public decimal dSubMeterConsumption { get; set; }
        public double dTODMorningBillConsp { get; set; }
        public double dTODNormalBillConsp { get; set; }
        public double dTODOffBillConsp { get; set; }
        public double dTODOnBillConsp { get; set; }
        public decimal dTotalWheeledEnergy { get; set; }
        public double EC { get; set; }
        public double ECRateSlab { get; set; }
        public double ECSlabAmount { get; set; }
        public double ECUnitsSlab { get; set; }
        public double EECFinalRate { get; set; }
        public int GJ_is_eligible { get; set; }
        public double GJ_Units { get; set; }
        public int Is_permanent_flag { get; set; }
        public double LastECRate { get; set; }
        public List<clsGetEC> lstGJ_ECSlabDetailsTemp { get; set; }
        public int LTHT_Flag { get; set; }
        public double MCUnits { get; set; }
        public double MeterConstant { get; set; }
        public int Mtr_Connected { get; set; }
        public int NoofConn { get; set; }
        public double OpenAccessUnits { get; set; }
        public string PreveiousReadingDate { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public string sReadingDate { get; set; }
        public string sTariff { get; set; }
        public string TariffCategory { get; set; }
        public int TariffCode { get; set; }
        public double Units { get; set; }
        public double VEU { get; set; }
    }
}
