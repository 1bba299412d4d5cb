/*
 * Adds the bill's credits onto the running adjustment totals. CalculateCreditAmount reads the
 * charge components and existing credits from objclsGetCreditAmount, stores the office-light
 * amount in dOffclightamnt and returns the same object.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetCreditAmount
    {
        public GetCreditAmount CalculateCreditAmount(GetCreditAmount objGetCreditAmount)
        {
            clsGetCreditAmount objCredit = objGetCreditAmount.objclsGetCreditAmount;
            // An office-light tariff has the OFFICE_LIGHT share of its charges credited back.
            objCredit.dOffclightamnt = Math.Round((objCredit.FinalFC + objCredit.EC + objCredit.FAC + objCredit.Tax) * TariffRates.Rate(objCredit.TariffCode, "OFFICE_LIGHT", DateTime.Today, false), 2, MidpointRounding.AwayFromZero);
            // The credits of the bill are added to the adjustment already printed.
            double dCredit = objCredit.CCBCreditAdj + objCredit.DLAdjustment + objCredit.dOffclightamnt;
            // CreditorRebate and AdjforPrint each grow by the same dCredit, so a second call on
            // the same object adds the credits again; e.g. CCBCreditAdj 10, DLAdjustment 5 and
            // dOffclightamnt 2 raise both by 17.
            objCredit.CreditorRebate = objCredit.CreditorRebate + dCredit;
            objCredit.AdjforPrint = objCredit.AdjforPrint + dCredit;
            return objGetCreditAmount;
        }
        public clsGetCreditAmount objclsGetCreditAmount { get; set; }
    }

    public class clsGetCreditAmount
    {
        public double AdjforPrint { get; set; }
        public double CCBCreditAdj { get; set; }
        public double CreditorRebate { get; set; }
        public double DLAdjustment { get; set; }
        public double dOffclightamnt { get; set; }
        public double EC { get; set; }
        public double FAC { get; set; }
        public double FinalFC { get; set; }
        public int TariffCode { get; set; }
        public double Tax { get; set; }
    }
}
