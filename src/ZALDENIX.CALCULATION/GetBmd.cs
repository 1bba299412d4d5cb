using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetBmd
    {
        /// <summary>
        /// LT maximum-demand penalty: the recorded demand (BMD times the meter constant) above the
        /// sanctioned load in kW at the tariff's BMD_PENALTY rate per kW and billed month.
        /// </summary>
        public GetBmd CalcBmd(GetBmd objGetBmd)
        {
            clsGetBmd c = objGetBmd.objclsGetBmd;
            c.RecordedBMD = c.RecordedBMD * c.MeterConstant;
            c.BMDPenality = c.RecordedBMD > c.Load ? Math.Round((c.RecordedBMD - c.Load) * TariffRates.Rate(c.TariffCode, "BMD_PENALTY", DateTime.Today) * c.BM, 2) : 0;
            return objGetBmd;
        }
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
