namespace FastDupeCheck
{
  /// <summary>
  /// A database on the server, with what GetDatabaseInformation found in it.
  /// </summary>
  public class Database
  {
    public string Name { get; set; }
    public bool IsSelected { get; set; }
    public bool IsAccessible { get; set; }
    public bool IsSage300Company { get; set; }
    public string CompanyId { get; set; }
    public string CompanyName { get; set; }
    public bool HasAP { get; set; }
    public string CollationName { get; set; }
  }
}
