using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetTMC
    {
        public GetTMC GetTMCAmount(GetTMC objGetTMC)
        {
            clsGetTMC objTMC = objGetTMC.objclsGetTMC;
            // Transformer maintenance, for accounts with a TMC type: the TMC rate per kVA of the
            // transformer a month. For example, 25 kVA at 10 for 2 months gives 500.
            objTMC.TMCCharges = objTMC.Type > 0 ? Math.Round(TariffRates.Rate(objTMC.TariffCode, "TMC", Convert.ToDateTime(objTMC.ReadingDay)) * objTMC.DTC_Capacity * Convert.ToDouble(objTMC.BM), 2, MidpointRounding.AwayFromZero) : 0;
            return objGetTMC;
        }
        public clsGetTMC objclsGetTMC { get; set; }
    }

    public class clsGetTMC
    {
        public decimal BM { get; set; }
        public double ContractDemandKVA { get; set; }
        public double DTC_Capacity { get; set; }
        public double LoadKW { get; set; }
        public string PreviousReadingDay { get; set; }
        public string ReadingDay { get; set; }
        public int SupplyVoltageId { get; set; }
        public string TariffCategory { get; set; }
        public int TariffCode { get; set; }
        public double TMCCharges { get; set; }
        public int Type { get; set; }
    }
}
