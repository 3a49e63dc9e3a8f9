/*
 * A modal dialog that edits one log folder path: the caller sets logFolder before showing it and
 * reads it back after an OK result, while Cancel leaves the field as it was.
 */
using System;
using System.Windows.Forms;

namespace FastDupeCheck
{
  /// <summary>
  /// The program's settings: the folder that each run's log is written to.
  /// </summary>
  public partial class Settings : Form
  {
    public string logFolder;

    public Settings()
    {
      InitializeComponent();
    }

    private void Settings_Load(object sender, EventArgs e)
    {
      txtLogFolder.Text = logFolder;
    }

    private void btnBrowse_Click(object sender, EventArgs e)
    {
      folderBrowserDialog.SelectedPath = txtLogFolder.Text;
      if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
        txtLogFolder.Text = folderBrowserDialog.SelectedPath;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // The path is trimmed so that spaces typed around it are not stored, and setting
      // DialogResult closes the modal dialog.
      logFolder = txtLogFolder.Text.Trim();
      DialogResult = DialogResult.OK;
    }
  }
}
