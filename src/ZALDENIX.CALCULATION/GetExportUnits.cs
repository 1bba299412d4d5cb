using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public static class GetExportUnits
    {
        public static double CalculateExpUnits(clsGetExportUnits objclsGetExportUnits) { throw new NotImplementedException(); }
    }

    public class clsGetExportUnits
    {
        public double AverageUnits { get; set; }
        public int clientCode { get; set; }
        public double dExpPresentReading { get; set; }
        public double dExpPresentReadingKVAh { get; set; }
        public double dExpPreviousReading { get; set; }
        public double dExpPreviousReadingKVAH { get; set; }
        public double MeterConstantSecondary { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public string TariffCategory { get; set; }
    }
}
