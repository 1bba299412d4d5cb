using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetBmd
    {
        public GetBmd CalcBmd(GetBmd objGetBmd) { throw new NotImplementedException(); }
        public clsGetBmd objclsGetBmd { get; set; }
    }

    public class clsGetBmd
    {
        public int bi_dbtflg { get; set; }
        public double BM { get; set; }
        public double BMDPenality { get; set; }
        public int ClientCode { get; set; }
        public double connected_load { get; set; }
        public double iUnits { get; set; }
        public double Load { get; set; }
        public double LoadHp { get; set; }
        public double LoadinHP { get; set; }
        public double Loadkw { get; set; }
        public double MeterConstant { get; set; }
        public double RecordedBMD { get; set; }
        public int TariffCode { get; set; }
        public int TrivectorMeter { get; set; }
    }
}
