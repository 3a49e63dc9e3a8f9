/*
 * Starts the main form against a sample installation whose folders are set through two environment
 * variables, and answers its dialogs through Ui.Run. A good installation ends at the licence
 * dialog, and each broken one ends at a single message. An entered but invalid licence key is
 * saved, and the dialog asks again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FastDupeCheck;
using LansaTra.Helpers;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        public static void UseSampleInstallation(string programs = "Programs", string sharedData = "SharedData")
        {
            // Climbs four folders from the test assembly to the stubs tree; naming a missing or
            // wrong subfolder lets a test break the installation.
            string sage300 = Path.Combine(Path.GetDirectoryName(typeof(StartTests).Assembly.Location), "..", "..", "..", "..", "stubs", "sage300");
            Environment.SetEnvironmentVariable("SAGE300_PROGRAMS", Path.Combine(sage300, programs));
            Environment.SetEnvironmentVariable("SAGE300_SHARED_DATA", Path.Combine(sage300, sharedData));
        }

        [Fact]
        public void StartChecksTheInstallationThenEndsAtTheRefusedLicence()
        {
            UseSampleInstallation();
            int licenceDialogs = 0;
            Main main = new Main();
            Ui.Run(() =>
            {
                main.Show();
                // Pumps messages until Main disposes itself, which the refused licence or the
                // error message brings about.
                while (!main.IsDisposed)
                    Application.DoEvents();
            }, form =>
            {
                Assert.IsType<License>(form);
                licenceDialogs++;
                Ui.Click(form, "btnCancel");
            });
            Assert.Equal(1, licenceDialogs);
            Assert.Empty(Ui.Messages);
        }

        [Theory]
        [InlineData("Missing", "SharedData", "Sage 300 is not installed on this computer.")]
        [InlineData("Programs", "Missing", "You do not have access to the Sage 300 shared data folder.")]
        [InlineData("Programs", "Programs", "Error reading Sage 300 client license data.")]
        public void AnInstallationProblemIsShownAndClosesTheProgram(string programs, string sharedData, string message)
        {
            UseSampleInstallation(programs, sharedData);
            Main main = new Main();
            Ui.Run(() =>
            {
                main.Show();
                while (!main.IsDisposed)
                    Application.DoEvents();
            }, form => Assert.True(false, "no dialog but the message should show: " + form.Text));
            Assert.Equal(new[] { message }, Ui.Messages);
        }

        [Fact]
        public void OkInTheLicenceDialogSavesTheLicenceAndTheRefusedKeyAsksAgain()
        {
            Main main = new Main();
            int shown = 0;
            bool valid = true;
            // ValidateLicense is called directly. The first dialog gets an invalid key and OK,
            // which brings the dialog back, and Cancel there makes the call return false.
            Ui.Run(() => valid = (bool)Ui.Call(main, "ValidateLicense"), form =>
            {
                if (shown++ == 0)
                {
                    Ui.Control<TextBox>(form, "txtLicensee").Text = "Sample Ltd.";
                    Ui.Control<TextBox>(form, "txtClientID").Text = "CLT-0042-SAMPLE";
                    Ui.Control<TextBox>(form, "txtLicenseKey").Text = "NOT-A-VALID-KEY";
                    Ui.Click(form, "btnOK");
                }
                else
                    Ui.Click(form, "btnCancel");
            });
            Assert.False(valid);
            Assert.Equal(2, shown);

            // A fresh Main reads back what was entered, showing it was saved, yet the key is
            // neither activated nor within its term.
            License.LicenseData read = (License.LicenseData)Ui.Call(new Main(), "ReadLicense");
            Assert.Equal(new[] { "Sample Ltd.", "CLT-0042-SAMPLE", "NOT-A-VALID-KEY" }, new[] { read.Licensee, read.ClientID, read.LicenseKey });
            Assert.False(read.Activated());
            Assert.True(read.Expired(0));
        }
    }
}
