/*
 * Opens connections to the local SQL Server that holds the sample databases, and turns query
 * results into strings the tests compare. Test parallelization is switched off, so tests that
 * share SAMLOAD, the current culture or open forms never overlap.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The SQL Server stand-in that test.sh starts, with its sample databases.
    /// </summary>
    static class Server
    {
        public static string ConnectionString(string database)
        {
            // Falls back to port 14330 when SQLSERVER_PORT is not set.
            string port = Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "14330";
            return String.Format("Data Source=127.0.0.1,{0};User ID=sa;Password=Sample300!;Initial Catalog={1}", port, database);
        }

        public static SqlConnection Connect(string database)
        {
            SqlConnection conn = new SqlConnection(ConnectionString(database));
            conn.Open();
            return conn;
        }

        /// <summary>Each row's values joined by "|", trailing blanks trimmed.</summary>
        public static List<string> Rows(SqlConnection conn, string sql)
        {
            List<string> rows = new List<string>();
            using (SqlDataReader reader = new SqlCommand(sql, conn).ExecuteReader())
            {
                while (reader.Read())
                {
                    string[] values = new string[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                        values[i] = reader[i] is byte[] bytes ? BitConverter.ToString(bytes) : reader[i].ToString().TrimEnd();
                    rows.Add(String.Join("|", values));
                }
            }
            return rows;
        }
    }
}
