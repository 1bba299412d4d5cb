using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetTMC
    {
        public GetTMC GetTMCAmount(GetTMC objGetTMC) { throw new NotImplementedException(); }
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
