using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetVEU
    {
        /// <summary>
        /// Virtual excess units: the share of the consumption drawn on demand above the sanctioned
        /// demand, units x excess / recorded demand. For example, 1200 units at 120 kVA recorded
        /// on a 100 kVA contract give 1200 x 20 / 120 = 200.
        /// </summary>
        public void CalcVEU(GetVEU objGetVEU)
        {
            clsGetVEU objVEU = objGetVEU.objclsGetVEU;
            double recorded;
            double excess = Excess(objVEU.ClientCode, objVEU.TariffCategory, objVEU.dContractDemandKVA, objVEU.Loadkw, objVEU.LoadHp, objVEU.RecordedBMD, objVEU.MeterConstant, objVEU.TwoMeterFlag, out recorded);
            objVEU.VEU = excess > 0 ? (objVEU.iUnits + objVEU.MCUnits) * excess / recorded : 0;
        }

        /// <summary>
        /// Recorded demand above the sanctioned one: the kVA contract for HT, the load in kW for
        /// LT. The recorded BMD is times the meter constant, except for two meters, where the
        /// caller has already summed BMD x constant. Client 100 bills excess demand through its
        /// BMD penalty instead, so it has none here.
        /// </summary>
        internal static double Excess(int clientCode, string tariffCategory, double contractKVA, double loadkw, double loadHp, double recordedBMD, double meterConstant, int twoMeterFlag, out double recorded)
        {
            recorded = twoMeterFlag == 1 ? recordedBMD : recordedBMD * (meterConstant == 0 ? 1 : meterConstant);
            double sanctioned = tariffCategory == "HT" ? contractKVA : loadkw + loadHp * 0.746;
            return clientCode == 200 ? Math.Max(recorded - sanctioned, 0) : 0;
        }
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
