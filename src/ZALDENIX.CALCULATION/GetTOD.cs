/*
 * Prices the four time-of-day slots: morning, normal, on-peak and off-peak. CaluclateTOD looks up
 * each slot's rate for the tariff as of today and multiplies it by that slot's billed consumption.
 * The four rounded amounts are summed into TODCharges, all on the clsGetTOD in objclsGetTOD. The
 * tax and net-amount steps read fields of the same names.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetTOD
    {
        /// <summary>
        /// Time-of-day charges: each slot's consumption at the tariff's rate of that slot. A slot
        /// without consumption needs no rate (client 200 has no morning slot).
        /// </summary>
        public GetTOD CaluclateTOD(GetTOD objGetTOD)
        {
            clsGetTOD c = objGetTOD.objclsGetTOD;
            // The last argument is true only for a slot with consumption. All four rates are
            // stored, even for slots with none.
            c.TODMorningPeakRate = TariffRates.Rate(c.TariffCode, "TOD_MORNING", DateTime.Today, c.dTODMorningBillConsp != 0);
            c.TODNormalPeakRate = TariffRates.Rate(c.TariffCode, "TOD_NORMAL", DateTime.Today, c.dTODNormalBillConsp != 0);
            c.TODONPeakRate = TariffRates.Rate(c.TariffCode, "TOD_ON", DateTime.Today, c.dTODOnBillConsp != 0);
            c.TODOffPeakRate = TariffRates.Rate(c.TariffCode, "TOD_OFF", DateTime.Today, c.dTODOffBillConsp != 0);
            // Each amount is rounded to paise with the default to-even rule before summing, so
            // TODCharges equals the sum of the printed amounts. Example: 500 on-peak units at 1.20
            // and 800 off-peak units at 0.30 give 600.00 + 240.00 = 840.00.
            c.TODMorningPeakAmount = Math.Round(c.dTODMorningBillConsp * c.TODMorningPeakRate, 2);
            c.TODNormalPeakAmount = Math.Round(c.dTODNormalBillConsp * c.TODNormalPeakRate, 2);
            c.TODONPeakAmount = Math.Round(c.dTODOnBillConsp * c.TODONPeakRate, 2);
            c.TODOffPeakAmount = Math.Round(c.dTODOffBillConsp * c.TODOffPeakRate, 2);
            c.TODCharges = c.TODMorningPeakAmount + c.TODNormalPeakAmount + c.TODONPeakAmount + c.TODOffPeakAmount;
            return objGetTOD;
        }
        public clsGetTOD objclsGetTOD { get; set; }
    }

    public class clsGetTOD
    {
        public int ClientCode { get; set; }
        public double dTODMorningBillConsp { get; set; }
        public double dTODNormalBillConsp { get; set; }
        public double dTODOffBillConsp { get; set; }
        public double dTODOnBillConsp { get; set; }
        public int TariffCode { get; set; }
        public double TODCharges { get; set; }
        public double TODMorningPeakAmount { get; set; }
        public double TODMorningPeakRate { get; set; }
        public double TODNormalPeakAmount { get; set; }
        public double TODNormalPeakRate { get; set; }
        public double TODOffPeakAmount { get; set; }
        public double TODOffPeakRate { get; set; }
        public double TODONPeakAmount { get; set; }
        public double TODONPeakRate { get; set; }
    }
}
