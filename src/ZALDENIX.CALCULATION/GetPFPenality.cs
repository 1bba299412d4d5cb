using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetPFPenality
    {
        public double CalcRecordedPF(GetPFPenality objGetPFPenality) { throw new NotImplementedException(); }
        public clsGetPFPenality objclsGetPFPenality { get; set; }
    }

    public class clsGetPFPenality
    {
        public double AveragePF { get; set; }
        public DateTime DateOfService { get; set; }
        public double dContractKVALoad { get; set; }
        public double iUnits { get; set; }
        public double LoadHp { get; set; }
        public double Loadkw { get; set; }
        public double RecordedBMD { get; set; }
        public double RecordedPF { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public string sReadingDate { get; set; }
        public string sTariff { get; set; }
        public string TariffCategory { get; set; }
        public int TariffCode { get; set; }
        public int TODFlag { get; set; }
        public int TrivectorMeter { get; set; }
    }
}
