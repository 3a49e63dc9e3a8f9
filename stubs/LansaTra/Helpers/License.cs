// Replacement for the maker's LansaTra.Helpers (not available here): the licence dialog and the
// licence data. Whether a key is valid is for the maker's licence server (see LicenseServer.cs).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace LansaTra.Helpers
{
    /// <summary>
    /// Shows and takes the licensee, client ID and licence key; OK hands them to the licence data.
    /// </summary>
    public class License : Form
    {
        public class LicenseData
        {
            public LicenseData(string productCode)
            {
                ProductCode = productCode;
            }

            public string ProductCode { get; private set; }
            public string Licensee { get; set; }
            public string ClientID { get; set; }
            public string LicenseKey { get; set; }

            public bool Activated()
            {
                return LicenseServer.Validate(ProductCode, Licensee, ClientID, LicenseKey) != null;
            }

            /// <summary>
            /// True when the licence has run out, or will within the given number of days.
            /// </summary>
            public bool Expired(int days)
            {
                int daysToExpire;
                return Expired(days, out daysToExpire);
            }

            public bool Expired(int days, out int daysToExpire)
            {
                DateTime? runsTo = LicenseServer.Validate(ProductCode, Licensee, ClientID, LicenseKey);
                daysToExpire = runsTo.HasValue ? Math.Max(0, (runsTo.Value.Date - DateTime.Today).Days) : 0;
                return !runsTo.HasValue || daysToExpire <= days;
            }
        }

        private readonly LicenseData _data;
        private readonly TextBox txtLicensee = new TextBox() { Name = "txtLicensee" };
        private readonly TextBox txtClientID = new TextBox() { Name = "txtClientID" };
        private readonly TextBox txtLicenseKey = new TextBox() { Name = "txtLicenseKey" };

        public License(LicenseData data, string urlLatestFeatures)
        {
            _data = data;
            Text = Application.ProductName + " License";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 200);

            int y = 15;
            foreach (var field in new[] { Tuple.Create("Licensee:", txtLicensee, data.Licensee), Tuple.Create("Client ID:", txtClientID, data.ClientID), Tuple.Create("License key:", txtLicenseKey, data.LicenseKey) })
            {
                Controls.Add(new Label() { Text = field.Item1, Location = new Point(12, y + 3), AutoSize = true });
                field.Item2.Location = new Point(110, y);
                field.Item2.Width = 295;
                field.Item2.Text = field.Item3;
                Controls.Add(field.Item2);
                y += 30;
            }
            Controls.Add(new Label() { Name = "lblStatus", Text = data.Activated() ? "This license is activated." : "This product is not activated.", Location = new Point(12, y + 5), AutoSize = true });
            LinkLabel lnkLatestFeatures = new LinkLabel() { Name = "lnkLatestFeatures", Text = "Latest features", Location = new Point(12, y + 30), AutoSize = true };
            lnkLatestFeatures.LinkClicked += (s, e) => Process.Start(urlLatestFeatures);
            Controls.Add(lnkLatestFeatures);

            Button btnOK = new Button() { Name = "btnOK", Text = "OK", Location = new Point(249, 160), DialogResult = DialogResult.OK };
            btnOK.Click += (s, e) =>
            {
                _data.Licensee = txtLicensee.Text.Trim();
                _data.ClientID = txtClientID.Text.Trim();
                _data.LicenseKey = txtLicenseKey.Text.Trim();
            };
            Button btnCancel = new Button() { Name = "btnCancel", Text = "Cancel", Location = new Point(330, 160), DialogResult = DialogResult.Cancel };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
