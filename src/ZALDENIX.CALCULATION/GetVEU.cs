using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetVEU
    {
        public void CalcVEU(GetVEU objGetVEU) { throw new NotImplementedException(); }
        public clsGetVEU objclsGetVEU { get; set; }
    }

    public class clsGetVEU
    {
        public int ClientCode { get; set; }
        public double dContractDemandKVA { get; set; }
        public double dNetConsumption { get; set; }
        public double dNetGeneration { get; set; }
        public double dNetGenerationKVAH { get; set; }
        public double dOpenAccessConsumed { get; set; }
        public double iUnits { get; set; }
        public double LoadHp { get; set; }
        public double Loadkw { get; set; }
        public int LTHT_Flag { get; set; }
        public double MCUnits { get; set; }
        public double MeterConstant { get; set; }
        public int Mtr_Connected { get; set; }
        public double RecordedBMD { get; set; }
        public string sReadingDate { get; set; }
        public string TariffCategory { get; set; }
        public int TariffCode { get; set; }
        public int TODFlag { get; set; }
        public int TwoMeterFlag { get; set; }
        public double VEU { get; set; }
    }
}
