using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FastDupeCheck;
using LansaTra.Helpers;
using Xunit;
using Settings = FastDupeCheck.Properties.Settings;

namespace Tests
{
    public class FastDupeCheckTests
    {
        /// <summary>
        /// The comma form "host,port" is how SqlClient takes a port, and the tests compare it with
        /// the text shown in messages and in RECENT_SERVERS.
        /// </summary>
        private static readonly string Server = "127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "14330");

        /// <summary>Main as the start leaves it behind the licence: settings loaded, then Connect through its dialog.</summary>
        private static Main Connected(params string[] picks)
        {
            Main main = new Main();
            Ui.Call(main, "Main_Load", null, EventArgs.Empty);
            Ui.Run(() => Assert.True((bool)Ui.Call(main, "Connect")), form => FillConnect(form, "Sample300!", false));
            Ui.Call(main, "GetDatabases");
            foreach (FastDupeCheck.Database d in Ui.Field<List<FastDupeCheck.Database>>(main, "_Databases"))
            {
                Ui.Call(main, "GetDatabaseInformation", Ui.Field<SqlConnection>(main, "_DatabaseConnection"), d);
                d.IsSelected = picks.Contains(d.Name);
            }
            Ui.Call(main, "UpdateDatabaseNames");
            return main;
        }

        private static void FillConnect(Form form, string password, bool remember)
        {
            Ui.Control<ComboBox>(form, "cboServer").Text = Server;
            Ui.Control<TextBox>(form, "txtLogin").Text = "sa";
            Ui.Control<TextBox>(form, "txtPassword").Text = password;
            Ui.Control<TextBox>(form, "txtDatabase").Text = "SAMSYS";
            Ui.Control<CheckBox>(form, "chkRememberPassword").Checked = remember;
            Ui.Click(form, "btnOK");
        }

        [Fact]
        public void ConnectRefusesAWrongPasswordThenRemembersTheGoodOne()
        {
            Main main = new Main();
            Ui.Call(main, "Main_Load", null, EventArgs.Empty);
            List<string> messages = null;
            // The wrong password must leave the dialog open and show exactly one message, so the
            // second fill can go through the same dialog. Messages are copied at that point
            // because the good password adds none.
            Ui.Run(() => Assert.True((bool)Ui.Call(main, "Connect")), form =>
            {
                FillConnect(form, "wrong", true);
                Assert.True(form.Visible);
                messages = Ui.Messages.ToList();
                FillConnect(form, "Sample300!", true);
            });
            Assert.StartsWith("Could not connect to server '" + Server + "'.", Assert.Single(messages));
            Assert.Equal(ConnectionState.Open, Ui.Field<SqlConnection>(main, "_DatabaseConnection").State);
            Assert.StartsWith(Server, Settings.Default.RECENT_SERVERS);

            // The next start fills the password box from the remembered password.
            Settings.Default.Reload();
            Main next = new Main();
            Ui.Call(next, "Main_Load", null, EventArgs.Empty);
            string password = null;
            Ui.Run(() => Assert.False((bool)Ui.Call(next, "Connect")), form =>
            {
                password = Ui.Control<TextBox>(form, "txtPassword").Text;
                Ui.Click(form, "btnCancel");
            });
            Assert.Equal("Sample300!", password);
        }

