/*
 * Saves one generated bill and holds the values and lists that bill calculation fills in.
 * SaveBillingDetails works out the next bill number for a location and puts it into each statement
 * the caller built. It runs those statements in a fixed order on the caller's connection and rolls
 * back if any step throws. GetImageCaptureFlag reads the capture_flag column that a database
 * function returns for a meter status. The properties and lists below start as empty strings,
 * zeros or empty collections.
 */
using ZALDENIX.CALCULATION;
using ZALDENIX.PGSQL.DAL;
using NReco.PdfGenerator;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web.Mvc;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    public partial class BillGeneration
    {
        /// <summary>
        /// Saves one bill under a freshly allocated number. Each query string must contain the
        /// literal token "BillNo", which is replaced by the new number before it runs, and each runs
        /// with the named parameters given (the values its text names as @name). The caller
        /// supplies the connection and the transaction; this method only rolls back, on failure,
        /// and never commits.
        /// </summary>
        public string[] SaveBillingDetails(string strQry, string strQrySlabWise, string sSubdivCode, string strQryBillingDet, string strQryTODDetails, string strQrySlabWiseDetailsTariff, string strQryFACDetails, string strQrySecondaryDetails, string strQryTODIRFRDetails, string strQrySRTPVDetails
            , string strQryHTOTHERDetails
            , string billnumber
            , string accountid
            , string tdsUpdateQuery
            , string tdsTransQuery_Debit
            , string tdsstrQuery
            , string tdsUpdatedeclarationQuery
            , PGSqlConnection objCon
            , params NpgsqlParameter[] parameters)
        {
            // On success, slot 0 gets the new bill number and slot 1 is set to an empty string
            // before the array is returned.
            string[] arrValues = new string[2];
            string strQry1;
            string strBillNo;

            try
            {
                strBillNo = string.Empty;

                // The number is one more than the highest WB_BILLNO already stored for this
                // location code. If the location has no bills, it is the code with '99000001'
                // appended, cast to NUMERIC. For example, code 1234 with no rows gives
                // 123499000001; if the highest stored number is 123499000057, the result is
                // 123499000058. Single quotes in the code are doubled so it stays inside the SQL
                // literal.
                strQry1 = "SELECT CASE WHEN MAX(CAST(\"WB_BILLNO\" AS NUMERIC)) IS NOT NULL THEN " +
                            " MAX(CAST(\"WB_BILLNO\" AS NUMERIC)) + 1 ELSE CAST('" + (sSubdivCode ?? "").Replace("'", "''") + "' || '99000001' AS NUMERIC) END AS \"WB_BIL_NO\"" +
                            " FROM \"TBLWEBBILLINGDETAILS\" WHERE \"WB_LOC_CODE\" = '" + (sSubdivCode ?? "").Replace("'", "''") + "'";

                // Convert.ToString turns the NUMERIC result into the digit text that replaces the
                // token in each statement below.
                strBillNo = Convert.ToString(objCon.get_value(strQry1));

                // The first nine statements are required. A null one throws on Replace, which
                // sends control to the catch, and the catch rolls back everything already run on
                // the transaction.
                strQry = strQry.Replace("BillNo", strBillNo);
                // Every statement gets the same parameter array, so each value that any statement
                // names has to be in this one array.
                objCon.ExecuteQry(strQry, parameters);

                strQrySlabWise = strQrySlabWise.Replace("BillNo", strBillNo);
                objCon.ExecuteQry(strQrySlabWise, parameters);

                strQrySlabWiseDetailsTariff = strQrySlabWiseDetailsTariff.Replace("BillNo", strBillNo);
                objCon.ExecuteQry(strQrySlabWiseDetailsTariff, parameters);

                strQryBillingDet = strQryBillingDet.Replace("BillNo", strBillNo);
                objCon.ExecuteQry(strQryBillingDet, parameters);

                strQryFACDetails = strQryFACDetails.Replace("BillNo", strBillNo);
                objCon.ExecuteQry(strQryFACDetails, parameters);

                strQryTODDetails = strQryTODDetails.Replace("BillNo", strBillNo);
                objCon.ExecuteQry(strQryTODDetails, parameters);

                strQrySecondaryDetails = strQrySecondaryDetails.Replace("BillNo", strBillNo);
                objCon.ExecuteQry(strQrySecondaryDetails, parameters);

                strQryTODIRFRDetails = strQryTODIRFRDetails.Replace("BillNo", strBillNo);
                objCon.ExecuteQry(strQryTODIRFRDetails, parameters);

                strQrySRTPVDetails = strQrySRTPVDetails.Replace("BillNo", strBillNo);
                objCon.ExecuteQry(strQrySRTPVDetails, parameters);
                // The four TDS statements are optional. Null or empty text skips them, while null
                // text in a required statement throws.
                if ((tdsUpdateQuery ?? "").Length > 0)
                {
                    tdsUpdateQuery = tdsUpdateQuery.Replace("BillNo", strBillNo);
                    objCon.ExecuteQry(tdsUpdateQuery, parameters);
                }

                if ((tdsTransQuery_Debit ?? "").Length > 0)
                {
                    tdsTransQuery_Debit = tdsTransQuery_Debit.Replace("BillNo", strBillNo);
                    objCon.ExecuteQry(tdsTransQuery_Debit, parameters);
                }


                if ((tdsstrQuery ?? "").Length > 0)
                {
                    tdsstrQuery = tdsstrQuery.Replace("BillNo", strBillNo);
                    objCon.ExecuteQry(tdsstrQuery, parameters);
                }

                if ((tdsUpdatedeclarationQuery ?? "").Length > 0)
                {
                    tdsUpdatedeclarationQuery = tdsUpdatedeclarationQuery.Replace("BillNo", strBillNo);
                    objCon.ExecuteQry(tdsUpdatedeclarationQuery, parameters);
                }


                // strQryHTOTHERDetails always runs last, after the optional steps, and is required
                // like the first nine.
                strQryHTOTHERDetails = strQryHTOTHERDetails.Replace("BillNo", strBillNo);
                objCon.ExecuteQry(strQryHTOTHERDetails, parameters);




                arrValues[0] = strBillNo;
                arrValues[1] = "";
                return arrValues;

            }
            catch (Exception ex)
            {
                // Any failure rolls back the caller's transaction before the exception goes back
                // up, including a failure of the bill-number lookup.
                objCon.RollBackTrans();
                throw ex;
            }
        }

        /// <summary>
        /// Returns 0 when the function gives no rows. With several rows, the last row's flag wins
        /// because each pass of the loop overwrites the value.
        /// </summary>
        public int GetImageCaptureFlag(int MeterStatus)
        {
            try
            {
                // Builds its own connection with the pgSqlSlave argument instead of taking one
                // from a caller.
                PGSqlConnection objCon = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"]), "pgSqlSlave");
                NpgsqlCommand command = new NpgsqlCommand("billgeneration_check_imgcapture");
                // The parameter name has to match the name the database function declares.
                command.Parameters.AddWithValue("meterstatus", MeterStatus);
                DataTable dt = objCon.FetchDataTable(command);
                int capture_flag = 0;
                foreach (DataRow drow in dt.Rows)
                {
                    capture_flag = Convert.ToInt32(drow["capture_flag"]);
                }

                return capture_flag;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Defaults are an empty string and zero, so a new instance reads these members without
        /// null checks.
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

        /// <summary>
        /// Each list starts empty rather than null, so callers can Add or iterate at once.
        /// </summary>
        public List<BillGeneration> lstMeterDetails { get; set; } = new List<BillGeneration>();
        public List<SelectListItem> lstLTWeek { get; set; } = new List<SelectListItem>();
        public List<SelectListItem> lstFastSlow { get; set; } = new List<SelectListItem>();

        public List<BillGeneration> lstFCDetails { get; set; } = new List<BillGeneration>();
        public List<BillGeneration> lstECDetails { get; set; } = new List<BillGeneration>();
        public List<clsGetFAC> lstFACDetails { get; set; } = new List<clsGetFAC>();
        /// <summary>
        /// lstcalculated is a public field, not a property, but it is initialised the same way.
        /// </summary>
        public List<BillGeneration> lstcalculated = new List<BillGeneration>();
        public List<clsGetEC> lstECSlabDetails { get; set; } = new List<clsGetEC>();
        public List<clsGetEC> lstECSlabDetailsTemp { get; set; } = new List<clsGetEC>();
        public List<clsGetContractDemand> lstContractDemandSlabDetails { get; set; } = new List<clsGetContractDemand>();
        public List<clsGetContractDemand> lstContractDemandSlabDetailsTemp { get; set; } = new List<clsGetContractDemand>();
        public List<clsGetFC> lstFCSlabDetails { get; set; } = new List<clsGetFC>();
        public List<clsGetFC> lstFCSlabDetailsTemp { get; set; } = new List<clsGetFC>();

        public List<clsGetEC> lstECSlabDetailsGJ { get; set; } = new List<clsGetEC>();
        public List<clsGetEC> lstECSlabDetailsTempGJ { get; set; } = new List<clsGetEC>();
        public List<clsGetFC> lstFCSlabDetailsGJ { get; set; } = new List<clsGetFC>();
        public List<clsGetFC> lstFCSlabDetailsTempGJ { get; set; } = new List<clsGetFC>();
        public List<clsGetFAC> lstFACDetailsGJ { get; set; } = new List<clsGetFAC>();
        public List<SelectListItem> lstMRCode { get; set; } = new List<SelectListItem>();
        public List<SelectListItem> lstReadingDay { get; set; } = new List<SelectListItem>();
        public List<SelectListItem> lstTarriffCode { get; set; } = new List<SelectListItem>();
        public List<BillGeneration> lstSaveCalcDet { get; set; } = new List<BillGeneration>();
        public List<clsGetElectricityDuty> lstEDSlabDetails { get; set; } = new List<clsGetElectricityDuty>();
        public List<clsGetElectricityDuty> lstEDSlabDetailsTemp { get; set; } = new List<clsGetElectricityDuty>();
        /// <summary>
        /// Holds one BillingParametres entry per account.
        /// </summary>
        public List<BillingParametres> lstParameterNames { get; set; } = new List<BillingParametres>();
        public List<BillGeneration> lstLampTypeDetails { get; set; } = new List<BillGeneration>();

        public List<clsGetEEDandEEC> lstEEDEECSlabDetails { get; set; } = new List<clsGetEEDandEEC>();
        public List<SelectListItem> lstMeterSlNo { get; set; } = new List<SelectListItem>();
       

        /// <summary>
        /// Every member is a string, including those named for amounts, arrears and readings, so
        /// they have to be parsed before any arithmetic.
        /// </summary>
        public class BillingParametres
        {
            public string AccountId { get; set; }
            public string RRNo { get; set; }
            public string Tariff { get; set; }
            public string MeterStatus { get; set; }
            public string Interest { get; set; }
            public string Arrears { get; set; }
            public string NetPayableAmount { get; set; }
            public string CurrentDemandPayable { get; set; }
            public string PresentReading { get; set; }
            public string MeterConstant { get; set; }
            public string Credits_Adjustment { get; set; }
        }

    }
}
