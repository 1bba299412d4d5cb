using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public static class GetUnits
    {
        public static double CalculateUnits(clsGetUnits objclsGetUnits) { throw new NotImplementedException(); }
    }

    public class clsGetUnits
    {
        public double additionalUnit { get; set; }
        public double AverageUnits { get; set; }
        public int ClientCode { get; set; }
        public string FeederType { get; set; }
        public double FR { get; set; }
        public double IR { get; set; }
        public int KW_KVAH_FLAG { get; set; }
        public double Load { get; set; }
        public double LoadFactor { get; set; }
        public double MeterConstant { get; set; }
        public int Mtr_Connected { get; set; }
        public double Mtrtest_avg_units { get; set; }
        public double Mtrtest_units { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public string TariffCategory { get; set; }
        public int TariffCode { get; set; }
    }
}
