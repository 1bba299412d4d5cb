using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetFAC
    {
        public GetFAC CaluclateFAC(GetFAC objGetFAC) { throw new NotImplementedException(); }
        public List<clsGetFAC> lstFACDetails { get; set; }
        public clsGetFAC objclsGetFAC { get; set; }
    }

    public class clsGetFAC
    {
        public double AssessedUnits { get; set; }
        public double AverageUnits { get; set; }
        public double BM { get; set; }
        public int ClientCode { get; set; }
        public int Daydiff { get; set; }
        public double dFACAmount { get; set; }
        public double dFACRate { get; set; }
        public double dFACUnits { get; set; }
        public double dNetConsumption { get; set; }
        public double dNetConsumptionSecondary { get; set; }
        public double dNetGeneration { get; set; }
        public double dOpenAccessConsumed { get; set; }
        public decimal dSubMeterConsumption { get; set; }
        public double dTODMorningBillConsp { get; set; }
        public double dTODNormalBillConsp { get; set; }
        public double dTODOffBillConsp { get; set; }
        public double dTODOnBillConsp { get; set; }
        public decimal dTotalWheeledEnergy { get; set; }
        public double FAC { get; set; }
        public string FACDetails { get; set; }
        public int GJ_is_eligible { get; set; }
        public double MCUnits { get; set; }
        public double MeterConstant { get; set; }
        public int NoofConn { get; set; }
        public string prevreadingdate { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public string sReadingDate { get; set; }
        public int TariffCode { get; set; }
        public double Units { get; set; }
        public double WheeledUnits { get; set; }
    }
}
