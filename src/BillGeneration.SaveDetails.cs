/*
 * Turns one account's finished bill calculation into a set of PostgreSQL insert statements and
 * hands them, with the connection and a shared parameter array, to SaveBillingDetails to run.
 * Before any SQL is built, it adjusts the passed object in place: units are scaled by the number
 * of connections, IR and FR may be reset from their originals, and a missing or too-early due date
 * is replaced with the reading date plus fourteen days. The main ledger row is always built. TOD,
 * solar export, other-charges and secondary-meter rows depend on flags and tariff, and all slab,
 * rebate, subsidy and lamp rows are joined into one semicolon-separated batch string. Every
 * statement identifies the account through the @accountid parameter. After the save, the bill
 * number returned by SaveBillingDetails is written back to the object and the matching bulk-file
 * row is moved to status 2.
 */
using ZALDENIX.PGSQL.DAL;
using Npgsql;
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    public partial class BillGeneration
    {
        /// <summary>
        /// objCalcDetails is both read and changed: iUnits, IR, FR, DueDate, sReadingDate and
        /// Billnumber may all change during the call, and callers see the adjusted values
        /// afterwards. userId is stored as the entry author of the web billing row, objCon runs the
        /// final update and is handed to SaveBillingDetails, and fieldId picks the bulk-file row to
        /// mark. The result is the array produced by SaveBillingDetails, whose first element is the
        /// bill number.
        /// </summary>
        internal string[] SaveDetails(BillGeneration objCalcDetails, int userId, PGSqlConnection objCon, int fieldId)
        {
            try
            {
                string[] arrValues = new string[3];
                string strQry = string.Empty;
                string strQryFACDetails = string.Empty;
                // time is reused as scratch space for every date parse below.
                DateTime time;
                string tdsTransQuery_Debit = string.Empty;
                string tdsstrQuery = string.Empty;
                string tdsUpdatedeclarationQuery = string.Empty;
                string tdsUpdateQuery = string.Empty;
                string strIMEINo = string.Empty;
                // Units are scaled in place before any SQL is built, so BO_TOT_UNITS and the rural
                // and charitable rebate rows see the multiplied value. For example, 120 units with
                // NoofConn 3 become 360. Zero or one connection leaves the units as they are. A
                // second call on the same object multiplies again.
                if (objCalcDetails.NoofConn > 1)
                {
                    objCalcDetails.iUnits = objCalcDetails.iUnits * objCalcDetails.NoofConn;
                }
                // The condition reduces to (ClientCode == 200 and TariffCategory == "HT") or
                // TariffCode == 941. In those cases IR and FR are replaced by OriginalIR and
                // OriginalFR before they are written to the ledger.
                if (!(objCalcDetails.ClientCode != 200 || !(objCalcDetails.TariffCategory == "HT")) || (objCalcDetails.TariffCode == 941))
                {
                    objCalcDetails.IR = objCalcDetails.OriginalIR; objCalcDetails.FR = objCalcDetails.OriginalFR;
                }
                string strDueDate = string.Empty;
                // The supplied due date is kept only when it is non-empty and not earlier than the
                // reading date, and an equal date is kept. Both strings go through
                // Convert.ToDateTime, so an unparsable value throws and ends the call.
                if (!((string.IsNullOrEmpty(objCalcDetails.DueDate) || (Convert.ToDateTime(objCalcDetails.DueDate) < Convert.ToDateTime(objCalcDetails.sReadingDate))))) strDueDate = objCalcDetails.DueDate;
                else
                {
                    // The fallback is the reading date plus 14 days in yyyy-MM-dd form; for
                    // example, a reading on day 10 of a 30-day month gives day 24. It is written
                    // back to DueDate so the object and the ledger row agree.
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    time = time.AddDays(14.0);
                    strDueDate = time.ToString("yyyy-MM-dd");
                    objCalcDetails.DueDate = strDueDate;
                }
                // Records the due date through clsErrorLog.LogError, with the class and method
                // names taken from reflection. After the fallback branch, both logged values are
                // the same string.
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, objCalcDetails.DueDate, "web", strDueDate);
                string strQryBillingDet = string.Empty;
                string strQryTODDetails = string.Empty;
                string strQryTODIRFRDetails = string.Empty;
                string strQrySRTPVDetails = string.Empty;
                string strQryHTOTHERDetails = string.Empty;
                string strQrySecondaryDetails = string.Empty;
                // The account ID, RR number and meter reader code go to the database as parameters.
                NpgsqlParameter[] values = { new NpgsqlParameter("accountid", objCalcDetails.shiddenAccountid ?? ""), new NpgsqlParameter("rrno", objCalcDetails.shiddenRRNo ?? ""), new NpgsqlParameter("mrcode", objCalcDetails.sMRCode ?? "") };
                string strQrySlabWiseDetailsTariff = string.Empty;
                // The ledger insert lists its columns explicitly, so each value in the VALUES
                // clause that follows must stay in the same position as its column. Adding a
                // column means adding a value at the matching place.
                strQry = "INSERT INTO \"TBLLEDGER\" (\"BO_ACCOUNTID\",\"BO_RRNO\",\"BO_NUM_CONN\",\"BO_PRVS_READINGDATE\",\"BO_MRCODE\",\"BO_TARIFF_CODE\",\"BO_BILLNO\",\"BO_BILLDATE\",\"BO_METERSTATUS\",\"BO_IR\",\"BO_IR_KVAH\",\"BO_FR\",\"BO_FR_KVAH\",\"BO_RECORDEDPF\",\"BO_RECORDEDBMD\",\"BO_BM\",\"BO_MTR_CONST\",\"BO_MCUNITS\",\"BO_TOT_UNITS\",\"BO_FC\",\"BO_EC\",\"BO_FAC\",\"BO_INTEREST\",\"BO_MDPEN\",\"BO_PFPEN\",\"BO_TAX\",\"BO_ARREARS\",\"BO_DL_ADJ\",\"BO_OTHER_CHARGE\",\"BO_SUNDRY\",\"BO_BBC\",\"BO_VIGILANCE\",\"BO_DR_FEES\",\"BO_GOK_AMT\",\"BO_OFFICE_LIGHT_ADJ\",\"BO_SOLAR_AMT\",\"BO_PLOOM_AMT\",\"BO_HANDICAP_AMT\",\"BO_FREELIGHT_AMT\",\"BO_IPSET_AMT\",\"BO_CHARITABLE_AMT\",\"BO_NETAMNT\",\"BO_CUR_BILLAMNT\",\"BO_ROUNDOFF_AMOUNT\",\"BO_DUEDATE\",\"BO_ENTRYDATE\",\"BO_LOCODE\",\"BO_LAT\",\"BO_LONG\",\"BO_ACTUAL_SPOT_SLNO\",\"BO_ABNORMAL_SUBNORMAL\",\"BO_MTR_OBSERV\",\"BO_READINGDATE\",\"BO_RECORDED_CONTRATC_KVA\",\"BO_IMEINO\",\"BO_CREDIT_ADJ\",\"BO_ARREARS_TAX\",\"BO_ARREARS_TAX_INTEREST\",\"BO_OLD_ARREARS_INTEREST\",\"BO_OLD_ARREARS_TAX_INTEREST\",\"BO_ACTUAL_READING_DATE\",\"BO_APPVERSION\",\"BO_TARIFF_REVISED_AMNT\",\"BO_SLOW_FAST_RECORD_PERC\",\"BO_SLOW_FAST_ASSESED_UNITS\",\"BO_READING_TYPE\",\"BO_HT_FCEC\",\"BO_PROMPT_PAY\",\"BO_IOD_CHARGE\",\"BO_MSME_AMT\",\"BO_UPDATE_DATE\",\"BO_AVG_CONS\",\"BO_RURAL_REBATE_AMT\",\"BO_GJ_SUBSIDY\",\"BO_OLD_INTEREST_DUP\",\"BO_TMC_CHARGE\",\"BO_CT_PT_CHARGE\",\"BO_NO_OF_LAMPS\",\"BO_NO_OF_POLES\",\"BO_EXCESS_ENERGYCHARGES\",\"BO_EXCESS_DEMANDCHARGES\",\"BO_VOILATION_UNITS\",\"BO_NO_OF_DAYS\",\"BO_ADDITIONAL_KVAH\",\"BO_TCS_AMOUNT\",\"BO_POLE_AMT\",\"BO_INSTALLMENT_AMT\",\"BO_TOT_LINE_AMPLIFIERS\",\"BO_TOT_PASS_AMPLIFIERS\",\"BO_LINE_AMPLIFIER_AMT\",\"BO_PASS_AMPLIFIER_AMT\",\"BO_CURR_MON_TDS\",\"BO_ARREAR_TDS\",\"BO_DECLARED_TDS\",\"BO_BALANCE_TDS\") ";
                // Most values are quoted literals, while the last twelve, from dOpenAccessConsumed
                // to tdsBalance, are joined in without quotes. BO_OTHER_CHARGE stores Others plus
                // MD_SGST plus MD_CGST. BO_CUR_BILLAMNT stores CurrentBillAmnt plus
                // GJ_SUBSIDY_AMNT plus Misc_TCS_Amt, so 100, 20 and 5 give 125. BO_APPVERSION is
                // built from the VERSION app setting and falls back to 1.0 when the setting is
                // absent. BO_UPDATE_DATE is today's local date in yyyy-MM-dd form.
                strQry = strQry + " values(@accountid, @rrno, '" + objCalcDetails.NoofConn + "', '" + objCalcDetails.prevreadingdate + "',@mrcode,'" + objCalcDetails.TariffCode + "','BillNo','NOW()','" + objCalcDetails.sCurMnthMeterStatus + "','" + objCalcDetails.IR + "','" + objCalcDetails.dIRReadKVAh + "','" + objCalcDetails.FR + "','" + objCalcDetails.Kvahp + "','" + objCalcDetails.RecordedPF + "','" + objCalcDetails.RecordedBMD + "','" + objCalcDetails.BM + "','" + objCalcDetails.MeterConstant + "','" + objCalcDetails.MCUnits + "','" + objCalcDetails.iUnits + "','" + objCalcDetails.FC + "','" + objCalcDetails.EC + "','" + objCalcDetails.FAC + "'," + " '" + objCalcDetails.Interest + "','" + objCalcDetails.BMDPenality + "','" + objCalcDetails.PFPenality + "','" + objCalcDetails.Tax + "','" + objCalcDetails.Arrears + "','" + objCalcDetails.DLAdjustment + "'," + " '" + (objCalcDetails.Others + objCalcDetails.MD_SGST + objCalcDetails.MD_CGST) + "','" + objCalcDetails.dSundryCharges + "','" + objCalcDetails.dDisputeCharges + "','" + objCalcDetails.dVigilanceCharges + "','0','" + objCalcDetails.GOKAmnt + "'," + " '" + objCalcDetails.dOffclightamnt + "','" + objCalcDetails.SolarRebate + "','" + objCalcDetails.PloomRebate + "','" + objCalcDetails.HandicapRebate + "','" + objCalcDetails.FreeLightRebate + "','" + objCalcDetails.IpSetRebate + "','" + objCalcDetails.CharitableRebate + "'," + " '" + objCalcDetails.FinalNetAmount + "','" + (objCalcDetails.CurrentBillAmnt + objCalcDetails.GJ_SUBSIDY_AMNT + objCalcDetails.Misc_TCS_Amt) + "','" + objCalcDetails.RoundoffAmnt + "','" + strDueDate + "','now()'," + " '" + objCalcDetails.sSubdivCode + "','0.0','0.0','0','0','0','" + objCalcDetails.sReadingDate + "','" + objCalcDetails.dRecordedContractDemandKVA + "','" + strIMEINo + "','" + objCalcDetails.CCBCreditAdj + "','" + objCalcDetails.dArrearsTax + "','" + objCalcDetails.dArrearsTaxInterest + "','" + objCalcDetails.dOLDArrearsTax + "','" + objCalcDetails.dOLDArrearsTaxInterest + "','" + objCalcDetails.ActualReadingDate + "','WEB BULK BILL-V-" + (ConfigurationManager.AppSettings["VERSION"] ?? "1.0") + "'," + " '" + Convert.ToDecimal(objCalcDetails.TariffDiffEMIAmount) + "','" + objCalcDetails.dSlowFastRecordedPerc + "','" + Convert.ToDecimal(objCalcDetails.AssessedUnits) + "','" + Convert.ToInt32(objCalcDetails.DpFastSlow) + "','" + objCalcDetails.HT_ECFC + "','" + objCalcDetails.PromptPayment + "','" + objCalcDetails.INTOnDep + "','" + objCalcDetails.MSMERebate + "','" + DateTime.Now.ToString("yyyy-MM-dd") + "'," + " '" + objCalcDetails.AverageUnits + "','" + objCalcDetails.RuralRebate + "','" + objCalcDetails.GJ_SUBSIDY_AMNT + "','" + Math.Round(objCalcDetails.GJ_ECTax, 2) + "','" + objCalcDetails.TMCCharges + "','" + objCalcDetails.CT_PT_Amount + "','" + objCalcDetails.NoOfLamps + "','" + objCalcDetails.NOOFPoles + "','" + objCalcDetails.EEC + "','" + objCalcDetails.EED + "','" + objCalcDetails.VEU + "','" + objCalcDetails.NoOfDays + "'," + objCalcDetails.dOpenAccessConsumed + "," + objCalcDetails.Misc_TCS_Amt + "," + objCalcDetails.PoleAmt + "," + objCalcDetails.InstallmentAmt + "," + objCalcDetails.NOOFLineAmplifiers + "," + objCalcDetails.NOOFPassAmplifiers + "," + objCalcDetails.LineAmplifierAmt + "," + objCalcDetails.PassAmplifierAmt + "," + objCalcDetails.tdsCurrentMonth + "," + objCalcDetails.ArrearTDS + "," + objCalcDetails.tdsDeclaredAmount + "," + objCalcDetails.tdsBalance + ")";
                // Both TOD statements are built only when TODFlag equals 1; any other value leaves
                // them as initialised.
                if (objCalcDetails.TODFlag == 1)
                {
                    // Each *_OA_BLOCKPERIOD column takes the matching *_consumption field, and the
                    // last four columns take the dTOD...BillConsp values.
                    strQryTODDetails = "INSERT INTO \"TBLLEDGER_HTREADINGS\" (\"BOH_ACCOUNT_ID\",\"BOH_BILLNO\",\"BOH_READINGDATE\",\"BOH_RR_NO\" ,\"BOH_MRNG_CAPTIVE\" ,\"BOH_MRNG_NONCAPTIVE\" ,\"BOH_NORMAL_CAPTIVE\" ,\"BOH_NORMAL_NONCAPTIVE\" ,\"BOH_ON_CAPTIVE\" ,\"BOH_ON_NONCAPTIVE\",\"BOH_OFF_CAPTIVE\",\"BOH_OFF_NONCAPTIVE\" ,\"BOH_MRNG_OA_BLOCKPERIOD\" ,\"BOH_MRNG_OA_SCHEDULED\" ,\"BOH_MRNG_OA_CONSUMED\" ,\"BOH_NORMAL_OA_BLOCKPERIOD\" ,\"BOH_NORMAL_OA_SCHEDULED\" ,\"BOH_NORMAL_OA_CONSUMED\",\"BOH_ON_OA_BLOCKPERIOD\",\"BOH_ON_OA_SCHEDULED\",\"BOH_ON_OA_CONSUMED\",\"BOH_OFF_OA_BLOCKPERIOD\",\"BOH_OFF_OA_SCHEDULED\",\"BOH_OFF_OA_CONSUMED\",\"BOH_MRNG_CONSUMP\",\"BOH_NORMAL_CONSUMP\",\"BOH_ON_CONSUMP\",\"BOH_OFF_CONSUMP\")";
                    strQryTODDetails = strQryTODDetails + " VALUES (@accountid,'BillNo','" + objCalcDetails.sReadingDate + "',@rrno,'" + objCalcDetails.dTODMorningPeakCapative + "','" + objCalcDetails.dTODMorningPeakNonCapative + "','" + objCalcDetails.dTODNormalPeakCapative + "','" + objCalcDetails.dTODNormalPeakNonCapative + "','" + objCalcDetails.dTODONPeakCapative + "','" + objCalcDetails.dTODONPeakNonCapative + "','" + objCalcDetails.dTODOffPeakCapative + "','" + objCalcDetails.dTODOffPeakNonCapative + "','" + objCalcDetails.morning_consumption + "','" + objCalcDetails.morning_OA_Scheduled + "','" + objCalcDetails.morning_OA_Consumed + "','" + objCalcDetails.normal_consumption + "','" + objCalcDetails.normal_OA_Scheduled + "','" + objCalcDetails.normal_OA_Consumed + "','" + objCalcDetails.onpeak_consumption + "','" + objCalcDetails.onpeak_OA_Scheduled + "','" + objCalcDetails.onpeak_OA_Consumed + "','" + objCalcDetails.offpeak_consumption + "','" + objCalcDetails.offpeak_OA_Scheduled + "','" + objCalcDetails.offpeak_OA_Consumed + "','" + objCalcDetails.dTODMorningBillConsp + "','" + objCalcDetails.dTODNormalBillConsp + "','" + objCalcDetails.dTODOnBillConsp + "','" + objCalcDetails.dTODOffBillConsp + "')";
                    // The TOD readings row adds the location code and stores the IR, FR,
                    // consumption and MD of the four periods. Morning, normal, on-peak and
                    // off-peak map in that order to the ZERO, ONE, TWO and THREE columns.
                    strQryTODIRFRDetails = "INSERT INTO \"TBLLEDGER_TOD_READINGS\"(\"LT_ACCOUNT_ID\", \"LT_LOC_CODE\", \"LT_BO_BILLNO\", \"LT_READING_DATE\", \"LT_TOD_ZERO_IR\", \"LT_TOD_ZERO_FR\", \"LT_TOD_ONE_IR\", \"LT_TOD_ONE_FR\", \"LT_TOD_TWO_IR\", \"LT_TOD_TWO_FR\", \"LT_TOD_THREE_IR\", \"LT_TOD_THREE_FR\", \"LT_TOD_ZERO_UNITS\", \"LT_TOD_ONE_UNITS\", \"LT_TOD_TWO_UNITS\", \"LT_TOD_THREE_UNITS\", \"LT_TOD_CHARGES\",\"LT_TOD_ZERO_MD\",\"LT_TOD_ONE_MD\",\"LT_TOD_TWO_MD\",\"LT_TOD_THREE_MD\")";
                    strQryTODIRFRDetails = strQryTODIRFRDetails + " VALUES (@accountid,'" + objCalcDetails.sSubdivCode + "','BillNo','" + objCalcDetails.sReadingDate + "','" + objCalcDetails.TODIRMorningPeak + "','" + objCalcDetails.TODFRMorningPeak + "','" + objCalcDetails.TODIRNormalPeak + "','" + objCalcDetails.TODFRNormalPeak + "','" + objCalcDetails.TODIRONPeak + "','" + objCalcDetails.TODFROnPeak + "','" + objCalcDetails.TODIROffPeak + "','" + objCalcDetails.TODFROffPeak + "','" + objCalcDetails.TODMorningPeakCons + "','" + objCalcDetails.TODNormalPeakCons + "','" + objCalcDetails.TODONPeakCons + "','" + objCalcDetails.TODOffPeakCons + "','" + objCalcDetails.TODCharges + "','" + objCalcDetails.TODMDMorningPeak + "','" + objCalcDetails.TODMDNormalPeak + "','" + objCalcDetails.TODMDONPeak + "','" + objCalcDetails.TODMDOffPeak + "')";
                }
                // Solar export readings are saved only when isSolarRoffTopAvail equals 1.
                if (objCalcDetails.isSolarRoffTopAvail == 1)
                {
                    strQrySRTPVDetails = "INSERT INTO \"TBLLEDGER_SRTP_READINGS\"(\"LS_ACCOUNT_ID\", \"LS_LOC_CODE\", \"LS_BO_BILLNO\", \"LS_READING_DATE\", \"LS_EXPORT_IR\", \"LS_EXPORT_FR\", \"LS_METER_CONST\", \"LS_CONSUMPTION\",\"LS_EXPORT_IR_KVAH\", \"LS_EXPORT_FR_KVAH\")";
                    // LS_CONSUMPTION is computed here: (present - previous) times
                    // MeterConstantSecondary, rounded to whole units with Math.Round's default
                    // midpoint-to-even rule. For example, (1520 - 1500) * 2 = 40, and a product of
                    // 12.5 becomes 12.
                    strQrySRTPVDetails = strQrySRTPVDetails + " VALUES (@accountid,'" + objCalcDetails.sSubdivCode + "','BillNo','" + objCalcDetails.sReadingDate + "','" + objCalcDetails.dExpPreviousReading + "','" + objCalcDetails.dExpPresentReading + "','" + objCalcDetails.MeterConstantSecondary + "','" + Math.Round(((objCalcDetails.dExpPresentReading - objCalcDetails.dExpPreviousReading) * objCalcDetails.MeterConstantSecondary), 0) + "','" + objCalcDetails.dExpPreviousReadingKVAh + "','" + objCalcDetails.dExpPresentReadingKVAh + "')";
                }
                // The other-charges row is written for any tariff containing HT in any letter
                // case, and for every solar-rooftop account whatever its tariff. sTariff must be
                // non-null here, since ToUpper is called on it.
                if (objCalcDetails.sTariff.ToUpper().Contains("HT") || (objCalcDetails.isSolarRoffTopAvail == 1))
                {
                    strQryHTOTHERDetails = "INSERT INTO \"TBLLEDGER_OTHER_CHARGES\"(\"LOC_ACCOUNT_ID\", \"LOC_LOC_CODE\", \"LOC_BILLNO\", \"LOC_READING_DATE\", \"LOC_CAPTIVE_ENERGY\", \"LOC_NONCAPTIVE_ENERGY\", \"LOC_TOTAL_WHEELING_ENERGY\", \"LOC_CROSS_SUBSIDY_CHARGES\", \"LOC_ADD_SURCHARGES\", \"LOC_WHEELING_TAX\", \"LOC_EC_WHEELING_OA_CONSUM_CHARGES\", \"LOC_SUB_MTR_CONSUMP\", \"LOC_ADD_ENERGY_PROC_AMT\", \"LOC_PAYABLE_FOR_CONSUMER\", \"LOC_VOLATGE_REBATE\", \"LOC_EC_SRTPV_CONSUM_CHARGES\", \"LOC_V_COLLECTID\")";
                    strQryHTOTHERDetails = strQryHTOTHERDetails + " VALUES (@accountid,'" + objCalcDetails.sSubdivCode + "','BillNo','" + objCalcDetails.sReadingDate + "','" + objCalcDetails.dCaptiveEnergy + "','" + objCalcDetails.dNonCaptiveEnergy + "','" + objCalcDetails.dTotalWheeledEnergy + "','" + objCalcDetails.dCrossSubsidyCharges + "','" + objCalcDetails.dAdditionalChargesNonCaptiveRegenrators + "','" + objCalcDetails.dWheeledEnergyCaptiveTax + "','" + objCalcDetails.dECTaxWheeledOAConsum + "','" + objCalcDetails.dSubMeterConsumption + "','" + objCalcDetails.dAdditionalChargesEnergyProcuredAmount + "','" + objCalcDetails.dPayableforConsumer + "','" + objCalcDetails.VoltageRebate + "','" + objCalcDetails.dECTaxSRFTP + "','" + objCalcDetails.sVcollectNo + "')";
                }
                // Secondary meter readings are saved only for a positive net secondary
                // consumption; zero or negative values skip the row.
                if (objCalcDetails.dNetConsumptionSecondary > 0.0)
                {
                    strQrySecondaryDetails = "INSERT INTO \"TBLLEDGER_SECONDARY_READINGS\" (\"LSR_ACCOUNT_ID\",\"LSR_BILLNO\",\"LSR_IR\",\"LSR_FR\",\"LSR_CONSTANT\" ,\"LSR_UNITS\" )";
                    // LSR_FR takes dPresentReadingSecondary, and the constant stored is the same
                    // MeterConstantSecondary used for the solar row.
                    strQrySecondaryDetails = strQrySecondaryDetails + " VALUES (@accountid,'BillNo','" + objCalcDetails.IRSecondary + "','" + objCalcDetails.dPresentReadingSecondary + "','" + objCalcDetails.MeterConstantSecondary + "','" + objCalcDetails.dNetConsumptionSecondary + "')";
                }
                // Every slab, rebate, subsidy and lamp statement is appended to this one string,
                // each ending in a semicolon, so SaveBillingDetails receives them as a single
                // batch.
                string strQrySlabWise = string.Empty;
                // j is the SEQUENCE value shared across all the TBLBILLINGSLABDETAILS lists below.
                // It advances only when a row is appended, so sequences run without gaps across
                // lists. For example, EC amounts 50, 0 and 30 get sequences 1 and 2, and the first
                // qualifying GJ EC row then gets 3.
                int j = 1;
                if (objCalcDetails.lstECSlabDetailsTemp.Count > 0)
                {
                    // Only slabs with a positive amount are stored; zero or negative slabs are
                    // skipped and use no sequence number.
                    for (int i = 0; i < objCalcDetails.lstECSlabDetailsTemp.Count; i++)
                    {
                        if (objCalcDetails.lstECSlabDetailsTemp[i].ECSlabAmount > 0.0)
                        {
                            // The reading date is parsed and reformatted as yyyy-MM-dd for each
                            // appended row, so RDNGDATE carries no time part.
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var readingDate = time.ToString("yyyy-MM-dd");
                            strQrySlabWise = strQrySlabWise + "insert into \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            // EC rows use TYPE 1, REFID 0 and CALCTYPE 1, with units, rate and
                            // amount written as unquoted numbers in that order.
                            strQrySlabWise = strQrySlabWise + " values(@accountid,'BillNo',1," + objCalcDetails.lstECSlabDetailsTemp[i].ECUnitsSlab + "," + objCalcDetails.lstECSlabDetailsTemp[i].ECRateSlab + "," + objCalcDetails.lstECSlabDetailsTemp[i].ECSlabAmount + ",0," + j + ",'" + readingDate + "',1);";
                            j++;
                        }
                    }
                }
                // The GJ EC list writes the same TYPE 1 rows but with CALCTYPE 2, continuing the
                // sequence from the EC list.
                if (objCalcDetails.lstECSlabDetailsTempGJ.Count > 0)
                {
                    for (int i = 0; i < objCalcDetails.lstECSlabDetailsTempGJ.Count; i++)
                    {
                        if (objCalcDetails.lstECSlabDetailsTempGJ[i].ECSlabAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var readingDate = time.ToString("yyyy-MM-dd");
                            strQrySlabWise = strQrySlabWise + "insert into \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            strQrySlabWise = strQrySlabWise + " values(@accountid,'BillNo',1," + objCalcDetails.lstECSlabDetailsTempGJ[i].ECUnitsSlab + "," + objCalcDetails.lstECSlabDetailsTempGJ[i].ECRateSlab + "," + objCalcDetails.lstECSlabDetailsTempGJ[i].ECSlabAmount + ",0," + j + ",'" + readingDate + "',2);";
                            j++;
                        }
                    }
                }
                // This check is case-sensitive, unlike the ToUpper test used for the other-charges
                // row, so only an upper-case HT in sTariff adds contract demand slab rows.
                if (objCalcDetails.sTariff.Contains("HT"))
                {
                    if (objCalcDetails.lstContractDemandSlabDetailsTemp.Count > 0)
                    {
                        for (int i = 0; i < objCalcDetails.lstContractDemandSlabDetailsTemp.Count; i++)
                        {
                            if (objCalcDetails.lstContractDemandSlabDetailsTemp[i].FCSlabAmount > 0.0)
                            {
                                time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                                var readingDate = time.ToString("yyyy-MM-dd");
                                strQrySlabWise = strQrySlabWise + "insert into \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                                // Contract demand slabs are stored with TYPE 2 and CALCTYPE 1, the
                                // same TYPE as the FC slabs that follow.
                                strQrySlabWise = strQrySlabWise + " values(@accountid,'BillNo',2," + objCalcDetails.lstContractDemandSlabDetailsTemp[i].FCUnitsSlab + "," + objCalcDetails.lstContractDemandSlabDetailsTemp[i].FCRateSlab + "," + objCalcDetails.lstContractDemandSlabDetailsTemp[i].FCSlabAmount + ",0," + j + ",'" + readingDate + "',1);";
                                j++;
                            }
                        }
                    }
                }
                // FC slab rows are added for every tariff, with TYPE 2 and CALCTYPE 1. For an
                // upper-case HT tariff they come after any contract demand rows in sequence.
                if (objCalcDetails.lstFCSlabDetailsTemp.Count > 0)
                {
                    for (int i = 0; i < objCalcDetails.lstFCSlabDetailsTemp.Count; i++)
                    {
                        if (objCalcDetails.lstFCSlabDetailsTemp[i].FCSlabAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var readingDate = time.ToString("yyyy-MM-dd");
                            strQrySlabWise = strQrySlabWise + "insert into \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            strQrySlabWise = strQrySlabWise + " values(@accountid,'BillNo',2," + objCalcDetails.lstFCSlabDetailsTemp[i].FCUnitsSlab + "," + objCalcDetails.lstFCSlabDetailsTemp[i].FCRateSlab + "," + objCalcDetails.lstFCSlabDetailsTemp[i].FCSlabAmount + ",0," + j + ",'" + readingDate + "',1);";
                            j++;
                        }
                    }
                }
                // GJ FC slabs repeat the TYPE 2 layout with CALCTYPE 2.
                if (objCalcDetails.lstFCSlabDetailsTempGJ.Count > 0)
                {
                    for (int i = 0; i < objCalcDetails.lstFCSlabDetailsTempGJ.Count; i++)
                    {
                        if (objCalcDetails.lstFCSlabDetailsTempGJ[i].FCSlabAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var readingDate = time.ToString("yyyy-MM-dd");
                            strQrySlabWise = strQrySlabWise + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            strQrySlabWise = strQrySlabWise + " VALUES(@accountid,'BillNo',2," + objCalcDetails.lstFCSlabDetailsTempGJ[i].FCUnitsSlab + "," + objCalcDetails.lstFCSlabDetailsTempGJ[i].FCRateSlab + "," + objCalcDetails.lstFCSlabDetailsTempGJ[i].FCSlabAmount + ",0," + j + ",'" + readingDate + "',2);";
                            j++;
                        }
                    }
                }
                // FAC rows use TYPE 3, and their amount is rounded to two decimals before it is
                // written, so 45.678 becomes 45.68. Units and rate go in unrounded.
                if (objCalcDetails.lstFACDetails.Count > 0)
                {
                    for (int i = 0; i < objCalcDetails.lstFACDetails.Count; i++)
                    {
                        if (objCalcDetails.lstFACDetails[i].dFACAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var readingDate = time.ToString("yyyy-MM-dd");
                            strQrySlabWise = strQrySlabWise + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            strQrySlabWise = strQrySlabWise + " VALUES(@accountid,'BillNo',3," + objCalcDetails.lstFACDetails[i].dFACUnits + "," + objCalcDetails.lstFACDetails[i].dFACRate + "," + Math.Round(objCalcDetails.lstFACDetails[i].dFACAmount, 2) + ",0," + j + ",'" + readingDate + "',1);";
                            j++;
                        }
                    }
                }
                // GJ FAC rows mirror the FAC rows with CALCTYPE 2.
                if (objCalcDetails.lstFACDetailsGJ.Count > 0)
                {
                    for (int i = 0; i < objCalcDetails.lstFACDetailsGJ.Count; i++)
                    {
                        if (objCalcDetails.lstFACDetailsGJ[i].dFACAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var readingDate = time.ToString("yyyy-MM-dd");
                            strQrySlabWise = strQrySlabWise + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            strQrySlabWise = strQrySlabWise + " VALUES(@accountid,'BillNo',3," + objCalcDetails.lstFACDetailsGJ[i].dFACUnits + "," + objCalcDetails.lstFACDetailsGJ[i].dFACRate + "," + Math.Round(objCalcDetails.lstFACDetailsGJ[i].dFACAmount, 2) + ",0," + j + ",'" + readingDate + "',2);";
                            j++;
                        }
                    }
                }
                // ED slab rows use TYPE 6 with CALCTYPE 1 and an amount rounded to two decimals.
                if (objCalcDetails.lstEDSlabDetailsTemp.Count > 0)
                {
                    for (int i = 0; i < objCalcDetails.lstEDSlabDetailsTemp.Count; i++)
                    {
                        if (objCalcDetails.lstEDSlabDetailsTemp[i].EDSlabAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var readingDate = time.ToString("yyyy-MM-dd");
                            strQrySlabWise = strQrySlabWise + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            strQrySlabWise = strQrySlabWise + " VALUES(@accountid,'BillNo',6," + objCalcDetails.lstEDSlabDetailsTemp[i].EDUnitsSlab + "," + objCalcDetails.lstEDSlabDetailsTemp[i].EDRateSlab + "," + Math.Round(objCalcDetails.lstEDSlabDetailsTemp[i].EDSlabAmount, 2) + ",0," + j + ",'" + readingDate + "',1);";
                            j++;
                        }
                    }
                }
                // A positive rural rebate adds one TYPE 4 row whose UNIT is the connection-scaled
                // iUnits rather than a slab figure.
                if (objCalcDetails.RuralRebate > 0.0)
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    var readingDate = time.ToString("yyyy-MM-dd");
                    strQrySlabWise = strQrySlabWise + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                    strQrySlabWise = strQrySlabWise + " VALUES(@accountid,'BillNo',4," + objCalcDetails.iUnits + "," + objCalcDetails.RuralRebateRate + "," + Math.Round(objCalcDetails.RuralRebate, 2) + ",0," + j + ",'" + readingDate + "',1);";
                    j++;
                }
                // The GJ rural rebate row uses GJ_SUBSIDY_UNITS as its unit count and CALCTYPE 2.
                if (objCalcDetails.GJ_RuralRebate > 0.0)
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    var readingDate = time.ToString("yyyy-MM-dd");
                    strQrySlabWise = strQrySlabWise + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                    strQrySlabWise = strQrySlabWise + " VALUES(@accountid,'BillNo',4," + objCalcDetails.GJ_SUBSIDY_UNITS + "," + objCalcDetails.GJ_RuralRebateRate + "," + Math.Round(objCalcDetails.GJ_RuralRebate, 2) + ",0," + j + ",'" + readingDate + "',2);";
                    j++;
                }
                // Charitable rebate rows use TYPE 5 and are added only when iCharitableRebate
                // equals 2 and the rebate is positive; both conditions must hold.
                if ((objCalcDetails.iCharitableRebate == 2) && (objCalcDetails.Rebate > 0.0))
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    var readingDate = time.ToString("yyyy-MM-dd");
                    strQrySlabWise = strQrySlabWise + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                    strQrySlabWise = strQrySlabWise + " VALUES(@accountid,'BillNo',5," + objCalcDetails.iUnits + "," + objCalcDetails.RebateRate + "," + Math.Round(objCalcDetails.Rebate, 2) + ",0," + j + ",'" + readingDate + "',1);";
                    j++;
                }
                // The GJ variant uses GJ_SUBSIDY_UNITS and GJ_RebateRate under the same
                // iCharitableRebate check.
                if ((objCalcDetails.iCharitableRebate == 2) && (objCalcDetails.GJ_Rebate > 0.0))
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    var readingDate = time.ToString("yyyy-MM-dd");
                    strQrySlabWise = strQrySlabWise + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                    strQrySlabWise = strQrySlabWise + " VALUES(@accountid,'BillNo',5," + objCalcDetails.GJ_SUBSIDY_UNITS + "," + objCalcDetails.GJ_RebateRate + "," + Math.Round(objCalcDetails.GJ_Rebate, 2) + ",0," + j + ",'" + readingDate + "',2);";
                    j++;
                }
                // A positive GJ subsidy appends a row for a different table, GJSUBSIDYDETAILS,
                // into the same batch string.
                if (objCalcDetails.GJ_SUBSIDY_AMNT > 0.0)
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    // Unlike the slab rows, this branch overwrites sReadingDate on the passed
                    // object with its yyyy-MM-dd form, so the lamp rows below and the caller see
                    // the reformatted value.
                    objCalcDetails.sReadingDate = time.ToString("yyyy-MM-dd");
                    strQrySlabWise = strQrySlabWise + "INSERT INTO \"GJSUBSIDYDETAILS\" (\"ACCOUNTID\",\"READINGDATE\",\"FCAMOUNT\",\"ECAMOUNT\",\"TAXAMOUNT\",\"FACAMOUNT\",\"ENTRYDATE\",\"BM\",\"BILLAMOUNT\",\"GJ_SUBSIDY\",\"GJ_SUBSIDY_UNITS\",\"CHARGABLE_UNITS\",\"CONSUMPTION_CHARGES\",\"FY_AVERAGE_UNITS\",\"ENTITLEMENT_UNITS\",\"BILLNO\")";
                    // FC, EC, tax and FAC amounts are rounded to two decimals and the subsidy
                    // amount to three. GJ_BM and GJ_BillAmount go in unrounded, and ENTRYDATE uses
                    // the database server's NOW().
                    strQrySlabWise = strQrySlabWise + " VALUES(@accountid,'" + objCalcDetails.sReadingDate + "'," + Math.Round(objCalcDetails.GJ_FC, 2) + "," + Math.Round(objCalcDetails.GJ_EC, 2) + "," + Math.Round(objCalcDetails.GJ_ECTax, 2) + "," + Math.Round(objCalcDetails.GJ_FAC, 2) + ",NOW()," + objCalcDetails.GJ_BM + "," + objCalcDetails.GJ_BillAmount + "," + Math.Round(objCalcDetails.GJ_SUBSIDY_AMNT, 3) + ",'" + objCalcDetails.GJ_SUBSIDY_UNITS + "','" + objCalcDetails.CHARGABLE_UNITS + "','" + objCalcDetails.ConsumptionCharges + "','" + objCalcDetails.GJ_Avgunits + "','" + objCalcDetails.GJ_Entitlement_units + "','BillNo'); ";
                    j++;
                }
                // Lamp rows keep their own sequence counter, starting at 1 and independent of j.
                int lampSequence = 1;
                // Lamp details are stored only for ClientCode 200 and only for lamp entries with a
                // positive total amount. The total itself is not written, only the count, rate and
                // type.
                if ((objCalcDetails.ClientCode == 200) && (objCalcDetails.lstLampTypeDetails.Count > 0))
                {
                    for (int i = 0; i < objCalcDetails.lstLampTypeDetails.Count; i++)
                    {
                        if (objCalcDetails.lstLampTypeDetails[i].sTotalLampAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var readingDate = time.ToString("yyyy-MM-dd");
                            strQrySlabWise = strQrySlabWise + "INSERT INTO \"BILLING_LAMP_DETAILS\" (\"ACCOUNT_ID\",\"BILLNO\",\"READING_DATE\",\"NO_OF_LAMPS\",\"RATE\",\"LAMP_TYPE\",\"SEQUENCE\")";
                            strQrySlabWise = strQrySlabWise + " VALUES(@accountid,'BillNo','" + readingDate + "'," + objCalcDetails.lstLampTypeDetails[i].sNoOfLamps + "," + objCalcDetails.lstLampTypeDetails[i].sLampRate + "," + objCalcDetails.lstLampTypeDetails[i].sLampType + "," + lampSequence + ");";
                            lampSequence++;
                        }
                    }
                }
                // The web billing row records the sub-division code and the user id as the entry
                // author.
                strQryBillingDet = "INSERT INTO \"TBLWEBBILLINGDETAILS\" (\"WB_ACCOUNTID\",\"WB_BILLNO\",\"WB_LOC_CODE\",\"WB_ENTRY_AUTH\") VALUES (@accountid,'BillNo','" + objCalcDetails.sSubdivCode + "','" + Convert.ToString(userId) + "')";

                // Each statement built above refers to @accountid, and the ledger row also uses
                // @rrno and @mrcode, so the parameter array must travel with them. The current
                // Billnumber and account id are passed alongside.
                arrValues = SaveBillingDetails(strQry, strQrySlabWise, objCalcDetails.sSubdivCode, strQryBillingDet, strQryTODDetails, strQrySlabWiseDetailsTariff, strQryFACDetails, strQrySecondaryDetails, strQryTODIRFRDetails, strQrySRTPVDetails, strQryHTOTHERDetails, objCalcDetails.Billnumber, objCalcDetails.shiddenAccountid, tdsUpdateQuery, tdsTransQuery_Debit, tdsstrQuery, tdsUpdatedeclarationQuery,objCon, values);
                // The first returned element becomes the object's bill number, so the caller sees
                // the number the save produced.
                objCalcDetails.Billnumber = arrValues[0];
                // Only rows for this account and REF_ID that are still at status 0 or null move to
                // status 2. Rows already at another status keep it, and a repeated run changes
                // nothing further.
                string strSQLQuery = "UPDATE \"BULKFILE_BILLING_DETAILS\" SET \"BILLINGSTATUS\"=2, \"BILLINGDATE\"=NOW() WHERE \"SACCOUNTID\" = @accountid AND (\"BILLINGSTATUS\" = 0 or \"BILLINGSTATUS\" IS NULL)  AND \"REF_ID\"='" + fieldId + "' ";
               
                // This update runs with the same parameter array after SaveBillingDetails returns,
                // so it is reached only when that save did not throw.
                objCon.ExecuteQry(strSQLQuery, values);

                return arrValues;
            }
            catch (Exception ex)
            {
                // Any exception from parsing, building or running the statements leaves the method
                // here, and no array is returned in that case.
                throw ex;
            }
        }
    }
}
