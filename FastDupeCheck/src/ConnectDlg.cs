using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using LansaTra.DBToolsLib;
using LansaTra.Helpers;

namespace FastDupeCheck
{
  /// <summary>
  /// Asks for the server, login, password and database, and opens the connection on OK. A failure is
  /// shown and the dialog stays open.
  /// </summary>
  public partial class ConnectDlg : Form
  {
    private static readonly char[] serverSeparators = { ';' };

    public string ServerName { get; set; }
    public string LoginID { get; set; }
    public string LoginPW { get; set; }
    public string DatabaseName { get; set; }
    /// <summary>The recent servers, most recent first, separated by semicolons.</summary>
    public string RecentServers { get; set; }
    public bool RememberPassword { get; set; }
    /// <summary>The password encrypted for the current user when RememberPassword is set, else empty.</summary>
    public string EncryptedPassword { get; set; }
    public bool KeepConnectionOpen { get; set; }
    /// <summary>The database must be a Sage 300 one (DATADICT and CSAPP).</summary>
    public bool RequireAccpacDatabase { get; set; }
    /// <summary>The database must also be a Sage 300 company (CSCOM).</summary>
    public bool RequireAccpacCompany { get; set; }
    public SqlConnection DatabaseConnection { get; private set; }

    public ConnectDlg()
    {
      InitializeComponent();
    }

    private string[] RecentServerList
    {
      get { return (RecentServers ?? string.Empty).Split(serverSeparators, StringSplitOptions.RemoveEmptyEntries); }
    }

    private void ConnectDlg_Load(object sender, EventArgs e)
    {
      cboServer.Items.AddRange(RecentServerList);
      cboServer.Text = ServerName;
      txtLogin.Text = LoginID;
      txtDatabase.Text = DatabaseName;
      chkRememberPassword.Checked = RememberPassword;
      txtPassword.Text = LoginPW;
      if (string.IsNullOrEmpty(LoginPW) && RememberPassword && !string.IsNullOrEmpty(EncryptedPassword))
      {
        try
        {
          txtPassword.Text = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(EncryptedPassword), null, DataProtectionScope.CurrentUser));
        }
        catch (Exception)
        {
          // a password saved by another user or machine cannot be read: it is typed again
        }
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder()
      {
        DataSource = cboServer.Text.Trim(),
        UserID = txtLogin.Text.Trim(),
        Password = txtPassword.Text,
        InitialCatalog = txtDatabase.Text.Trim()
      };
      SqlConnection conn = new SqlConnection(csb.ConnectionString);
      string error = null;
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        conn.Open();
        if (RequireAccpacDatabase && !(Datadict.TableExists(conn, "DATADICT") && Datadict.TableExists(conn, "CSAPP")))
          error = string.Format("Database '{0}' is not a Sage 300 database.", conn.Database);
        else if (RequireAccpacCompany && !Datadict.TableExists(conn, "CSCOM"))
          error = string.Format("Database '{0}' is not a Sage 300 company database.", conn.Database);
      }
      catch (Exception ex)
      {
        error = Utils.FormatException(string.Format("Could not connect to server '{0}'.", csb.DataSource), ex);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
      if (error != null)
      {
        conn.Dispose();
        MessageBox.Show(this, error, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      ServerName = csb.DataSource;
      LoginID = csb.UserID;
      LoginPW = csb.Password;
      DatabaseName = csb.InitialCatalog;
      RememberPassword = chkRememberPassword.Checked;
      EncryptedPassword = RememberPassword ? Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(LoginPW), null, DataProtectionScope.CurrentUser)) : string.Empty;
      RecentServers = string.Join(";", new[] { ServerName }.Concat(RecentServerList.Where(s => !s.Equals(ServerName, StringComparison.OrdinalIgnoreCase))));
      if (!KeepConnectionOpen)
        conn.Close();
      DatabaseConnection = conn;
      DialogResult = DialogResult.OK;
    }
  }
}
