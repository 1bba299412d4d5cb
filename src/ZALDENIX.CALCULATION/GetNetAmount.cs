/*
 * Totals a bill in three stages. The month's charges less its credits give CurrentBillAmnt.
 * Arrears, the taxes and interest on arrears and TCS are then added and TDS taken off to give
 * NetAmount. That is rounded to whole rupees, and the rounding difference is kept. Every input and
 * output lives on the clsGetNetAmount in objclsGetNetAmount, which must be set before the call.
 * Many of the fields added here share names with outputs of the subsidy, TOD, TMC, surcharge and
 * payable-to-consumer steps, so those figures must already be filled in.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetNetAmount
    {
        public GetNetAmount CalcNetAmount(GetNetAmount objGetNetAmount)
        {
            // Results are written into this object in place, and the wrapper passed in is the one
            // returned. A null objclsGetNetAmount makes the first field access throw.
            clsGetNetAmount objNet = objGetNetAmount.objclsGetNetAmount;
            // This month's bill: the consumption charges after the GJ subsidy, the other charges of the
            // month, less the month's credits. Credits larger than the charges leave it negative.
            objNet.CurrentBillAmnt = Math.Round(objNet.BillAmount + objNet.PFPenality + objNet.TODCharges + objNet.EED + objNet.EEC + objNet.TMCCharges
                + objNet.Interest + objNet.Others + objNet.MD_CGST + objNet.MD_SGST + objNet.Revised_tariff_diff + objNet.TariffDiffEMIAmount
                + objNet.dSundryCharges + objNet.dVigilanceCharges + objNet.dDandRFeeCharges + objNet.dDisputeCharges + objNet.InstallmentAmt + objNet.CheckBounceAmt
                + objNet.dCrossSubsidyCharges + objNet.dAdditionalChargesNonCaptiveRegenrators + objNet.dWheeledEnergyCaptiveTax + objNet.dAdditionalChargesEnergyProcuredAmount
                - objNet.PromptPayment - objNet.INTOnDep - objNet.AdjforPrint - objNet.GOKforPrint - objNet.ConsCredit - objNet.dPayableforConsumer, 2);
            // The TDS the consumer declared for the month is deducted from what is payable.
            if (objNet.isTDS)
            {
                // Both the current-month figure and the deducted TDS take the declared amount.
                // When isTDS is false, tdsAmount keeps whatever value it already had, which is 0
                // on a fresh object.
                objNet.tdsCurrentMonth = objNet.tdsDeclaredAmount;
                objNet.tdsAmount = objNet.tdsDeclaredAmount;
            }
            // Arrears are added only here, so CurrentBillAmnt stays the month's own figure.
            // Example: current 1000.00, arrears 234.60 and TDS 0 give 1234.60. This rounding and
            // the one for the current bill use the default to-even midpoint rule, unlike the
            // away-from-zero rounding below.
            objNet.NetAmount = Math.Round(objNet.CurrentBillAmnt + objNet.Arrears + objNet.dArrearsTax + objNet.dOLDArrearsTax + objNet.dOLDArrearsTaxInterest + objNet.Misc_TCS_Amt - objNet.tdsAmount, 2);
            // Payable in whole rupees, halves away from zero. RoundoffAmnt is what rounding added
            // (negative when it took away), which the next bill credits back as LastRoundOffAmnt. For
            // example, 1234.60 gives 1235 and 0.40; -12.50 gives -13 and -0.50.
            objNet.FinalNetAmount = Math.Round(objNet.NetAmount, 0, MidpointRounding.AwayFromZero);
            // Rounding to 2 places drops floating-point noise from the subtraction: 1235 - 1234.6
            // is not exactly 0.40 in double arithmetic.
            objNet.RoundoffAmnt = Math.Round(objNet.FinalNetAmount - objNet.NetAmount, 2);
            return objGetNetAmount;
        }
        public clsGetNetAmount objclsGetNetAmount { get; set; }
    }

    public class clsGetNetAmount
    {
        public double AdjforPrint { get; set; }
        public double Arrears { get; set; }
        public double BillAmount { get; set; }
        public double CheckBounceAmt { get; set; }
        public int ClientCode { get; set; }
        public double ConsCredit { get; set; }
        public double ConsumptionCharges { get; set; }
        public double CurrentBillAmnt { get; set; }
        public double dAdditionalChargesEnergyProcuredAmount { get; set; }
        public double dAdditionalChargesNonCaptiveRegenrators { get; set; }
        public double dArrearsTax { get; set; }
        public double dCrossSubsidyCharges { get; set; }
        public double dDandRFeeCharges { get; set; }
        public double dDisputeCharges { get; set; }
        public double dOLDArrearsTax { get; set; }
        public double dOLDArrearsTaxInterest { get; set; }
        public double dPayableforConsumer { get; set; }
        public double dSundryCharges { get; set; }
        public double dVigilanceCharges { get; set; }
        public double dWheeledEnergyCaptiveTax { get; set; }
        public double EC { get; set; }
        public double EEC { get; set; }
        public double EED { get; set; }
        public double FAC { get; set; }
        public double FC { get; set; }
        public double FinalNetAmount { get; set; }
        public double GOKforPrint { get; set; }
        public double InstallmentAmt { get; set; }
        public double Interest { get; set; }
        public double INTOnDep { get; set; }
        /// <summary>
        /// When true, tdsDeclaredAmount replaces tdsAmount and tdsCurrentMonth. TDSAmount fills
        /// fields of the same names.
        /// </summary>
        public bool isTDS { get; set; }
        public double LastRoundOffAmt { get; set; }
        public double MD_CGST { get; set; }
        public double MD_SGST { get; set; }
        public double Misc_TCS_Amt { get; set; }
        public double NetAmount { get; set; }
        public double Others { get; set; }
        public double PFPenality { get; set; }
        public double PromptPayment { get; set; }
        public double Rebate { get; set; }
        public double RebateforPrint { get; set; }
        public double RecordedBMD { get; set; }
        public double Revised_tariff_diff { get; set; }
        /// <summary>
        /// Always lies between -0.50 and 0.50. It is positive when rounding raised the payable
        /// amount.
        /// </summary>
        public double RoundoffAmnt { get; set; }
        public double RuralRebate { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public double TariffDiffAmount { get; set; }
        public double TariffDiffEMIAmount { get; set; }
        public double Tax { get; set; }
        public double tdsAmount { get; set; }
        public double tdsCurrentMonth { get; set; }
        public double tdsDeclaredAmount { get; set; }
        public double TMCCharges { get; set; }
        public double TODCharges { get; set; }
    }
}
