using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public static class GetExportUnits
    {
        /// <summary>
        /// Exported units: the export meter advance times the secondary meter constant, on the kVAh
        /// readings for client 200 HT and on the kWh readings otherwise (the field the caller fills).
        /// </summary>
        public static double CalculateExpUnits(clsGetExportUnits objclsGetExportUnits)
        {
            if (objclsGetExportUnits.clientCode == 200 && objclsGetExportUnits.TariffCategory == "HT")
            {
                return (objclsGetExportUnits.dExpPresentReadingKVAh - objclsGetExportUnits.dExpPreviousReadingKVAH) * objclsGetExportUnits.MeterConstantSecondary;
            }
            return (objclsGetExportUnits.dExpPresentReading - objclsGetExportUnits.dExpPreviousReading) * objclsGetExportUnits.MeterConstantSecondary;
        }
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
