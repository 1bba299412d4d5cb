/*
 * Generates bills in bulk for one uploaded file. CalculateBulkBill reads the file's unbilled
 * installations for a location from PostgreSQL, maps each row onto a BillGeneration input object,
 * and keeps the bill that CalculateBill returns for it. The collected bills go to SaveBulkBill,
 * which drops every account that CheckDuplicateBill reports with status -1 and records a failure
 * count for it. The remaining bills are passed to SaveUpdateBill, which saves them one by one over
 * a single connection object and records a success count for each, then calls
 * UpdateBillingFileDownloadStatus. PDFs are built only after that save returns, and duplicate and
 * save errors reach the caller as ErrorValidation entries in the returned ValidateBulkFile.
 */
using ZALDENIX.PGSQL.DAL;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Reflection;
using System.Web;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    /// <summary>
    /// The class has no fields, and every method builds its own connection objects from the
    /// pgSQLPassword setting, so calls share no state through the instance.
    /// </summary>
    class BillCalculation
    {
        /// <summary>
        /// The result is whatever SaveBulkBill returns, or the fresh ValidateBulkFile created below
        /// when the query yields no rows or anything before the save throws. userId is only passed
        /// on to the save.
        /// </summary>
        public ValidateBulkFile CalculateBulkBill(int fileId, int locCode, int userId)
        {
           
            ValidateBulkFile obj = new ValidateBulkFile();
            // Each setting falls back to a built-in value when its key is absent. A present but
            // non-numeric value throws here, outside the try, so that exception reaches the caller
            // instead of being logged.
            int iClientCode = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["CLIENTCODE"] ?? "200");
            double dBPLunits = Convert.ToDouble(System.Configuration.ConfigurationManager.AppSettings["BPLUNITS"] ?? "30");
            double dGJUnits = Convert.ToDouble(System.Configuration.ConfigurationManager.AppSettings["GJUNITS"] ?? "200");
            double dLT1Units = Convert.ToDouble(System.Configuration.ConfigurationManager.AppSettings["LT1UNITS"] ?? "30");
            try
            {
                // listBillGenerate collects the calculated bills, while objCalcDetails is the
                // input object that is refilled for each row.
                List<BillGeneration> listBillGenerate = new List<BillGeneration>();
                BillGeneration objCalcDetails = new BillGeneration();
                
                DataTable dtInstallations = new DataTable();
                // The read uses the two-argument constructor with "pgSqlSlave", whereas the
                // duplicate check and the saves below build their connections from the password
                // setting alone.
                PGSqlConnection objDAL = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]), "pgSqlSlave");
                // The stored procedure is called by name with the file id and location, and every
                // row it returns becomes one bill.
                NpgsqlCommand objCmd = new NpgsqlCommand("bulkfilegen_getunbilledinstallation");
                objCmd.Parameters.AddWithValue("id", fileId);
                objCmd.Parameters.AddWithValue("loccode", locCode);

                dtInstallations = objDAL.FetchDataTable(objCmd);
                // With no rows, SaveBulkBill is not called, nothing is saved, and obj stays the
                // fresh instance created above.
                if (dtInstallations.Rows.Count > 0)
                {
                    // A conversion failure in any row jumps to the catch, so the rows already
                    // calculated are discarded and nothing from this file is saved.
                    foreach (DataRow dr in dtInstallations.Rows)
                    {
                        // The account id is set first so the progress line can name it. The later
                        // sAccountid assignment reads the same column, because DataRow matches
                        // column names ignoring case when there is no exact match.
                        objCalcDetails.sAccountid = Convert.ToString(dr["SACCOUNTID"] ?? "");
                        System.Console.WriteLine("Calculating Bill for the account id "+ objCalcDetails.sAccountid + " present in file - " + fileId);
                        objCalcDetails.ClientCode = iClientCode;
                        objCalcDetails.sMRCode = Convert.ToString(dr["sMRCode"] ?? "");
                        // sInfyMRCode is filled from the same sMRCode column, and SaveUpdateBill
                        // falls back to it when a bill's sMRCode is empty.
                        objCalcDetails.sInfyMRCode = Convert.ToString(dr["sMRCode"] ?? "");
                        objCalcDetails.IsGovtPvtInst = Convert.ToString(dr["IsGovtPvtInst"] ?? "");
                        objCalcDetails.LocCode = Convert.ToInt32(dr["LocCode"] ?? "");
                        objCalcDetails.sSubdivision = Convert.ToString(dr["sSubdivision"] ?? "");
                        objCalcDetails.sAccountid = Convert.ToString(dr["sAccountid"] ?? "");
                        objCalcDetails.sRRNo = Convert.ToString(dr["sRRNo"] ?? "");
                        objCalcDetails.CurMeterStatus = Convert.ToString(dr["sCurMnthMeterStatusName"] ?? "");
                        objCalcDetails.sPrevMnthMeterStatus = Convert.ToString(dr["sPrevMnthMeterStatus"] ?? "");
                        objCalcDetails.MeterConstant = Convert.ToDouble(dr["MeterConstant"] ?? "");
                        objCalcDetails.MeterConstantSecondary = Convert.ToDouble(dr["MeterConstantSecondary"] ?? "");
                        // A zero secondary constant is replaced by the primary one. For example,
                        // MeterConstant 2 with MeterConstantSecondary 0 leaves both at 2, while a
                        // non-zero secondary such as 3 is kept.
                        if (objCalcDetails.MeterConstantSecondary == 0)
                        {
                            objCalcDetails.MeterConstantSecondary = Convert.ToDouble(dr["MeterConstant"] ?? "");
                        }
                        // FR and dPresentReading are both filled from the dPresentReading column.
                        objCalcDetails.FR = Convert.ToDouble(dr["dPresentReading"] ?? "");
                        objCalcDetails.FinalArrears = Convert.ToDouble(dr["FinalArrears"] ?? "");
                        objCalcDetails.HdnLocCode = Convert.ToInt32(dr["HdnLocCode"] ?? "");
                        objCalcDetails.IsImageEligible = Convert.ToInt32(dr["IsImageEligible"] ?? "");
                        objCalcDetails.AbNormal_Per = Convert.ToInt32(dr["AbNormal_Per"] ?? "");
                        objCalcDetails.SubNormal_Per = Convert.ToInt32(dr["SubNormal_Per"] ?? "");
                        objCalcDetails.PrevBillNo = Convert.ToString(dr["PrevBillNo"] ?? "");
                        objCalcDetails.shiddenAccountid = Convert.ToString(dr["shiddenAccountid"] ?? "");
                        objCalcDetails.sReadingDate = Convert.ToString(dr["sReadingDate"] ?? "");
                        objCalcDetails.sCurMnthMeterStatus = Convert.ToString(dr["sCurMnthMeterStatus"] ?? "");
                        objCalcDetails.dPresentReading = Convert.ToDouble(dr["dPresentReading"] ?? "");
                        objCalcDetails.IR = Convert.ToDouble(dr["IR"] ?? "");
                        objCalcDetails.Kvahp = Convert.ToDouble(dr["Kvahp"] ?? "");
                        objCalcDetails.dIRReadKVAh = Convert.ToDouble(dr["dIRReadKVAh"] ?? "");
                        objCalcDetails.RecordedPF = Convert.ToDouble(dr["RecordedPF"] ?? "");
                        objCalcDetails.RecordedBMD = Convert.ToDouble(dr["RecordedBMD"] ?? "");
                        objCalcDetails.dNetConsumption = Convert.ToDouble(dr["dNetConsumption"] ?? "");
                        // These four columns are converted without a ?? fallback, and they behave
                        // on DBNull exactly like the other numeric columns.
                        objCalcDetails.AssessedUnits = Convert.ToDouble(dr["AssessedUnits"]);
                        objCalcDetails.dRecordedContractDemandKVA = Convert.ToDouble(dr["dRecordedContractDemandKVA"]);
                        objCalcDetails.LoadHp = Convert.ToDouble(dr["LoadHp"]);
                        objCalcDetails.Loadkw = Convert.ToDouble(dr["Loadkw"]);
                        objCalcDetails.TariffCode = Convert.ToInt32(dr["TariffCode"] ?? "");
                        objCalcDetails.dDemandCut = Convert.ToDouble(dr["dDemandCut"] ?? "");
                        objCalcDetails.sTariff = Convert.ToString(dr["STARIF"] ?? "");
                        objCalcDetails.ConnldKw = Convert.ToDouble(dr["ConnldKw"] ?? "");
                        objCalcDetails.ConnldHp = Convert.ToDouble(dr["ConnldHp"] ?? "");
                        objCalcDetails.AverageUnits = Convert.ToDouble(dr["AverageUnits"] ?? "");
                        objCalcDetails.BM_Month = Convert.ToDouble(dr["BM_Month"] ?? "");
                        objCalcDetails.DL_Month = Convert.ToDouble(dr["DL_Month"] ?? "");
                        objCalcDetails.ActualReadingDate = Convert.ToString(dr["ActualReadingDate"] ?? "");
                        objCalcDetails.prevreadingdate = Convert.ToString(dr["prevreadingdate"] ?? "");
                        objCalcDetails.NoofConn = Convert.ToInt32(dr["NoofConn"] ?? "");
                        objCalcDetails.MCUnits = Convert.ToDouble(dr["MCUnits"] ?? "");
                        objCalcDetails.Load = Convert.ToDouble(dr["Load"] ?? "");
                        objCalcDetails.TrivectorMeter = Convert.ToInt32(dr["TrivectorMeter"] ?? "");
                        objCalcDetails.AveragePF = Convert.ToDouble(dr["AveragePF"] ?? "");
                        objCalcDetails.DateOfService = Convert.ToDateTime(dr["DateOfService"] ?? "");
                        objCalcDetails.TaxExcept = Convert.ToInt32(dr["TaxExcept"] ?? "");
                        objCalcDetails.connected_load = Convert.ToDouble(dr["connected_load"] ?? "");
                        objCalcDetails.bi_dbtflg = Convert.ToInt32(dr["bi_dbtflg"] ?? "");
                        // Rebate, GJ_SUBSIDY_UNITS, CreditorRebate, CrossEnable,
                        // dCrossSubsidyCharges, the lamp fields, CableTVFlag and NOOFPoles get
                        // fixed zero or empty values instead of values from the row.
                        objCalcDetails.Rebate = 0;
                        objCalcDetails.RebateStartDate = Convert.ToString(dr["RebateStartDate"] ?? "");
                        objCalcDetails.RebateEndDate = Convert.ToString(dr["RebateEndDate"] ?? "");
                        objCalcDetails.iSolarRebate = Convert.ToInt32(dr["iSolarRebate"] ?? "");
                        objCalcDetails.iPLOOMRebate = Convert.ToInt32(dr["iPLOOMRebate"] ?? "");
                        objCalcDetails.iCharitableRebate = Convert.ToInt32(dr["iCharitableRebate"] ?? "");
                        objCalcDetails.iHandicapRebate = Convert.ToInt32(dr["iHandicapRebate"] ?? "");
                        objCalcDetails.iIPSetRebate = Convert.ToInt32(dr["iIPSetRebate"] ?? "");
                        objCalcDetails.iFreelightRebate = Convert.ToInt32(dr["iFreelightRebate"] ?? "");
                        objCalcDetails.iMSMERebate = Convert.ToInt32(dr["iMSMERebate"] ?? "");
                        objCalcDetails.iRebateId = Convert.ToInt32(dr["iRebateId"] ?? "");
                        objCalcDetails.DLAdjustment = Convert.ToDouble(dr["DLAdjustment"] ?? "");
                        objCalcDetails.isSolarRoffTopAvail = Convert.ToInt32(dr["isSolarRoffTopAvail"] ?? "");
                        objCalcDetails.GJ_is_eligible = Convert.ToInt32(dr["GJ_is_eligible"] ?? "");
                        objCalcDetails.GJ_BM_Month = Convert.ToDouble(dr["GJ_BM_Month"] ?? "");
                        objCalcDetails.GJ_DL_Month = Convert.ToDouble(dr["GJ_DL_Month"] ?? "");
                        objCalcDetails.GJ_Entitlement_units = Convert.ToDouble(dr["GJ_Entitlement_units"] ?? "");
                        objCalcDetails.GJ_SUBSIDY_UNITS = 0;
                        objCalcDetails.Revised_tariff_diff = Convert.ToDouble(dr["Revised_tariff_diff"] ?? "");
                        objCalcDetails.GJ_Avgunits = Convert.ToDouble(dr["GJ_Avgunits"] ?? "");
                        objCalcDetails.GJ_Registration_date = Convert.ToString(dr["GJ_Registration_date"] ?? "");
                        objCalcDetails.CCBCreditAdj = Convert.ToDouble(dr["CCBCreditAdj"] ?? "");
                        objCalcDetails.CreditorRebate = 0;
                        objCalcDetails.iVoltageClass = Convert.ToInt32(dr["iVoltageClass"] ?? "");
                        objCalcDetails.CrossEnable = 0;
                        objCalcDetails.Others = Convert.ToDouble(dr["Others"] ?? "");
                        objCalcDetails.PromptPayment = Convert.ToDouble(dr["PromptPayment"] ?? "");
                        objCalcDetails.dSundryCharges = Convert.ToDouble(dr["dSundryCharges"] ?? "");
                        objCalcDetails.dVigilanceCharges = Convert.ToDouble(dr["dVigilanceCharges"] ?? "");
                        objCalcDetails.dDandRFeeCharges = Convert.ToDouble(dr["dDandRFeeCharges"] ?? "");
                        objCalcDetails.dDisputeCharges = Convert.ToDouble(dr["dDisputeCharges"] ?? "");
                        objCalcDetails.dCrossSubsidyCharges = 0;
                        objCalcDetails.Arrears = Convert.ToDouble(dr["Arrears"] ?? "");
                        objCalcDetails.dArrearsTax = Convert.ToDouble(dr["dArrearsTax"] ?? "");
                        objCalcDetails.dOLDArrearsTaxInterest = Convert.ToDouble(dr["dOLDArrearsTaxInterest"] ?? "");
                        objCalcDetails.dOLDArrearsTax = Convert.ToDouble(dr["dOLDArrearsTax"] ?? "");
                        objCalcDetails.MD_CGST = Convert.ToDouble(dr["MD_CGST"] ?? "");
                        objCalcDetails.MD_SGST = Convert.ToDouble(dr["MD_SGST"] ?? "");
                        objCalcDetails.INTOnDep = Convert.ToDouble(dr["INTOnDep"] ?? "");
                        objCalcDetails.sSubdivCode = Convert.ToString(dr["sSubdivCode"] ?? "");
                        objCalcDetails.Interest = Convert.ToDouble(dr["Interest"] ?? "");
                        objCalcDetails.sConsName = Convert.ToString(dr["sConsName"] ?? "");
                        objCalcDetails.sConsAddress = Convert.ToString(dr["sConsAddress"] ?? "");
                        objCalcDetails.sRRNo = Convert.ToString(dr["sRRNo"] ?? "");
                        objCalcDetails.shiddenRRNo = Convert.ToString(dr["shiddenRRNo"] ?? "");
                        objCalcDetails.MTR_SLNO = Convert.ToString(dr["MTR_SLNO"] ?? "");
                        objCalcDetails.sPrevMnthMeterStatus = Convert.ToString(dr["sPrevMnthMeterStatus"] ?? "");
                        objCalcDetails.PreMeterStatus = Convert.ToInt32(dr["PreMeterStatus"] ?? "");
                        objCalcDetails.TODFlag = Convert.ToInt32(dr["TODFlag"] ?? "");
                        objCalcDetails.ASD = Convert.ToDouble(dr["ASD"] ?? "");
                        objCalcDetails.TariffCategory = Convert.ToString(dr["TariffCategory"] ?? "");
                        objCalcDetails.MeterRent = Convert.ToDouble(dr["MeterRent"] ?? "");
                        objCalcDetails.LastPaidAmount = Convert.ToDouble(dr["LastPaidAmount"] ?? "");
                        objCalcDetails.LastPaidDate = Convert.ToString(dr["LastPaidDate"] ?? "");
                        objCalcDetails.LastRoundOffAmnt = Convert.ToDouble(dr["LastRoundOffAmnt"] ?? "");
                        objCalcDetails.LampType = 0;
                        objCalcDetails.Lamp_Type_Name = "";
                        objCalcDetails.Lamp_Wattage = "";
                        objCalcDetails.LoadFactor = Convert.ToDouble(dr["LoadFactor"] ?? "");
                        objCalcDetails.CT_PT_ID = Convert.ToInt32(dr["CT_PT_ID"] ?? "");
                        objCalcDetails.TMC_Type = Convert.ToInt32(dr["TMC_Type"] ?? "");
                        objCalcDetails.DivisionName = Convert.ToString(dr["DivisionName"] ?? "");
                        objCalcDetails.SupplyVoltageId = Convert.ToInt32(dr["SupplyVoltageId"] ?? "");
                        objCalcDetails.NoOfDays = Convert.ToInt32(dr["NoOfDays"] ?? "");
                        objCalcDetails.CableTVFlag = 0;
                        objCalcDetails.MeterType = Convert.ToString(dr["MeterType"] ?? "");
                        objCalcDetails.InstStatus = Convert.ToString(dr["InstStatus"] ?? "");
                        objCalcDetails.UMType = Convert.ToInt32(dr["UMType"] ?? "");
                        objCalcDetails.DTC_Capacity = Convert.ToInt32(dr["DTC_Capacity"] ?? "");
                        objCalcDetails.Mtr_Connected = Convert.ToInt32(dr["Mtr_Connected"] ?? "");
                        objCalcDetails.CT_PT_TypeName = Convert.ToString(dr["CT_PT_TypeName"] ?? "");
                        objCalcDetails.ConnectionLocation = Convert.ToString(dr["ConnectionLocation"] ?? "");
                        objCalcDetails.LastCurrBillAmt = Convert.ToDouble(dr["LastCurrBillAmt"] ?? "");
                        objCalcDetails.InstallmentAmt = Convert.ToDouble(dr["InstallmentAmt"] ?? "");
                        objCalcDetails.CheckBounceAmount = Convert.ToDouble(dr["CheckBounceAmount"] ?? "");
                        objCalcDetails.FeederType = Convert.ToString(dr["FeederType"] ?? "");
                        objCalcDetails.OriginalDLAdjustment = Convert.ToDouble(dr["OriginalDLAdjustment"] ?? "");
                        objCalcDetails.NoOfDaysMonth = Convert.ToInt32(dr["NoOfDaysMonth"] ?? "");
                        objCalcDetails.NoOfMonth = Convert.ToInt32(dr["NoOfMonth"] ?? "");
                        objCalcDetails.DTCFailureDays = Convert.ToInt32(dr["DTCFailureDays"] ?? "");
                        objCalcDetails.Diss_Reconn_Days = Convert.ToInt32(dr["Diss_Reconn_Days"] ?? "");
                        objCalcDetails.InstalationStatus = Convert.ToInt32(dr["InstalationStatus"] ?? "");
                        objCalcDetails.DueDate = Convert.ToString(dr["DueDate"] ?? "");
                        objCalcDetails.DTCFailureBM = Convert.ToDouble(dr["DTCFailureBM"] ?? "");
                        objCalcDetails.Diss_Reconn_BM = Convert.ToDouble(dr["Diss_Reconn_BM"] ?? "");
                        objCalcDetails.TCSFlag = Convert.ToInt32(dr["TCSFlag"] ?? "");
                        objCalcDetails.NOOFPoles = 0;
                        objCalcDetails.NOOFLineAmplifiers = Convert.ToInt32(dr["NOOFLineAmplifiers"] ?? "");
                        objCalcDetails.NOOFPassAmplifiers = Convert.ToInt32(dr["NOOFPassAmplifiers"] ?? "");
                        objCalcDetails.dContractDemandKVA = Convert.ToDouble(dr["dContractDemandKVA"] ?? "");
                        // From here on, nullable columns are tested for DBNull explicitly, so a
                        // missing value becomes 0 (or "0" for NO_OF_EMI) instead of throwing.
                        objCalcDetails.HT_Seasonal_Flag = dr["HT_SEASONAL_FLAG"] is DBNull ? 0 : Convert.ToInt32(dr["HT_SEASONAL_FLAG"]);
                        objCalcDetails.Additional_units_kw = dr["ADDITIONAL_UNITS_KW"] is DBNull ? 0 : Convert.ToDouble(dr["ADDITIONAL_UNITS_KW"]);
                        objCalcDetails.Additional_units_kvah = dr["ADDITIONAL_UNITS_KVAH"] is DBNull ? 0 : Convert.ToDouble(dr["ADDITIONAL_UNITS_KVAH"]);
                        objCalcDetails.Mtrtest_units = dr["MTRTEST_UNITS"] is DBNull ? 0 : Convert.ToDouble(dr["MTRTEST_UNITS"]);
                        objCalcDetails.Mtrtest_avg_units = dr["MTRTEST_AVG_UNITS"] is DBNull ? 0 : Convert.ToDouble(dr["MTRTEST_AVG_UNITS"]);
                        objCalcDetails.dContractDemandKVA85Per = dr["DCONTRACTDEMANDKVA85PER"] is DBNull ? 0 : Convert.ToDouble(dr["DCONTRACTDEMANDKVA85PER"]);
                        objCalcDetails.TODIRMorningPeak = dr["TODIRMORNINGPEAK"] is DBNull ? 0 : Convert.ToDouble(dr["TODIRMORNINGPEAK"]);
                        objCalcDetails.TODIRNormalPeak = dr["TODIRNORMALPEAK"] is DBNull ? 0 : Convert.ToDouble(dr["TODIRNORMALPEAK"]);
                        objCalcDetails.TODIRONPeak = dr["TODIRONPEAK"] is DBNull ? 0 : Convert.ToDouble(dr["TODIRONPEAK"]);
                        objCalcDetails.TODIROffPeak = dr["TODIROFFPEAK"] is DBNull ? 0 : Convert.ToDouble(dr["TODIROFFPEAK"]);
                        objCalcDetails.TODFRMorningPeak = dr["TODFRMORNINGPEAK"] is DBNull ? 0 : Convert.ToDouble(dr["TODFRMORNINGPEAK"]);
                        objCalcDetails.TODFRNormalPeak = dr["TODFRNORMALPEAK"] is DBNull ? 0 : Convert.ToDouble(dr["TODFRNORMALPEAK"]);
                        objCalcDetails.TODFROnPeak = dr["TODFRONPEAK"] is DBNull ? 0 : Convert.ToDouble(dr["TODFRONPEAK"]);
                        objCalcDetails.TODFROffPeak = dr["TODFROFFPEAK"] is DBNull ? 0 : Convert.ToDouble(dr["TODFROFFPEAK"]);
                        objCalcDetails.TODIRNormalPeak1 = dr["TODIRNORMALPEAK1"] is DBNull ? 0 : Convert.ToDouble(dr["TODIRNORMALPEAK1"]);
                        objCalcDetails.TODIROnPeak1 = dr["TODIRONPEAK1"] is DBNull ? 0 : Convert.ToDouble(dr["TODIRONPEAK1"]);
                        objCalcDetails.TODIROffPeak1 = dr["TODIROFFPEAK1"] is DBNull ? 0 : Convert.ToDouble(dr["TODIROFFPEAK1"]);
                        objCalcDetails.TariffDiffAmount = dr["TARIFF_DIFF_AMNT"] is DBNull ? 0 : Convert.ToDouble(dr["TARIFF_DIFF_AMNT"]);
                        objCalcDetails.TariffDiffEMIAmount = dr["EMI_AMOUNT"] is DBNull ? 0 : Convert.ToDouble(dr["EMI_AMOUNT"]);
                        objCalcDetails.tariffnoofEMI = dr["NO_OF_EMI"] is DBNull ? "0" : Convert.ToString(dr["NO_OF_EMI"]);
                        // The input gets the raw setting, which is null when the key is absent.
                        // The built-in sentence is applied only to the calculated bill below.
                        objCalcDetails.TariffDiffTagLine = System.Configuration.ConfigurationManager.AppSettings["TARIFFREVISIONTAGLINE"];
                        objCalcDetails.Is_permanent_flag = dr["IS_PERMANENT"] is DBNull ? 0 : Convert.ToInt32(dr["IS_PERMANENT"]);
                        objCalcDetails.BM_Month_temp = dr["BM_TEMPORARYCONN"] is DBNull ? 0 : Convert.ToInt32(dr["BM_TEMPORARYCONN"]);
                        // The configured units value, or 200 without the key, is copied onto every
                        // input before calculation.
                        objCalcDetails.GruhaJyothiUnits = dGJUnits;
                        BillGeneration objGenerateBill = new BillGeneration();
                        // CalculateBill is called on a new instance with the filled input, and
                        // only the object it returns is kept.
                        objGenerateBill = objGenerateBill.CalculateBill(objCalcDetails);
                        
                        // These three values are set on the returned bill after calculation, so
                        // they come from the row or the settings whatever CalculateBill produced.
                        // A DBNull in INSTALLMENT_NOOFEMI becomes an empty string.
                        objGenerateBill.Installment_NoOfEMI = Convert.ToString(dr["INSTALLMENT_NOOFEMI"] ?? "");
                        objGenerateBill.Balance_EMI = dr["BALANCE_EMI"] is DBNull ? 0 : Convert.ToDouble(dr["BALANCE_EMI"]);
                        objGenerateBill.TariffDiffTagLine = System.Configuration.ConfigurationManager.AppSettings["TARIFFREVISIONTAGLINE"] ??
                                    "The current bill includes the new tariff difference amount as per the MSERC-approved Distribution Tariff for 2024-25, to be collected in nine equal installments. For any queries, please contact the AEEs of the respective sub-divisions.";
                        System.Console.WriteLine("Clculation Bill Done for the account id " + objCalcDetails.sAccountid + " present in file - " + fileId);
                        listBillGenerate.Add(objGenerateBill);
                        // A fresh input object per row means the next row's assignments cannot
                        // reach the bill just added, even if CalculateBill handed back its own
                        // argument.
                        objCalcDetails = new BillGeneration();
                    }
                    System.Console.WriteLine("Saving Billed started for account id present in file - "+ fileId);
                    // Every row is calculated before any is saved, so the duplicate check and the
                    // save run once over the whole file.
                    obj = SaveBulkBill(listBillGenerate,userId,fileId, locCode);
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the class and method names under the console's tag and
                // is not rethrown, so the caller receives obj as it stood when the exception
                // occurred.
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
            }

            return obj;
        }
        /// <summary>
        /// First removes every bill whose account is already billed for its reading date, and
        /// records a CONSUMER_ID error and a FAILUREBILLING count for each. Then it saves the rest
        /// and builds the PDFs. The returned object carries the duplicate errors and, when a save
        /// fails, that error. The status set on objCalcDetails is not returned.
        /// </summary>
        public ValidateBulkFile SaveBulkBill(List<BillGeneration> listBillGenerate, int userId, int fileId, int locCode)
        {
            // The error list is created up front so that both the duplicate loop and the catch can
            // add to it.
            ValidateBulkFile obj = new ValidateBulkFile() { listErrorValidation = new List<ErrorValidation>() };
            string[] arr = new string[2];
            // One input object is reused for every duplicate check and then for the save.
            // CheckDuplicateBill returns the instance it was given, so only the account id,
            // reading date, status and message change on each pass.
            BillGeneration objCalcDetails = new BillGeneration();
            int iClientCode = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["CLIENTCODE"] ?? "200");
            double dBPLunits = Convert.ToDouble(System.Configuration.ConfigurationManager.AppSettings["BPLUNITS"] ?? "30");
            double dGJUnits = Convert.ToDouble(System.Configuration.ConfigurationManager.AppSettings["GJUNITS"] ?? "200");
            try
            {

                // The loop walks the live list while removing from it. For example, with [A, B, C]
                // and B already billed at i = 1, B is removed to leave [A, C], i drops to 0, and
                // the increment brings it back to 1, so C is checked next.
                for (int i = 0; i < listBillGenerate.Count; i++)
                {
                    // Only the hidden account id and the reading date are copied in, because those
                    // are the two values CheckDuplicateBill sends to the database.
                    objCalcDetails.shiddenAccountid = listBillGenerate[i].shiddenAccountid;
                    System.Console.WriteLine("Checking duplicate bill for the account id " + objCalcDetails.shiddenAccountid + " present in file - " + fileId);
                    objCalcDetails.sReadingDate = listBillGenerate[i].sReadingDate;
                    objCalcDetails = CheckDuplicateBill(objCalcDetails);
                    // CheckDuplicateBill also sets -1 when its own call fails, so an account whose
                    // check throws is treated here as already billed and is dropped with the same
                    // message.
                    if (objCalcDetails.StatusId == -1)
                    {
                        ErrorValidation objErrorValidation = new ErrorValidation()
                        {
                            columnName = "CONSUMER_ID",
                            columnNumber = "1",
                            rowNumber = "",
                            message = "Bill already generated for the Consumer Id " + objCalcDetails.shiddenAccountid,
                            Type = "CONSUMER_ID"
                        };
                        obj.listErrorValidation.Add(objErrorValidation);
                        ValidateBulkFile objValidateBulkFile = new ValidateBulkFile();
                        // The failure count is recorded through a new ValidateBulkFile for each
                        // duplicate, keyed by hidden account id, file and location.
                        objValidateBulkFile.UpdateStatusCount(objCalcDetails.shiddenAccountid, fileId, "FAILUREBILLING", locCode);
                        // RemoveAll drops every entry with this account id, ignoring case, not
                        // only entry i.
                        listBillGenerate.RemoveAll(b => b.shiddenAccountid.Equals(objCalcDetails.shiddenAccountid, StringComparison.OrdinalIgnoreCase));
                        i--;
                    }
                }
               
                if (listBillGenerate.Count > 0)
                {
                    // The shared object's sMRCode is set to "0" before the save. SaveUpdateBill
                    // passes this value, not each bill's own code, to
                    // UpdateBillingFileDownloadStatus.
                    objCalcDetails.sMRCode = "0";
                    objCalcDetails = SaveUpdateBill(objCalcDetails, listBillGenerate, userId, fileId, locCode);
                    // ConvertHtmlToPdf receives the object returned by SaveUpdateBill, whose
                    // lstSaveCalcDet is the surviving list with bill numbers filled in. If the
                    // save throws, no PDF is built.
                    PdfGenerator.ConvertHtmlToPdf(objCalcDetails, locCode, fileId);
                    arr[0] = "5";
                    arr[1] = "Calculation Bulk saved";
                }
                else
                {
                    // This branch runs when the list was empty on entry or every account was a
                    // duplicate, and in that case nothing is saved and no PDF is built.
                    objCalcDetails.StatusId = 4;
                }
                
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
                // A failed save is returned as an error of the file, so it is reported.
                obj.listErrorValidation.Add(new ErrorValidation() { columnName = "GENERAL", columnNumber = "", rowNumber = "", message = ex.Message, Type = "GENERAL" });
            }
            return obj;
        }
        public void GenerateBulkPDF()
        {
        }
        /// <summary>
        /// Asks sp_check_duplicates whether the account already has a bill for the reading date,
        /// and writes the returned status and message onto the same object it returns.
        /// </summary>
        public BillGeneration CheckDuplicateBill(BillGeneration objCalcDetails)
        {
            try
            {
                string[] arr = new string[2];
                // The connection is built from the password setting through ConfigurationSettings,
                // without the second argument used by the installation read.
                PGSqlConnection objDAL = new PGSqlConnection(Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["pgSQLPassword"]));
                NpgsqlCommand objCmd = new NpgsqlCommand("sp_check_duplicates");
                objCmd.Parameters.AddWithValue("accountid", objCalcDetails.shiddenAccountid);
                // The reading date goes to the procedure as the string held on the object, with no
                // parsing here.
                objCmd.Parameters.AddWithValue("reading_date", objCalcDetails.sReadingDate);
               
                objCmd.Parameters.Add("sStatus", NpgsqlDbType.Integer);
                objCmd.Parameters.Add("sMessage", NpgsqlDbType.Text);
                objCmd.Parameters["sStatus"].Direction = System.Data.ParameterDirection.Output;
                objCmd.Parameters["sMessage"].Direction = System.Data.ParameterDirection.Output;
                arr[0] = "sStatus";
                arr[1] = "sMessage";
                // Execute receives the output parameter names and the count 2. Its returned array
                // is read as status first and message second.
                arr = objDAL.Execute(objCmd, arr, 2);
                // A null status converts to 0, which SaveBulkBill does not treat as a duplicate,
                // because only -1 counts as one.
                objCalcDetails.StatusId = Convert.ToInt32(arr[0]);
                objCalcDetails.message = arr[1];

            }
            catch (Exception ex)
            {
                // Failures are not rethrown. The object comes back with status -1 and a generic
                // message, and the logged exception holds the real cause.
                objCalcDetails.StatusId = -1;
                objCalcDetails.message = "Something went wrong";
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
            }
            return objCalcDetails;
        }
        /// <summary>
        /// Saves every bill in lstData through one shared connection object, marking each account a
        /// billing success as soon as its save returns. On the first failure it calls RollBackTrans
        /// on that object and rethrows to SaveBulkBill.
        /// </summary>
        public BillGeneration SaveUpdateBill(BillGeneration objCalcDetails, List<BillGeneration> lstData, int userId, int fileId, int locCode)
        {
            string[] retData = new string[2];
            // The connection object is created before the try and handed to each SaveDetails call,
            // so the RollBackTrans in the catch acts on that same object.
            PGSqlConnection objDAL = new PGSqlConnection(Convert.ToString(System.Configuration.ConfigurationManager.AppSettings["pgSQLPassword"]));
            try
            {
                // lstSaveCalcDet is set to the very list passed in, not a copy, so bill numbers
                // written through either name land in the same entries.
                objCalcDetails.lstSaveCalcDet = lstData;
                for (int i = 0; i < objCalcDetails.lstSaveCalcDet.Count; i++)
                {
                    // objBill refers to the list entry itself, not a copy. The empty sMRCode
                    // fallbacks below therefore change the stored bill.
                    var objBill = lstData[i];

                    if (objBill.sMRCode == "") { objBill.sMRCode = lstData[i].sMRCode; }
                    // The second fallback uses sInfyMRCode, which CalculateBulkBill filled from
                    // the row's sMRCode column.
                    if (objBill.sMRCode == "") { objBill.sMRCode = lstData[i].sInfyMRCode; }
                    System.Console.WriteLine("Saving bill for the account id " + objBill.shiddenAccountid + " present in file - " + fileId);
                    // SaveDetails is called on the shared object with the bill to store, and the
                    // first element of the array it returns is used as the bill number.
                    retData = objCalcDetails.SaveDetails(objBill, userId, objDAL, fileId);
                    ValidateBulkFile objValidateBulkFile = new ValidateBulkFile();
                    // The success count is recorded for each account right after its save, before
                    // later bills in the list are tried.
                    objValidateBulkFile.UpdateStatusCount(objBill.shiddenAccountid, fileId,"SUCCESSBILLING", locCode);
                    // This is called once per bill with the shared object's values. sMRCode is the
                    // "0" set by SaveBulkBill, and sReadingDate is whichever date the last pass of
                    // the duplicate loop copied in. It uses its own connection object rather than
                    // objDAL.
                    UpdateBillingFileDownloadStatus(objCalcDetails.sMRCode, objCalcDetails.sReadingDate);
                    objCalcDetails.Billnumber = retData[0];
                    // Both sides name the same entry because lstSaveCalcDet is lstData.
                    // objCalcDetails.Billnumber above is overwritten on each pass and ends up
                    // holding the last saved bill's number.
                    objCalcDetails.lstSaveCalcDet[i].Billnumber = lstData[i].Billnumber = retData[0];
                    objCalcDetails.StatusId = 1;
                }
            }
            catch (Exception)
            {
                // Success counts for bills saved earlier in the loop were already recorded through
                // separate ValidateBulkFile objects before this rollback runs.
                objDAL.RollBackTrans();
                throw;
            }
            return objCalcDetails;
        }
        /// <summary>
        /// Sends an MR code and reading day to bulk_bill_update_file_status and returns the
        /// procedure's status and message pair.
        /// </summary>
        public string[] UpdateBillingFileDownloadStatus(string MRCode, string ReadingDay)
        {
            string[] arr = new string[2];
            try
            {
                PGSqlConnection objDAL = new PGSqlConnection(Convert.ToString(System.Configuration.ConfigurationSettings.AppSettings["pgSQLPassword"]));
                // The reading day is parsed with the current culture and sent as text with a
                // four-digit year, two-digit month and two-digit day joined by hyphens. An
                // unparsable string throws here.
                string dd = Convert.ToDateTime(ReadingDay).ToString("yyyy-MM-dd");
                NpgsqlCommand objCmd = new NpgsqlCommand("bulk_bill_update_file_status");
                // MRCode must be an integer string, so the "0" passed from SaveUpdateBill becomes
                // 0.
                objCmd.Parameters.AddWithValue("mrcode", Convert.ToInt32(MRCode));
                objCmd.Parameters.AddWithValue("readingday", dd);
                objCmd.Parameters.Add("status", NpgsqlDbType.Text);
                objCmd.Parameters.Add("message", NpgsqlDbType.Text);
                objCmd.Parameters["status"].Direction = System.Data.ParameterDirection.Output;
                objCmd.Parameters["message"].Direction = System.Data.ParameterDirection.Output;
                arr[0] = "status";
                arr[1] = "message";
                arr = objDAL.Execute(objCmd, arr, 2);
            }
            catch (Exception ex)
            {
                // Failures propagate to the caller, and from SaveUpdateBill that leads to a
                // rollback and a rethrow.
                throw ex;
            }
            return arr;

        }
    }
}
