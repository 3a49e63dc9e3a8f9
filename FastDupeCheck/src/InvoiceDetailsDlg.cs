using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace FastDupeCheck
{
  /// <summary>
  /// Shows each occurrence of one invoice: database, company, document date and amount.
  /// </summary>
  public partial class InvoiceDetailsDlg : Form
  {
    public InvoiceDetailsDlg(string vendor, string invoice, List<APInvoice> duplicates)
    {
      InitializeComponent();
      lblInvoice.Text = string.Format("Vendor: {0}    Invoice: {1}", vendor, invoice);
      foreach (APInvoice inv in duplicates)
      {
        // Sage 300 keeps dates as yyyymmdd decimals.
        DateTime date;
        string docDate = DateTime.TryParseExact(inv.dateinvc.ToString("00000000"), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date.ToShortDateString() : inv.dateinvc.ToString();
        lvOccurrences.Items.Add(new ListViewItem(new[] { inv.database.Name, inv.database.CompanyId, inv.database.CompanyName, docDate, inv.amount.ToString("#,##0.00#") }));
      }
    }
  }
}
