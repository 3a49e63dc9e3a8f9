/*
 * Runs the library from the command line. It opens one SQL Server connection from the second
 * argument and runs a dump, a load or a company-name change against the database that the
 * connection names. It returns 0 when the operation finishes, 1 when the operation reports that it
 * was cancelled, and 2 for bad usage or an unknown command.
 */
using System;
using System.Data.SqlClient;
using LansaTra.DBToolsLib;

namespace Example
{
    /// <summary>
    /// Calls the library as a caller would:
    ///   Example dump connectionString datasetFolder datasetName CSV|REC [meterTitle]
    ///   Example load connectionString datasetFolder datasetName databaseID [meterTitle]
    ///   Example setname connectionString companyName
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Example dump|load|setname connectionString ...");
                return 2;
            }
            using (SqlConnection conn = new SqlConnection(args[1]))
            {
                conn.Open();
                // The meter title is the sixth argument when one is given, and null otherwise.
                string meterTitle = args.Length > 5 ? args[5] : null;
                bool done = true;
                switch (args[0])
                {
                    case "dump":
                        // The format argument is parsed without regard to case, so csv and REC
                        // both work, and the connection's own database name is passed as the
                        // database to dump.
                        done = new Database().Dump(conn, meterTitle, conn.Database, args[2], args[3], (Dataset.DataFormat)Enum.Parse(typeof(Dataset.DataFormat), args[4], true));
                        break;
                    case "load":
                        done = new Database().Load(conn, meterTitle, conn.Database, args[2], args[3], args[4], 0);
                        break;
                    case "setname":
                        // SetCompanyName returns nothing, so done stays true and the command
                        // reports Done once the call returns.
                        Database.SetCompanyName(conn, args[2]);
                        break;
                    default:
                        Console.Error.WriteLine("unknown command " + args[0]);
                        return 2;
                }
                Console.WriteLine(done ? "Done." : "Cancelled.");
                return done ? 0 : 1;
            }
        }
    }
}
