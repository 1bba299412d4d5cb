/*
 * Loads an account's TDS row by running the get_tds_amount command with the account id and the
 * reading date, then copies the row's fields onto this object. When no row comes back, every
 * property keeps its previous value, so isTDS stays false on a new object. The declared amount
 * feeds the net-amount step's fields of the same names.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Npgsql;
using ZALDENIX.PGSQL.DAL;

namespace ZALDENIX.CALCULATION
{
    public class TDSAmount
    {
        public TDSAmount GetTDSAmount(string accountId, string readingDate)
        {
            // The account's TDS row for the month of the reading, if it has one.
            NpgsqlCommand oCmd = new NpgsqlCommand("get_tds_amount");
            oCmd.Parameters.AddWithValue("account_id", accountId);
            // Only the date part is sent, typed as a date, so the time of the reading plays no
            // part in the lookup.
            oCmd.Parameters.Add(new NpgsqlParameter("reading_date", NpgsqlTypes.NpgsqlDbType.Date) { Value = Convert.ToDateTime(readingDate).Date });
            DataTable dt = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"])).FetchDataTable(oCmd);
            if (dt.Rows.Count > 0)
            {
                tdsTransId = Convert.ToInt32(dt.Rows[0]["tds_id"]);
                tdsMonth = Convert.ToString(dt.Rows[0]["tds_month"]);
                tdsDeclaredAmount = Convert.ToDouble(dt.Rows[0]["declared_amount"]);
                tdsActualAmount = Convert.ToDouble(dt.Rows[0]["actual_amount"]);
                // The difference is actual minus declared: declared 1000 and actual 1200 give 200.
                tdsDiffAmount = tdsActualAmount - tdsDeclaredAmount;
                ArrearTDS = Convert.ToDouble(dt.Rows[0]["arrear_tds"]);
                isTDS = true;
            }
            return this;
        }
        public double ArrearTDS { get; set; }
        public bool isTDS { get; set; }
        public double tdsActualAmount { get; set; }
        public double tdsDeclaredAmount { get; set; }
        public double tdsDiffAmount { get; set; }
        public string tdsMonth { get; set; }
        public int tdsTransId { get; set; }
    }
}
