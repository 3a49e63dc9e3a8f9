using System;
using System.Windows.Forms;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// This form is used to display messages to the user during load and dump.
    /// </summary>
    public partial class Meter : Form
    {
        /// <summary>
        /// Only the Cancel button sets this. The work polls it through isCancelled.
        /// </summary>
        private bool _cancelled;

        /// <summary>
        /// Create the meter.
        /// </summary>
        public Meter()
        {
            InitializeComponent();
            this._cancelled = false;
            lblMessage.Text = String.Empty;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            progressBar1.Value = 0;
        }

        /// <summary>
        /// Create the meter.  Used from main()
        /// </summary>
        /// <param name="title">The window title.</param>
        public Meter(string title)
            :this()
        {
            // A null title is shown as empty. The other settings repeat what this() already did.
            if (title == null)
                title = String.Empty;

            base.Text = title;
            this._cancelled = false;
            lblMessage.Text = String.Empty;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            progressBar1.Value = 0;
        }

        /// <summary>
        /// Create the meter with or without its percentage bar and Cancel button.
        /// </summary>
        /// <param name="showPercentage">Whether the progress bar shows.</param>
        /// <param name="showCancel">Whether the Cancel button shows; without it the work cannot be cancelled.</param>
        /// <param name="title">The window title.</param>
        public Meter(bool showPercentage, bool showCancel, string title)
            : this(title)
        {
            progressBar1.Visible = showPercentage;
            btnCancel.Visible = showCancel;
        }

        /// <summary>
        /// Set the meter's title.
        /// </summary>
        /// <param name="title">The window title.</param>
        public void setTitle(string title)
        {
            if (title == null) title = String.Empty;
            base.Text = title;
        }

        /// <summary>
        /// Set the meter's message.
        /// </summary>
        /// <param name="msg"></param>
        public void setMessage(string msg)
        {
            if (msg == null) msg = String.Empty;
            lblMessage.Text = msg;
            // The work runs on the UI thread, so pumping messages here is what repaints the form
            // and lets a Cancel click get through.
            Application.DoEvents();     // update the meter
        }

        /// <summary>
        /// Set the meters gauge value.
        /// </summary>
        /// <param name="pct">Percentage complete.</param>
        public void setPercentageComplete(int pct)
        {
            // Values outside 0 to 100 throw instead of being clamped, so callers must keep their
            // percentages in range.
            if (pct < 0 || pct > 100) throw new ArgumentException("pct must be in range 0 to 100");
            progressBar1.Value = pct;
            progressBar1.Refresh();
            Application.DoEvents();     // update the progress bar
        }

        /// <summary>
        /// See if the user pressed the Cancel button.
        /// </summary>
        /// <returns></returns>
        public bool isCancelled()
        {
            // Messages are pumped first so a pending Cancel click is handled before the flag is
            // read.
            Application.DoEvents();
            return this._cancelled;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The button is disabled after the first click, so a repeat click cannot append " -
            // Cancelling..." twice.
            if (!btnCancel.Visible) return;
            this._cancelled = true;
            btnCancel.Enabled = false;
            Text += " - Cancelling...";
        }
    }
}
