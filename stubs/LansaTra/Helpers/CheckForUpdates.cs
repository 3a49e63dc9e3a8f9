// Replacement for the maker's LansaTra.Helpers (not available here): the update check. The maker's
// update service can't be had; its stand-in is the file stubs/updates/latest.txt ("yyyy-MM-dd version"
// of the latest build), read from the URL in the environment variable UPDATE_SERVICE_URL.
using System;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.IO;
using System.Windows.Forms;

namespace LansaTra.Helpers
{
    public static class Helper
    {
        /// <summary>
        /// The date the program that asks was built.
        /// </summary>
        public static DateTime BuildDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return File.GetLastWriteTime(Assembly.GetCallingAssembly().Location).Date; }
        }
    }

    /// <summary>
    /// Shows this build's date and whether the update service offers a newer build.
    /// </summary>
    public class CheckForUpdates : Form
    {
        public CheckForUpdates(DateTime buildDate)
        {
            Text = "Check for Updates";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 120);

            string status;
            try
            {
                string url = Environment.GetEnvironmentVariable("UPDATE_SERVICE_URL");
                if (String.IsNullOrEmpty(url))
                    throw new InvalidOperationException("No update service is set.");
                string[] latest;
                using (WebClient client = new WebClient())
                    latest = client.DownloadString(url).Trim().Split(new[] { ' ' }, 2);
                DateTime latestDate = DateTime.ParseExact(latest[0], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                status = latestDate > buildDate.Date
                    ? String.Format("A newer build is available: version {0} of {1:d}.", latest[1], latestDate)
                    : "You have the latest build.";
            }
            catch (Exception ex)
            {
                status = Utils.FormatException("The update service could not be read.", ex);
            }

            Controls.Add(new Label() { Text = String.Format("This build: {0:d}", buildDate), Location = new Point(12, 15), AutoSize = true });
            Controls.Add(new Label() { Name = "lblStatus", Text = status, Location = new Point(12, 40), Size = new Size(396, 40) });
            Button btnOK = new Button() { Text = "OK", Location = new Point(333, 88), DialogResult = DialogResult.OK };
            Controls.Add(btnOK);
            AcceptButton = CancelButton = btnOK;
        }
    }
}
