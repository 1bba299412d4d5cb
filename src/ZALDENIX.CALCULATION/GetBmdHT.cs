using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetBmdHT
    {
        /// <summary>
        /// HT maximum-demand penalty: the demand recorded above the contract limit (dContractMDKVA,
        /// worked out by the caller) at the tariff's BMD_PENALTY rate per kVA and billed month.
        /// </summary>
        public GetBmdHT CalcBmdHT(GetBmdHT objGetBmdHT)
        {
            clsGetBmdHT c = objGetBmdHT.objclsGetBmdHT;
            c.BMDPenality = c.dContractMDKVA > 0 ? Math.Round(c.dContractMDKVA * TariffRates.Rate(c.TariffCode, "BMD_PENALTY", DateTime.Today) * c.BM, 2) : 0;
            return objGetBmdHT;
        }
        public clsGetBmdHT objclsGetBmdHT { get; set; }
    }

    public class clsGetBmdHT
    {
        public double BM { get; set; }
        public double BMDPenality { get; set; }
        public int ClientCode { get; set; }
        public double dContractMDKVA { get; set; }
        public double RecordedBMD { get; set; }
        public int TariffCode { get; set; }
    }
}
