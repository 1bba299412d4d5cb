using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Npgsql;

namespace ZALDENIX.PGSQL.DAL
{
    /// <summary>
    /// Thin access layer over PostgreSQL. The connection string comes from the App.config
    /// connection string of the given name (pgSql by default), with the password passed in.
    /// Commands given by name run as database functions with their named parameters; every
    /// call opens its own connection and commits on its own.
    /// </summary>
    public class PGSqlConnection
    {
        private readonly string connectionString;

        public PGSqlConnection(string password) : this(password, "pgSql")
        {
        }

        public PGSqlConnection(string password, string connectionName)
        {
            connectionString = ConfigurationManager.ConnectionStrings[connectionName].ConnectionString + ";Password=" + password;
        }

        /// <summary>Runs the function and returns its rows.</summary>
        public DataTable FetchDataTable(NpgsqlCommand command)
        {
            DataTable dt = new DataTable();
            using (NpgsqlConnection con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                AsFunctionCall(command, con);
                using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(command))
                {
                    da.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Runs the function and returns the values of the first outputCount output parameters
        /// named in outputParameterNames, in that order; a database NULL comes back as null.
        /// </summary>
        public string[] Execute(NpgsqlCommand command, string[] outputParameterNames, int outputCount)
        {
            string[] values = new string[outputCount];
            using (NpgsqlConnection con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                AsFunctionCall(command, con);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    bool hasRow = reader.Read();
                    for (int i = 0; i < outputCount; i++)
                    {
                        object value = hasRow ? reader[outputParameterNames[i]] : null;
                        values[i] = value == null || value is DBNull ? null : Convert.ToString(value);
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Turns a command that names a function into SELECT * FROM fn("p" := @p, ...) over its
        /// input parameters; output parameters are the columns of the row it returns.
        /// </summary>
        private static void AsFunctionCall(NpgsqlCommand command, NpgsqlConnection con)
        {
            List<string> arguments = new List<string>();
            List<NpgsqlParameter> outputs = new List<NpgsqlParameter>();
            foreach (NpgsqlParameter parameter in command.Parameters)
            {
                if (parameter.Direction == ParameterDirection.Output)
                {
                    outputs.Add(parameter);
                }
                else
                {
                    arguments.Add("\"" + parameter.ParameterName + "\" := @" + parameter.ParameterName);
                }
            }
            foreach (NpgsqlParameter parameter in outputs)
            {
                command.Parameters.Remove(parameter);
            }
            command.CommandText = "SELECT * FROM " + command.CommandText + "(" + string.Join(", ", arguments) + ")";
            command.Connection = con;
        }

        /// <summary>
        /// Runs SQL text of one or more statements with the named parameters given (copies, so the
        /// same ones serve several calls; those the text does not name are left out); an empty
        /// text does nothing.
        /// </summary>
        public void ExecuteQry(string query, params NpgsqlParameter[] parameters)
        {
            if (string.IsNullOrEmpty(query))
            {
                return;
            }
            using (NpgsqlConnection con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand(query, con))
                {
                    foreach (NpgsqlParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter.Clone());
                    }
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Returns the first column of the first row of the query.</summary>
        public object get_value(string query)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand(query, con))
                {
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Every statement commits on its own, so no transaction is ever open here and there is
        /// nothing to roll back; calling it, once or more, is safe.
        /// </summary>
        public void RollBackTrans()
        {
        }
    }
}
