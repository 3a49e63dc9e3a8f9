namespace FastDupeCheck
{
  /// <summary>
  /// The licence information saved for this product, XML-serialized by ReadLicense and SaveLicense.
  /// </summary>
  public class LicenseFile
  {
    public string Licensee { get; set; }
    public string ClientID { get; set; }
    public string LicenseKey { get; set; }
  }
}
