/*
 * Reads the A/P invoices dated on or after the starting date from each ticked database that is a
 * Sage 300 company with A/P into one list. It then groups them by vendor and invoice number and
 * keeps those found in more than one database. Check must run before Duplicates, DuplicateCount or
 * GetDuplicates return anything, and each run replaces the list. The one SqlConnection is switched
 * from database to database. On any exception Check logs and shows the message, returns false, and
 * Duplicates keeps its earlier value.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using LansaTra.DBToolsLib;
using LansaTra.Helpers;

namespace FastDupeCheck
{
  /// <summary>
  /// One A/P invoice as it stands in one database.
  /// </summary>
  public class APInvoice
  {
    public Database database;
    public string idvend;
    public string idinvc;
    public decimal dateinvc;
    public decimal amount;
  }

  /// <summary>
  /// An invoice, the same vendor number and invoice number, that stands in count databases.
  /// </summary>
  public class DuplicateAPInvoice
  {
    public string idvend;
    public string idinvc;
    public int count;
  }

  /// <summary>
  /// Finds the A/P invoices dated from the starting document date that stand in more than one of
  /// the picked Sage 300 company databases.
  /// </summary>
  public class APInvoices
  {
    private readonly SqlConnection _conn;
    private readonly Log _log;
    private readonly List<Database> _databases;
    private readonly DateTime _startingDocDate;
    /// <summary>
    /// Every row read by the last Check, across all databases; GetDuplicates searches it.
    /// </summary>
    private List<APInvoice> _invoices = new List<APInvoice>();

    public List<DuplicateAPInvoice> Duplicates { get; private set; } = new List<DuplicateAPInvoice>();

    public int DuplicateCount
    {
      get { return Duplicates.Count; }
    }

    public APInvoices(SqlConnection conn, Log log, List<Database> databases, DateTime startingDocDate)
    {
      _conn = conn;
      _log = log;
      _databases = databases;
      _startingDocDate = startingDocDate;
    }

    public bool Check(Meter meter)
    {
      List<Database> picked = _databases.Where(d => d.IsSelected).ToList();
      // Sage 300 keeps dates as yyyymmdd decimals.
      decimal startingDate = _startingDocDate.Year * 10000 + _startingDocDate.Month * 100 + _startingDocDate.Day;
      _invoices = new List<APInvoice>();
      try
      {
        for (int i = 0; i < picked.Count; i++)
        {
          Database db = picked[i];
          meter.setMessage(string.Format("Reading A/P invoices from {0}...", db.Name));
          // Integer percentage before reading database i, so with three picked it shows 0, 33 and
          // 66, then 100 after the loop. Skipped databases still advance it, and with none picked
          // the loop body never divides.
          meter.setPercentageComplete(i * 100 / picked.Count);
          if (!(db.IsSage300Company && db.HasAP))
          {
            _log.AppendLine(1, string.Format("{0}: passed over, not a Sage 300 company with A/P", db.Name));
            continue;
          }

          // ChangeDatabase needs the connection already open, and this one connection serves every
          // query.
          _conn.ChangeDatabase(db.Name);
          SqlCommand cmd = new SqlCommand("select [IDVEND], [IDINVC], [DATEINVC], [AMTINVCTC] from [APOBL] where [DATEINVC] >= @startingDate", _conn);
          cmd.Parameters.AddWithValue("@startingDate", startingDate);
          int count = 0;
          using (SqlDataReader rdr = cmd.ExecuteReader())
          {
            while (rdr.Read())
            {
              // Trailing blanks are cut so the same numbers group together and match the trimmed
              // keys GetDuplicates is given.
              _invoices.Add(new APInvoice() { database = db, idvend = rdr.GetString(0).TrimEnd(), idinvc = rdr.GetString(1).TrimEnd(), dateinvc = rdr.GetDecimal(2), amount = rdr.GetDecimal(3) });
              count++;
            }
          }
          _log.AppendLine(1, string.Format("{0}: {1} A/P invoices", db.Name, count));
        }
        meter.setPercentageComplete(100);

        // Count is of distinct databases, so rows in A, A and B give 2, while rows in A and A
        // alone give 1 and are dropped. The ordinal sort is case-sensitive by character code.
        Duplicates = _invoices.GroupBy(inv => new { inv.idvend, inv.idinvc })
          .Select(g => new DuplicateAPInvoice() { idvend = g.Key.idvend, idinvc = g.Key.idinvc, count = g.Select(inv => inv.database).Distinct().Count() })
          .Where(d => d.count > 1)
          .OrderBy(d => d.idvend, StringComparer.Ordinal).ThenBy(d => d.idinvc, StringComparer.Ordinal)
          .ToList();
        _log.AppendLine();
        foreach (DuplicateAPInvoice d in Duplicates)
          _log.AppendLine(1, string.Format("Vendor {0}, invoice {1}: {2} databases ({3})", d.idvend, d.idinvc, d.count, string.Join(", ", GetDuplicates(d.idvend, d.idinvc).Select(inv => inv.database.Name))));
      }
      catch (Exception ex)
      {
        string message = Utils.FormatException("The following exception was thrown reading the A/P invoices.", ex);
        _log.AppendLine(0, message);
        MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Each occurrence of the invoice, in the order the databases were read.
    /// </summary>
    public List<APInvoice> GetDuplicates(string vendor, string invoice)
    {
      // Exact, case-sensitive match; gives an empty list before Check runs or for a key that was
      // not read.
      return _invoices.Where(inv => inv.idvend == vendor && inv.idinvc == invoice).ToList();
    }
  }
}