        [Fact]
        public void DatabasesListsTheCompaniesAndKeepsThePicksForTheNextStart()
        {
            Main main = Connected();
            Dictionary<string, FastDupeCheck.Database> dbs = Ui.Field<List<FastDupeCheck.Database>>(main, "_Databases").ToDictionary(d => d.Name);
            // System databases are left out of the list. SAMCOR is a company without A/P and with
            // a binary collation, while SAMSYS and PAYROLL are not companies at all.
            Assert.DoesNotContain("master", dbs.Keys);
            FastDupeCheck.Database inc = dbs["SAMINC"], cor = dbs["SAMCOR"];
            Assert.Equal(new object[] { true, "SAMINC", "Sample Company Inc.", true, "SQL_Latin1_General_CP1_CI_AS" }, new object[] { inc.IsSage300Company, inc.CompanyId, inc.CompanyName, inc.HasAP, inc.CollationName });
            Assert.Equal(new object[] { true, false, "Latin1_General_BIN" }, new object[] { cor.IsSage300Company, cor.HasAP, cor.CollationName });
            Assert.False(dbs["SAMSYS"].IsSage300Company);
            Assert.False(dbs["PAYROLL"].IsSage300Company);

            // SAMINC and SAMCOR are checked in the dialog, and Main_FormClosing and
            // Main_FormClosed must then drop the connection and save the picks, in list order, as
            // "SAMINC,SAMCOR".
            Ui.Run(() => Ui.Call(main, "btnDatabases_Click", null, EventArgs.Empty), form =>
            {
                foreach (ListViewItem item in Ui.Control<ListView>(form, "lvDatabases").Items)
                    item.Checked = item.Text == "SAMINC" || item.Text == "SAMCOR";
                Ui.Click(form, "btnOK");
            });
            Ui.Call(main, "Main_FormClosing", null, null);
            Ui.Call(main, "Main_FormClosed", null, null);
            Assert.Null(Ui.Field<SqlConnection>(main, "_DatabaseConnection"));

            Settings.Default.Reload();
            Assert.Equal("SAMINC,SAMCOR", Settings.Default.DatabaseList);
            Main next = new Main();
            Ui.Call(next, "Main_Load", null, EventArgs.Empty);
            Assert.Equal(new[] { "SAMINC", "SAMCOR" }, Ui.Field<List<string>>(next, "_DatabaseNames"));
        }

        /// <summary>
        /// Each grid row becomes "vendor|invoice|count". For example, a vendor 1200 invoice entered
        /// in two databases gives "1200|INV-1001|2".
        /// </summary>
        private static List<string> Grid(Main main)
        {
            return Ui.Field<DataGridView>(main, "dgvDupAPInvoices").Rows.Cast<DataGridViewRow>()
                .Select(r => String.Format("{0}|{1}|{2}", r.Cells["vendor"].Value, r.Cells["invoice"].Value, r.Cells["count"].Value)).ToList();
        }

