using ZALDENIX.PGSQL.DAL;
using Npgsql;
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Reflection;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    public partial class BillGeneration
    {
        internal string[] SaveDetails(BillGeneration objCalcDetails, int userId, PGSqlConnection objCon, int fieldId)
        {
            try
            {
                string[] strArray5 = new string[3]; string str = string.Empty; string str2 = string.Empty; string sQryMaxDemand = string.Empty; string str11 = string.Empty; DateTime time; string str29 = "CONSOLE"; string hostName = Dns.GetHostName(); IPAddress[]
                hostAddresses = Dns.GetHostAddresses(hostName); str29 = hostName; string str30 = string.Empty; string str31 = string.Empty; string str32 = string.Empty; string str33 = string.Empty; string str34 = string.Empty; if (objCalcDetails.NoofConn > 1)
                {
                    objCalcDetails.iUnits = objCalcDetails.iUnits * objCalcDetails.NoofConn;
                }
                if (!(objCalcDetails.ClientCode != 200 || !(objCalcDetails.TariffCategory == "HT")) || (objCalcDetails.TariffCode == 941))
                {
                    objCalcDetails.IR = objCalcDetails.OriginalIR; objCalcDetails.FR = objCalcDetails.OriginalFR;
                }
                string str173 = string.Empty;
                if (!((string.IsNullOrEmpty(objCalcDetails.DueDate) || (Convert.ToDateTime(objCalcDetails.DueDate) < Convert.ToDateTime(objCalcDetails.sReadingDate))))) str173 = objCalcDetails.DueDate;
                else
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    time = time.AddDays(14.0);
                    str173 = time.ToString("yyyy-MM-dd");
                    objCalcDetails.DueDate = str173;
                }
                clsErrorLog.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, objCalcDetails.DueDate, "web", str173);
                string str174 = string.Empty; string str175 = string.Empty; string str176 = string.Empty; string str177 = string.Empty; string str178 = string.Empty; string str179 = string.Empty;
                // The account ID, RR number and meter reader code go to the database as parameters.
                NpgsqlParameter[] values = { new NpgsqlParameter("accountid", objCalcDetails.shiddenAccountid ?? ""), new NpgsqlParameter("rrno", objCalcDetails.shiddenRRNo ?? ""), new NpgsqlParameter("mrcode", objCalcDetails.sMRCode ?? "") };
                string str182 = string.Empty; str = "INSERT INTO \"TBLLEDGER\" (\"BO_ACCOUNTID\",\"BO_RRNO\",\"BO_NUM_CONN\",\"BO_PRVS_READINGDATE\",\"BO_MRCODE\",\"BO_TARIFF_CODE\",\"BO_BILLNO\",\"BO_BILLDATE\",\"BO_METERSTATUS\",\"BO_IR\",\"BO_IR_KVAH\",\"BO_FR\",\"BO_FR_KVAH\",\"BO_RECORDEDPF\",\"BO_RECORDEDBMD\",\"BO_BM\",\"BO_MTR_CONST\",\"BO_MCUNITS\",\"BO_TOT_UNITS\",\"BO_FC\",\"BO_EC\",\"BO_FAC\",\"BO_INTEREST\",\"BO_MDPEN\",\"BO_PFPEN\",\"BO_TAX\",\"BO_ARREARS\",\"BO_DL_ADJ\",\"BO_OTHER_CHARGE\",\"BO_SUNDRY\",\"BO_BBC\",\"BO_VIGILANCE\",\"BO_DR_FEES\",\"BO_GOK_AMT\",\"BO_OFFICE_LIGHT_ADJ\",\"BO_SOLAR_AMT\",\"BO_PLOOM_AMT\",\"BO_HANDICAP_AMT\",\"BO_FREELIGHT_AMT\",\"BO_IPSET_AMT\",\"BO_CHARITABLE_AMT\",\"BO_NETAMNT\",\"BO_CUR_BILLAMNT\",\"BO_ROUNDOFF_AMOUNT\",\"BO_DUEDATE\",\"BO_ENTRYDATE\",\"BO_LOCODE\",\"BO_LAT\",\"BO_LONG\",\"BO_ACTUAL_SPOT_SLNO\",\"BO_ABNORMAL_SUBNORMAL\",\"BO_MTR_OBSERV\",\"BO_READINGDATE\",\"BO_RECORDED_CONTRATC_KVA\",\"BO_IMEINO\",\"BO_CREDIT_ADJ\",\"BO_ARREARS_TAX\",\"BO_ARREARS_TAX_INTEREST\",\"BO_OLD_ARREARS_INTEREST\",\"BO_OLD_ARREARS_TAX_INTEREST\",\"BO_ACTUAL_READING_DATE\",\"BO_APPVERSION\",\"BO_TARIFF_REVISED_AMNT\",\"BO_SLOW_FAST_RECORD_PERC\",\"BO_SLOW_FAST_ASSESED_UNITS\",\"BO_READING_TYPE\",\"BO_HT_FCEC\",\"BO_PROMPT_PAY\",\"BO_IOD_CHARGE\",\"BO_MSME_AMT\",\"BO_UPDATE_DATE\",\"BO_AVG_CONS\",\"BO_RURAL_REBATE_AMT\",\"BO_GJ_SUBSIDY\",\"BO_OLD_INTEREST_DUP\",\"BO_TMC_CHARGE\",\"BO_CT_PT_CHARGE\",\"BO_NO_OF_LAMPS\",\"BO_NO_OF_POLES\",\"BO_EXCESS_ENERGYCHARGES\",\"BO_EXCESS_DEMANDCHARGES\",\"BO_VOILATION_UNITS\",\"BO_NO_OF_DAYS\",\"BO_ADDITIONAL_KVAH\",\"BO_TCS_AMOUNT\",\"BO_POLE_AMT\",\"BO_INSTALLMENT_AMT\",\"BO_TOT_LINE_AMPLIFIERS\",\"BO_TOT_PASS_AMPLIFIERS\",\"BO_LINE_AMPLIFIER_AMT\",\"BO_PASS_AMPLIFIER_AMT\",\"BO_CURR_MON_TDS\",\"BO_ARREAR_TDS\",\"BO_DECLARED_TDS\",\"BO_BALANCE_TDS\") ";
                str = str + " values(@accountid, @rrno, '" + objCalcDetails.NoofConn + "', '" + objCalcDetails.prevreadingdate + "',@mrcode,'" + objCalcDetails.TariffCode + "','BillNo','NOW()','" + objCalcDetails.sCurMnthMeterStatus + "','" + objCalcDetails.IR + "','" + objCalcDetails.dIRReadKVAh + "','" + objCalcDetails.FR + "','" + objCalcDetails.Kvahp + "','" + objCalcDetails.RecordedPF + "','" + objCalcDetails.RecordedBMD + "','" + objCalcDetails.BM + "','" + objCalcDetails.MeterConstant + "','" + objCalcDetails.MCUnits + "','" + objCalcDetails.iUnits + "','" + objCalcDetails.FC + "','" + objCalcDetails.EC + "','" + objCalcDetails.FAC + "'," + " '" + objCalcDetails.Interest + "','" + objCalcDetails.BMDPenality + "','" + objCalcDetails.PFPenality + "','" + objCalcDetails.Tax + "','" + objCalcDetails.Arrears + "','" + objCalcDetails.DLAdjustment + "'," + " '" + (objCalcDetails.Others + objCalcDetails.MD_SGST + objCalcDetails.MD_CGST) + "','" + objCalcDetails.dSundryCharges + "','" + objCalcDetails.dDisputeCharges + "','" + objCalcDetails.dVigilanceCharges + "','0','" + objCalcDetails.GOKAmnt + "'," + " '" + objCalcDetails.dOffclightamnt + "','" + objCalcDetails.SolarRebate + "','" + objCalcDetails.PloomRebate + "','" + objCalcDetails.HandicapRebate + "','" + objCalcDetails.FreeLightRebate + "','" + objCalcDetails.IpSetRebate + "','" + objCalcDetails.CharitableRebate + "'," + " '" + objCalcDetails.FinalNetAmount + "','" + (objCalcDetails.CurrentBillAmnt + objCalcDetails.GJ_SUBSIDY_AMNT + objCalcDetails.Misc_TCS_Amt) + "','" + objCalcDetails.RoundoffAmnt + "','" + str173 + "','now()'," + " '" + objCalcDetails.sSubdivCode + "','0.0','0.0','0','0','0','" + objCalcDetails.sReadingDate + "','" + objCalcDetails.dRecordedContractDemandKVA + "','" + Convert.ToString(str34) + "','" + objCalcDetails.CCBCreditAdj + "','" + objCalcDetails.dArrearsTax + "','" + objCalcDetails.dArrearsTaxInterest + "','" + objCalcDetails.dOLDArrearsTax + "','" + objCalcDetails.dOLDArrearsTaxInterest + "','" + objCalcDetails.ActualReadingDate + "','WEB BULK BILL-V-" + (ConfigurationManager.AppSettings["VERSION"] ?? "1.0") + "'," + " '" + Convert.ToDecimal(objCalcDetails.TariffDiffEMIAmount) + "','" + Convert.ToDecimal(objCalcDetails.dSlowFastRecordedPerc) + "','" + Convert.ToDecimal(objCalcDetails.AssessedUnits) + "','" + Convert.ToInt32(objCalcDetails.DpFastSlow) + "','" + objCalcDetails.HT_ECFC + "','" + objCalcDetails.PromptPayment + "','" + objCalcDetails.INTOnDep + "','" + objCalcDetails.MSMERebate + "','" + DateTime.Now.ToString("yyyy-MM-dd") + "'," + " '" + objCalcDetails.AverageUnits + "','" + objCalcDetails.RuralRebate + "','" + objCalcDetails.GJ_SUBSIDY_AMNT + "','" + Math.Round(objCalcDetails.GJ_ECTax, 2) + "','" + objCalcDetails.TMCCharges + "','" + objCalcDetails.CT_PT_Amount + "','" + objCalcDetails.NoOfLamps + "','" + objCalcDetails.NOOFPoles + "','" + objCalcDetails.EEC + "','" + objCalcDetails.EED + "','" + objCalcDetails.VEU + "','" + objCalcDetails.NoOfDays + "'," + objCalcDetails.dOpenAccessConsumed + "," + objCalcDetails.Misc_TCS_Amt + "," + objCalcDetails.PoleAmt + "," + objCalcDetails.InstallmentAmt + "," + objCalcDetails.NOOFLineAmplifiers + "," + objCalcDetails.NOOFPassAmplifiers + "," + objCalcDetails.LineAmplifierAmt + "," + objCalcDetails.PassAmplifierAmt + "," + objCalcDetails.tdsCurrentMonth + "," + objCalcDetails.ArrearTDS + "," + objCalcDetails.tdsDeclaredAmount + "," + objCalcDetails.tdsBalance + ")";
                if (objCalcDetails.TODFlag == 1)
                {
                    str175 = string.Empty;
                    str175 = "INSERT INTO \"TBLLEDGER_HTREADINGS\" (\"BOH_ACCOUNT_ID\",\"BOH_BILLNO\",\"BOH_READINGDATE\",\"BOH_RR_NO\" ,\"BOH_MRNG_CAPTIVE\" ,\"BOH_MRNG_NONCAPTIVE\" ,\"BOH_NORMAL_CAPTIVE\" ,\"BOH_NORMAL_NONCAPTIVE\" ,\"BOH_ON_CAPTIVE\" ,\"BOH_ON_NONCAPTIVE\",\"BOH_OFF_CAPTIVE\",\"BOH_OFF_NONCAPTIVE\" ,\"BOH_MRNG_OA_BLOCKPERIOD\" ,\"BOH_MRNG_OA_SCHEDULED\" ,\"BOH_MRNG_OA_CONSUMED\" ,\"BOH_NORMAL_OA_BLOCKPERIOD\" ,\"BOH_NORMAL_OA_SCHEDULED\" ,\"BOH_NORMAL_OA_CONSUMED\",\"BOH_ON_OA_BLOCKPERIOD\",\"BOH_ON_OA_SCHEDULED\",\"BOH_ON_OA_CONSUMED\",\"BOH_OFF_OA_BLOCKPERIOD\",\"BOH_OFF_OA_SCHEDULED\",\"BOH_OFF_OA_CONSUMED\",\"BOH_MRNG_CONSUMP\",\"BOH_NORMAL_CONSUMP\",\"BOH_ON_CONSUMP\",\"BOH_OFF_CONSUMP\")";
                    str175 = str175 + " VALUES (@accountid,'BillNo','" + objCalcDetails.sReadingDate + "',@rrno,'" + objCalcDetails.dTODMorningPeakCapative + "','" + objCalcDetails.dTODMorningPeakNonCapative + "','" + objCalcDetails.dTODNormalPeakCapative + "','" + objCalcDetails.dTODNormalPeakNonCapative + "','" + objCalcDetails.dTODONPeakCapative + "','" + objCalcDetails.dTODONPeakNonCapative + "','" + objCalcDetails.dTODOffPeakCapative + "','" + objCalcDetails.dTODOffPeakNonCapative + "','" + objCalcDetails.morning_consumption + "','" + objCalcDetails.morning_OA_Scheduled + "','" + objCalcDetails.morning_OA_Consumed + "','" + objCalcDetails.normal_consumption + "','" + objCalcDetails.normal_OA_Scheduled + "','" + objCalcDetails.normal_OA_Consumed + "','" + objCalcDetails.onpeak_consumption + "','" + objCalcDetails.onpeak_OA_Scheduled + "','" + objCalcDetails.onpeak_OA_Consumed + "','" + objCalcDetails.offpeak_consumption + "','" + objCalcDetails.offpeak_OA_Scheduled + "','" + objCalcDetails.offpeak_OA_Consumed + "','" + objCalcDetails.dTODMorningBillConsp + "','" + objCalcDetails.dTODNormalBillConsp + "','" + objCalcDetails.dTODOnBillConsp + "','" + objCalcDetails.dTODOffBillConsp + "')";
                    str176 = string.Empty;
                    str176 = "INSERT INTO \"TBLLEDGER_TOD_READINGS\"(\"LT_ACCOUNT_ID\", \"LT_LOC_CODE\", \"LT_BO_BILLNO\", \"LT_READING_DATE\", \"LT_TOD_ZERO_IR\", \"LT_TOD_ZERO_FR\", \"LT_TOD_ONE_IR\", \"LT_TOD_ONE_FR\", \"LT_TOD_TWO_IR\", \"LT_TOD_TWO_FR\", \"LT_TOD_THREE_IR\", \"LT_TOD_THREE_FR\", \"LT_TOD_ZERO_UNITS\", \"LT_TOD_ONE_UNITS\", \"LT_TOD_TWO_UNITS\", \"LT_TOD_THREE_UNITS\", \"LT_TOD_CHARGES\",\"LT_TOD_ZERO_MD\",\"LT_TOD_ONE_MD\",\"LT_TOD_TWO_MD\",\"LT_TOD_THREE_MD\")";
                    str176 = str176 + " VALUES (@accountid,'" + objCalcDetails.sSubdivCode + "','BillNo','" + objCalcDetails.sReadingDate + "','" + objCalcDetails.TODIRMorningPeak + "','" + objCalcDetails.TODFRMorningPeak + "','" + objCalcDetails.TODIRNormalPeak + "','" + objCalcDetails.TODFRNormalPeak + "','" + objCalcDetails.TODIRONPeak + "','" + objCalcDetails.TODFROnPeak + "','" + objCalcDetails.TODIROffPeak + "','" + objCalcDetails.TODFROffPeak + "','" + objCalcDetails.TODMorningPeakCons + "','" + objCalcDetails.TODNormalPeakCons + "','" + objCalcDetails.TODONPeakCons + "','" + objCalcDetails.TODOffPeakCons + "','" + objCalcDetails.TODCharges + "','" + objCalcDetails.TODMDMorningPeak + "','" + objCalcDetails.TODMDNormalPeak + "','" + objCalcDetails.TODMDONPeak + "','" + objCalcDetails.TODMDOffPeak + "')";
                }
                if (objCalcDetails.isSolarRoffTopAvail == 1)
                {
                    str177 = string.Empty;
                    str177 = "INSERT INTO \"TBLLEDGER_SRTP_READINGS\"(\"LS_ACCOUNT_ID\", \"LS_LOC_CODE\", \"LS_BO_BILLNO\", \"LS_READING_DATE\", \"LS_EXPORT_IR\", \"LS_EXPORT_FR\", \"LS_METER_CONST\", \"LS_CONSUMPTION\",\"LS_EXPORT_IR_KVAH\", \"LS_EXPORT_FR_KVAH\")";
                    str177 = str177 + " VALUES (@accountid,'" + objCalcDetails.sSubdivCode + "','BillNo','" + objCalcDetails.sReadingDate + "','" + objCalcDetails.dExpPreviousReading + "','" + objCalcDetails.dExpPresentReading + "','" + objCalcDetails.MeterConstantSecondary + "','" + Math.Round(((objCalcDetails.dExpPresentReading - objCalcDetails.dExpPreviousReading) * objCalcDetails.MeterConstantSecondary), 0) + "','" + objCalcDetails.dExpPreviousReadingKVAh + "','" + objCalcDetails.dExpPresentReadingKVAh + "')";
                }
                if (objCalcDetails.sTariff.ToUpper().Contains("HT") || (objCalcDetails.isSolarRoffTopAvail == 1))
                {
                    str178 = string.Empty;
                    str178 = "INSERT INTO \"TBLLEDGER_OTHER_CHARGES\"(\"LOC_ACCOUNT_ID\", \"LOC_LOC_CODE\", \"LOC_BILLNO\", \"LOC_READING_DATE\", \"LOC_CAPTIVE_ENERGY\", \"LOC_NONCAPTIVE_ENERGY\", \"LOC_TOTAL_WHEELING_ENERGY\", \"LOC_CROSS_SUBSIDY_CHARGES\", \"LOC_ADD_SURCHARGES\", \"LOC_WHEELING_TAX\", \"LOC_EC_WHEELING_OA_CONSUM_CHARGES\", \"LOC_SUB_MTR_CONSUMP\", \"LOC_ADD_ENERGY_PROC_AMT\", \"LOC_PAYABLE_FOR_CONSUMER\", \"LOC_VOLATGE_REBATE\", \"LOC_EC_SRTPV_CONSUM_CHARGES\", \"LOC_V_COLLECTID\")";
                    str178 = str178 + " VALUES (@accountid,'" + objCalcDetails.sSubdivCode + "','BillNo','" + objCalcDetails.sReadingDate + "','" + objCalcDetails.dCaptiveEnergy + "','" + objCalcDetails.dNonCaptiveEnergy + "','" + objCalcDetails.dTotalWheeledEnergy + "','" + objCalcDetails.dCrossSubsidyCharges + "','" + objCalcDetails.dAdditionalChargesNonCaptiveRegenrators + "','" + objCalcDetails.dWheeledEnergyCaptiveTax + "','" + objCalcDetails.dECTaxWheeledOAConsum + "','" + objCalcDetails.dSubMeterConsumption + "','" + objCalcDetails.dAdditionalChargesEnergyProcuredAmount + "','" + objCalcDetails.dPayableforConsumer + "','" + objCalcDetails.VoltageRebate + "','" + objCalcDetails.dECTaxSRFTP + "','" + objCalcDetails.sVcollectNo + "')";
                }
                if (objCalcDetails.dNetConsumptionSecondary > 0.0)
                {
                    str179 = string.Empty;
                    str179 = "INSERT INTO \"TBLLEDGER_SECONDARY_READINGS\" (\"LSR_ACCOUNT_ID\",\"LSR_BILLNO\",\"LSR_IR\",\"LSR_FR\",\"LSR_CONSTANT\" ,\"LSR_UNITS\" )";
                    str179 = str179 + " VALUES (@accountid,'BillNo','" + objCalcDetails.IRSecondary + "','" + objCalcDetails.dPresentReadingSecondary + "','" + objCalcDetails.MeterConstantSecondary + "','" + objCalcDetails.dNetConsumptionSecondary + "')";
                }
                str182 = string.Empty;
                string str189 = string.Empty;
                int j = 1;
                if (objCalcDetails.lstECSlabDetailsTemp.Count > 0)
                {
                    for (int num3 = 0; num3 < objCalcDetails.lstECSlabDetailsTemp.Count; num3++)
                    {
                        if (objCalcDetails.lstECSlabDetailsTemp[num3].ECSlabAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var time11 = time.ToString("yyyy-MM-dd");
                            str189 = str189 + "insert into \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            str189 = str189 + " values(@accountid,'BillNo',1," + objCalcDetails.lstECSlabDetailsTemp[num3].ECUnitsSlab + "," + objCalcDetails.lstECSlabDetailsTemp[num3].ECRateSlab + "," + objCalcDetails.lstECSlabDetailsTemp[num3].ECSlabAmount + ",0," + j + ",'" + time11 + "'," + 1 + ");";
                            j++;
                        }
                    }
                }
                if (objCalcDetails.lstECSlabDetailsTempGJ.Count > 0)
                {
                    for (int num4 = 0; num4 < objCalcDetails.lstECSlabDetailsTempGJ.Count; num4++)
                    {
                        if (objCalcDetails.lstECSlabDetailsTempGJ[num4].ECSlabAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var time12 = time.ToString("yyyy-MM-dd");
                            str189 = str189 + "insert into \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            str189 = str189 + " values(@accountid,'BillNo',1," + objCalcDetails.lstECSlabDetailsTempGJ[num4].ECUnitsSlab + "," + objCalcDetails.lstECSlabDetailsTempGJ[num4].ECRateSlab + "," + objCalcDetails.lstECSlabDetailsTempGJ[num4].ECSlabAmount + ",0," + j + ",'" + time12 + "'," + 2 + ");";
                            j++;
                        }
                    }
                }
                if (objCalcDetails.sTariff.Contains("HT"))
                {
                    if (objCalcDetails.lstContractDemandSlabDetailsTemp.Count > 0)
                    {
                        for (int num5 = 0; num5 < objCalcDetails.lstContractDemandSlabDetailsTemp.Count; num5++)
                        {
                            if (objCalcDetails.lstContractDemandSlabDetailsTemp[num5].FCSlabAmount > 0.0)
                            {
                                time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                                var time13 = time.ToString("yyyy-MM-dd");
                                str189 = str189 + "insert into \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                                str189 = str189 + " values(@accountid,'BillNo',2," + objCalcDetails.lstContractDemandSlabDetailsTemp[num5].FCUnitsSlab + "," + objCalcDetails.lstContractDemandSlabDetailsTemp[num5].FCRateSlab + "," + objCalcDetails.lstContractDemandSlabDetailsTemp[num5].FCSlabAmount + ",0," + j + ",'" + time13 + "'," + 1 + ");";
                                j++;
                            }
                        }
                    }
                }
                if (objCalcDetails.lstFCSlabDetailsTemp.Count > 0)
                {
                    for (int num6 = 0; num6 < objCalcDetails.lstFCSlabDetailsTemp.Count; num6++)
                    {
                        if (objCalcDetails.lstFCSlabDetailsTemp[num6].FCSlabAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var time14 = time.ToString("yyyy-MM-dd");
                            str189 = str189 + "insert into \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            str189 = str189 + " values(@accountid,'BillNo',2," + objCalcDetails.lstFCSlabDetailsTemp[num6].FCUnitsSlab + "," + objCalcDetails.lstFCSlabDetailsTemp[num6].FCRateSlab + "," + objCalcDetails.lstFCSlabDetailsTemp[num6].FCSlabAmount + ",0," + j + ",'" + time14 + "'," + 1 + ");";
                            j++;
                        }
                    }
                }
                if (objCalcDetails.lstFCSlabDetailsTempGJ.Count > 0)
                {
                    for (int num7 = 0; num7 < objCalcDetails.lstFCSlabDetailsTempGJ.Count; num7++)
                    {
                        if (objCalcDetails.lstFCSlabDetailsTempGJ[num7].FCSlabAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var time15 = time.ToString("yyyy-MM-dd");
                            str189 = str189 + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            str189 = str189 + " VALUES(@accountid,'BillNo',2," + objCalcDetails.lstFCSlabDetailsTempGJ[num7].FCUnitsSlab + "," + objCalcDetails.lstFCSlabDetailsTempGJ[num7].FCRateSlab + "," + objCalcDetails.lstFCSlabDetailsTempGJ[num7].FCSlabAmount + ",0," + j + ",'" + time15 + "'," + 2 + ");";
                            j++;
                        }
                    }
                }
                if (objCalcDetails.lstFACDetails.Count > 0)
                {
                    for (int num8 = 0; num8 < objCalcDetails.lstFACDetails.Count; num8++)
                    {
                        if (objCalcDetails.lstFACDetails[num8].dFACAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var time16 = time.ToString("yyyy-MM-dd");
                            str189 = str189 + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            str189 = str189 + " VALUES(@accountid,'BillNo',3," + objCalcDetails.lstFACDetails[num8].dFACUnits + "," + objCalcDetails.lstFACDetails[num8].dFACRate + "," + Math.Round(objCalcDetails.lstFACDetails[num8].dFACAmount, 2) + ",0," + j + ",'" + time16 + "'," + 1 + ");";
                            j++;
                        }
                    }
                }
                if (objCalcDetails.lstFACDetailsGJ.Count > 0)
                {
                    for (int num9 = 0; num9 < objCalcDetails.lstFACDetailsGJ.Count; num9++)
                    {
                        if (objCalcDetails.lstFACDetailsGJ[num9].dFACAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var time17 = time.ToString("yyyy-MM-dd");
                            str189 = str189 + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            str189 = str189 + " VALUES(@accountid,'BillNo',3," + objCalcDetails.lstFACDetailsGJ[num9].dFACUnits + "," + objCalcDetails.lstFACDetailsGJ[num9].dFACRate + "," + Math.Round(objCalcDetails.lstFACDetailsGJ[num9].dFACAmount, 2) + ",0," + j + ",'" + time17 + "'," + 2 + ");";
                            j++;
                        }
                    }
                }
                if (objCalcDetails.lstEDSlabDetailsTemp.Count > 0)
                {
                    for (int num11 = 0; num11 < objCalcDetails.lstEDSlabDetailsTemp.Count; num11++)
                    {
                        if (objCalcDetails.lstEDSlabDetailsTemp[num11].EDSlabAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var time18 = time.ToString("yyyy-MM-dd");
                            str189 = str189 + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                            str189 = str189 + " VALUES(@accountid,'BillNo',6," + objCalcDetails.lstEDSlabDetailsTemp[num11].EDUnitsSlab + "," + objCalcDetails.lstEDSlabDetailsTemp[num11].EDRateSlab + "," + Math.Round(objCalcDetails.lstEDSlabDetailsTemp[num11].EDSlabAmount, 2) + ",0," + j + ",'" + time18 + "'," + 1 + ");";
                            j++;
                        }
                    }
                }
                if (objCalcDetails.RuralRebate > 0.0)
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    var time19 = time.ToString("yyyy-MM-dd");
                    str189 = str189 + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                    str189 = str189 + " VALUES(@accountid,'BillNo',4," + objCalcDetails.iUnits + "," + objCalcDetails.RuralRebateRate + "," + Math.Round(objCalcDetails.RuralRebate, 2) + ",0," + j + ",'" + time19 + "'," + 1 + ");";
                    j++;
                }
                if (objCalcDetails.GJ_RuralRebate > 0.0)
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    var time20 = time.ToString("yyyy-MM-dd");
                    str189 = str189 + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                    str189 = str189 + " VALUES(@accountid,'BillNo',4," + objCalcDetails.GJ_SUBSIDY_UNITS + "," + objCalcDetails.GJ_RuralRebateRate + "," + Math.Round(objCalcDetails.GJ_RuralRebate, 2) + ",0," + j + ",'" + time20 + "'," + 2 + ");";
                    j++;
                }
                if ((objCalcDetails.iCharitableRebate == 2) && (objCalcDetails.Rebate > 0.0))
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    var time21 = time.ToString("yyyy-MM-dd");
                    str189 = str189 + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                    str189 = str189 + " VALUES(@accountid,'BillNo',5," + objCalcDetails.iUnits + "," + objCalcDetails.RebateRate + "," + Math.Round(objCalcDetails.Rebate, 2) + ",0," + j + ",'" + time21 + "'," + 1 + ");";
                    j++;
                }
                if ((objCalcDetails.iCharitableRebate == 2) && (objCalcDetails.GJ_Rebate > 0.0))
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    var time22 = time.ToString("yyyy-MM-dd");
                    str189 = str189 + "INSERT INTO \"TBLBILLINGSLABDETAILS\" (\"ACCOUNTID\",\"BILLNO\",\"TYPE\",\"UNIT\",\"RATE\",\"AMOUNT\",\"REFID\",\"SEQUENCE\",\"RDNGDATE\",\"CALCTYPE\")";
                    str189 = str189 + " VALUES(@accountid,'BillNo',5," + objCalcDetails.GJ_SUBSIDY_UNITS + "," + objCalcDetails.GJ_RebateRate + "," + Math.Round(objCalcDetails.GJ_Rebate, 2) + ",0," + j + ",'" + time22 + "'," + 2 + ");";
                    j++;
                }
                if (objCalcDetails.GJ_SUBSIDY_AMNT > 0.0)
                {
                    time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                    objCalcDetails.sReadingDate = time.ToString("yyyy-MM-dd");
                    str189 = str189 + "INSERT INTO \"GJSUBSIDYDETAILS\" (\"ACCOUNTID\",\"READINGDATE\",\"FCAMOUNT\",\"ECAMOUNT\",\"TAXAMOUNT\",\"FACAMOUNT\",\"ENTRYDATE\",\"BM\",\"BILLAMOUNT\",\"GJ_SUBSIDY\",\"GJ_SUBSIDY_UNITS\",\"CHARGABLE_UNITS\",\"CONSUMPTION_CHARGES\",\"FY_AVERAGE_UNITS\",\"ENTITLEMENT_UNITS\",\"BILLNO\")";
                    str189 = str189 + " VALUES(@accountid,'" + objCalcDetails.sReadingDate + "'," + Math.Round(objCalcDetails.GJ_FC, 2) + "," + Math.Round(objCalcDetails.GJ_EC, 2) + "," + Math.Round(objCalcDetails.GJ_ECTax, 2) + "," + Math.Round(objCalcDetails.GJ_FAC, 2) + ",NOW()," + objCalcDetails.GJ_BM + "," + objCalcDetails.GJ_BillAmount + "," + Math.Round(objCalcDetails.GJ_SUBSIDY_AMNT, 3) + ",'" + objCalcDetails.GJ_SUBSIDY_UNITS + "','" + objCalcDetails.CHARGABLE_UNITS + "','" + objCalcDetails.ConsumptionCharges + "','" + objCalcDetails.GJ_Avgunits + "','" + objCalcDetails.GJ_Entitlement_units + "','BillNo'); ";
                    j++;
                }
                int num14 = 1;
                if ((objCalcDetails.ClientCode == 200) && (objCalcDetails.lstLampTypeDetails.Count > 0))
                {
                    for (int num15 = 0; num15 < objCalcDetails.lstLampTypeDetails.Count; num15++)
                    {
                        if (objCalcDetails.lstLampTypeDetails[num15].sTotalLampAmount > 0.0)
                        {
                            time = Convert.ToDateTime(objCalcDetails.sReadingDate);
                            var time23 = time.ToString("yyyy-MM-dd");
                            str189 = str189 + "INSERT INTO \"BILLING_LAMP_DETAILS\" (\"ACCOUNT_ID\",\"BILLNO\",\"READING_DATE\",\"NO_OF_LAMPS\",\"RATE\",\"LAMP_TYPE\",\"SEQUENCE\")";
                            str189 = str189 + " VALUES(@accountid,'BillNo','" + time23 + "'," + objCalcDetails.lstLampTypeDetails[num15].sNoOfLamps + "," + objCalcDetails.lstLampTypeDetails[num15].sLampRate + "," + objCalcDetails.lstLampTypeDetails[num15].sLampType + "," + num14 + ");";
                            num14++;
                        }
                    }
                }
                str174 = string.Empty;
                str174 = "INSERT INTO \"TBLWEBBILLINGDETAILS\" (\"WB_ACCOUNTID\",\"WB_BILLNO\",\"WB_LOC_CODE\",\"WB_ENTRY_AUTH\") VALUES (@accountid,'BillNo','" + objCalcDetails.sSubdivCode + "','" + Convert.ToString(userId) + "')";

                strArray5 = SaveBillingDetails(str, str189, objCalcDetails.sSubdivCode, str174, str175, str182, str11, str179, str176, str177, str178, objCalcDetails.Billnumber, objCalcDetails.shiddenAccountid, str33, str30, str31, str32,objCon, values);
                objCalcDetails.Billnumber = strArray5[0];
                string strSQLQuery = "UPDATE \"BULKFILE_BILLING_DETAILS\" SET \"BILLINGSTATUS\"=2, \"BILLINGDATE\"=NOW() WHERE \"SACCOUNTID\" = @accountid AND (\"BILLINGSTATUS\" = 0 or \"BILLINGSTATUS\" IS NULL)  AND \"REF_ID\"='" + fieldId + "' ";
               
                objCon.ExecuteQry(strSQLQuery, values);

                return strArray5;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
