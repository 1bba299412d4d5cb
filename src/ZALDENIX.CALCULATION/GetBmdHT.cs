using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetBmdHT
    {
        public GetBmdHT CalcBmdHT(GetBmdHT objGetBmdHT) { throw new NotImplementedException(); }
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
