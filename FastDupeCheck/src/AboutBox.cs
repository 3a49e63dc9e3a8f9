using System;
using System.Reflection;
using System.Windows.Forms;

namespace FastDupeCheck
{
  /// <summary>
  /// Product, version, company, copyright and description, read from the assembly.
  /// </summary>
  partial class AboutBox : Form
  {
    public AboutBox()
    {
      // The labels exist only after InitializeComponent. Each attribute read below must be present
      // on the assembly, or reading its property throws.
      InitializeComponent();
      Assembly assembly = typeof(AboutBox).Assembly;
      string product = assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
      Text = string.Format("About {0}", product);
      labelProductName.Text = product;
      labelVersion.Text = string.Format("Version {0}", assembly.GetName().Version);
      labelCopyright.Text = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright;
      labelCompanyName.Text = assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
      textBoxDescription.Text = assembly.GetCustomAttribute<AssemblyDescriptionAttribute>().Description;
    }
  }
}