        [Fact]
        public void ProcessListsTheInvoicesInMoreThanOneCompanyFromTheStartingDateAndLogsTheRun()
        {
            // SAMCOR (no A/P) and SAMSYS (not a company) are picked on purpose, so they must show
            // up in the log as passed over, leaving SAMINC and SAMLTD to compare. The log folder
            // is a new temporary folder, so Single finds this run's log only.
            Main main = Connected("SAMINC", "SAMLTD", "SAMCOR", "SAMSYS");
            string logFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Ui.Run(() => Ui.Call(main, "settingsToolStripMenuItem_Click", null, EventArgs.Empty), form =>
            {
                Ui.Control<TextBox>(form, "txtLogFolder").Text = logFolder;
                Ui.Click(form, "btnOK");
            });
            Ui.Field<DateTimePicker>(main, "dtDocDate").Value = new DateTime(2025, 1, 1);

            Ui.Run(() => Ui.Call(main, "btnProcess_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "Processing completed.  2 duplicates found." }, Ui.Messages);
            // A-77 is dated before the starting date in SAMINC; X1 stands in SAMLTD only.
            Assert.Equal(new[] { "1200|INV-1001|2", "2000|9001|2" }, Grid(main));
            string log = File.ReadAllText(Directory.GetFiles(logFolder, "FastDuplicatesCheck_*.log").Single());
            Assert.Contains("SAMCOR: passed over", log);
            Assert.Contains("SAMSYS: passed over", log);
            Assert.Contains("SAMINC: 3 A/P invoices", log);
            Assert.Contains("Vendor 2000, invoice 9001: 2 databases (SAMINC, SAMLTD)", log);

            List<string> details = null;
            // Row index 1 is vendor 2000, invoice 9001. Its two occurrences carry opposite
            // amounts, -1,234.567 in SAMINC and 1,234.567 in SAMLTD, and are still listed as one
            // duplicate. Dates follow the current culture's short date format.
            Ui.Run(() => Ui.Call(main, "dgvDupAPInvoices_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 1)), form =>
            {
                details = Ui.Control<ListView>(form, "lvOccurrences").Items.Cast<ListViewItem>()
                    .Select(i => String.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToList();
                form.Close();
            });
            Assert.Equal(new[] { "SAMINC|SAMINC|Sample Company Inc.|" + new DateTime(2025, 3, 1).ToShortDateString() + "|-1,234.567",
                "SAMLTD|SAMLTD|Sample Company Ltd.|" + new DateTime(2025, 3, 2).ToShortDateString() + "|1,234.567" }, details);

            // From an earlier date A-77 stands in both.
            Ui.Field<DateTimePicker>(main, "dtDocDate").Value = new DateTime(2024, 1, 1);
            Ui.Run(() => Ui.Call(main, "btnProcess_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "1200|INV-1001|2", "1400|A-77|2", "2000|9001|2" }, Grid(main));
            Ui.Call(main, "Main_FormClosed", null, null);
        }

        [Fact]
        public void ProcessIsRefusedWithoutAConnectionOrTwoDatabases()
        {
            // Without Connect, Process stops at the connection check. With one pick it stops at
            // the two-database minimum and leaves the grid empty.
            Main main = new Main();
            Ui.Call(main, "Main_Load", null, EventArgs.Empty);
            Ui.Run(() => Ui.Call(main, "btnProcess_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "You are not connected to a server." }, Ui.Messages);

            main = Connected("SAMINC");
            Ui.Run(() => Ui.Call(main, "btnProcess_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "You must select at least 2 databases." }, Ui.Messages);
            Assert.Empty(Grid(main));
            Ui.Call(main, "Main_FormClosed", null, null);
        }

        /// <summary>The texts of the named controls of the dialog that the menu item opens, which is then closed.</summary>
        private static List<string> Shown(Main main, string menuItemClick, params string[] controls)
        {
            List<string> texts = null;
            Ui.Run(() => Ui.Call(main, menuItemClick, null, EventArgs.Empty), form =>
            {
                texts = controls.Select(name => Ui.Control<Control>(form, name).Text).ToList();
                form.Close();
            });
            return texts;
        }

        [Fact]
        public void CheckForUpdatesSaysWhetherTheLatestBuildIsNewer()
        {
            // The update source is a local file given as a file URI. It holds one line,
            // "yyyy-MM-dd version", and its date is compared with the last write date of the
            // application assembly: one day later reports a newer build, the same day reports
            // none.
            string latest = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("UPDATE_SERVICE_URL", new Uri(latest).AbsoluteUri);
            Func<DateTime, string> status = latestDate =>
            {
                File.WriteAllText(latest, latestDate.ToString("yyyy-MM-dd") + " 1.1.0\n");
                return Shown(new Main(), "checkForProductUpdatesToolStripMenuItem_Click", "lblStatus").Single();
            };
            DateTime buildDate = File.GetLastWriteTime(typeof(Main).Assembly.Location).Date;
            Assert.StartsWith("A newer build is available: version 1.1.0", status(buildDate.AddDays(1)));
            Assert.Equal("You have the latest build.", status(buildDate));
            File.Delete(latest);
        }

        [Fact]
        public void AboutShowsTheProductFromTheAssembly()
        {
            // Each label of the About box is compared with a fixed text, product name first and
            // description last.
            Assert.Equal(new[] { "Fast Duplicates Check", "Version 1.0.0.0", "Contoso", "Copyright © Contoso 2026", "Finds A/P invoices entered in more than one Sage 300 company database." },
                Shown(new Main(), "aboutToolStripMenuItem_Click", "labelProductName", "labelVersion", "labelCompanyName", "labelCopyright", "textBoxDescription"));
        }

        [Fact]
        public void LicenseInformationShowsTheLicenceAndOkSavesWhatWasTyped()
        {
            // A fresh Main is built with its licence loaded, and this happens twice. The second
            // one reads back only what the first one's OK saved.
            Func<Main> licenceRead = () =>
            {
                // As ValidateLicense's first line reads it.
                Main main = new Main();
                typeof(Main).GetField("_licenseData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, Ui.Call(main, "ReadLicense"));
                return main;
            };
            // A new key each run, so that what an earlier run saved can't pass for it.
            string key = Guid.NewGuid().ToString("N").ToUpper();
            Ui.Run(() => Ui.Call(licenceRead(), "licenseInformationToolStripMenuItem_Click", null, EventArgs.Empty), form =>
            {
                Ui.Control<TextBox>(form, "txtLicensee").Text = "Other Ltd.";
                Ui.Control<TextBox>(form, "txtClientID").Text = "CLT-0043-OTHER";
                Ui.Control<TextBox>(form, "txtLicenseKey").Text = key;
                Ui.Click(form, "btnOK");
            });
            Assert.Equal(new[] { "Other Ltd.", "CLT-0043-OTHER", key },
                Shown(licenceRead(), "licenseInformationToolStripMenuItem_Click", "txtLicensee", "txtClientID", "txtLicenseKey"));
        }
    }
}
