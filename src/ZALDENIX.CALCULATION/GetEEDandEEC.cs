/*
 * Computes excess demand and excess energy charges for one account. CalcExcesEnergyAndDemand
 * returns nothing. It asks GetVEU.Excess for the excess from the loads, recorded demand and meter
 * constant, then writes EED and EEC onto objclsGetEEDandEEC.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetEEDandEEC
    {
        /// <summary>
        /// Excess demand charge: the excess demand times the fixed-charge rate, the months and the
        /// tariff's EED_FACTOR. Excess energy charge: the virtual excess units times the last
        /// energy rate and the tariff's EEC_FACTOR.
        /// </summary>
        public void CalcExcesEnergyAndDemand(GetEEDandEEC objGetEEDandEEC)
        {
            clsGetEEDandEEC objEE = objGetEEDandEEC.objclsGetEEDandEEC;
            objGetEEDandEEC.lstEEDEECSlabDetails = new List<clsGetEEDandEEC>();
            double recorded;
            double excess = GetVEU.Excess(objEE.ClientCode, objEE.TariffCategory, objEE.dContractKVALoad, objEE.Loadkw, objEE.LoadHp, objEE.RecordedBMD, objEE.MeterConstant, objEE.TwoMeterFlag, out recorded);
            // Both charges are zeroed first, so an excess of 0 or below leaves EED and EEC at 0
            // even if an earlier call set them.
            objEE.EED = 0;
            objEE.EEC = 0;
            if (excess > 0)
            {
                // The reading date is parsed only when there is an excess, and both factors are
                // looked up for that date.
                DateTime dtReading = Convert.ToDateTime(objEE.sReadingDate);
                // Left unrounded; e.g. an excess of 10, FCRate 200, BM 1 and a factor of 1.5 give
                // 3000.
                objEE.EED = excess * objEE.FCRate * objEE.BM * TariffRates.Rate(objEE.TariffCode, "EED_FACTOR", dtReading);
                // VEU and LastECRate are read as already set on this object, so the caller must
                // fill them before the call; EEC depends on the excess only through the gate
                // above.
                objEE.EEC = objEE.VEU * objEE.LastECRate * TariffRates.Rate(objEE.TariffCode, "EEC_FACTOR", dtReading);
            }
        }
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
