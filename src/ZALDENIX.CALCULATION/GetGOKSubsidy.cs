/*
 * Computes the government subsidy on a bill from its charges and the tariff's subsidy share.
 * CalcGOKSubsidy reads and writes the clsGetGOKSubsidy held in objclsGetGOKSubsidy, so that
 * property must be set first. It returns the same wrapper with GOKAmnt and GOKforPrint filled in.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetGOKSubsidy
    {
        public GetGOKSubsidy CalculateGOKSubsidy(GetGOKSubsidy objGetGOKSubsidy)
        {
            clsGetGOKSubsidy objGOK = objGetGOKSubsidy.objclsGetGOKSubsidy;
            // The government pays the GOK_SUBSIDY share of the energy charges less the rebate, on
            // tariffs that have one; Gruha Jyothi accounts get their subsidy there instead.
            double dShare = objGOK.GJ_is_eligible == 1 ? 0 : TariffRates.Rate(objGOK.TariffCode, "GOK_SUBSIDY", DateTime.Today, false);
            // Example: EC 500, FAC 40, difference 0 and rebate 60 at a share of 0.25 give (500 +
            // 40 + 0 - 60) x 0.25 = 120.00. A share of 0 makes the subsidy 0.
            objGOK.GOKAmnt = Math.Round((objGOK.EC + objGOK.FAC + objGOK.Revised_tariff_diff - objGOK.Rebate) * dShare, 2, MidpointRounding.AwayFromZero);
            // GOKforPrint holds the same amount, and the net-amount step subtracts a field of that
            // name from the bill.
            objGOK.GOKforPrint = objGOK.GOKAmnt;
            return objGetGOKSubsidy;
        }
        public clsGetGOKSubsidy objclsGetGOKSubsidy { get; set; }
    }

    public class clsGetGOKSubsidy
    {
        public double BM { get; set; }
        public int ClientCode { get; set; }
        public double EC { get; set; }
        public double FAC { get; set; }
        public int GJ_is_eligible { get; set; }
        public double GOKAmnt { get; set; }
        public double GOKforPrint { get; set; }
        public double MCUnits { get; set; }
        public double Rebate { get; set; }
        public double Revised_tariff_diff { get; set; }
        public int TariffCode { get; set; }
        public double Units { get; set; }
    }
}
