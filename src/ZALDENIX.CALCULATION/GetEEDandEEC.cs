using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetEEDandEEC
    {
        public void CalcExcesEnergyAndDemand(GetEEDandEEC objGetEEDandEEC) { throw new NotImplementedException(); }
        public List<clsGetEEDandEEC> lstEEDEECSlabDetails { get; set; }
        public clsGetEEDandEEC objclsGetEEDandEEC { get; set; }
    }

    public class clsGetEEDandEEC
    {
        public string AccountId { get; set; }
        public double BM { get; set; }
        public int ClientCode { get; set; }
        public double dContractKVALoad { get; set; }
        public double EC { get; set; }
        public double EEC { get; set; }
        public double EED { get; set; }
        public double FCRate { get; set; }
        public double iUnits { get; set; }
        public double LastECRate { get; set; }
        public double LoadHp { get; set; }
        public double Loadkw { get; set; }
        public double MCUnits { get; set; }
        public double MeterConstant { get; set; }
        public int Mtr_Connected { get; set; }
        public string PrevReadingDate { get; set; }
        public double RecordedBMD { get; set; }
        public string sReadingDate { get; set; }
        public string TariffCategory { get; set; }
        public int TariffCode { get; set; }
        public int TODFlag { get; set; }
        public int TwoMeterFlag { get; set; }
        public double VEU { get; set; }
    }
}
