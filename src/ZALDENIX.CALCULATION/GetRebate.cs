using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetRebate
    {
        public GetRebate CalcRebate(int rebateId, GetRebate objGetRebate)
        {
            clsGetRebate objRebate = objGetRebate.objclsGetRebate;
            DateTime dtReading = Convert.ToDateTime(objRebate.sReadingDate);
            // The rebate of the id (REBATE_<id>) is a rate per unit. A rebate with a start or end date
            // counts only for a reading inside that period.
            objRebate.dRebateRate = 0;
            if ((string.IsNullOrEmpty(objRebate.RebateStartDate) || dtReading >= Convert.ToDateTime(objRebate.RebateStartDate)) && (string.IsNullOrEmpty(objRebate.RebateEndDate) || dtReading <= Convert.ToDateTime(objRebate.RebateEndDate)))
            {
                objRebate.dRebateRate = TariffRates.Rate(objRebate.TariffCode, "REBATE_" + rebateId, dtReading, false);
            }
            // Each call replaces the previous rebate, it does not add to it. For example, 120 units at
            // 0.50 give 60.00, or 30.00 a connection for two connections.
            objRebate.Rebate = Math.Round(objRebate.Units * objRebate.dRebateRate, 2, MidpointRounding.AwayFromZero);
            objRebate.RebateforPrint = objRebate.Rebate;
            objRebate.Single_Rebate = objRebate.NoofConn > 1 ? Math.Round(objRebate.Rebate / objRebate.NoofConn, 2, MidpointRounding.AwayFromZero) : objRebate.Rebate;
            objRebate.RebateDetails = objRebate.Rebate.ToString("0.00");
            // Ids 1-6 and 12 are the consumer rebates; HT accounts pass their supply-voltage class (in kV,
            // for example 33).
            switch (rebateId)
            {
                case 1: objRebate.sRebateName = "PowerLoom"; break;
                case 2: objRebate.sRebateName = "Charitable"; break;
                case 3: objRebate.sRebateName = "Solar"; break;
                case 4: objRebate.sRebateName = "Handi Cap"; break;
                case 5: objRebate.sRebateName = "Ip Set"; break;
                case 6: objRebate.sRebateName = "Free Light"; break;
                case 12: objRebate.sRebateName = "MSME"; break;
                default: objRebate.sRebateName = "Voltage"; break;
            }
            return objGetRebate;
        }
        public clsGetRebate objclsGetRebate { get; set; }
    }

    public class clsGetRebate
    {
        public double AdjforPrint { get; set; }
        public double BM { get; set; }
        public double dRebateRate { get; set; }
        public double EC { get; set; }
        public double FC { get; set; }
        public double GOKforPrint { get; set; }
        public int NoofConn { get; set; }
        public string prevreadingdate { get; set; }
        public double Rebate { get; set; }
        public int RebateCode { get; set; }
        public string RebateDetails { get; set; }
        public string RebateEndDate { get; set; }
        public double RebateforPrint { get; set; }
        public string RebateStartDate { get; set; }
        public double Single_Rebate { get; set; }
        public string sReadingDate { get; set; }
        public string sRebateName { get; set; }
        public int TariffCode { get; set; }
        public double Units { get; set; }
    }
}
