/*
 * Validates a bulk meter-reading spreadsheet against account data held in PostgreSQL and turns the
 * rows that pass into bill records. ProcessData loads the first worksheet of the workbook into a
 * DataTable. FetchAccountIdDetails then makes two passes over that table: the first fetches each
 * consumer's account row through FetchAccountDetails and checks it with ValidateEachParameter, and
 * the second builds one ValidateBulkFile per passing consumer from the fetched row and the sheet's
 * readings. Each row's outcome is counted against the file through UpdateStatusCount. The class is
 * both the record type and the service, and its DueDate field is written by the first pass and
 * again by GetDueDate in the second.
 */
using ZALDENIX.PGSQL.DAL;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Web.Mvc;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    /// <summary>
    /// Each instance doubles as one consumer's bill record. FetchAccountIdDetails fills
    /// listErrorValidation and listBulkBill on the instance passed to it, and adds new instances of
    /// this same class to listBulkBill, one per consumer that passed validation. The property names
    /// line up with the account-row columns read in the object initializer inside
    /// FetchAccountIdDetails.
    /// </summary>
    class ValidateBulkFile
    {
        public int FullScale;
        public double DLAmount;
        /// <summary>
        /// Public field rather than property; the second pass of FetchAccountIdDetails fills it
        /// from bi_avg_pf with no DBNull test.
        /// </summary>
        public double AveragePF;
        public double EC;
        /// <summary>
        /// Error list for the whole file. FetchAccountIdDetails replaces it with a new list at its
        /// start, so a second run on the same instance discards the first run's errors. The first
        /// pass appends lookup errors and the lists returned by ValidateEachParameter, and the
        /// outer catch appends one Exception entry.
        /// </summary>
        public List<ErrorValidation> listErrorValidation { get; set; }
        /// <summary>
        /// Holds one ValidateBulkFile per consumer billed in the second pass. Besides being the
        /// result, it is searched by sAccountid before each record is built, so a consumer listed
        /// on several sheet rows is added only once; replacing the list mid-run would let those
        /// duplicates through.
        /// </summary>
        public List<ValidateBulkFile> listBulkBill { get; set; }
        public int StatusId { get; set; }
        public string sActionType { get; set; }
        public int WfXmlId { get; set; }
        public int ApprovedLocCode { get; set; }
        public string LocationType { get; set; }
        public int ApprovedBy { get; set; }
        public int CreatedBy { get; set; }
        public string message { get; set; }
        public int pkid { get; set; }
        public int LocCode { get; set; }
        public string StageType { get; set; }
        public int CurrStageId { get; set; }
        public int CurrRoleId { get; set; }
        public string CurrRoleType { get; set; }
        public int WorkFlowObjectId { get; set; }
        public int ActionId { get; set; }
        public long TransactionId { get; set; }
        public int ApprovalStatus { get; set; }
        /// <summary>
        /// Filled with Convert.ToDateTime from rm_dateofservice in the second pass. A DBNull there
        /// throws, and that exception ends the whole pass through the outer catch of
        /// FetchAccountIdDetails.
        /// </summary>
        public DateTime DateOfService { get; set; }
        public int MTRChangeFlag { get; set; }
        public double BillStartRange { get; set; }
        public double BillEndRange { get; set; }
        public string DpFastSlow { get; set; }
        /// <summary>
        /// The second pass sets this explicitly to 0, along with PrevRecPF, PrevRecBMD,
        /// dSubMeterConsumption and dRecordedContractDemandKVA, instead of reading them from the
        /// account row.
        /// </summary>
        public double AssessedUnits { get; set; }
        public double PromptPayment { get; set; }
        public decimal dSubMeterConsumption { get; set; }
        public decimal dSlowFastRecordedPerc { get; set; }
        public int iSubMeterFlag { get; set; }
        public string sConsName { get; set; }
        public string sAccountid { get; set; }
        public string sRRNo { get; set; }
        public string shiddenAccountid { get; set; }
        public string shiddenRRNo { get; set; }
        public string sConsAddress { get; set; }
        public string sMRCode { get; set; }
        public string sSubdivision { get; set; }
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
        public string sReadingDate { get; set; }
        public string sRebateName { get; set; }
        public double dDemandCut { get; set; }
        public string prevreadingdate { get; set; }
        public int iRebateId { get; set; }
        public double dContractDemandKVA { get; set; }
        public double dRecordedContractDemandKVA { get; set; }
        public int iNoOfSlabRows { get; set; }
        /// <summary>
        /// Contract demand scaled during the second pass and rounded away from zero. For a contract
        /// demand of 125, a seasonal HT consumer gets 63 (62.5 rounded up), client code 100 gets
        /// 106 (106.25), and any other client gets 125.
        /// </summary>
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
        /// <summary>
        /// Read from bm_month with no DBNull test, so a null there throws; GJ_BM_Month reads bm_gj
        /// and falls back to 0 instead.
        /// </summary>
        public double BM_Month { get; set; }
        public double DL_Month { get; set; }
        public int Rec_Flag { get; set; }
        public double MD_CGST { get; set; }
        public double MD_SGST { get; set; }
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
        public int isSolarRoffTopAvail { get; set; }
        public double dExpPreviousReading { get; set; }
        public double dExpPresentReading { get; set; }
        public double dExpPreviousReadingKVAh { get; set; }
        public double dExpPresentReadingKVAh { get; set; }
        /// <summary>
        /// Set in the second pass to the new kWh reading minus the previous one, with no meter
        /// constant applied. Readings of 1200 then 1350 give 150 here whatever the constant is;
        /// dToatlNetGenConsumption receives the same difference.
        /// </summary>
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
        public int OldMeterConstant { get; set; }
        public int MeterChangeFlag { get; set; }
        public string sSubdivCode { get; set; }
        public double NetAmount { get; set; }
        public double TaxRate { get; set; }
        public double Tax { get; set; }
        public double ECTOD { get; set; }
        public double EC_HIG_LOW { get; set; }
        public double iUnits { get; set; }
        /// <summary>
        /// Filled from bi_averagecons. The second pass recomputes it from load and load factor for
        /// client code 200 with tariff codes 641, 642 or 332.
        /// </summary>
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
        public int PreMeterStatus { get; set; }
        public int TaxExcept { get; set; }
        public int DLCount { get; set; }
        public double FCLoadSlab1 { get; set; }
        public double FCAmountSlab1 { get; set; }
        public double ECRateSlab4 { get; set; }
        public double ECAmountSlab1 { get; set; }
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
        public double FR { get; set; }
        /// <summary>
        /// Starts from bi_mcunits. The second pass then adds Additional_units_kvah for HT or tariff
        /// code 941, and Additional_units_kw for every other consumer, so 40 with 15 additional
        /// units becomes 55.
        /// </summary>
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
        /// <summary>
        /// Read from bo_recordedbmd after the second pass has overwritten that column with the
        /// sheet's maximum demand (kVA for HT or tariff code 941, kW otherwise). It therefore
        /// carries the new reading rather than the stored one.
        /// </summary>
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
        /// <summary>
        /// Copied from the new_pf column, which the second pass fills with the sheet's PF cell, or
        /// 0 when that cell is blank.
        /// </summary>
        public double RecordedPF { get; set; }
        public double Others { get; set; }
        public double ArrearsTaxInt { get; set; }
        public int TariffCode { get; set; }
        /// <summary>
        /// Meter status id held as text. The second pass starts from the id matched to the sheet's
        /// METER_STATUS name (0 when no name matches). That id may then be overridden by the
        /// previous status, the installation status or the DTC failure flag, and
        /// sCurMnthMeterStatusName follows only when the overriding id is in the meter status list.
        /// </summary>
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
        public double GruhaJyothiUnits { get; set; }
        public double GJ_Avgunits { get; set; }
        public double GJ_Entitlement_units { get; set; }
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
        /// <summary>
        /// Position of the source row among all data rows of the sheet, counting from 1 and
        /// including rows the second pass skipped. If the second row failed, the third row still
        /// gets SlNo 3.
        /// </summary>
        public int SlNo { get; set; }
        public int PrevRecBMD { get; set; }
        public int PrevRecPF { get; set; }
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
        public double OriginalFR { get; set; }
        public double OriginalIR { get; set; }
        public string InstStatus { get; set; }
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
        /// <summary>
        /// Sum of bi_arrears, old_arrears_int, old_arrears_tax_int and bi_arrears_tax, rounded to
        /// two places. For example, 1000.25 + 12.333 + 4.5 + 18 gives 1035.083, stored as 1035.08.
        /// A DBNull in any of the four throws instead.
        /// </summary>
        public double FinalArrears { get; set; }
        public double InstallmentAmt { get; set; }
        /// <summary>
        /// The format depends on where the value came from: yyyy-MM-dd when the sheet cell is a
        /// DateTime, the cell text as typed otherwise, or the account row's due_date text when the
        /// cell is empty.
        /// </summary>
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
        /// <summary>
        /// Decimal filled from abnormal_per, with 0 for DBNull; SubNormal_Per comes from
        /// sub_normal_per in the same way.
        /// </summary>
        public decimal AbNormal_Per { get; set; }
        public decimal SubNormal_Per { get; set; }
        public double DLAdjustmentOriginal { get; set; }
        public string sFilePath { get; set; }
        public string sFileName { get; set; }
        public double OriginalDLAdjustment { get; set; }
        public int NoOfDaysMonth { get; set; }
        public int NoOfMonth { get; set; }
        public double Diss_Reconn_BM { get; set; }
        public int DTCFailureDays { get; set; }
        public int Diss_Reconn_Days { get; set; }
        public int InstalationStatus { get; set; }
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
        public int DTCFailureFlag { get; set; }
        public double Additional_units_kw { get; set; }
        public double Additional_units_kvah { get; set; }
        public double displayAdditional_units_kw { get; set; }
        public double displayAdditional_units_kvah { get; set; }
        public double Additional_units_tot { get; set; }
        public int TwoMeterFlag { get; set; }
        public string MtrSlNo { get; set; }
        public string PrevBillNo { get; set; }
        public double IRKW { get; set; }
        public double IRKVAH { get; set; }
        public int MeterConstantTwoMtr { get; set; }
        public double RecordedBMDtwoMtr { get; set; }
        public int daysFlag { get; set; }
        public int OpenAccessFlag { get; set; }
        public double TotalTODConsmp { get; set; }
        public string MtrMMID { get; set; }
        public double two_mtr_avg_units { get; set; }
        public string SB_Accountid { get; set; }
        public string SB_ReadingDate { get; set; }
        public int SB_Flag { get; set; }
        public int SB_ConfirmFlag { get; set; }
        public int SB_ID { get; set; }
        public double TwoMeterConsumption { get; set; }
        public double dConsideredConsumption { get; set; }
        public double Mtrtest_units { get; set; }
        public double Mtrtest_avg_units { get; set; }
        public double TariffDiffAmount { get; set; }
        public string tariffnoofEMI { get; set; }
        public double TariffDiffEMIAmount { get; set; }
        public string TariffDiffTagLine { get; set; }
        public string Installment_NoOfEMI { get; set; }
        public double Balance_EMI { get; set; }
        public int LTHT_Flag { get; set; }

        /// <summary>
        /// Returns the result table of bulkfilegen_console_getpathename, read through the
        /// connection named pgSqlSlave. Any failure is written to the error log under the console's
        /// name and then thrown again, so the caller has to handle it. An empty table comes back
        /// only when the procedure returns no rows.
        /// </summary>
        public DataTable FetchFileStatus()
        {
            DataTable dt = new DataTable();
            try
            {
                // The two-argument constructor passes the pgSQLPassword setting together with the
                // name pgSqlSlave, as do FetchMeterStatusDet and InsertValidated_Data.
                // ProcessData, FetchAccountDetails and UpdateStatusCount use the one-argument form
                // instead.
                PGSqlConnection objSQLConnection = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]), "pgSqlSlave");
                NpgsqlCommand ocmd = new NpgsqlCommand("bulkfilegen_console_getpathename");
                dt = objSQLConnection.FetchDataTable(ocmd);
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// Returns the meter status rows that GetComboDetails turns into id and name pairs, so
        /// column 0 must be the id and column 1 the name. FetchAccountIdDetails fetches them once
        /// per file, while ValidateEachParameter fetches them again for every row it checks. Errors
        /// are rethrown unchanged.
        /// </summary>
        public DataTable FetchMeterStatusDet()
        {
            try
            {
                PGSqlConnection objSQLConnection = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]), "pgSqlSlave");
                DataTable dt = new DataTable();
                NpgsqlCommand oCmd = new NpgsqlCommand("sp_fetchmeterstatus_det");
                dt = objSQLConnection.FetchDataTable(oCmd);
                return dt;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Reads the first worksheet of the workbook at the given path into a DataTable, using the
        /// header row as column names. The path is tested with File.Exists, so it must name a file.
        /// When the file is absent, or FILEEXTENSION is anything other than EXCEL, the returned
        /// table has no columns and no rows. Read errors are logged and rethrown.
        /// </summary>
        internal DataTable ProcessData(string localDirectory)
        {
            PGSqlConnection objSQLConnection = new PGSqlConnection(ConfigurationManager.AppSettings["pgSQLPassword"]);
            DataTable dataTable = new DataTable();
            try
            {
                Console.WriteLine(DateTime.Now);

                if (File.Exists(localDirectory))
                {
                    // Switches on the FILEEXTENSION app setting. Only EXCEL has a case, so a
                    // missing or different setting leaves dataTable empty and prints nothing.
                    switch (ConfigurationManager.AppSettings["FILEEXTENSION"])
                    {
                        case "EXCEL":
                            // ACE OLE DB 12.0 with Excel 12.0 and HDR=YES treats the first sheet
                            // row as column names. That row must therefore hold the exact headers
                            // FetchAccountIdDetails reads, such as CONSUMER_ID, KWH, KVAH,
                            // MAX_DEMAND_KW, MAX_DEMAND_KVA, PF, METER_STATUS,
                            // READING_DATE(DD-MON-YYYY) and DUE_DATE(DD-MON-YYYY). Without the
                            // provider installed, Open throws, and the error is logged and
                            // rethrown.
                            using (OleDbConnection oleDbConnection = new OleDbConnection(string.Format(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=""Excel 12.0;HDR=YES;""", localDirectory)))
                            {
                                Console.WriteLine("connstart");
                                oleDbConnection.Open();
                                Console.WriteLine("end");
                                // Worksheet entries carry a '$' in TABLE_NAME, so this filter
                                // drops workbook-level named ranges that lack one.
                                DataTable sheetsName = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                                var sheets = (from row in sheetsName.Rows.Cast<DataRow>()
                                              where row["TABLE_NAME"].ToString().Contains('$')
                                              select row["TABLE_NAME"].ToString()).ToArray();

                                // The break after the first Fill means only the first sheet, in
                                // the order the schema lists them, is loaded; every other sheet in
                                // the workbook is ignored.
                                foreach (var sheet in sheets)
                                {
                                    var sheetQuery = string.Format("SELECT * FROM [{0}]", sheet);
                                    var data = new DataTable();
                                    using (OleDbDataAdapter adapter = new OleDbDataAdapter(sheetQuery, oleDbConnection))
                                    {
                                        // The provider picks each column's type from the cell
                                        // contents, so a date column can arrive either as DateTime
                                        // or as text. FetchAccountIdDetails checks for both.
                                        adapter.Fill(data);
                                    }
                                    dataTable = data;
                                    break;
                                }
                            }
                            break;
                    }
                }
                else
                {
                    Console.WriteLine("File Not Exists In Network Folder");
                }
                return dataTable;
            }
            catch (Exception ex)
            {
                // Logs with the class and method names taken through reflection and then rethrows,
                // so an unreadable workbook reaches the caller as an exception rather than an
                // empty table.
                clsErrorLog.LogError(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Validates every sheet row and builds the bill records, returning the same bulkBill that
        /// was passed in with both lists filled. The first pass looks up each CONSUMER_ID for the
        /// sheet's reading date, records failures and collects passing rows; the second walks the
        /// sheet again and builds one record per passing consumer. officeCode and FileID must be
        /// numeric, since each status update converts them with Convert.ToInt32. Any exception ends
        /// both passes: one Exception error is added and the partly filled bulkBill is returned.
        /// </summary>
        public ValidateBulkFile FetchAccountIdDetails(ValidateBulkFile bulkBill, DataTable dtBulkBill, string officeCode, int CRBY, string FileID)
        {
            // Starts at 1 and is raised before each row is handled, so the first data row is
            // numbered 2, matching its spreadsheet row below the header. The fourth data row
            // reports row 5.
            int i = 1;
            try
            {
            bulkBill.listErrorValidation = new List<ErrorValidation>();
            bulkBill.listBulkBill = new List<ValidateBulkFile>();
            // Meter status names and ids are fetched once here for the second pass, which looks
            // them up both by name and by id.
            List<SelectListItem> listddlMeterStatus = GetComboDetails(FetchMeterStatusDet());
            // Collects the fetched account rows of passing consumers. The first result copied in
            // sets this table's schema.
            DataTable dtBulkBillNew = new DataTable();
            // The spreadsheet rows that pass pass 1; pass 2 bills only these.
            List<DataRow> validRows = new List<DataRow>();
            // Column types are read once for the whole sheet. If either header is missing, Columns
            // returns null and reading DataType throws, which sends control to the outer catch
            // with the counter still at 1.
            var dataTypeData = dtBulkBill.Columns["READING_DATE(DD-MON-YYYY)"].DataType;
            var dataTypeDue = dtBulkBill.Columns["DUE_DATE(DD-MON-YYYY)"].DataType;


            foreach (DataRow dataRow in dtBulkBill.Rows)
            {
                i++;
                string sStatus = string.Empty;
                string sMessage = string.Empty;
                string readingDate = "";
                // Text cells pass through unchanged. DateTime cells become a two-digit day, the
                // current culture's abbreviated month and a four-digit year, which is the form the
                // account procedures receive as the reading date.
                if (dataTypeData != typeof(DateTime))
                {
                    readingDate = Convert.ToString(dataRow["READING_DATE(DD-MON-YYYY)"]);
                }
                else
                {
                    readingDate = Convert.ToDateTime(dataRow["READING_DATE(DD-MON-YYYY)"]).ToString("dd-MMM-yyyy");
                }
                // DueDate is an instance field, so a row with a blank due date keeps the previous
                // row's value. GetDueDate sets it again for each row of pass 2.
                if (dataTypeDue != typeof(DateTime))
                {
                    // Text due dates are stored as typed, even when empty. A DateTime cell is
                    // stored as yyyy-MM-dd, which is a different layout from the reading date
                    // above.
                    DueDate = Convert.ToString(dataRow["DUE_DATE(DD-MON-YYYY)"]);
                }
                else if (Convert.ToString(dataRow["DUE_DATE(DD-MON-YYYY)"]) != "")
                {
                    DueDate = Convert.ToDateTime(dataRow["DUE_DATE(DD-MON-YYYY)"]).ToString("yyyy-MM-dd");
                }
                // An empty RR number, location 0 and TransactionId 0 make FetchAccountDetails run
                // every step: the installation status check, the account check, the account fetch,
                // and the XML bill data check with CRBY as role_id. A successful fetch also runs
                // the miscellaneous demand update for that account, so this pass writes to the
                // database even for rows that later fail validation.
                DataTable dtBillData = FetchAccountDetails(Convert.ToString(dataRow["CONSUMER_ID"]), "", 0, 0, readingDate, CRBY, out sStatus, out sMessage);

                    // Status -1, or status 0 with a message containing DOES NOT EXISTS, is a
                    // lookup failure reported with the procedure's own message. The empty-fetch
                    // message from FetchAccountDetails ends in "does not exist", which lacks that
                    // text. That case therefore reaches the row-count test below and is reported
                    // as Invalid Consumer ID.
                    if (sStatus == "-1" || (sStatus == "0" && sMessage.ToUpper().Contains("DOES NOT EXISTS")))
                    {
                        ErrorValidation errorValidation = new ErrorValidation()
                        {
                            columnName = "CONSUMER_ID",
                            columnNumber = "1",
                            rowNumber = Convert.ToString(i),
                            message = sMessage,
                            Type = "CONSUMER_ID"
                        };
                        bulkBill.listErrorValidation.Add(errorValidation);
                        // Each failed row records FAILUREVALIDATION for its CONSUMER_ID, so a
                        // consumer listed on two failing rows is recorded twice.
                        UpdateStatusCount(Convert.ToString(dataRow["CONSUMER_ID"]), Convert.ToInt32(FileID), "FAILUREVALIDATION", Convert.ToInt32(officeCode));
                    }
                    else
                    {
                        // Any other status with no fetched rows ends here with the fixed message,
                        // and the procedure's own message is not shown. One example is a status
                        // from the account check that stopped the fetch.
                        if (dtBillData.Rows.Count == 0)
                        {
                            ErrorValidation errorValidation = new ErrorValidation()
                            {
                                columnName = "CONSUMER_ID",
                                columnNumber = "1",
                                rowNumber = Convert.ToString(i),
                                message = "Invalid Consumer ID",
                                Type = "CONSUMER_ID"
                            };
                            bulkBill.listErrorValidation.Add(errorValidation);
                            UpdateStatusCount(Convert.ToString(dataRow["CONSUMER_ID"]), Convert.ToInt32(FileID), "FAILUREVALIDATION", Convert.ToInt32(officeCode));
                        }
                        else
                        {

                            // ValidateEachParameter replaces its list argument with a new list
                            // before adding anything, so bulkBill.listErrorValidation is not
                            // changed inside it. The row's errors come back only as the return
                            // value and are appended here.
                            List<ErrorValidation> listErrorValidation = ValidateEachParameter(dtBillData, officeCode, i, bulkBill.listErrorValidation, dataRow);
                            if (listErrorValidation.Count > 0)
                            {
                                bulkBill.listErrorValidation.AddRange(listErrorValidation);
                                UpdateStatusCount(Convert.ToString(dataRow["CONSUMER_ID"]), Convert.ToInt32(FileID), "FAILUREVALIDATION", Convert.ToInt32(officeCode));
                            }
                            // Only rows with no errors at all are kept for the second pass, and
                            // their fetched account rows are added to dtBulkBillNew.
                            if (listErrorValidation.Count == 0)
                            {
                                validRows.Add(dataRow);
                                if (dtBulkBillNew.Rows.Count == 0)
                                {
                                    dtBulkBillNew = dtBillData.Copy();
                                }
                                else
                                {
                                    // Later results are copied column by column, by name, into the
                                    // first result's schema. Every column of the first result must
                                    // therefore exist in each later result, or the indexer throws;
                                    // extra columns in later results are dropped.
                                    foreach (DataRow row in dtBillData.Rows)
                                    {
                                        DataRow newRow = dtBulkBillNew.NewRow();
                                        foreach (DataColumn datacolumn in dtBulkBillNew.Columns)
                                        {
                                            newRow[datacolumn.ColumnName] = row[datacolumn.ColumnName];
                                        }

                                        dtBulkBillNew.Rows.Add(newRow);
                                    }

                                }
                            }
                        }

                    }


            }
            // Columns added by name alone are string-typed. They hold the sheet readings and the
            // chosen meter status written in the second pass. They are added before any row is
            // copied out, so each copied row carries them.
            var newColumns = new[] { "newfrkw", "newfrkvah", "new_meter_status", "new_meter_status_name", "new_pf" };
            foreach (var column in newColumns)
            {
                if (!dtBulkBillNew.Columns.Contains(column))
                {
                    dtBulkBillNew.Columns.Add(column);
                }
            }
            // Reset so the second pass numbers rows from 1. The counter rises for every sheet row,
            // skipped ones included, so an exception here reports the row's position among data
            // rows, which is one less than the first pass's number for the same row.
            i = 0;
            

            // With no passing rows the table has no account schema, so the second pass is skipped
            // and listBulkBill stays empty.
            if (dtBulkBillNew.Rows.Count > 0)
            {
                foreach (DataRow row in dtBulkBill.Rows)
                {

                    i++;
                    DataTable dtBillData = new DataTable();

                    // Rows that passed pass 1 are matched on bi_accountid against CONSUMER_ID, one
                    // billing row each. A consumer listed again is billed once, for its first
                    // row that passed.
                    if (validRows.Contains(row) && !bulkBill.listBulkBill.Any(b => b.sAccountid == Convert.ToString(row["CONSUMER_ID"])) && dtBulkBillNew.AsEnumerable().Any(r => r.Field<string>("bi_accountid") == Convert.ToString(row["CONSUMER_ID"])))
                    {
                        // CopyToDataTable builds a new one-row table with dtBulkBillNew's columns,
                        // so the writes below change this copy and not the collected rows.
                        dtBillData = dtBulkBillNew.AsEnumerable().Where(row1 => row1.Field<string>("bi_accountid") == Convert.ToString(row["CONSUMER_ID"])).Take(1).CopyToDataTable();
                    }
                    else
                    {
                        continue;
                    }
                    
                    // SUCCESSVALIDATION is recorded once per consumer added to listBulkBill, not
                    // once per sheet row.
                    UpdateStatusCount(Convert.ToString(dtBillData.Rows[0]["bi_accountid"]), Convert.ToInt32(FileID), "SUCCESSVALIDATION", Convert.ToInt32(officeCode));

                    // Values are read again from the copied account row and the sheet row in the
                    // same way as in ValidateEachParameter. The two methods must stay in step for
                    // this pass to bill exactly what the first pass checked.
                    var TariffCategory = Convert.ToString(dtBillData.Rows[0]["tariff_category"]);
                    var accountID = Convert.ToString(dtBillData.Rows[0]["bi_accountid"]);
                    string Tariff = Convert.ToString(dtBillData.Rows[0]["bi_tariff"]);
                    int TariffCode = Convert.ToInt32(dtBillData.Rows[0]["bi_tariffcode"]);
                    string LocCode = Convert.ToString(dtBillData.Rows[0]["bi_loccode"]);
                    int Flag15Days = dtBillData.Rows[0]["c_15days_flag"] is DBNull ? 0 : Convert.ToInt32(dtBillData.Rows[0]["c_15days_flag"]);
                    int TODFlag = Convert.ToInt32(dtBillData.Rows[0]["bi_todflg"]);
                    int OAFlag = Convert.ToInt32(dtBillData.Rows[0]["open_acces_flag"]);
                    double MeterConstant = Convert.ToDouble(dtBillData.Rows[0]["bi_meterconst"]);
                    double ir = Convert.ToDouble(dtBillData.Rows[0]["bi_ir"]);
                    double readkvah = Convert.ToDouble(dtBillData.Rows[0]["bi_readkvah"]);
                    // Blank reading cells count as 0, as in ValidateEachParameter, where a
                    // non-numeric cell already failed the row.
                    double kwh = row["KWH"] is DBNull ? 0 : Convert.ToDouble(row["KWH"]);
                    double kvah = row["KVAH"] is DBNull ? 0 : Convert.ToDouble(row["KVAH"]);
                    double maxDemandKW = row["MAX_DEMAND_KW"] is DBNull ? 0 : Convert.ToDouble(row["MAX_DEMAND_KW"]);
                    double maxDemandKva = row["MAX_DEMAND_KVA"] is DBNull ? 0 : Convert.ToDouble(row["MAX_DEMAND_KVA"]);
                    string prevMeterStatus = Convert.ToString(dtBillData.Rows[0]["bo_meterstatus"]);//previous bill month previous meter status
                    int prevMeterStatusID = Convert.ToInt32(dtBillData.Rows[0]["bo_meterstatus_id"]);//previous bill month previous meter status ID
                    string presentMeterStatus = Convert.ToString(row["METER_STATUS"]);
                    // The status tokens are uppercase and Contains is case-sensitive, so only an
                    // uppercase sheet status matches. When one does, the new readings are replaced
                    // by the previous ones and consumption becomes zero. With a previous kWh of
                    // 1200, a sheet kWh of 1350 and status IDF, 1200 is stored as the new kWh.
                    if ((new[] { "IDF", "DC", "PROV" }).Any(meterStatusValue => presentMeterStatus.Contains(meterStatusValue.ToUpper())))
                    {
                        kwh = ir;
                        kvah = readkvah;
                    }
                    double pf = row["PF"] is DBNull ? 0 : Convert.ToDouble(row["PF"]);
                    double UnitsConsumed = (kwh - ir) * MeterConstant;
                    double UnitsConsumedKVAh = (kvah - readkvah) * MeterConstant;
                    double MDKWKVA = 0;
                    // HT consumers and tariff code 941 are billed on the kVA demand and all others
                    // on kW, the same choice ValidateEachParameter makes.
                    if (TariffCategory == "HT" || TariffCode == 941)
                    {
                        MDKWKVA = maxDemandKva;
                    }
                    else
                    {
                        MDKWKVA = maxDemandKW;
                    }
                    int presentMeterStatusID = 0;
                    // Matches the sheet's status text to the list names, ignoring case. A name not
                    // in the list leaves the id at 0, while the name written below is still the
                    // sheet's text.
                    var meterStatus = listddlMeterStatus.FirstOrDefault(item => item.Text.ToUpper().Equals(Convert.ToString(row["METER_STATUS"]).ToUpper()));
                    if (meterStatus != null)
                        presentMeterStatusID = Convert.ToInt32(meterStatus.Value);
                    int installationStatus = Convert.ToInt32(dtBillData.Rows[0]["instalation_status"]);
                    Int16 tcsFlag = Convert.ToInt16(dtBillData.Rows[0]["tcs_flag"] is DBNull ? 0 : Convert.ToInt16(dtBillData.Rows[0]["tcs_flag"]));
                    int twoMeterFlag = dtBillData.Rows[0]["two_mtr_flag"] is DBNull ? 0 : Convert.ToInt32(dtBillData.Rows[0]["two_mtr_flag"]);
                    string prevReadingdate = Convert.ToString(dtBillData.Rows[0]["bi_prvs_readingdate"]);
                    int meterChangeFlag = Convert.ToInt32(dtBillData.Rows[0]["bi_mtr_xchng_flag"]);
                    int prevMeterStatusId = Convert.ToInt32(dtBillData.Rows[0]["bi_prev_meter_status"]);
                    int dtcFailureFlag = dtBillData.Rows[0]["dtc_fail_flag"] is DBNull ? 0 : Convert.ToInt32(dtBillData.Rows[0]["dtc_fail_flag"]);
                    // The sheet values go into the added columns of the copied row, and
                    // bo_recordedbmd is overwritten with the chosen demand. The record built below
                    // reads the new readings from these columns.
                    dtBillData.Rows[0]["newfrkvah"] = kvah;
                    dtBillData.Rows[0]["newfrkw"] = kwh;
                    dtBillData.Rows[0]["bo_recordedbmd"] = MDKWKVA;
                    dtBillData.Rows[0]["new_pf"] = pf;
                    dtBillData.Rows[0]["new_meter_status_name"] = presentMeterStatus;
                    dtBillData.Rows[0]["new_meter_status"] = presentMeterStatusID;
                    // The overrides run in order and each later one wins: first a previous status
                    // id of 2 or 7 without a meter change, then installation status 4, then the
                    // DTC failure flag. An account with all three set ends with id 37. Each name
                    // is replaced only when that id is found in the list; otherwise the id changes
                    // and the sheet's name stays.
                    if (prevMeterStatusId != 0)
                    {
                        if (prevMeterStatusId == 2 && meterChangeFlag == 0)
                        {//CHANGE MTR
                            dtBillData.Rows[0]["new_meter_status"] = "2";
                            meterStatus = listddlMeterStatus.FirstOrDefault(item => item.Value.Equals("2"));
                            if (meterStatus != null)
                                dtBillData.Rows[0]["new_meter_status_name"] = meterStatus.Text;
                        }
                        if (prevMeterStatusId == 7 && meterChangeFlag == 0)
                        {//TEST KUTR
                            dtBillData.Rows[0]["new_meter_status"] = "7"; //TEST KUTR
                            meterStatus = listddlMeterStatus.FirstOrDefault(item => item.Value.Equals("7"));
                            if (meterStatus != null)
                                dtBillData.Rows[0]["new_meter_status_name"] = meterStatus.Text;
                        }
                    }
                    if (installationStatus == 4)
                    {//DC_NP
                        dtBillData.Rows[0]["new_meter_status"] = "36"; //OK (DISCONNECTED)
                        meterStatus = listddlMeterStatus.FirstOrDefault(item => item.Value.Equals("36"));
                        if (meterStatus != null)
                            dtBillData.Rows[0]["new_meter_status_name"] = meterStatus.Text;

                    }
                    if (dtcFailureFlag == 1)
                    {//DTC Failure
                        dtBillData.Rows[0]["new_meter_status"] = "37";
                        meterStatus = listddlMeterStatus.FirstOrDefault(item => item.Value.Equals("37"));
                        if (meterStatus != null)
                            dtBillData.Rows[0]["new_meter_status_name"] = meterStatus.Text;
                    }

                    // CLIENTCODE defaults to 200 when the setting is absent. A non-numeric value
                    // throws and ends the run through the outer catch.
                    int clientcode = Convert.ToInt32(ConfigurationManager.AppSettings["CLIENTCODE"] ?? "200");
                    // Builds the record from the single copied row, with SlNo taken from the
                    // position counter. Conversions with no DBNull test throw on a null column,
                    // and that exception ends the whole second pass through the outer catch, so
                    // later consumers are not billed. DueDate is set through GetDueDate, which
                    // also updates this instance's DueDate field.
                    var lstBulkBill = dtBillData.AsEnumerable().Select(dr => new ValidateBulkFile
                    {
                        IR = dr["bi_ir"] is DBNull ? 0 : Convert.ToDouble(dr["bi_ir"]),
                        dIRReadKVAh = dr["bi_readkvah"] is DBNull ? 0 : Convert.ToDouble(dr["bi_readkvah"]),
                        dPresentReading = dr["newfrkw"] is DBNull ? 0 : Convert.ToDouble(dr["newfrkw"]),
                        dNetConsumption = (dr["newfrkw"] is DBNull ? 0 : Convert.ToDouble(dr["newfrkw"])) - (dr["bi_ir"] is DBNull ? 0 : Convert.ToDouble(dr["bi_ir"])),
                        dToatlNetGenConsumption = (dr["newfrkw"] is DBNull ? 0 : Convert.ToDouble(dr["newfrkw"])) - (dr["bi_ir"] is DBNull ? 0 : Convert.ToDouble(dr["bi_ir"])),
                        Kvahp = dr["newfrkvah"] is DBNull ? 0 : Convert.ToDouble(dr["newfrkvah"]),
                        sCurMnthMeterStatus = Convert.ToString(dr["new_meter_status"]),
                        sCurMnthMeterStatusName = Convert.ToString(dr["new_meter_status_name"]),
                        IsImageEligible = Convert.ToInt32(dr["is_eligible"]),
                        SubNormal_Per = dr["sub_normal_per"] is DBNull ? 0 : Convert.ToDecimal(dr["sub_normal_per"]),
                        AbNormal_Per = dr["abnormal_per"] is DBNull ? 0 : Convert.ToDecimal(dr["abnormal_per"]),
                        PrevBillNo = Convert.ToString(dr["prevs_bill_no"]),
                        MeterConstantSecondary = Convert.ToInt32(dr["bi_meterconst_sec"]),
                        LocCode = Convert.ToInt32(dr["bi_loccode"]),
                        HdnLocCode = Convert.ToInt32(dr["bi_loccode"]),
                        CurMeterStatus = Convert.ToString(dr["bo_meterstatus"]),
                        RecordedPF = Convert.ToDouble(dr["new_pf"]),
                        SlNo = i,
                        sConsAddress = Convert.ToString(dr["bi_address"]),
                        sConsName = Convert.ToString(dr["bi_cons_name"]),
                        Interest = Convert.ToDouble(dr["bi_interest"]),
                        sPrevMnthMeterStatus = Convert.ToString(dr["bi_prev_meter_status"]),
                        NoofConn = Convert.ToInt32(dr["bi_num_conn"]),
                        MCUnits = Convert.ToDouble(dr["bi_mcunits"]),
                        PreMeterStatus = Convert.ToInt32(dr["bi_prev_meter_status"]),
                        iPLOOMRebate = Convert.ToInt32(dr["bi_ploom_rebate"]),
                        sAccountid = Convert.ToString(dr["bi_accountid"]),
                        shiddenAccountid = Convert.ToString(dr["bi_accountid"]),
                        sRRNo = Convert.ToString(dr["bi_rrno"]),
                        shiddenRRNo = Convert.ToString(dr["bi_rrno"]),
                        sReadingDate = Convert.ToString(dr["bi_reading_date"]),
                        iSolarRebate = Convert.ToInt32(dr["bi_solar_rebate"]),
                        TrivectorMeter = Convert.ToInt32(dr["bi_trivector_flag"]),
                        sTariff = Convert.ToString(dr["bi_tariff"]),
                        TariffCode = Convert.ToInt32(dr["bi_tariffcode"]),
                        TaxExcept = Convert.ToInt32(dr["bi_taxexcept"]),
                        bi_dbtflg = Convert.ToInt32(dr["bi_dbtflg"]),
                        AveragePF = Convert.ToDouble(dr["bi_avg_pf"]),
                        iRebateId = Convert.ToInt32(dr["bi_rebate_id"]),
                        CCBCreditAdj = Convert.ToDouble(dr["bi_credit_adj"]),
                        connected_load = Convert.ToDouble(dr["bi_conn_load"]),
                        Load = Convert.ToDouble(dr["bi_sanction_load"]),
                        iIPSetRebate = Convert.ToInt32(dr["bi_ipset_rebate"]),
                        Others = Convert.ToDouble(dr["bi_others"]),
                        Arrears = Convert.ToDouble(dr["bi_arrears"]),
                        LoadHp = Convert.ToDouble(dr["bi_sanction_load_hp"]),
                        Loadkw = Convert.ToDouble(dr["bi_sanction_loadkw"]),
                        ConnldHp = Convert.ToDouble(dr["bi_connldhp"]),
                        ConnldKw = Convert.ToDouble(dr["bi_connldkw"]),
                        prevreadingdate = Convert.ToString(dr["bi_prvs_readingdate"]),
                        iCharitableRebate = Convert.ToInt32(dr["bi_charitable_rebate"]),
                        sSubdivision = Convert.ToString(dr["sd_name"]),
                        DLAdjustment = Convert.ToDouble(dr["bi_dl_adj"]),
                        MeterConstant = Convert.ToInt32(dr["bi_meterconst"]),
                        iHandicapRebate = Convert.ToInt32(dr["bi_handicap_rebate"]),
                        iFreelightRebate = Convert.ToInt32(dr["bi_freelight_rebate"]),
                        iMSMERebate = Convert.ToInt32(dr["bi_msme_rebate"]),
                        AverageUnits = Convert.ToDouble(dr["bi_averagecons"]),
                        INTOnDep = Convert.ToDouble(dr["bi_iod_chg"]),
                        sSubdivCode = Convert.ToString(dr["bi_loccode"]),
                        sMRCode = Convert.ToString(dr["bi_mrcode"]),
                        dContractDemandKVA = Convert.ToDouble(dr["contract_demand"]),
                        dDemandCut = Convert.ToDouble(dr["demand_cut"]),
                        iVoltageClass = Convert.ToInt32(dr["voltage_class"]),
                        TODFlag = Convert.ToInt32(dr["bi_todflg"]),
                        ASD = Convert.ToDouble(dr["bi_asdamount"]),
                        dArrearsTax = Convert.ToDouble(dr["bi_arrears_tax"]),
                        dArrearsTaxInterest = Convert.ToDouble(dr["bi_arrears_tax_interest"]),
                        dVigilanceCharges = Convert.ToDouble(dr["bi_vigilance_chg"]),
                        dSundryCharges = Convert.ToDouble(dr["bi_sundry_chg"]),
                        dDisputeCharges = Convert.ToDouble(dr["bi_dispute_chg"]),
                        dDandRFeeCharges = Convert.ToDouble(dr["bi_dandr_chg"]),
                        RebateStartDate = Convert.ToString(dr["bi_rebatestartdate"]),
                        RebateEndDate = Convert.ToString(dr["bi_rebateenddate"]),
                        RecordedBMD = Convert.ToDouble(dr["bo_recordedbmd"]),
                        Billnumber = Convert.ToString(dr["billno"]),
                        dOLDArrearsTax = Convert.ToDouble(dr["old_arrears_int"]),
                        dOLDArrearsTaxInterest = Convert.ToDouble(dr["old_arrears_tax_int"]),
                        ActualReadingDate = Convert.ToString(dr["obp_actual_rd_date"]),
                        IsGovtPvtInst = Convert.ToString(dr["gvt_pvt"]),
                        PANNo = Convert.ToString(dr["pan_no"]),
                        isSolarRoffTopAvail = Convert.ToInt32(dr["is_srftp"]),
                        dExpPreviousReading = Convert.ToDouble(dr["exp_ir"]),
                        dExpPresentReading = Convert.ToDouble(dr["exp_fr"]),
                        dExpPreviousReadingKVAh = Convert.ToDouble(dr["exp_ir_kvah"]),
                        dExpPresentReadingKVAh = Convert.ToDouble(dr["exp_fr_kvah"]),
                        Revised_tariff_diff = Convert.ToDouble(dr["rev_tariff_diff"]),
                        MTRChangeFlag = Convert.ToInt32(dr["bi_mtr_xchng_flag"]),
                        PromptPayment = Convert.ToDouble(dr["promptpay"]),
                        BM_Month = Convert.ToDouble(dr["bm_month"]),
                        DL_Month = Convert.ToDouble(dr["dl_month"]),
                        Rec_Flag = Convert.ToInt32(dr["recflag"]),
                        MD_CGST = Convert.ToDouble(dr["cgst_amnt"]),
                        MD_SGST = Convert.ToDouble(dr["sgst_amnt"]),
                        DateOfService = Convert.ToDateTime(dr["rm_dateofservice"]),
                        MTR_SLNO = Convert.ToString(dr["bi_mtr_slno"]),
                        GJ_Avgunits = dr["finan_avgunits"] is DBNull ? 0 : Convert.ToDouble(dr["finan_avgunits"]),
                        GJ_Entitlement_units = dr["entitlement_units"] is DBNull ? 0 : Convert.ToDouble(dr["entitlement_units"]),
                        GJ_Registration_date = Convert.ToString(dr["registration_date"]),
                        GJ_is_eligible = dr["is_eligible"] is DBNull ? 0 : Convert.ToInt32(dr["is_eligible"]),
                        GJ_BM_Month = dr["bm_gj"] is DBNull ? 0 : Convert.ToDouble(dr["bm_gj"]),
                        GJ_DL_Month = dr["dl_month_gj"] is DBNull ? 0 : Convert.ToDouble(dr["dl_month_gj"]),
                        TariffCategory = dr["tariff_category"] is DBNull ? "" : Convert.ToString(dr["tariff_category"]),
                        MeterRent = dr["meter_rent"] is DBNull ? 0 : Convert.ToDouble(dr["meter_rent"]),
                        LastPaidAmount = dr["lastpaid_amount"] is DBNull ? 0 : Convert.ToDouble(dr["lastpaid_amount"]),
                        LastPaidDate = dr["lastpaid_date"] is DBNull ? "" : Convert.ToString(dr["lastpaid_date"]),
                        LastRoundOffAmnt = dr["roundoff_amount"] is DBNull ? 0 : Convert.ToDouble(dr["roundoff_amount"]),
                        LoadFactor = dr["load_factor"] is DBNull ? 0 : Convert.ToDouble(dr["load_factor"]),
                        CT_PT_ID = dr["ct_pt_type"] is DBNull ? 0 : Convert.ToInt32(dr["ct_pt_type"]),
                        TMC_Type = dr["tmc_type"] is DBNull ? 0 : Convert.ToInt32(dr["tmc_type"]),
                        DivisionName = dr["dv_name"] is DBNull ? "" : Convert.ToString(dr["dv_name"]),
                        SupplyVoltageId = dr["tmc_supply_voltage_id"] is DBNull ? 0 : Convert.ToInt32(dr["tmc_supply_voltage_id"]),
                        NoOfDays = dr["noofdays"] is DBNull ? 0 : Convert.ToInt32(dr["noofdays"]),
                        MeterType = dr["meter_type"] is DBNull ? "" : Convert.ToString(dr["meter_type"]),
                        InstStatus = dr["inst_status"] is DBNull ? "" : Convert.ToString(dr["inst_status"]),
                        UMType = dr["um_type"] is DBNull ? 0 : Convert.ToInt16(dr["um_type"]),
                        Kvahp2 = Convert.ToDouble(dr["bo_readkvah2"]),
                        Kvahp3 = Convert.ToDouble(dr["bo_readkvah3"]),
                        Kvahp4 = Convert.ToDouble(dr["bo_readkvah4"]),
                        Kvahp5 = Convert.ToDouble(dr["bo_readkvah5"]),
                        dIRReadKVAh2 = Convert.ToDouble(dr["bi_readkvah2"]),
                        dIRReadKVAh3 = Convert.ToDouble(dr["bi_readkvah3"]),
                        dIRReadKVAh4 = Convert.ToDouble(dr["bi_readkvah4"]),
                        dIRReadKVAh5 = Convert.ToDouble(dr["bi_readkvah5"]),
                        MeterConstant2 = Convert.ToDouble(dr["bi_meterconst2"]),
                        MeterConstant3 = Convert.ToDouble(dr["bi_meterconst3"]),
                        MeterConstant4 = Convert.ToDouble(dr["bi_meterconst4"]),
                        MeterConstant5 = Convert.ToDouble(dr["bi_meterconst5"]),
                        DTC_Capacity = dr["dtccapacity"] is DBNull ? 0 : Convert.ToDouble(dr["dtccapacity"]),
                        Mtr_Connected = dr["mtr_connected"] is DBNull ? 0 : Convert.ToInt16(dr["mtr_connected"]),
                        CT_PT_TypeName = dr["ctpt_type"] is DBNull ? "" : Convert.ToString(dr["ctpt_type"]),
                        ConnectionLocation = dr["location_type"] is DBNull ? "" : Convert.ToString(dr["location_type"]),
                        LastCurrBillAmt = dr["last_curr_bill_amt"] is DBNull ? 0 : Convert.ToDouble(dr["last_curr_bill_amt"]),
                        InstallmentAmt = dr["ami_amount"] is DBNull ? 0 : Convert.ToDouble(dr["ami_amount"]),
                        CheckBounceAmount = dr["check_bounce"] is DBNull ? 0 : Convert.ToDouble(dr["check_bounce"]),
                        FeederType = dr["feeder_type"] is DBNull ? "" : Convert.ToString(dr["feeder_type"]),
                        OriginalDLAdjustment = Convert.ToDouble(dr["bi_dl_adj"]),
                        NoOfDaysMonth= dr["total_month_days"] is DBNull ? 0 : Convert.ToInt32(dr["total_month_days"]),
                        NoOfMonth= dr["total_months"] is DBNull ? 0 : Convert.ToInt32(dr["total_months"]),
                        DTCFailureDays = dr["c_dtc_failure_days"] is DBNull ? 0 : Convert.ToInt32(dr["c_dtc_failure_days"]),
                        Diss_Reconn_Days = dr["diss_reconn_days"] is DBNull ? 0 : Convert.ToInt32(dr["diss_reconn_days"]),
                        InstalationStatus = dr["instalation_status"] is DBNull ? 0 : Convert.ToInt32(dr["instalation_status"]),
                        DueDate= GetDueDate(dr, row),
                        DTCFailureBM = dr["dtcfailure_bm"] is DBNull ? 0 : Convert.ToDouble(dr["dtcfailure_bm"]),
                        Diss_Reconn_BM = dr["diss_conn_bm"] is DBNull ? 0 : Convert.ToDouble(dr["diss_conn_bm"]),
                        TCSFlag = dr["tcs_flag"] is DBNull ? 0 : Convert.ToInt16(dr["tcs_flag"]),
                        NOOFPoles = dr["no_poles"] is DBNull ? 0 : Convert.ToInt32(dr["no_poles"]),
                        NOOFLineAmplifiers = dr["no_line_amp"] is DBNull ? 0 : Convert.ToInt32(dr["no_line_amp"]),
                        NOOFPassAmplifiers = dr["no_pass_amp"] is DBNull ? 0 : Convert.ToInt32(dr["no_pass_amp"]),
                        FinalArrears = Math.Round(Convert.ToDouble(dr["bi_arrears"]) + Convert.ToDouble(dr["old_arrears_int"]) + Convert.ToDouble(dr["old_arrears_tax_int"]) + Convert.ToDouble(dr["bi_arrears_tax"]), 2),

                        PrevRecPF = 0,
                        PrevRecBMD = 0,
                        dSubMeterConsumption = 0,
                        AssessedUnits = 0,
                        dRecordedContractDemandKVA = 0,
                        HT_Seasonal_Flag = Convert.ToInt32(dr["seasonal_ht_falg"]),
                        Additional_units_kw = dr["additional_units_kw"] is DBNull ? 0 : Convert.ToDouble(dr["additional_units_kw"]),
                        Additional_units_kvah = dr["additional_units_kvah"] is DBNull ? 0 : Convert.ToDouble(dr["additional_units_kvah"]),
                        Mtrtest_units = dr["stest_units"] is DBNull ? 0 : Convert.ToDouble(dr["stest_units"]),
                        Mtrtest_avg_units = dr["stest_avg_units"] is DBNull ? 0 : Convert.ToDouble(dr["stest_avg_units"]),
                        TariffDiffAmount = dr["tariff_difamount"] is DBNull ? 0 : Convert.ToDouble(dr["tariff_difamount"]),
                        TariffDiffEMIAmount = dr["tariff_difemiamount"] is DBNull ? 0 : Convert.ToDouble(dr["tariff_difemiamount"]),
                        tariffnoofEMI = dr["tariff_difnoemi"] is DBNull ? "" : Convert.ToString(dr["tariff_difnoemi"]),
                        TariffDiffTagLine = ConfigurationManager.AppSettings["TARIFFREVISIONTAGLINE"],
                        Balance_EMI = dr["balance_emi"] is DBNull ? 0 : Convert.ToDouble(dr["balance_emi"]),
                        Installment_NoOfEMI = dr["installment_noofemi"] is DBNull ? "0" : Convert.ToString(dr["installment_noofemi"]),

                    }).ToList();
                    // For client 200 and these three tariff codes, the average comes from load
                    // instead of bi_averagecons: 720 times Loadkw times LoadFactor. For example,
                    // 10 kW at 0.3 gives 2160, and a DBNull load factor reads as 0 and gives 0.
                    if (clientcode == 200 && (lstBulkBill[0].TariffCode == 641 || lstBulkBill[0].TariffCode == 642 || lstBulkBill[0].TariffCode == 332))
                    {
                        lstBulkBill[0].AverageUnits = 720 * lstBulkBill[0].Loadkw * lstBulkBill[0].LoadFactor;
                    }
                    // Scales contract_demand: half when HT_Seasonal_Flag is 1, otherwise 0.85 for
                    // client 100 and the full value for any other client. Each result is rounded
                    // away from zero, so a half-unit result such as 62.5 becomes 63 rather than
                    // the even 62.
                    if (lstBulkBill[0].HT_Seasonal_Flag == 1)
                    {
                        lstBulkBill[0].dContractDemandKVA85Per = Convert.ToDouble(dtBillData.Rows[0]["contract_demand"]) * 0.5;
                        lstBulkBill[0].dContractDemandKVA85Per = Math.Round(lstBulkBill[0].dContractDemandKVA85Per, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        if (clientcode == 100)
                        {
                            lstBulkBill[0].dContractDemandKVA85Per = Convert.ToDouble(dtBillData.Rows[0]["contract_demand"]) * 0.85;
                            lstBulkBill[0].dContractDemandKVA85Per = Math.Round(lstBulkBill[0].dContractDemandKVA85Per, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            lstBulkBill[0].dContractDemandKVA85Per = Convert.ToDouble(dtBillData.Rows[0]["contract_demand"]);
                            lstBulkBill[0].dContractDemandKVA85Per = Math.Round(lstBulkBill[0].dContractDemandKVA85Per, MidpointRounding.AwayFromZero);
                        }
                    }
                    if (lstBulkBill[0].TODFlag == 1)
                    {
                        if (clientcode == 100)
                        {
                            lstBulkBill[0].TODIRMorningPeak = Convert.ToDouble(dtBillData.Rows[0]["tod_mrng"]);
                            lstBulkBill[0].TODIRNormalPeak = Convert.ToDouble(dtBillData.Rows[0]["tod_normal"]);
                            lstBulkBill[0].TODIRONPeak = Convert.ToDouble(dtBillData.Rows[0]["tod_on"]);
                            lstBulkBill[0].TODIROffPeak = Convert.ToDouble(dtBillData.Rows[0]["tod_off"]);
                            lstBulkBill[0].TODFRMorningPeak = Convert.ToDouble(dtBillData.Rows[0]["bo_tod_mrng"]);
                            lstBulkBill[0].TODFRNormalPeak = Convert.ToDouble(dtBillData.Rows[0]["bo_tod_normal"]);
                            lstBulkBill[0].TODFROnPeak = Convert.ToDouble(dtBillData.Rows[0]["bo_tod_on"]);
                            lstBulkBill[0].TODFROffPeak = Convert.ToDouble(dtBillData.Rows[0]["bo_tod_off"]);
                        }
                        else
                        {
                            lstBulkBill[0].TODIRNormalPeak1 = Convert.ToDouble(dtBillData.Rows[0]["tod_normal"]);
                            lstBulkBill[0].TODIROnPeak1 = Convert.ToDouble(dtBillData.Rows[0]["tod_on"]);
                            lstBulkBill[0].TODIROffPeak1 = Convert.ToDouble(dtBillData.Rows[0]["tod_off"]);

                        }
                    }
                    else
                    {
                        lstBulkBill[0].TODIRMorningPeak = 0;
                        lstBulkBill[0].TODIRNormalPeak = 0;
                        lstBulkBill[0].TODIRONPeak = 0;
                        lstBulkBill[0].TODIROffPeak = 0;
                    }
                    // Additional units are added in the unit the consumer is billed in: kVAh for
                    // HT or tariff code 941, kW otherwise.
                    if (lstBulkBill[0].TariffCategory == "HT" || lstBulkBill[0].TariffCode == 941)
                    {
                        lstBulkBill[0].MCUnits = lstBulkBill[0].MCUnits + lstBulkBill[0].Additional_units_kvah;
                    }
                    else
                    {
                        lstBulkBill[0].MCUnits = lstBulkBill[0].MCUnits + lstBulkBill[0].Additional_units_kw;
                    }

                    // The duplicate test at the top of the loop relies on this append to skip a
                    // consumer's later sheet rows.
                    bulkBill.listBulkBill.AddRange(lstBulkBill);

                }
            }
            }
            catch (Exception ex)
            {
                // Catches failures from either pass. rowNumber is the counter at that moment: the
                // sheet row number in the first pass, the data-row position in the second, or 1 if
                // the failure came before any row. The partial result is returned rather than
                // rethrown, so callers must look for entries of Type Exception.
                ErrorValidation errorValidation = new ErrorValidation()
                {
                    columnName = "Exception",
                    columnNumber = "",
                    rowNumber = Convert.ToString(i),
                    message = "Something went wrong while fethching the details of Consumer ID",
                    Type = "Exception"
                };
                bulkBill.listErrorValidation.Add(errorValidation);
                clsErrorLog.LogError(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
                return bulkBill;
            }
            return bulkBill;
        }
        /// <summary>
        /// Runs a chain of stored procedures and returns the consumer's account row, with the
        /// outcome in sStatus and sMessage. With TransactionId at or below zero, the installation
        /// status and account checks run first; above zero, both are skipped and the fetch runs
        /// directly. Only a TransactionId of exactly 0 also runs the XML bill data check, whose
        /// status then becomes the result. Whenever the fetch returns rows, the miscellaneous
        /// demand procedure is called for that account. Errors are rethrown unchanged.
        /// </summary>
        public DataTable FetchAccountDetails(string sAccountId, string RRNo, int locode, double TransactionId, string SearchReadingDate, int CRBY, out string sStatus, out string sMessage)
        {
            try
            {
                // Carries the output parameter names into Execute, and the returned status and
                // message back out, in that order.
                string[] strParaname = new string[2];
                string billNo = "";
                string strParameters = "";

                NpgsqlCommand oCmd = null;
                DataTable dt = new DataTable();
                PGSqlConnection objSQLConnection = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]));
                // Prefix for the empty-fetch message, giving "Consumer ID does not exist".
                strParameters = "Consumer ID ";
                if (TransactionId <= 0)
                {
                    oCmd = new NpgsqlCommand("sp_installtion_status");
                    oCmd.Parameters.AddWithValue("accountid", (sAccountId == null ? "" : sAccountId));
                    oCmd.Parameters.AddWithValue("rrno", (RRNo == null ? "" : RRNo));
                    oCmd.Parameters.AddWithValue("locationcode", Convert.ToString(locode));
                    oCmd.Parameters.Add("sStatus", NpgsqlTypes.NpgsqlDbType.Text);
                    oCmd.Parameters.Add("sMessage", NpgsqlTypes.NpgsqlDbType.Text);
                    oCmd.Parameters["sStatus"].Direction = ParameterDirection.Output;
                    oCmd.Parameters["sMessage"].Direction = ParameterDirection.Output;
                    strParaname[0] = "sStatus";
                    strParaname[1] = "sMessage";

                    strParaname = objSQLConnection.Execute(oCmd, strParaname, 2);
                }
                else
                {
                    // A positive TransactionId sets status 3, which passes the test below without
                    // calling sp_installtion_status.
                    strParaname[0] = "3";
                }
                // Installation statuses 3 and 4 continue to the account check. Any other status
                // goes to the final else branch, where a non-empty message turns it into -1.
                if (strParaname[0] == "3" || strParaname[0] == "4")
                {
                    if (TransactionId <= 0)
                    {
                        oCmd = new NpgsqlCommand("sp_checkaccountdet");

                        oCmd.Parameters.AddWithValue("accountid", (sAccountId == null ? "" : sAccountId));
                        oCmd.Parameters.AddWithValue("rrno", (RRNo == null ? "" : RRNo));
                        oCmd.Parameters.AddWithValue("locationcode", Convert.ToString(locode));
                        oCmd.Parameters.AddWithValue("reading_date", SearchReadingDate);
                        oCmd.Parameters.Add("sStatus", NpgsqlTypes.NpgsqlDbType.Text);
                        oCmd.Parameters.Add("sMessage", NpgsqlTypes.NpgsqlDbType.Text);
                        oCmd.Parameters["sStatus"].Direction = ParameterDirection.Output;
                        oCmd.Parameters["sMessage"].Direction = ParameterDirection.Output;
                        strParaname[0] = "sStatus";
                        strParaname[1] = "sMessage";
                        strParaname = objSQLConnection.Execute(oCmd, strParaname, 2);

                    }
                    else
                    {
                        // With a positive TransactionId the account check is skipped by setting
                        // status 1 directly, which leads straight to the fetch.
                        strParaname[0] = "1";
                    }
                    // Only status 1 from sp_checkaccountdet leads to the fetch. Any other status
                    // and message are passed back with an empty table.
                    if (strParaname[0] == "1")
                    {
                        oCmd = new NpgsqlCommand("billgeneration_fetchaccountdetails");
                        oCmd.Parameters.AddWithValue("sAccountId", (sAccountId == null ? "" : sAccountId));
                        oCmd.Parameters.AddWithValue("rrno", (RRNo == null ? "" : RRNo));
                        oCmd.Parameters.AddWithValue("locationcode", Convert.ToString(locode));
                        oCmd.Parameters.AddWithValue("in_reading_date", SearchReadingDate);
                        // The fetch gets 300 seconds before the command times out.
                        oCmd.CommandTimeout = 300;
                        dt = objSQLConnection.FetchDataTable(oCmd);
                        if (dt.Rows.Count > 0)
                        {
                            // With TransactionId 0, the XML bill data check runs with CRBY as
                            // role_id, and its status and message replace the account check's. A
                            // negative TransactionId skips it, so the result is status 1 with the
                            // account check's message.
                            if (TransactionId == 0)
                            {
                                oCmd = new NpgsqlCommand("sp_check_xml_billdata");
                                oCmd.Parameters.AddWithValue("accountid", dt.Rows[0]["bi_accountid"]);
                                oCmd.Parameters.AddWithValue("readingdate", dt.Rows[0]["bi_reading_date"]);
                                oCmd.Parameters.AddWithValue("role_id", CRBY);
                                oCmd.Parameters.Add("sStatus", NpgsqlTypes.NpgsqlDbType.Text);
                                oCmd.Parameters.Add("sMessage", NpgsqlTypes.NpgsqlDbType.Text);
                                oCmd.Parameters["sStatus"].Direction = ParameterDirection.Output;
                                oCmd.Parameters["sMessage"].Direction = ParameterDirection.Output;
                                strParaname[0] = "sStatus";
                                strParaname[1] = "sMessage";
                                strParaname = objSQLConnection.Execute(oCmd, strParaname, 2);

                            }
                            sStatus = strParaname[0];
                            sMessage = strParaname[1];
                        }
                        else
                        {
                            sStatus = "0";
                            sMessage = strParameters + "does not exist";
                        }
                    }
                    else
                    {
                        sStatus = strParaname[0];
                        sMessage = strParaname[1];
                    }
                }
                else
                {
                    // A status other than 3 or 4 that comes with a message becomes -1, which
                    // FetchAccountIdDetails reports using that message. With an empty message, the
                    // raw status is returned as it came.
                    if (strParaname[1] != "")
                    {

                        sStatus = "-1";

                    }
                    else
                    {
                        sStatus = strParaname[0];
                    }
                    sMessage = strParaname[1];
                }
                // Runs after any fetch that returned rows, whatever status the XML check gave. It
                // uses the bill number and location code from the fetched row, with the original
                // account id and RR number. A fresh connection object is made for it, and no
                // output names are passed, so nothing is read back.
                if (dt.Rows.Count > 0)
                {
                    billNo = Convert.ToString(dt.Rows[0]["billno"]);
                    string[] paraname = new string[2];
                    objSQLConnection = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]));
                    int loccode = Convert.ToInt32(dt.Rows[0]["bi_loccode"]);
                    oCmd = new NpgsqlCommand("proc_update_miscellanious_demand");
                    oCmd.Parameters.AddWithValue("account_id", (sAccountId == null ? "" : sAccountId));
                    oCmd.Parameters.AddWithValue("rr_no", (RRNo == null ? "" : RRNo));
                    oCmd.Parameters.AddWithValue("bill_no", (billNo == null ? "" : billNo));
                    oCmd.Parameters.AddWithValue("loc_code", loccode);
                    objSQLConnection.Execute(oCmd, paraname, 0);
                }
                return dt;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Records one row's validation result, FAILUREVALIDATION or SUCCESSVALIDATION, for an
        /// account against the file and office. Failures are logged and swallowed, so a failed
        /// count update never stops validation.
        /// </summary>
        public void UpdateStatusCount(string accountId, int fileId, string validationtype, int loccode)
        {
            try
            {
                string[] strParaname = new string[1];
                PGSqlConnection objSQLConnection = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]));
                NpgsqlCommand oCmd = new NpgsqlCommand("bulkbilling_updatebilledstatuscount");
                oCmd.Parameters.AddWithValue("accountid", accountId);
                oCmd.Parameters.AddWithValue("fieldid", fileId);
                oCmd.Parameters.AddWithValue("validationtype", validationtype);
                oCmd.Parameters.AddWithValue("loccode", loccode);
                oCmd.Parameters.Add("status", NpgsqlTypes.NpgsqlDbType.Text).Direction = ParameterDirection.Output;
                strParaname[0] = "status";
                strParaname = objSQLConnection.Execute(oCmd, strParaname, 1);
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
            }
        }

        /// <summary>
        /// Checks one sheet row against its fetched account row and returns every problem found,
        /// not just the first, so a row can produce several errors. The fetched table must have at
        /// least one row, since only row 0 is read. An exception partway through adds a generic
        /// Exception error to what has been collected so far, and that list is returned.
        /// </summary>
        public List<ErrorValidation> ValidateEachParameter(DataTable dt, string officeCode, int i, List<ErrorValidation> listErrorValidation, DataRow row)
        {
            try
            {
                listErrorValidation = new List<ErrorValidation>();
                // A new instance is created only to call FetchMeterStatusDet, so each validated
                // row queries the meter statuses again.
                List<SelectListItem> listddlMeterStatus = GetComboDetails(new ValidateBulkFile().FetchMeterStatusDet());
                var TariffCategory = Convert.ToString(dt.Rows[0]["tariff_category"]);
                var accountID = Convert.ToString(dt.Rows[0]["bi_accountid"]);
                string Tariff = Convert.ToString(dt.Rows[0]["bi_tariff"]);
                int TariffCode = Convert.ToInt32(dt.Rows[0]["bi_tariffcode"]);
                string LocCode = Convert.ToString(dt.Rows[0]["bi_loccode"]);
                int Flag15Days = dt.Rows[0]["c_15days_flag"] is DBNull ? 0 : Convert.ToInt32(dt.Rows[0]["c_15days_flag"]);
                int TODFlag = Convert.ToInt32(dt.Rows[0]["bi_todflg"]);
                int OAFlag = Convert.ToInt32(dt.Rows[0]["open_acces_flag"]);
                double MeterConstant = Convert.ToDouble(dt.Rows[0]["bi_meterconst"]);
                double ir = Convert.ToDouble(dt.Rows[0]["bi_ir"]);
                double readkvah = Convert.ToDouble(dt.Rows[0]["bi_readkvah"]);
                double kwh = row["KWH"] is DBNull ? 0 : Convert.ToDouble(row["KWH"]);
                double kvah = row["KVAH"] is DBNull ? 0 : Convert.ToDouble(row["KVAH"]);
                double maxDemandKW = row["MAX_DEMAND_KW"] is DBNull ? 0 : Convert.ToDouble(row["MAX_DEMAND_KW"]);
                double maxDemandKva = row["MAX_DEMAND_KVA"] is DBNull ? 0 : Convert.ToDouble(row["MAX_DEMAND_KVA"]);
                double pf = row["PF"] is DBNull ? 0 : Convert.ToDouble(row["PF"]);
                // Consumption is the reading advance times the meter constant. With a constant of
                // 2, kWh moving from 1200 to 1350 gives 300 units, and kVAh moving from 1100 to
                // 1220 gives 240. The HT check below compares these two figures.
                double kvahUnits = (kvah - readkvah) * MeterConstant;
                double UnitsConsumed = (kwh - ir) * MeterConstant;
                string prevMeterStatus = Convert.ToString(dt.Rows[0]["bo_meterstatus"]);//previous bill month previous meter status
                int prevMeterStatusID = Convert.ToInt32(dt.Rows[0]["bo_meterstatus_id"]);//previous bill month previous meter status ID
                double MDKWKVA = 0;
                if (TariffCategory == "HT" || TariffCode == 941)
                {
                    MDKWKVA = maxDemandKva;
                }
                else
                {
                    MDKWKVA = maxDemandKW;
                }
                string presentMeterStatus = Convert.ToString(row["METER_STATUS"]);
                int presentMeterStatusID = 0;
                var meterStatus = listddlMeterStatus.FirstOrDefault(item => item.Text.ToUpper().Equals(Convert.ToString(row["METER_STATUS"]).ToUpper()));
                if (meterStatus != null)
                    presentMeterStatusID = Convert.ToInt32(meterStatus.Value);
                int installationStatus = Convert.ToInt32(dt.Rows[0]["instalation_status"]);
                Int16 tcsFlag = Convert.ToInt16(dt.Rows[0]["tcs_flag"] is DBNull ? 0 : Convert.ToInt16(dt.Rows[0]["tcs_flag"]));
                int twoMeterFlag = dt.Rows[0]["two_mtr_flag"] is DBNull ? 0 : Convert.ToInt32(dt.Rows[0]["two_mtr_flag"]);
                string prevReadingdate = Convert.ToString(dt.Rows[0]["bi_prvs_readingdate"]);
                int meterChangeFlag = Convert.ToInt32(dt.Rows[0]["bi_mtr_xchng_flag"]);
                int prevMeterStatusId = Convert.ToInt32(dt.Rows[0]["bi_prev_meter_status"]);
                int dtcFailureFlag = dt.Rows[0]["dtc_fail_flag"] is DBNull ? 0 : Convert.ToInt32(dt.Rows[0]["dtc_fail_flag"]);

                // BULKBILLINGEXCLUDEDTARIFF is a comma-separated list, and the shown list is used
                // when the setting is absent. Entries and the tariff are trimmed and compared
                // ignoring case, so an entry of " bs" excludes tariff "BS", and the loop stops at
                // the first match.
                string excludedTariffs = ConfigurationManager.AppSettings["BULKBILLINGEXCLUDEDTARIFF"] ?? "BPL(UM),PL(UM),BS,CCTV";
                string[] excludedArray = excludedTariffs.Split(new[] { ',' });
                bool isExcluded = false;

                foreach (var excluded in excludedArray)
                {
                    if (excluded.Trim().Equals(Tariff.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        isExcluded = true;
                        break;
                    }
                }

                if (isExcluded)
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "CONSUMER_ID",
                        columnNumber = "1",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer Id {accountID} belong to {Tariff} is not allowed for bulk billing. Excluded category - {excludedTariffs} ",
                        Type = "KVAH"
                    };
                    listErrorValidation.Add(errorValidation);
                }

                if (ir >= 0 )
                {
                    if (!decimal.TryParse(Convert.ToString(maxDemandKW), out decimal parsedValue))
                    {
                        ErrorValidation errorValidation = new ErrorValidation()
                        {
                            columnName = "MAX_DEMAND_KW",
                            columnNumber = "3",
                            rowNumber = Convert.ToString(i),
                            message = "MAX_DEMAND_KW should be numeric value",
                            Type = "MAX_DEMAND_KW should be numeric value"
                        };
                        listErrorValidation.Add(errorValidation);
                    }
                }

                if (readkvah >= 0)
                {
                    if (!decimal.TryParse(Convert.ToString(maxDemandKva), out decimal parsedValue))
                    {
                        ErrorValidation errorValidation = new ErrorValidation()
                        {
                            columnName = "MAX_DEMAND_KVA",
                            columnNumber = "6",
                            rowNumber = Convert.ToString(i),
                            message = "MAX_DEMAND_KVA should be numeric value",
                            Type = "MAX_DEMAND_KVA should be numeric value"
                        };
                        listErrorValidation.Add(errorValidation);
                    }
                }

                // A set 15-day flag rejects the row. The message formats bi_prvs_readingdate with
                // Convert.ToDateTime, so an empty or unparsable date there throws and the row gets
                // the generic exception error instead.
                if (Flag15Days == 1)
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "CONSUMER_ID",
                        columnNumber = "1",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer Id {accountID} Bill has been Issued on {Convert.ToDateTime(prevReadingdate).ToString("dd-MMM-yyyy")}, Cannot Proceed for Billing if the Billing Cycle is within 15 Days...",
                        Type = "KVAH"
                    };
                    listErrorValidation.Add(errorValidation);
                }

                // The account's location code must begin with the office code: office 12 accepts
                // location 1203 but not location 2120.
                if (!LocCode.StartsWith(officeCode))
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "CONSUMER_ID",
                        columnNumber = "1",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer ID {accountID} :  does not belong to your location ",
                        Type = "CONSUMER_ID"
                    };
                    listErrorValidation.Add(errorValidation);
                }

                // Reading checks are skipped for statuses containing IDF, DC or PROV. This is the
                // same uppercase, case-sensitive test the second pass uses before replacing those
                // readings with the previous ones.
                if (!(new[] { "IDF", "DC", "PROV" }).Any(status => presentMeterStatus.Contains(status.ToUpper())))
                {
                    // A new kWh below the stored one is rejected. Since blank cells read as 0, an
                    // empty KWH cell fails whenever the stored reading is above 0.
                    if (ir > kwh)
                    {
                        ErrorValidation errorValidation = new ErrorValidation()
                        {
                            columnName = "KWH",
                            columnNumber = "2",
                            rowNumber = Convert.ToString(i),
                            message = $"Consumer ID {accountID} : KWH cannot be smaller than the existing KWH {ir}",
                            Type = "KWH"
                        };
                        listErrorValidation.Add(errorValidation);
                    }

                    if (readkvah > kvah)
                    {
                        ErrorValidation errorValidation = new ErrorValidation()
                        {
                            columnName = "KVAH",
                            columnNumber = "4",
                            rowNumber = Convert.ToString(i),
                            message = $"Consumer ID {accountID} : KVAH cannot be smaller than the existing KVAH {readkvah}",
                            Type = "KVAH"
                        };
                        listErrorValidation.Add(errorValidation);
                    }

                    // kVAh below kWh is rejected only when both the stored and the new kVAh are
                    // above 0 and the kVAh reading has moved. Stored kVAh 900, kWh 1350 and kVAh
                    // 1000 fail, while kVAh left at 900 passes.
                    if (readkvah > 0 && kvah < kwh && kvah>0)
                    {
                        if(kvah!=readkvah)
                        {
                            ErrorValidation errorValidation = new ErrorValidation()
                            {
                                columnName = "KVAH",
                                columnNumber = "4",
                                rowNumber = Convert.ToString(i),
                                message = $"Consumer ID {accountID} : KVAH cannot be smaller than the KWH entered {kwh}",
                                Type = "KVAH"
                            };
                            listErrorValidation.Add(errorValidation);
                        }

                       
                    }
                }
                // Installation status 4 and the sheet status OK (Disconnected), compared ignoring
                // case, must go together; either one without the other fails.
                if (dt.Rows.Count > 0 && installationStatus.Equals(4) && !presentMeterStatus.Equals("OK (Disconnected)", StringComparison.OrdinalIgnoreCase))
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "METER_STATUS",
                        columnNumber = "8",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer ID {accountID} belongs to DC_NP bill METER_STATUS should be for this OK (DISCONNECTED)",
                        Type = "METER_STATUS"
                    };
                    listErrorValidation.Add(errorValidation);
                }
                if (dt.Rows.Count > 0 && !installationStatus.Equals(4) && presentMeterStatus.Equals("OK (Disconnected)", StringComparison.OrdinalIgnoreCase))
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "METER_STATUS",
                        columnNumber = "8",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer ID {accountID} does not belongs to DC_NP bill METER_STATUS should not be OK (DISCONNECTED)",
                        Type = "METER_STATUS"
                    };
                    listErrorValidation.Add(errorValidation);
                }
                // For HT or tariff code 941, kWh consumption may not exceed kVAh consumption, so
                // the 300 against 240 from the example above fails.
                if ((TariffCategory == "HT" || TariffCode == 941) && UnitsConsumed > kvahUnits)
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "KWH",
                        columnNumber = "2",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer ID {accountID} : KWH Consumption {UnitsConsumed} cannot be greater than the KVAH Consumption {kvahUnits}",
                        Type = "KWH"
                    };
                    listErrorValidation.Add(errorValidation);
                }

                // TOD and open access consumers are rejected whatever their readings.
                if (TODFlag == 1)
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "CONSUMER_ID",
                        columnNumber = "1",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer ID {accountID} : belongs to TOD, cannot get billed in the Bulk Billing",
                        Type = "CONSUMER_ID"
                    };
                    listErrorValidation.Add(errorValidation);
                }
                if (OAFlag == 1)
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "CONSUMER_ID",
                        columnNumber = "1",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer ID {accountID} : belongs to Open Access, cannot get billed in the Bulk Billing",
                        Type = "CONSUMER_ID"
                    };
                    listErrorValidation.Add(errorValidation);
                }
                // A two_mtr_flag of 0 or 1 passes; only values above 1 are rejected.
                if (twoMeterFlag > 1)
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "CONSUMER_ID",
                        columnNumber = "1",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer ID {accountID} : having more than one meter ,cannot get billed in the Bulk Billing",
                        Type = "CONSUMER_ID"
                    };
                    listErrorValidation.Add(errorValidation);
                }
                // The DTC failure flag and the sheet status OK (DTC Failure), compared ignoring
                // case, must agree both ways, in the same way as the disconnection pair above.
                if (dtcFailureFlag != 1 && presentMeterStatus.Equals("OK (DTC Failure)", StringComparison.OrdinalIgnoreCase))
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "METER_STATUS",
                        columnNumber = "8",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer ID {accountID} does not belong to DTC failure METER_STATUS should not be OK (DTC Failure)",
                        Type = "METER_STATUS"
                    };
                    listErrorValidation.Add(errorValidation);
                }
                if (dtcFailureFlag == 1 && !presentMeterStatus.Equals("OK (DTC Failure)", StringComparison.OrdinalIgnoreCase))
                {
                    ErrorValidation errorValidation = new ErrorValidation()
                    {
                        columnName = "METER_STATUS",
                        columnNumber = "8",
                        rowNumber = Convert.ToString(i),
                        message = $"Consumer ID {accountID} belongs to DTC failure METER_STATUS should be OK (DTC Failure)",
                        Type = "METER_STATUS"
                    };
                    listErrorValidation.Add(errorValidation);
                }
            }
            catch (Exception ex)
            {
                // The generic error carries the row number but no column. The method still returns
                // normally, so FetchAccountIdDetails treats the row as failed rather than
                // stopping.
                ErrorValidation errorValidation = new ErrorValidation()
                {
                    columnName = "Exception",
                    columnNumber = "",
                    rowNumber = Convert.ToString(i),
                    message = "Something went wrong while validating the details of Consumer ID",
                    Type = "Exception"
                };
                listErrorValidation.Add(errorValidation);
                clsErrorLog.LogError(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);

            }
            return listErrorValidation;
        }
        /// <summary>
        /// Returns indented JSON for a copy of the table in which every column is a string. The
        /// copy's columns are retyped before any row is added, because a DataColumn's type can only
        /// change while it holds no data. Values are converted to text as they are assigned. If
        /// copying fails, the error is logged and whatever rows were already copied are still
        /// serialized.
        /// </summary>
        public static string SerializeDataTable(DataTable dt)
        {
            DataTable newDt = dt.Clone();
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings()
            {
                Converters = new List<JsonConverter> { new DataTableConverter() },
                Formatting = Newtonsoft.Json.Formatting.Indented
            };
            try
            {
                foreach (DataColumn c in newDt.Columns)
                {
                    c.DataType = typeof(string);
                }

                foreach (DataRow row in dt.Rows)
                {
                    DataRow newdr = newDt.NewRow();

                    foreach (DataColumn col in newDt.Columns)
                    {
                        newdr[col.ColumnName] = row[col.ColumnName];
                    }

                    newDt.Rows.Add(newdr);
                }
            }

            catch (Exception ex)
            {
                clsErrorLog.LogError(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
            }
            return JsonConvert.SerializeObject(newDt, jsonSerializerSettings);
        }
        /// <summary>
        /// Turns a two-column table into list items, with column 0 as Value and column 1 as Text,
        /// optionally led by a strSelect placeholder with Value 0. Errors are logged and the items
        /// built so far are returned, so a table with fewer than two columns yields only the
        /// placeholder, if one was given.
        /// </summary>
        public static List<SelectListItem> GetComboDetails(DataTable dt, string strSelect = "")
        {
            List<SelectListItem> lstitems = new List<SelectListItem>();
            try
            {

                if (strSelect.Length > 0)
                {
                    lstitems.Add(new SelectListItem { Text = strSelect, Value = "0" });
                }
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        lstitems.Add(new SelectListItem
                        {
                            Text = Convert.ToString(dr[1]),
                            Value = Convert.ToString(dr[0])
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
            }
            return lstitems;
        }

        /// <summary>
        /// Sets the instance DueDate field as a side effect: the sheet row's own due date, or the
        /// billing data's when the sheet leaves it blank.
        /// </summary>
        private string GetDueDate(DataRow dr, DataRow row)
        {
            // DBNull.ToString() is empty, so a blank cell takes this branch whatever the column
            // type, and a DBNull due_date becomes empty text.
            if(row["DUE_DATE(DD-MON-YYYY)"].ToString()=="")
            {
                DueDate = dr["due_date"] is DBNull? "" : Convert.ToString(dr["due_date"]);
            }
            else
            {
                // A DateTime cell becomes yyyy-MM-dd. A text cell passes through unchanged, so
                // text due dates keep whatever layout the sheet used.
                DueDate = row["DUE_DATE(DD-MON-YYYY)"] is DateTime due ? due.ToString("yyyy-MM-dd") : Convert.ToString(row["DUE_DATE(DD-MON-YYYY)"]);
            }
            return DueDate;
        }

        /// <summary>
        /// Passes the validated JSON, the creator and the file ID to the insert procedure through
        /// the "pgSqlSlave" connection. A non-numeric FileID throws before any call is made.
        /// </summary>
        public DataTable InsertValidated_Data(string Json, string FileID, int CRBY)
        {
            try
            {
                PGSqlConnection objSQLConnection = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]), "pgSqlSlave");
                NpgsqlCommand ocmd = new NpgsqlCommand("insert_bulkfile_billing_details");
                NpgsqlParameter param = new NpgsqlParameter("json_data", NpgsqlTypes.NpgsqlDbType.Text);
                param.Value = Json;
                ocmd.Parameters.Add(param);

                NpgsqlParameter param1 = new NpgsqlParameter("crby", NpgsqlTypes.NpgsqlDbType.Integer);
                param1.Value = CRBY;
                ocmd.Parameters.Add(param1);

                NpgsqlParameter param2 = new NpgsqlParameter("srbd_id", NpgsqlTypes.NpgsqlDbType.Integer);
                param2.Value = Convert.ToInt32(FileID);
                ocmd.Parameters.Add(param2);

                // The procedure's result table is returned as it comes. On failure, the error is
                // logged and rethrown with its original stack trace.
                DataTable dt = objSQLConnection.FetchDataTable(ocmd);

                return dt;
            }
            catch (Exception exp)
            {
                clsErrorLog.LogError(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, exp.Message, "BULKBILLING_VALIDATION_CONSOLE", exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Declared with initializers, so a new instance starts with empty strings and zero FAC
        /// figures rather than nulls. sTariff is replaced from bi_tariff in the second pass of
        /// FetchAccountIdDetails.
        /// </summary>
        public string sTariff { get; set; } = "";
        public double dFACRate { get; set; } = 0;
        public double dFACAmount { get; set; } = 0;
        public string ECDetails { get; set; } = "";
        public string FACDetails { get; set; } = "";
        public string BulksupplyDetails { get; set; } = "";
        public string GJBulksupplyDetails { get; set; } = "";

        public string GJFACDetails { get; set; } = "";
        public string RuralRebateDetails { get; set; } = "";
        public string GJRuralRebateDetails { get; set; } = "";
        public string RebateDetails { get; set; } = "";
        public string GJRebateDetails { get; set; } = "";
    }
}
