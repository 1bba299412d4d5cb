/*
 * Works out a power-factor penalty amount from a reading's power factor, units and tariff.
 * CalcRecordedPF reads the clsGetPFPenality in objclsGetPFPenality. Unlike the other steps, it
 * returns the amount rather than writing it back, so the caller stores it.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetPFPenality
    {
        /// <summary>
        /// Power-factor penalty: below the tariff's PF_LIMIT, PF_PENALTY per unit for every 0.01
        /// of shortfall. The recorded PF is used, else the average PF; none recorded, no penalty.
        /// </summary>
        public double CalcRecordedPF(GetPFPenality objGetPFPenality)
        {
            clsGetPFPenality c = objGetPFPenality.objclsGetPFPenality;
            // A recorded PF of 0 or below falls back to the average.
            double pf = c.RecordedPF > 0 ? c.RecordedPF : c.AveragePF;
            if (pf <= 0)
            {
                return 0;
            }
            // sReadingDate must parse as a date, or Convert.ToDateTime throws a FormatException. A
            // null string gives DateTime.MinValue.
            DateTime onDate = Convert.ToDateTime(c.sReadingDate);
            double limit = TariffRates.Rate(c.TariffCode, "PF_LIMIT", onDate);
            if (pf >= limit)
            {
                return 0;
            }
            // Example: limit 0.90, PF 0.85, 1000 units and a penalty rate of 0.02 give 1000 x 0.05
            // x 100 x 0.02 = 100.00.
            return Math.Round(c.iUnits * (limit - pf) * 100 * TariffRates.Rate(c.TariffCode, "PF_PENALTY", onDate), 2);
        }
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
