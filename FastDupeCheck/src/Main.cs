/*
 * Runs the main window of a tool that finds A/P invoices present in more than one selected
 * database on a SQL Server. Main_Load runs first and restores saved settings, including the
 * comma-separated list of selected database names. Main_Shown then checks the AccpacConfig
 * installation, validates or prompts for a license kept as XML in the common application data
 * folder, and opens a connection through ConnectDlg. It goes on to list the server's non-system
 * databases, probe each for company and A/P tables, and pre-select those whose names were saved.
 * Process writes a daily log, runs APInvoices.Check on the shared connection and fills the grid,
 * which a row double-click expands through the same APInvoices instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Xml.Serialization;
using LansaTra.AccpacAPI;
using LansaTra.DBToolsLib;
using LansaTra.Helpers;


namespace FastDupeCheck
{
  public partial class Main : Form
  {
    /// <summary>
    /// Product identifier passed to every LicenseData created here, so a license read from disk is
    /// always built for this product.
    /// </summary>
    private const string PRODUCT_CODE = "100052";
    /// <summary>
    /// Day window before expiry inside which ValidateLicense starts showing the expiring-license
    /// prompt.
    /// </summary>
    private const int LICENSE_GRACE_PERIOD = 30;

    #region License Functions

    /// <summary>
    /// Current license state, filled by ValidateLicense, handed to each License dialog and written
    /// back to disk by SaveLicense.
    /// </summary>
    private LansaTra.Helpers.License.LicenseData _licenseData;

    /// <summary>
    /// Trims each part and folds them with Path.Combine, except that an empty accumulated value is
    /// replaced rather than combined, so ("", " C:\data ", "x.lic") gives "C:\data" and then
    /// "C:\data\x.lic".
    /// </summary>
    public static string AppendPath(params string[] elements)
    {
      return elements.Select(t => t.Trim()).Aggregate(string.Empty, (current, element) => string.IsNullOrEmpty(current) ? element : Path.Combine(current, element));
    }

    private static string LicenseFilePath
    {
      get
      {
        // The folder is keyed by the application's company and product names, so the license file
        // location follows those assembly attributes; the path is recomputed on every access.
        CommonApplicationData commonApplicationData = new CommonApplicationData(Application.CompanyName, Application.ProductName);
        string commonAppFolder = commonApplicationData.ApplicationFolderPath;
        return AppendPath(commonAppFolder, Properties.Settings.Default.LICENSE_FILE);
      }
    }

    /// <summary>
    /// Read back the license information we saved out for this product in the last run
    /// </summary>
    /// <returns></returns>
    private LansaTra.Helpers.License.LicenseData ReadLicense()
    {
      // Starts from an empty license for this product, so a missing file gives the same result as
      // a first run.
      LansaTra.Helpers.License.LicenseData result = new LansaTra.Helpers.License.LicenseData(PRODUCT_CODE);
      if (File.Exists(LicenseFilePath))
      {
        LicenseFile license = new LicenseFile();
        using (StreamReader sr = new StreamReader(LicenseFilePath))
        {
          try
          {
            XmlSerializer x = new XmlSerializer(license.GetType());
            license = (LicenseFile)x.Deserialize(sr);
            if (license != null)
            {
              result.Licensee = license.Licensee;
              result.ClientID = license.ClientID;
              result.LicenseKey = license.LicenseKey;
            }
          }
          catch (Exception)
          {
            // Any read or deserialization error discards values copied so far by replacing the
            // result with a fresh empty license instead of propagating.
            result = new LansaTra.Helpers.License.LicenseData(PRODUCT_CODE);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Something about license has changed need to store it back out
    /// </summary>
    private bool SaveLicense()
    {
      // Copies the three persisted fields from _licenseData into a LicenseFile and serializes it
      // over the file; on any failure the user is told and false is returned, which makes
      // ValidateLicense stop.
      try
      {
        using (StreamWriter sw = new StreamWriter(LicenseFilePath))
        {
          LicenseFile license = new LicenseFile();
          XmlSerializer x = new XmlSerializer(license.GetType());
          license.Licensee = _licenseData.Licensee;
          license.ClientID = _licenseData.ClientID;
          license.LicenseKey = _licenseData.LicenseKey;
          x.Serialize(sw, license);
          return true;
        }
      }
      catch (Exception)
      {
        ShowError(string.Format(Properties.Resources.MSG_LICENSE_SAVE_FAILED, Application.ProductName));
        return false;
      }
    }

    /// <summary>
    /// Prompt user to decide if they want to enter a license now
    /// </summary>
    /// <returns></returns>
    private DialogResult ExpiredLicensePrompt()
    {
      // Returns No when the user declines or cancels the License dialog, and Yes when the dialog
      // closes any other way, so callers treat Yes as a license that may have changed and must be
      // saved.
      DialogResult result = MessageBox.Show(
        string.Format("Your license for {0} has expired. Do you want to enter a new license.", Application.ProductName)
        ,
        Application.ProductName,
        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      if (result == DialogResult.No)
        return result;
      //Prompt license entry dialog
      LansaTra.Helpers.License l = new LansaTra.Helpers.License(_licenseData, Properties.Settings.Default.URLLatestFeatures);
      if (l.ShowDialog(Owner) != DialogResult.Cancel)
        return DialogResult.Yes;
      return DialogResult.No;
    }

    /// <summary>
    /// Same contract as ExpiredLicensePrompt with a countdown message: 0 gives "expire today", 1
    /// gives "in 1 day", and another value such as 12 gives "in 12 days".
    /// </summary>
    private DialogResult ExpiringLicensePrompt(int iDaysToExpire)
    {
      string prompt;
      switch (iDaysToExpire)
      {
        case 0:
          prompt = $"Your license for {Application.ProductName} is going to expire today. Do you want to enter a new license.";
          break;
        case 1:
          prompt = $"Your license for {Application.ProductName} is going to expire in {iDaysToExpire} day. Do you want to enter a new license.";
          break;
        default:
          prompt = $"Your license for {Application.ProductName} is going to expire in {iDaysToExpire} days. Do you want to enter a new license.";
          break;
      }
      DialogResult result = MessageBox.Show(
        this,
        prompt
        ,
        Application.ProductName,
        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      if (result == DialogResult.No)
        return result;
      LansaTra.Helpers.License l = new LansaTra.Helpers.License(_licenseData, Properties.Settings.Default.URLLatestFeatures);
      if (l.ShowDialog(Owner) != DialogResult.Cancel)
        return DialogResult.Yes;
      return DialogResult.No;
    }

    /// <summary>
    /// Returns false whenever the user gives up or a save fails, and Main_Shown then closes the
    /// form; true means the license is activated and not expired, or only inside the warning
    /// window.
    /// </summary>
    private bool ValidateLicense()
    {
      _licenseData = ReadLicense();

      // Keeps showing the License dialog until the data reports activation; each round is saved,
      // and Cancel or a failed save ends validation.
      while (!_licenseData.Activated())
      {
        LansaTra.Helpers.License licenseDialog = new LansaTra.Helpers.License(_licenseData, Properties.Settings.Default.URLLatestFeatures);
        if (licenseDialog.ShowDialog(Owner) == DialogResult.Cancel)
          return false;
        if (!SaveLicense())
          return false;
      }

      //license is activated but is it expired?
      if (_licenseData.Expired(0))
      {
        // Loops while the license stays expired: each Yes followed by a successful save rechecks
        // expiry, while No or a failed save ends validation.
        while (_licenseData.Expired(0))
        {
          if ((ExpiredLicensePrompt() == DialogResult.Yes) && SaveLicense())
            continue;
          return false;
        }
      }
      else
      {
        // The out value is the day count passed to ExpiringLicensePrompt when expiry falls inside
        // the grace window.
        if (_licenseData.Expired(LICENSE_GRACE_PERIOD, out int iDaysToExpire))
        {
          // Declining the warning still lets the program run; only an accepted dialog followed by
          // a failed save stops it here.
          if (((_licenseData.Expired(0) ? ExpiredLicensePrompt() : ExpiringLicensePrompt(iDaysToExpire)) == DialogResult.Yes) && !SaveLicense())
            return false;
          // If the entry made in the dialog left the license expired, the same loop as above
          // demands a valid one or exits.
          if (_licenseData.Expired(0))
          {
            while (_licenseData.Expired(0))
            {
              if ((ExpiredLicensePrompt() == DialogResult.Yes) && SaveLicense())
                continue;
              return false;
            }
          }
        }
      }
      return true;
    }

    #endregion License Functions

    public Main()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Names of the databases selected for checking; restored in LoadProperties, matched against
    /// _Databases in Main_Shown and rebuilt from the selection flags by UpdateDatabaseNames.
    /// </summary>
    List<string> _DatabaseNames = new List<string>();

    private void Main_Shown(object sender, EventArgs e)
    {
      // Each failed step closes the form and returns, so license validation and connecting only
      // run after the installation checks pass.
      AccpacConfig ac = AccpacConfig.GetInstance();
      if (!ac.IsInstalled)
      {
        ShowError(Properties.Resources.MSG_ACCPAC_NOT_INSTALLED);
        Close();
        return;
      }
      if (!ac.CanAccessSharedDataDirectory)
      {
        ShowError("You do not have access to the Sage 300 shared data folder.");
        Close();
        return;
      }
      if (string.IsNullOrWhiteSpace(ac.ClientID))
      {
        ShowError("Error reading Sage 300 client license data.");
        Close();
        return;
      }
      if (!ValidateLicense())
      {
        Close();
        return;
      }

      if (!Connect())
      {
        Close();
        return;
      }

      // GetDatabases creates _Databases before querying, so on failure the loop below sees an
      // empty list rather than null.
      GetDatabases();
      foreach (var d in _Databases)
      {
        // Probing switches the shared connection to each database in turn. A saved name that no
        // longer exists on the server matches nothing and is dropped when UpdateDatabaseNames
        // rebuilds the list.
        GetDatabaseInformation(_DatabaseConnection, d);
        if (_DatabaseNames.Contains(d.Name))
          d.IsSelected = true;
      }

      UpdateDatabaseNames();
    }

    private void Main_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Persists connection details, the database selection, the document date and the log folder
      // on every close, including the early closes from Main_Shown.
      SaveProperties();
    }

    private void Main_FormClosed(object sender, FormClosedEventArgs e)
    {
      Disconnect();
    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Close();
    }

    private string _ServerName;
    private string _LoginID;
    private string _LoginPW;
    private string _DatabaseName;
    private string _RecentServers;
    private bool _RememberPassword;
    /// <summary>
    /// This is the persisted form of the password; _LoginPW is only held in memory and handed back
    /// to ConnectDlg.
    /// </summary>
    private string _EncryptedPassword;
    /// <summary>
    /// Single connection used both for probing databases and by APInvoices; GetDatabaseInformation
    /// changes its current database.
    /// </summary>
    private SqlConnection _DatabaseConnection;
    private List<Database> _Databases;
    /// <summary>
    /// Result of the last Process run, set to null whenever the grid is cleared so a row
    /// double-click never looks up stale results.
    /// </summary>
    private APInvoices apinv;
    private string _logFolder;
    private Meter _meter;

    private bool Connect()
    {
      // The dialog is prefilled with the last used values and asked to keep its connection open;
      // that connection is then adopted as _DatabaseConnection.
      ConnectDlg connect = new ConnectDlg()
      {
        ServerName = _ServerName,
        LoginID = _LoginID,
        LoginPW = _LoginPW,
        DatabaseName = _DatabaseName,
        RecentServers = _RecentServers,
        RememberPassword = _RememberPassword,
        EncryptedPassword = _EncryptedPassword,
        KeepConnectionOpen = true,
        RequireAccpacDatabase = true,
        RequireAccpacCompany = false
      };
      if (connect.ShowDialog(this) == DialogResult.Cancel)
        return false;

      // The existing connection is released only after OK, so cancelling keeps the current one.
      Disconnect();

      _ServerName = connect.ServerName;
      _LoginID = connect.LoginID;
      _LoginPW = connect.LoginPW;
      _DatabaseName = connect.DatabaseName;
      _DatabaseConnection = connect.DatabaseConnection;
      _RecentServers = connect.RecentServers;
      _RememberPassword = connect.RememberPassword;
      _EncryptedPassword = connect.EncryptedPassword;
      // Saved at once so a successful login is remembered even if the form never reaches
      // FormClosing.
      SaveProperties();
      Text = Application.ProductName + " - " + _ServerName;
      return true;
    }

    private bool GetDatabases()
    {
      this._Databases = new List<Database>();

      Cursor.Current = Cursors.WaitCursor;
      try
      {
        // The Databases schema collection has one row per database with the name in column 0; the
        // four system databases are skipped by a case-insensitive match.
        DataTable databases = _DatabaseConnection.GetSchema(SqlClientMetaDataCollectionNames.Databases);

        foreach (DataRow dr in databases.Rows)
        {
          switch (dr[0].ToString().ToLower())
          {
            case "master":
            case "model":
            case "msdb":
            case "tempdb":
              break;
            default:
              _Databases.Add(new Database() { Name = dr[0].ToString() });
              break;
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
      return true;
    }

    /// <summary>
    /// Fills the flags of one Database. An unreachable database is marked inaccessible and still
    /// returns true, while a query error is shown and returns false.
    /// </summary>
    private bool GetDatabaseInformation(SqlConnection conn, Database db)
    {
      SqlCommand cmd = null;
      SqlDataReader rdr = null;
      try
      {
        // Must come first because HasTable throws unless the connection's current database equals
        // the name being checked.
        conn.ChangeDatabase(db.Name);
        db.IsAccessible = true;
      }
      catch
      {
        db.IsAccessible = false;
        return true;
      }

      try
      {
        // A database counts as a company only if all three tables exist and CSCOM has a row;
        // otherwise the flags keep their defaults and the method returns true.
        if (!(HasTable(conn, db.Name, "DATADICT") && HasTable(conn, db.Name, "CSAPP") && HasTable(conn, db.Name, "CSCOM")))
          return true;
        cmd = new SqlCommand("select top 1 [ORGID], [CONAME] from [CSCOM]", conn);
        rdr = cmd.ExecuteReader();
        if (rdr.Read())
        {
          db.IsSage300Company = true;
          // TrimEnd strips trailing padding from the stored values.
          db.CompanyId = rdr.GetString(0).TrimEnd();
          db.CompanyName = rdr.GetString(1).TrimEnd();
        }
        rdr.Close();
        if (db.IsSage300Company && HasTable(conn, db.Name, "APOBL"))
          db.HasAP = true;
        // Reuses the command with new text and a parameter; the reader was closed first, because
        // the connection cannot run another command while a reader on it is open.
        cmd.CommandText = "select collation_name from sys.databases where name = @name";
        cmd.Parameters.AddWithValue("@name", db.Name);
        db.CollationName = (string)cmd.ExecuteScalar();
      }
      catch (Exception ex)
      {
        string message = Utils.FormatException(
            $"The following exception was thrown reading table 'CSCOM' in database '{db.Name}'.", ex);
        MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      finally
      {
        if (rdr != null)
        {
          rdr.Close();
          rdr = null;
        }
        if (cmd != null)
        {
          cmd.Cancel();
          cmd = null;
        }
      }
      return true;
    }

    /// <summary>
    /// Returns true only when exactly one INFORMATION_SCHEMA row matches the name, and a count of 0
    /// gives false. It throws before querying if the connection is on another database, while query
    /// errors are shown and give false.
    /// </summary>
    private bool HasTable(SqlConnection conn, string databaseName, string tableName)
    {
      SqlCommand cmd = null;
      string command = "select count(*) from INFORMATION_SCHEMA.TABLES where TABLE_NAME=@tableName";
      if (conn.Database != databaseName)
        throw new Exception("current database not set correctly");
      try
      {
        cmd = new SqlCommand(command, conn);
        cmd.Parameters.AddWithValue("@tableName", tableName);
        if ((int)cmd.ExecuteScalar() == 1)
          return true;
        return false;
      }
      catch (Exception ex)
      {
        string message = Utils.FormatException(
            $"The following exception was thrown while checking if table '{tableName}' exists in database '{databaseName}'.", ex);
        MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      finally
      {
        if (cmd != null)
        {
          cmd.Cancel();
          cmd = null;
        }
      }
    }


    /// <summary>
    /// ClearPool drops the pooled connections for this connection string, so the server session
    /// really ends; the window title loses the server suffix that Connect added.
    /// </summary>
    private void Disconnect()
    {
      if (this._DatabaseConnection != null)
      {
        this._DatabaseConnection.Close();
        SqlConnection.ClearPool(this._DatabaseConnection);
        this._DatabaseConnection = null;
      }
      Text = Application.ProductName;
    }

    private void lansaTraHomePageToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Process.Start(Properties.Settings.Default.URLLansaTra);
    }

    private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
    {
      AboutBox aboutBox = new AboutBox();
      aboutBox.ShowDialog();
    }

    private void userGuideToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // The guide is looked up relative to the executable's folder, and a missing file is reported
      // rather than thrown.
      string commandPath = Path.Combine(Application.StartupPath, "Documentation\\Fast Duplicates Check User Guide.pdf");
      if (File.Exists(commandPath))
      {
        Process.Start(commandPath);
      }
      else
      {
        MessageBox.Show(this, string.Format("{0} does not exist.", commandPath), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Called from Main_Load, before Main_Shown reads _DatabaseNames; an exception leaves the
    /// fields after the failing one at their current values.
    /// </summary>
    private void LoadProperties()
    {
      try
      {
        _ServerName = Properties.Settings.Default.LastServer;
        _LoginID = Properties.Settings.Default.LastLogin;
        _EncryptedPassword = Properties.Settings.Default.LAST_PASSWORD;
        _DatabaseName = Properties.Settings.Default.LastDatabase;
        _RecentServers = Properties.Settings.Default.RECENT_SERVERS;
        _RememberPassword = Properties.Settings.Default.REMEMBER_PASSWORD;

        var list = Properties.Settings.Default.DatabaseList.Trim();
        // The saved list is split on commas, so "A,B" becomes ["A","B"], and a blank value gives
        // an empty list instead of [""].
        _DatabaseNames = (string.IsNullOrWhiteSpace(list)) ? new List<string>() : list.Split(separators).ToList();

        _logFolder = Properties.Settings.Default.LOG_FOLDER;
        // Falls back to the user's documents folder when no log folder was saved.
        if (string.IsNullOrEmpty(_logFolder))
          _logFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        dtDocDate.Value = Properties.Settings.Default.StartingDocDate;
      }
      catch
      {
        // usually just means that the user has not logged in to this application before
      }
    }

    private void SaveProperties()
    {
      try
      {
        Properties.Settings.Default.LastServer = _ServerName;
        Properties.Settings.Default.LastLogin = _LoginID;
        // The encrypted password is stored only when RememberPassword is set; otherwise an empty
        // string overwrites any earlier one.
        Properties.Settings.Default.LAST_PASSWORD = (_RememberPassword) ? _EncryptedPassword : string.Empty;
        Properties.Settings.Default.LastDatabase = _DatabaseName;
        Properties.Settings.Default.RECENT_SERVERS = _RecentServers;
        Properties.Settings.Default.REMEMBER_PASSWORD = _RememberPassword;
        // Joined with the same comma that separators splits on in LoadProperties.
        Properties.Settings.Default.DatabaseList = string.Join(",", _DatabaseNames.ToArray());
        Properties.Settings.Default.StartingDocDate = dtDocDate.Value;

        Properties.Settings.Default.LOG_FOLDER = _logFolder;
      }
      catch
      {
      }

      // Save runs even if an assignment above failed, keeping the values set before the failure.
      Properties.Settings.Default.Save();
    }


    private void Main_Load(object sender, EventArgs e)
    {
      // After a version change, Upgrade copies the previous version's user settings, and clearing
      // the flag makes this happen only once.
      if (Properties.Settings.Default.UpgradeRequired)
      {
        Properties.Settings.Default.Upgrade();
        Properties.Settings.Default.UpgradeRequired = false;
        Properties.Settings.Default.Save();
      }

      LoadProperties();
    }

    private void btnDatabases_Click(object sender, EventArgs e)
    {
      // The dialog is given the shared _Databases list; on OK the selected names are rebuilt from
      // each item's IsSelected flag.
      DatabasesDlg databasesDlg = new DatabasesDlg(_Databases);
      if (databasesDlg.ShowDialog() == DialogResult.OK)
      {
        UpdateDatabaseNames();
      }
    }

    private void UpdateDatabaseNames()
    {
      // Results are cleared with it because they belong to the previous selection.
      this._DatabaseNames = new List<string>();
      foreach (var d in this._Databases.Where(d => d.IsSelected))
        this._DatabaseNames.Add(d.Name);

      this.apinv = null;
      dgvDupAPInvoices.Rows.Clear();
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void btnProcess_Click(object sender, EventArgs e)
    {
      // Old results are cleared first, so a rejected or failed run leaves an empty grid and no
      // stale apinv.
      apinv = null;
      dgvDupAPInvoices.Rows.Clear();

      if (this._DatabaseConnection == null)
      {
        ShowError("You are not connected to a server.");
        return;
      }

      // At least two databases are needed before an invoice can appear in more than one.
      if (this._DatabaseNames.Count < 2)
      {
        ShowError("You must select at least 2 databases.");
        return;
      }

      Log log;
      try
      {
        DateTime now = DateTime.Now;
        // One log file per day, named with a four-digit year and zero-padded month and day, so
        // month 3 becomes "03".
        string filename = string.Format("FastDuplicatesCheck_{0:D4}{1:D2}{2:D2}.log", now.Year, now.Month, now.Day);
        log = new Log(_logFolder, filename, true);
        log.indent = 0;
        log.AppendLine(0, "================================================================================");
        log.AppendLine(0, DateTime.Now.ToString());
        log.AppendLine(0, "Fast Duplicates Check log");
        log.AppendLine(1, "Server: " + _ServerName);
        log.AppendLine(1, "Databases: " + string.Join(", ", this._DatabaseNames.ToArray()));
        log.AppendLine(1, "Starting Document Date: " + dtDocDate.Value.ToShortDateString());
        log.AppendLine();
      }
      catch (Exception ex)
      {
        ShowError(ex.Message);
        return;
      }

      try
      {
        _meter = new Meter(true, false, "Processing");
        _meter.setMessage(string.Empty);
        _meter.Show();

        string result = "";
        // APInvoices receives the whole _Databases list rather than _DatabaseNames, together with
        // the starting document date from dtDocDate.
        apinv = new APInvoices(_DatabaseConnection, log, _Databases, dtDocDate.Value);
        if (apinv.Check(_meter))
        {
          foreach (var i in apinv.Duplicates)
          {
            int rowIndex = dgvDupAPInvoices.Rows.Add();
            dgvDupAPInvoices.Rows[rowIndex].Cells["vendor"].Value = i.idvend;
            dgvDupAPInvoices.Rows[rowIndex].Cells["invoice"].Value = i.idinvc;
            dgvDupAPInvoices.Rows[rowIndex].Cells["count"].Value = i.count;
          }
          // A DuplicateCount of 1 gives "1 duplicate found.", while 0 or 3 give "duplicates".
          result = string.Format("Processing completed.  {0} duplicate{1} found.", apinv.DuplicateCount, (apinv.DuplicateCount == 1) ? "" : "s");
        }
        else
        {
          result = "Processing did not complete.";
        }

        log.AppendLine();
        log.AppendLine(0, DateTime.Now.ToString());
        log.AppendLine(0, result);
        log.AppendLine();
        log.AppendLine();

        // The meter is closed before the message box so it is not left open behind it; the finally
        // block only closes it when an exception skipped this step.
        _meter.Close();
        _meter = null;
        ShowMessage(result);
      }
      finally
      {
        if (_meter != null)
        {
          _meter.Close();
          _meter = null;
        }
      }
    }

    /// <summary>
    /// Used by LoadProperties to split the saved database list.
    /// </summary>
    private static char[] separators = { ',' };

    private void btnLog_Click(object sender, EventArgs e)
    {
      // The dialog opens in the current log folder, and the chosen file is opened with its
      // associated program.
      openLogFileDialog.InitialDirectory = _logFolder;
      openLogFileDialog.Filter = "Log files|*.log|All files|*.*";
      if (openLogFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        Process.Start(openLogFileDialog.FileName);
      }
    }

    private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Settings settings = new Settings();
      settings.logFolder = _logFolder;
      if (settings.ShowDialog(this) == DialogResult.OK)
      {
        // The log folder changes only on OK and is persisted when the form closes.
        _logFolder = settings.logFolder;
      }
    }

    private void ShowError(string text)
    {
      MessageBox.Show(this, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
    private void ShowWarning(string text)
    {
      MessageBox.Show(this, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
    private void ShowMessage(string text)
    {
      MessageBox.Show(this, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void dgvDupAPInvoices_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // ignore double-click if on column headers
      if (e.RowIndex == -1)
        return;
      // Column index -1 is the row header cell.
      if (e.ColumnIndex == -1)
        return;
      // apinv is null when results were cleared, so there is nothing to look up.
      if (this.apinv == null)
        return;

      DataGridViewRow row = dgvDupAPInvoices.Rows[e.RowIndex];
      // The cells hold the idvend and idinvc values written in btnProcess_Click; the casts assume
      // both are strings.
      string vendor = (string)row.Cells["vendor"].Value;
      string invoice = (string)row.Cells["invoice"].Value;
      var duplicates = this.apinv.GetDuplicates(vendor, invoice);
      InvoiceDetailsDlg dlg = new InvoiceDetailsDlg(vendor, invoice, duplicates);
      dlg.ShowDialog(this);
    }

    private void licenseInformationToolStripMenuItem_Click(object sender, EventArgs e)
    {
      LansaTra.Helpers.License l = new LansaTra.Helpers.License(_licenseData, Properties.Settings.Default.URLLatestFeatures);
      // Only OK writes the license file; any other result leaves it untouched.
      if (l.ShowDialog(Owner) == DialogResult.OK)
        SaveLicense();
    }

    private void checkForProductUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // The update checker is given the build date from Helper.
      CheckForUpdates checkForUpdates = new CheckForUpdates(Helper.BuildDate);
      checkForUpdates.ShowDialog();
    }

  }
}
