using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetNetAmount
    {
        public GetNetAmount CalcNetAmount(GetNetAmount objGetNetAmount) { throw new NotImplementedException(); }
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
