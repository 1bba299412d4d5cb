using System;
using System.Configuration;
using System.Data;
using Npgsql;
using ZALDENIX.PGSQL.DAL;

namespace ZALDENIX.CALCULATION
{
    /// <summary>
    /// Reads the slabs of one charge of a tariff from the database function get_tariff_rates.
    /// Each row holds slab_from, slab_to (DBNull for the open top slab) and rate.
    /// </summary>
    internal static class TariffRates
    {
        /// <summary>
        /// The slabs in force on the date, lowest first. A missing rate throws, so that no bill
        /// passes silently as a zero bill, unless required is false (a charge the tariff may lack).
        /// </summary>
        public static DataTable Fetch(int tariffCode, string chargeType, DateTime onDate, bool required = true)
        {
            NpgsqlCommand oCmd = new NpgsqlCommand("get_tariff_rates");
            oCmd.Parameters.AddWithValue("tariff_code", tariffCode);
            oCmd.Parameters.AddWithValue("charge_type", chargeType);
            oCmd.Parameters.Add(new NpgsqlParameter("on_date", NpgsqlTypes.NpgsqlDbType.Date) { Value = onDate.Date });
            DataTable dt = new PGSqlConnection(Convert.ToString(ConfigurationManager.AppSettings["pgSQLPassword"])).FetchDataTable(oCmd);
            if (required && dt.Rows.Count == 0)
            {
                throw new InvalidOperationException("No " + chargeType + " rate for tariff " + tariffCode + " on " + onDate.ToString("yyyy-MM-dd"));
            }
            return dt;
        }

        /// <summary>The single rate of a flat charge (its first slab), or 0 when optional and absent.</summary>
        public static double Rate(int tariffCode, string chargeType, DateTime onDate, bool required = true)
        {
            DataTable dt = Fetch(tariffCode, chargeType, onDate, required);
            return dt.Rows.Count == 0 ? 0 : Convert.ToDouble(dt.Rows[0]["rate"]);
        }
    }
}
