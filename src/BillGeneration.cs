/*
 * Holds a large set of billing values as one flat, mutable object with no methods, so any code
 * holding an instance can read and overwrite all of its state. Every member is public and
 * read-write, and none checks what it is given. Ranges, units and agreement between related values
 * depend entirely on the code that assigns them. Several quantities appear more than once under
 * near-identical names or prefixes and are stored separately, so writing one copy never updates
 * another. Numeric members mix int, long, double and decimal, and most dates are strings, so
 * moving values between members often needs an explicit cast or a parse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.Mvc;
namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{

    public partial class BillGeneration
    {
        //Workflow Properties start
        public int StatusId { get; set; }
        public string sActionType { get; set; }
        public int WfXmlId { get; set; }
        /// <summary>
        /// Unlike the auto-properties around it, this is a public field. ASP.NET MVC's
        /// DefaultModelBinder sets only properties, so a posted value with this name is not bound
        /// into it, though code can still assign it directly.
        /// </summary>
        public int FullScale;
        public int ApprovedLocCode { get; set; }
        public string LocationType { get; set; }
        public int ApprovedBy { get; set; }
        public int CreatedBy { get; set; }
        //Workflow Properties end
        public string message { get; set; }
        /// <summary>
        /// DLAmount and AveragePF, like EC a few lines down, are fields rather than properties.
        /// They bind the same way as FullScale, and turning any of them into a property changes how
        /// property-only reflection sees this type.
        /// </summary>
        public double DLAmount;
        public double AveragePF;
        public int pkid { get; set; }
        public int LocCode { get; set; }
        public double EC;
        public string StageType { get; set; }
        public int CurrStageId { get; set; }
        public int CurrRoleId { get; set; }
        public string CurrRoleType { get; set; }
        public int WorkFlowObjectId { get; set; }
        public int ActionId { get; set; }
        /// <summary>
        /// This is the only long member. Copying it into an int needs an explicit cast. A value
        /// above int.MaxValue (2147483647) then wraps in an unchecked context or throws
        /// OverflowException in a checked one.
        /// </summary>
        public long TransactionId { get; set; }
        public int ApprovalStatus { get; set; }
        /// <summary>
        /// This is the only DateTime member. When never assigned it holds DateTime.MinValue, not
        /// null, so the type alone cannot tell an unset date from the minimum one.
        /// </summary>
        public DateTime DateOfService { get; set; }
        public int MTRChangeFlag { get; set; }
        /// <summary>
        /// Nothing here keeps BillStartRange at or below BillEndRange. Both accept any double,
        /// including NaN, and every ordered comparison against NaN is false, so a range check
        /// involving it fails both ways.
        /// </summary>
        public double BillStartRange { get; set; }
        public double BillEndRange { get; set; }

        public string DpFastSlow { get; set; }

        public double AssessedUnits { get; set; }
        public double PromptPayment { get; set; }


        /// <summary>
        /// These two members are decimal while most quantities here are double. C# has no implicit
        /// conversion between the two types, so mixing them needs a cast such as
        /// (double)dSubMeterConsumption. Converting a double NaN, or 1e30, to decimal throws
        /// OverflowException.
        /// </summary>
        public decimal dSubMeterConsumption { get; set; }
        public decimal dSlowFastRecordedPerc { get; set; }
        public int iSubMeterFlag { get; set; }
        public string sConsName { get; set; }
        /// <summary>
        /// sAccountid and shiddenAccountid, like sRRNo and shiddenRRNo, are independent strings.
        /// Assigning one leaves the other as it was, so code that expects them to match must set
        /// both.
        /// </summary>
        public string sAccountid { get; set; }
        public string sRRNo { get; set; }
        public string shiddenAccountid { get; set; }
        public string shiddenRRNo { get; set; }

        public string sConsAddress { get; set; }

        public string sMRCode { get; set; }
        public string sSubdivision { get; set; }
        /// <summary>
        /// These i-prefixed rebate members are ints. The similarly named rebate amounts further
        /// down, such as SolarRebate and MSMERebate, are separate doubles, and this class derives
        /// neither set from the other.
        /// </summary>
        public int iSolarRebate { get; set; }
        public double dSRFTPRate { get; set; }
        public int iFreelightRebate { get; set; }
        public int iMSMERebate { get; set; }
        public int iPLOOMRebate { get; set; }
        public double dOpenAccessScheduled { get; set; }
        public double dOpenAccessConsumed { get; set; }
        public int iCharitableRebate { get; set; }
        public int iHandicapRebate { get; set; }
        public int iIPSetRebate { get; set; }
        public string sInfyMRCode { get; set; }
        public string sPrevMnthMeterStatus { get; set; }
        /// <summary>
        /// This reading date is plain text with no format fixed by its type, so comparing or
        /// subtracting dates needs a parse first. While it is still null, DateTime.Parse on it
        /// throws ArgumentNullException.
        /// </summary>
        public string sReadingDate { get; set; }
        public string sRebateName { get; set; }
        public double dDemandCut { get; set; }
        public string prevreadingdate { get; set; }
        public int iRebateId { get; set; }
        public double dContractDemandKVA { get; set; }

        public double dRecordedContractDemandKVA { get; set; }

        /// <summary>
        /// The setter accepts any int, including zero and negatives. A loop that uses this count as
        /// its bound therefore runs no times for either.
        /// </summary>
        public int iNoOfSlabRows { get; set; }

        public double dContractDemandKVA85Per { get; set; }

        public int iVoltageClass { get; set; }
        public double dIRReadKVAh { get; set; }
        public double dArrearsTax { get; set; }
        public double dArrearsTaxInterest { get; set; }
        public double dSundryCharges { get; set; }
        public double dVigilanceCharges { get; set; }
        public double dDisputeCharges { get; set; }
        public double dDandRFeeCharges { get; set; }
        public string LTWeekName { get; set; }

        public double WheeledUnits { get; set; }
        public double OpenAccessUnits { get; set; }
        public double dContractMDKVA { get; set; }
        public string RebateStartDate { get; set; }
        public string RebateEndDate { get; set; }
        public double dOffclightamnt { get; set; }
        public double CharitableRebate { get; set; }
        public double FreeLightRebate { get; set; }
        public double IpSetRebate { get; set; }
        public double PloomRebate { get; set; }
        public double SolarRebate { get; set; }
        public double MSMERebate { get; set; }
        public double VoltageRebate { get; set; }
        public double HandicapRebate { get; set; }
        public double RuralRebate { get; set; }
        public string sRuralRebateName { get; set; }
        public double dBMDCalcRate { get; set; }
        public string Billdate { get; set; }
        public string LT7ReadDate { get; set; }
        public double dOLDArrearsTax { get; set; }
        public double dOLDArrearsTaxInterest { get; set; }
        public string ActualReadingDate { get; set; }
        /// <summary>
        /// Each block of four here repeats the same morning, normal, on-peak and off-peak split as
        /// separate doubles. There are four such blocks: consumption, OA scheduled, OA consumed and
        /// OA deducted. There is no collection, so a further band would need one new member in
        /// every block.
        /// </summary>
        public double morning_consumption { get; set; }
        public double normal_consumption { get; set; }
        public double onpeak_consumption { get; set; }
        public double offpeak_consumption { get; set; }

        public double morning_OA_Scheduled { get; set; }
        public double normal_OA_Scheduled { get; set; }
        public double onpeak_OA_Scheduled { get; set; }
        public double offpeak_OA_Scheduled { get; set; }

        public double morning_OA_Consumed { get; set; }
        public double normal_OA_Consumed { get; set; }
        public double onpeak_OA_Consumed { get; set; }
        public double offpeak_OA_Consumed { get; set; }

        public double morning_OA_deducted { get; set; }
        public double normal_OA_deducted { get; set; }
        public double onpeak_OA_deducted { get; set; }
        public double offpeak_OA_deducted { get; set; }

        public double dTODMorningBillConsp { get; set; }
        public double dTODNormalBillConsp { get; set; }
        public double dTODOnBillConsp { get; set; }
        public double dTODOffBillConsp { get; set; }
        public double dWheeledEnergyCaptiveTax { get; set; }
        public double dCrossSubsidyCharges { get; set; }
        public double dHTSurChargeRegenRate { get; set; }
        public double dHTSurChargeCrossSubsidyRate { get; set; }
        public int CrossEnable { get; set; }
        public double dWheelingCaptiveTaxRate { get; set; }
        public double dAdditionalChargesNonCaptiveRegenrators { get; set; }
        public double dAdditionalChargesEnergyProcuredRate { get; set; }
        public double dAdditionalChargesEnergyProcuredAmount { get; set; }
        public double Revised_tariff_diff { get; set; }
        public double BM_Month { get; set; }
        public double DL_Month { get; set; }
        public int Rec_Flag { get; set; }
        public double MD_CGST { get; set; }
        public double MD_SGST { get; set; }
        /// <summary>
        /// These three totals are decimal, while the per-band wheeled-energy members just below are
        /// double. Summing bands into a total therefore needs explicit conversion. For example,
        /// (decimal)0.1 holds exactly one tenth, while the double 0.1 is only the nearest binary
        /// value.
        /// </summary>
        public decimal dNonCaptiveEnergy { get; set; }
        public decimal dCaptiveEnergy { get; set; }
        public decimal dTotalWheeledEnergy { get; set; }
        public double dECTaxWheeledOAConsum { get; set; }
        public double dTODMorningPeakCapative { get; set; }
        public double dTODMorningPeakNonCapative { get; set; }
        public double dTODMorningPeakTotalWheeledEnergy { get; set; }
        public double dTODONPeakCapative { get; set; }
        public double dTODONPeakNonCapative { get; set; }
        public double dTODONPeakTotalWheeledEnergy { get; set; }
        public double dTODOffPeakCapative { get; set; }
        public double dTODOffPeakNonCapative { get; set; }
        public double dTODOffPeakTotalWheeledEnergy { get; set; }
        public double dTODNormalPeakCapative { get; set; }
        public double dTODNormalPeakNonCapative { get; set; }
        public double dTODNormalPeakTotalWheeledEnergy { get; set; }
        /// <summary>
        /// This flag, like the other int flags in this class, is typed int rather than bool, so the
        /// type accepts any integer. Nothing here limits it to two values.
        /// </summary>
        public int isSolarRoffTopAvail { get; set; }
        public double dExpPreviousReading { get; set; }
        public double dExpPresentReading { get; set; }
        public double dExpPreviousReadingKVAh { get; set; }
        public double dExpPresentReadingKVAh { get; set; }
        public double dNetConsumption { get; set; }
        public double dNetConsumptionSecondary { get; set; }
        public double dNetGeneration { get; set; }
        public double dNetGenerationKVAH { get; set; }
        public double dToatlNetGenConsumption { get; set; }
        public double dPayableforConsumer { get; set; }
        public double dECTaxSRFTP { get; set; }
        public string IsGovtPvtInst { get; set; }
        public string PANNo { get; set; }
        public string MTR_SLNO { get; set; }
        public string OLDMTR_SLNO { get; set; }
        public string MtrChangeDate { get; set; }
        public double Remove_FR { get; set; }
        public double Remove_FR_KVAH { get; set; }
        public double Ledger_FR { get; set; }
        public double Ledger_FR_KVAH { get; set; }
        /// <summary>
        /// OldMeterConstant is an int while MeterConstant further down is a double. Storing a
        /// fractional constant here needs a cast that truncates toward zero, so 2.5 becomes 2 and
        /// -2.5 becomes -2.
        /// </summary>
        public int OldMeterConstant { get; set; }
        public int MeterChangeFlag { get; set; }
        public string sSubdivCode { get; set; }
        /// <summary>
        /// Money amounts here are binary double, so decimal fractions add inexactly: 0.1 + 0.2
        /// gives 0.30000000000000004. Exact equality tests between amounts, or display without
        /// rounding, can expose such tails.
        /// </summary>
        public double NetAmount { get; set; }
        public double TaxRate { get; set; }
        public double Tax { get; set; }
        public double ECTOD { get; set; }
        public double EC_HIG_LOW { get; set; }
        /// <summary>
        /// Despite its i prefix this member is a double and can hold fractional units. Assigning it
        /// to an int member needs a cast that drops the fraction.
        /// </summary>
        public double iUnits { get; set; }
        public double AverageUnits { get; set; }
        public int Ipset_Type { get; set; }
        public double GOKAmnt { get; set; }
        public double BM { get; set; }
        public int Daydiff { get; set; }
        public double FC { get; set; }
        public double FinalFC { get; set; }
        public double PF { get; set; }
        public double PFPenality { get; set; }
        public double BMDPenality { get; set; }
        public double Rebate { get; set; }
        public double DLAdjustment { get; set; }
        public double LoadinHP { get; set; }
        public double ActualLoadinHP { get; set; }
        public double ActualLoadinKw { get; set; }
        public double Arrears { get; set; }
        public double Interest { get; set; }
        public double CreditorRebate { get; set; }
        public double INTOnDep { get; set; }
        public int TrivectorMeter { get; set; }
        public string CurMeterStatus { get; set; }
        /// <summary>
        /// PreMeterStatus is an int, but CurMeterStatus just above and the sPrevMnthMeterStatus and
        /// sCurMnthMeterStatus members are strings. Moving a status between them needs formatting
        /// or parsing, and int.Parse on non-numeric text throws FormatException.
        /// </summary>
        public int PreMeterStatus { get; set; }
        public int TaxExcept { get; set; }
        public int DLCount { get; set; }
        public double FCLoadSlab1 { get; set; }
        public double FCAmountSlab1 { get; set; }
        public double ECRateSlab4 { get; set; }
        public double ECAmountSlab1 { get; set; }
        /// <summary>
        /// These six groups of four doubles (FR, IR, MD, amount, consumption, rate) are each stored
        /// as assigned. No member here computes TODMorningPeakAmount or any other band amount from
        /// its consumption and rate. After either input changes, the amount stays stale until code
        /// recomputes and assigns it.
        /// </summary>
        public double TODFRMorningPeak { get; set; }
        public double TODFROnPeak { get; set; }
        public double TODFRNormalPeak { get; set; }
        public double TODFROffPeak { get; set; }
        public double TODIRMorningPeak { get; set; }
        public double TODIRONPeak { get; set; }
        public double TODIRNormalPeak { get; set; }
        public double TODIROffPeak { get; set; }
        public double TODMDMorningPeak { get; set; }
        public double TODMDONPeak { get; set; }
        public double TODMDNormalPeak { get; set; }
        public double TODMDOffPeak { get; set; }
        public double TODMorningPeakAmount { get; set; }
        public double TODONPeakAmount { get; set; }
        public double TODOffPeakAmount { get; set; }
        public double TODNormalPeakAmount { get; set; }
        public double TODMorningPeakCons { get; set; }
        public double TODONPeakCons { get; set; }
        public double TODOffPeakCons { get; set; }
        public double TODNormalPeakCons { get; set; }
        public double TODMorningPeakRate { get; set; }
        public double TODONPeakRate { get; set; }
        public double TODOffPeakRate { get; set; }
        public double TODNormalPeakRate { get; set; }
        public double TODCharges { get; set; }
        public double ASD { get; set; }
        public int TODFlag { get; set; }
        public double IR { get; set; }
        public string sVcollectNo { get; set; }
        public double IRSecondary { get; set; }
        public double MeterConstantSecondary { get; set; }
        public double dPresentReadingSecondary { get; set; }
        /// <summary>
        /// FR and IR are plain doubles. No consumption value in this class is derived from them, so
        /// updating a reading does not change dNetConsumption or any other consumption member.
        /// </summary>
        public double FR { get; set; }
        public double MCUnits { get; set; }
        public double displayMCUnits { get; set; }
        public double dFACUnits { get; set; }
        public double ConnldHp { get; set; }
        public double ConnldKw { get; set; }
        public double dContractKVALoad { get; set; }
        public double RebateforPrint { get; set; }
        public double AdjforPrint { get; set; }
        public double GOKforPrint { get; set; }
        public double LoadHp { get; set; }
        public double Loadkw { get; set; }
        public double Loadkva { get; set; }
        public double Load { get; set; }
        public double FAC { get; set; }
        public int RebateCode { get; set; }
        public double hpKw { get; set; }
        public double Kvahp { get; set; }
        public double RecordedBMD { get; set; }
        public double RecordedBMD_KWH { get; set; }
        public double MeterConstant { get; set; }
        public int NoofConn { get; set; }
        public double CurrentBillAmnt { get; set; }
        public double RoundoffAmnt { get; set; }
        public string HT_ECFC { get; set; }
        public int bi_dbtflg { get; set; }
        public string Billnumber { get; set; }
        public double TRFCMIN { get; set; }
        public string sApprovalComment { get; set; }
        public string FCUnitofMeasure { get; set; }
        public double RecordedPF { get; set; }
        public double Others { get; set; }
        public double ArrearsTaxInt { get; set; }
        public int TariffCode { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public string sCurMnthMeterStatusName { get; set; }
        public double ECUnitsSlab { get; set; }
        public double ECRateSlab { get; set; }
        public double ECSlabAmount { get; set; }
        public double FCUnitsSlab { get; set; }
        public double FCRateSlab { get; set; }
        public double FCSlabAmount { get; set; }
        public int Sequence { get; set; }
        public double connected_load { get; set; }
        public double dPresentReading { get; set; }
        public double CCBCreditAdj { get; set; }
        public int MasterId { get; set; }
        public string FeederCode { get; set; }
        public double RuralRebateRate { get; set; }
        // Gruha Jyothi Properties
        public double GruhaJyothiUnits { get; set; }
        public double GJ_Avgunits { get; set; }
        public double GJ_Entitlement_units { get; set; }
        /// <summary>
        /// GJ_Registration_date, GJ_Efffrom and GJ_Prvs_RdngDate are strings, like the other dates
        /// here. Any ordering between them only holds after parsing.
        /// </summary>
        public string GJ_Registration_date { get; set; }
        public int GJ_is_eligible { get; set; }
        public string GJ_Efffrom { get; set; }
        public double GJ_BM { get; set; }
        public string GJ_Prvs_RdngDate { get; set; }
        public double GJ_EC { get; set; }
        public double GJ_ECTax { get; set; }
        public double GJ_FC { get; set; }
        public double GJ_FAC { get; set; }
        public double GJ_SUBSIDY_AMNT { get; set; }
        public double GJ_SUBSIDY_UNITS { get; set; }
        public double CHARGABLE_UNITS { get; set; }
        public int CALC_TYPE { get; set; }
        public double GJ_BillAmount { get; set; }

        public double GJ_RuralRebate { get; set; }
        public double GJ_RuralRebateRate { get; set; }
        public string GJ_sRuralRebateName { get; set; }
        public double GJ_Rebate { get; set; }
        public double GJ_RebateforPrint { get; set; }
        public double GJ_CharitableRebate { get; set; }
        public double GJ_FreeLightRebate { get; set; }
        public double GJ_IpSetRebate { get; set; }
        public double GJ_PloomRebate { get; set; }
        public double GJ_SolarRebate { get; set; }
        public double GJ_MSMERebate { get; set; }
        public double GJ_VoltageRebate { get; set; }
        public double GJ_HandicapRebate { get; set; }
        public string GJ_sRebateName { get; set; }
        public double GJ_AdjforPrint { get; set; }
        public double ConsumptionCharges { get; set; }
        public double GJ_RebateRate { get; set; }
        public double RebateRate { get; set; }
        public double Single_Con_RuralRebate { get; set; }
        public double GJ_Single_Con_RuralRebate { get; set; }
        public double Single_Rebate { get; set; }
        public double GJ_Single_Rebate { get; set; }
        public double GJ_DL_Month { get; set; }
        public double GJ_BM_Month { get; set; }
        public int HT_Seasonal_Flag { get; set; }
        public int SlNo { get; set; }
        /// <summary>
        /// PrevRecBMD and PrevRecPF are ints, unlike RecordedBMD and RecordedPF, which are doubles.
        /// Copying a recorded value in needs a cast that truncates, so a power factor of 0.85
        /// becomes 0.
        /// </summary>
        public int PrevRecBMD { get; set; }
        public int PrevRecPF { get; set; }
        /// <summary>
        /// ReadingDate and sReadingDate are two separate strings, as are ActualReadingDate and
        /// SearchReadingDate further down. Setting one leaves the others unchanged.
        /// </summary>
        public string ReadingDate { get; set; }

        public string CalculatedAccId { get; set; }
        public string WorkflowObj { get; set; }
        public string sWorkflowLevel { get; set; }
        public int TaxType { get; set; }
        public double ElectricityDuty { get; set; }
        public string TariffCategory { get; set; }
        public double MeterRent { get; set; }
        public double LastPaidAmount { get; set; }
        public string LastPaidDate { get; set; }
        public double LastRoundOffAmnt { get; set; }
        public int CT_PT_ID { get; set; }
        public double CT_PT_Amount { get; set; }
        public int ClientCode { get; set; }

        public int SupplyVoltageId { get; set; }
        public int TMC_Type { get; set; }
        public double TMCCharges { get; set; }
        public double MeterRentCharges { get; set; }
        public string PdfFile { get; set; }
        public string PdfFileName { get; set; }
        public int LampType { get; set; }
        public int NoOfLamps { get; set; }
        public double LoadFactor { get; set; }
        public double watt { get; set; }
        public string Lamp_Type_Name { get; set; }
        public string Lamp_Wattage { get; set; }
        public string DivisionName { get; set; }
        /// <summary>
        /// FinalNetAmount is stored apart from NetAmount. Neither is computed from the other, so
        /// both must be assigned where both are read.
        /// </summary>
        public double FinalNetAmount { get; set; }
        public double NoOfDays { get; set; }
        public double ConsumerCredit { get; set; }
        public int NOOFPoles { get; set; }
        public double PoleAmt { get; set; }
        public int NOOFLineAmplifiers { get; set; }
        public int NOOFPassAmplifiers { get; set; }
        public double LineAmplifierAmt { get; set; }
        public double PassAmplifierAmt { get; set; }
        public int CableTVFlag { get; set; }
        public int NoOfMeters { get; set; }
        public string MeterType { get; set; }
        /// <summary>
        /// The members suffixed 2 to 5 form four parallel sets of separate scalars rather than
        /// arrays. Code handling them must name each member, and a sixth set would need four new
        /// properties. NoOfMeters, an int, is not tied to how many of these sets hold values.
        /// </summary>
        public double Kvahp2 { get; set; }
        public double Kvahp3 { get; set; }
        public double Kvahp4 { get; set; }
        public double Kvahp5 { get; set; }
        public double dIRReadKVAh2 { get; set; }
        public double dIRReadKVAh3 { get; set; }
        public double dIRReadKVAh4 { get; set; }
        public double dIRReadKVAh5 { get; set; }
        public double MeterConstant2 { get; set; }
        public double MeterConstant3 { get; set; }
        public double MeterConstant4 { get; set; }
        public double MeterConstant5 { get; set; }
        public double dNetConsumption2 { get; set; }
        public double dNetConsumption3 { get; set; }
        public double dNetConsumption4 { get; set; }
        public double dNetConsumption5 { get; set; }
        /// <summary>
        /// OriginalFR and OriginalIR are separate from FR and IR. Later writes to FR or IR leave
        /// these untouched, so both pairs can be held side by side.
        /// </summary>
        public double OriginalFR { get; set; }
        public double OriginalIR { get; set; }
        public string InstStatus { get; set; }
        /// <summary>
        /// ConsCredit and ConsumerCredit are two distinct doubles with near-identical names.
        /// Assigning one does not set the other.
        /// </summary>
        public double ConsCredit { get; set; }

        public int UMType { get; set; }
        public double VEU { get; set; }
        public double EED { get; set; }
        public double EEC { get; set; }
        public double LastFCRate { get; set; }
        public double DTC_Capacity { get; set; }
        public int KW_KVAH_FLAG { get; set; }
        public double LastECRate { get; set; }
        public int Mtr_Connected { get; set; }
        public double TODFRNormalPeak1 { get; set; }
        public double TODIRNormalPeak1 { get; set; }
        public double TODFROnPeak1 { get; set; }
        public double TODIROnPeak1 { get; set; }
        public double TODFROffPeak1 { get; set; }
        public double TODIROffPeak1 { get; set; }
        public double dTODNormalBillConsp1 { get; set; }
        public double dTODOnBillConsp1 { get; set; }
        public double dTODOffBillConsp1 { get; set; }
        public string CT_PT_TypeName { get; set; }
        public string ConnectionLocation { get; set; }
        public double DialOverUnits { get; set; }
        public double DialOverUnitskwh { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// sNoOfLamps is a double while NoOfLamps above is an int, and sLampType is an int while
        /// LampType is a separate int. Nothing keeps sTotalLampAmount equal to sNoOfLamps times
        /// sLampRate, so a change to either needs the total reassigned.
        /// </summary>
        public int sLampType { get; set; }
        public double sNoOfLamps { get; set; }
        public double sLampRate { get; set; }
        public double sLampWatt { get; set; }
        public double sTotalLampAmount { get; set; }

        public double LastCurrBillAmt { get; set; }
        public double Misc_TCS_Amt { get; set; }
        public string LampTypeGrdData { get; set; }
        public string sMobileNumber { get; set; }
        public string sConsumerName { get; set; }
        public string sMeterSerialNo { get; set; }
        public double PresentReadingNew { get; set; }
        public string DOS_Status { get; set; }
        public double FinalArrears { get; set; }

        public double InstallmentAmt { get; set; }
        public string DueDate { get; set; }

        public double DTCFailureBM { get; set; }
        public int TCSFlag { get; set; }

        public double CheckBounceAmount { get; set; }

        public int HdnLocCode { get; set; }
        public int IsBillgeneration { get; set; }
        public string SearchReadingDate { get; set; }
        public string FeederType { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public int IsImageEligible { get; set; }

        #region Abnormal and subnormal percentages
        /// <summary>
        /// These percentages are decimals with no range check, so a value such as 150 or -10 is
        /// stored exactly as given.
        /// </summary>
        public decimal AbNormal_Per { get; set; }

        public decimal SubNormal_Per { get; set; }
        public double DLAdjustmentOriginal { get; set; }
        #endregion
        /// <summary>
        /// sFilePath and sFileName are distinct from FilePath and FileName above, and setting one
        /// pair leaves the other as it was.
        /// </summary>
        public string sFilePath { get; set; }
        public string sFileName { get; set; }
        /// <summary>
        /// OriginalDLAdjustment and DLAdjustmentOriginal, inside the region above, are two separate
        /// doubles. Code reading one does not see writes to the other.
        /// </summary>
        public double OriginalDLAdjustment { get; set; }
        public int NoOfDaysMonth { get; set; }
        public int NoOfMonth { get; set; }
        public double Diss_Reconn_BM { get; set; }
        public int DTCFailureDays { get; set; }
        public int Diss_Reconn_Days { get; set; }
        public int InstalationStatus { get; set; }

        /// <summary>
        /// The New-prefixed members stand beside similarly named members such as NOOFPoles or
        /// NOOFLineAmplifiers. They are independent values, and no member here copies or compares
        /// them.
        /// </summary>
        public double New_KW_IR { get; set; }
        public double New_KVAH_IR { get; set; }
        public double New_KW_FR { get; set; }

        public double New_KVAH_FR { get; set; }
        public int NewNOOFPoles { get; set; }
        public int NewNOOFLineAmplifiers { get; set; }

        public int NewNOOFPassAmplifiers { get; set; }

        public double NewMDPen { get; set; }

        public double NewPFPen { get; set; }

        public string NewCurrentMeterStatus { get; set; }

        public double NewdNetConsumption { get; set; }

        /// <summary>
        /// From here down to obj, members carry explicit initializers. For the numeric ones the
        /// initializer equals the language default and changes nothing. Strings such as MtrSlNo,
        /// PrevBillNo, MtrMMID, the SB_ strings, Logo1, Logo2 and AmountInWords start as empty
        /// strings rather than null, unlike the earlier string members, so null checks and empty
        /// checks behave differently between the two groups.
        /// </summary>
        public int DTCFailureFlag { get; set; } = 0;
        public double Additional_units_kw { get; set; } = 0;
        public double Additional_units_kvah { get; set; } = 0;
        public double displayAdditional_units_kw { get; set; } = 0;
        public double displayAdditional_units_kvah { get; set; } = 0;

        public double Additional_units_tot { get; set; } = 0;


        public int TwoMeterFlag { get; set; } = 0;
        /// <summary>
        /// MtrSlNo is separate from MTR_SLNO and sMeterSerialNo, and assigning one of the three
        /// updates neither of the others.
        /// </summary>
        public string MtrSlNo { get; set; } = "";
        public string PrevBillNo { get; set; } = "";
        public double IRKW { get; set; } = 0;
        public double IRKVAH { get; set; } = 0;
        /// <summary>
        /// MeterConstantTwoMtr is an int while RecordedBMDtwoMtr beside it is a double. A
        /// fractional constant stored here loses its fraction through the required cast.
        /// </summary>
        public int MeterConstantTwoMtr { get; set; } = 0;
        public double RecordedBMDtwoMtr { get; set; } = 0;
        public int daysFlag { get; set; } = 0;
        public int OpenAccessFlag { get; set; } = 0;
        public double TotalTODConsmp { get; set; } = 0;
        public string MtrMMID { get; set; } = "";
        public double two_mtr_avg_units { get; set; } = 0;
        public string SB_Accountid { get; set; } = "";
        public string SB_ReadingDate { get; set; } = "";
        public int SB_Flag { get; set; } = 0;
        public int SB_ConfirmFlag { get; set; } = 0;
        public int SB_ID { get; set; } = 0;
        public double TwoMeterConsumption { get; set; } = 0;
        public double dConsideredConsumption { get; set; } = 0;

        public double Mtrtest_units { get; set; } = 0;

        public double Mtrtest_avg_units { get; set; } = 0;


        public int LTHT_Flag { get; set; } = 0;


        public string Logo1 { get; set; } = "";
        public string Logo2 { get; set; } = "";

        public string AmountInWords { get; set; } = "";
        public int Is_permanent_flag { get; set; } = 0;

        public double BM_Month_temp { get; set; } = 0;

        /// <summary>
        /// obj is created with every BillGeneration instance, so it is never null right after
        /// construction. Each bill gets its own BillingParametres instance. Assigning null later is
        /// still possible, because the setter is public.
        /// </summary>
        public BillingParametres obj { get; set; } = new BillingParametres();

        #region Tariff Diff Amount
        /* Tariff Diff Start */
        public double TariffDiffAmount { get; set; }
        public double TariffDiffEMIAmount { get; set; }
        /// <summary>
        /// tariffnoofEMI and Installment_NoOfEMI are named like counts but typed string. Arithmetic
        /// with TariffDiffEMIAmount or Balance_EMI needs them parsed first: int.Parse on "12" gives
        /// 12, while on null it throws ArgumentNullException.
        /// </summary>
        public string tariffnoofEMI { get; set; }
        public string TariffDiffTagLine { get; set; }
        public string Installment_NoOfEMI { get; set; }
        public double Balance_EMI { get; set; }
        /* Tariff Diff End */
        #endregion
        #region TDS
        public double ArrearTDS { get; set; }

        /// <summary>
        /// The TDS amounts are independent doubles, so nothing here keeps tdsBalance or
        /// tdsDiffAmount in step with tdsActualAmount and tdsAmount. isTDS starts false and
        /// tdsMonth starts null until assigned.
        /// </summary>
        public double tdsCurrentMonth { get; set; }
        public double tdsBalance { get; set; }
        public double tdsActualAmount { get; set; }
        public double tdsDiffAmount { get; set; }
        public string tdsMonth { get; set; }
        public int tdsTransId { get; set; }
        public double tdsAmount { get; set; }
        public bool isTDS { get; set; }
        public double tdsDeclaredAmount { get; set; }
        #endregion

        /// <summary>
        /// Both lists stay null until assigned, since neither has an initializer. Enumerating or
        /// adding to them before then throws NullReferenceException.
        /// </summary>
        public List<SelectListItem> lstMeterStatus { get; set; }
        public List<SelectListItem> lstLampTypes { get; set; }
        public string imagePath1 { get; set; }
        /// <summary>
        /// These builders also start null and must be created before Append is called on them. The
        /// full System.Text qualification names the same StringBuilder type that the using
        /// directive already brings in.
        /// </summary>
        public System.Text.StringBuilder sb1_Fcslab { get; set; }
        public System.Text.StringBuilder sb2_Fcslab { get; set; }
        public System.Text.StringBuilder sbFac_BillingDetails { get; set; }
    }
}
