/*
 * Exercises the database library against the sample databases. It covers dumping one company's
 * tables to a folder and loading them into another database under a new company ID, reading table
 * definitions from the data dictionary, and rewriting the company ID and name in place. It also
 * covers cancelling a dump through its progress form. Each test opens its own connections through
 * Server. Dump tests write into a fresh temporary folder from NewFolder, and each load reads the
 * folder its own test's dump wrote just before.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LansaTra.DBToolsLib;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Kept sorted by name, because the file check compares it with file names ordered by
        /// OrderBy and the load check compares it as is with GetTableNames.
        /// </summary>
        private static readonly string[] Tables = { "APIBH", "APOBL", "CSAPP", "CSAUTH", "CSCOM", "DATADICT", "GL01" };

        private static string NewFolder()
        {
            // A GUID-named folder under the temp path, so no two calls share one; nothing removes
            // it afterwards.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Theory]
        [InlineData(Dataset.DataFormat.CSV, "")]
        [InlineData(Dataset.DataFormat.REC, "")]
        [InlineData(Dataset.DataFormat.CSV, "de-DE")]
        public void DumpThenLoadGivesBackTheRowsUnderTheNewID(Dataset.DataFormat format, string cultureName)
        {
            // A culture whose decimal separator is a comma must not change the CSV layout.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // An empty name gives the invariant culture, while de-DE writes decimals with a comma,
            // so the CSV case shows whether numbers follow the current culture; the finally block
            // restores it for later tests.
            CultureInfo.CurrentCulture = new CultureInfo(cultureName);
            try
            {
                string folder = NewFolder();
                Dictionary<string, List<string>> before = new Dictionary<string, List<string>>();
                using (SqlConnection conn = Server.Connect("SAMINC"))
                {
                    Assert.True(new Database().Dump(conn, null, "SAMINC", folder, "inc", format));
                    foreach (string table in Tables)
                        before[table] = Server.Rows(conn, "select * from [" + table + "]");
                }

                // An empty table leaves no data file.
                string ext = "." + format;
                // ext comes from the enum name, e.g. ".CSV". APIBH has no rows in SAMINC and so no
                // file; the expected list is the other six tables, each with the extension,
                // compared with the found names in sorted order.
                Assert.Equal(Tables.Where(t => t != "APIBH").Select(t => t + ext), Directory.GetFiles(Path.Combine(folder, "inc"), "*" + ext).Select(Path.GetFileName).OrderBy(n => n));

                using (SqlConnection conn = Server.Connect("SAMLOAD"))
                {
                    Assert.True(new Database().Load(conn, null, "SAMLOAD", folder, "inc", "NEWCO", 0));
                    Assert.Equal(Tables, Datadict.GetTableNames(conn));

                    // The expected rows are the dumped ones with any SAMINC value that sits
                    // between two others in the joined text turned into NEWCO.
                    Assert.Equal(before["APOBL"].Select(r => r.Replace("|SAMINC|", "|NEWCO|")), Server.Rows(conn, "select * from [APOBL]"));
                    // DATADICT holds no company ID and must come back exactly as dumped.
                    Assert.Equal(before["DATADICT"], Server.Rows(conn, "select * from [DATADICT]"));
                    Assert.Equal(new[] { "NEWCO|20250102|9000000|ADMIN|NEWCO|Sample Company Inc.|Seattle|USD" }, Server.Rows(conn, "select * from [CSCOM]"));
                    Assert.Equal(new[] { "NEWCO" }, Server.Rows(conn, "select [COMPANYID] from [GL01]"));
                    // CSAUTH keeps the old company's rows under the new ID and drops every other company's.
                    Assert.Equal(new[] { "ADMIN|NEWCO|NEWCO", "JSMITH|NEWCO|NEWCO" }, Server.Rows(conn, "select [USERID], [COMPANYID], [AUDTORG] from [CSAUTH] order by [USERID]"));
                    // The table exists, as the GetTableNames check shows, but the dump had nothing
                    // to load into it.
                    Assert.Empty(Server.Rows(conn, "select * from [APIBH]"));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DefinitionsMapTypesKeysAndTheAuditStamp()
        {
            using (SqlConnection conn = Server.Connect("SAMINC"))
            {
                List<DCTTABLE> tables = Datadict.GetTableDefinitions(conn);
                DCTTABLE apobl = tables.Single(t => t.tableName == "APOBL");
                // APOBL's first key is made of segments 1 and 2, and it carries only the audit
                // stamp flag, with its audit fields starting at index 3.
                Assert.Equal(new[] { 1, 2 }, apobl.keys[0].segments.Select(s => (int)s));
                Assert.Equal(DCT.FLG_AUDIT_STAMP, apobl.flgs);
                Assert.Equal(3, apobl.firstAuditFld);
                DCTFIELD amount = apobl.fields[7];
                Assert.Equal(new[] { DCT.FT_BCD, 10, 3 }, new[] { amount.type, amount.length, amount.numDecimals }.Select(v => (int)v));

                DCTTABLE datadict = tables.Single(t => t.tableName == "DATADICT");
                // One field of each type in this order; a flags value of 0 means no audit stamp.
                Assert.Equal(new[] { DCT.FT_CHAR, DCT.FT_CHAR, DCT.FT_INT, DCT.FT_LONG, DCT.FT_LONGLONG, DCT.FT_REAL, DCT.FT_BYTE }, datadict.fields.Select(f => f.type));
                Assert.Equal(4, datadict.fields[6].length);
                Assert.Equal(0, datadict.flgs);

                Assert.Equal(OrgType.COMPANY, Datadict.GetOrgType(conn));
                Assert.Equal("SQL_Latin1_General_CP1_CI_AS", Datadict.GetCollation(conn));
                // One open connection is moved between databases with ChangeDatabase to cover the
                // company, system and unknown cases in turn.
                conn.ChangeDatabase("SAMSYS");
                Assert.Equal(OrgType.SYSTEM, Datadict.GetOrgType(conn));
                conn.ChangeDatabase("PAYROLL");
                Assert.Equal(OrgType.UNKNOWN, Datadict.GetOrgType(conn));
            }
        }

        [Fact]
        public void SetDatabaseIDWithTheSameIDKeepsEveryCompanysAuthorizations()
        {
            string folder = NewFolder();
            using (SqlConnection conn = Server.Connect("SAMINC"))
                Assert.True(new Database().Dump(conn, null, "SAMINC", folder, "inc", Dataset.DataFormat.CSV));
            using (SqlConnection conn = Server.Connect("SAMLOAD"))
            {
                Assert.True(new Database().Load(conn, null, "SAMLOAD", folder, "inc", "SAMINC", 0));
                // Loading under the old ID SAMINC keeps the SAMOLD authorization, unlike the NEWCO
                // load, where only the old company's rows survive.
                Assert.Equal(new[] { "ADMIN|SAMINC", "ADMIN|SAMOLD", "JSMITH|SAMINC" }, Server.Rows(conn, "select [USERID], [COMPANYID] from [CSAUTH] order by [USERID], [COMPANYID]"));
                // A shorter ID is read back padded with blanks, and still counts as the same.
                Database.SetDatabaseID(conn, "INC");
                // The first call renames SAMINC to INC and drops the SAMOLD row as a change of ID;
                // the second meets the padded INC and must change nothing.
                Database.SetDatabaseID(conn, "INC");
                Assert.Equal(new[] { "ADMIN|INC", "JSMITH|INC" }, Server.Rows(conn, "select [USERID], [COMPANYID] from [CSAUTH] order by [USERID], [COMPANYID]"));
                // A null ID is stored as an empty string in CSCOM, GL01 and CSAUTH alike.
                Database.SetDatabaseID(conn, null);
                // CSCOM and GL01 each hold one row, so their cross join gives a single row, and
                // "|" means both IDs are empty after trimming.
                Assert.Equal(new[] { "|" }, Server.Rows(conn, "select [ORGID], [COMPANYID] from [CSCOM], [GL01]"));
                Assert.Equal(new[] { "ADMIN|", "JSMITH|" }, Server.Rows(conn, "select [USERID], [COMPANYID] from [CSAUTH] order by [USERID]"));

                Database.SetCompanyName(conn, "Renamed Inc.");
                Assert.Equal(new[] { "Renamed Inc." }, Server.Rows(conn, "select [CONAME] from [CSCOM]"));
            }
            // Without CSCOM, GL01 or CSAUTH neither changes anything.
            using (SqlConnection conn = Server.Connect("PAYROLL"))
            {
                // PAYROLL has none of these tables; both calls must return without throwing and
                // leave EMPLOYEE as it was.
                Database.SetDatabaseID(conn, "X");
                Database.SetCompanyName(conn, "X");
                Assert.Equal(new[] { "1|Ann Lee", "2|Bo Chan" }, Server.Rows(conn, "select * from [EMPLOYEE] order by [EMPID]"));
            }
        }

        [Fact]
        public void CancelInTheMeterStopsTheDump()
        {
            string folder = NewFolder();
            // A WinForms timer on this thread clicks Cancel on every open Meter form each 50 ms;
            // its ticks run only while the dump pumps messages for its meter.
            Timer timer = new Timer() { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is Meter).ToList())
                    ((Button)form.Controls["btnCancel"]).PerformClick();
            };
            timer.Start();
            try
            {
                using (SqlConnection conn = Server.Connect("SAMINC"))
                {
                    // Dump runs again, with its output cleared, until one run returns false, taken
                    // here as the cancel having stopped it.
                    while (new Database().Dump(conn, "Dumping", "SAMINC", folder, "inc", Dataset.DataFormat.CSV))
                        Directory.Delete(Path.Combine(folder, "inc"), true);
                }
            }
            finally
            {
                timer.Dispose();
            }
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is Meter);
            // A full dump writes six files, one per non-empty table, so fewer shows it stopped
            // partway.
            Assert.True(Directory.GetFiles(Path.Combine(folder, "inc"), "*.CSV").Length < Tables.Length - 1);
        }
    }
}
