/*
 * Shows one checkable row per database and, on OK, writes each row's tick back to IsSelected on
 * the same Database object; Cancel changes nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace FastDupeCheck
{
  /// <summary>
  /// Lists every database with what GetDatabaseInformation found; OK marks the ticked ones selected.
  /// </summary>
  public partial class DatabasesDlg : Form
  {
    public DatabasesDlg(List<Database> databases)
    {
      InitializeComponent();
      foreach (Database d in databases)
      {
        // Inaccessibility is tested first, so such a database shows that note whatever its company
        // flag says.
        string company = !d.IsAccessible ? "(not accessible)" : d.IsSage300Company ? d.CompanyName : "(not a Sage 300 company)";
        // Tag keeps the Database so OK updates the caller's own objects, which Check then filters
        // by IsSelected.
        lvDatabases.Items.Add(new ListViewItem(new[] { d.Name, d.CompanyId, company, d.HasAP ? "Yes" : "No", d.CollationName }) { Checked = d.IsSelected, Tag = d });
      }
    }

    private void btnOK_Click(object sender, System.EventArgs e)
    {
      foreach (ListViewItem item in lvDatabases.Items)
        ((Database)item.Tag).IsSelected = item.Checked;
      DialogResult = DialogResult.OK;
    }
  }
}
