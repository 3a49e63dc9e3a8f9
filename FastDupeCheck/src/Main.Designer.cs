namespace FastDupeCheck
{
    partial class Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageAPInvoices = new System.Windows.Forms.TabPage();
            this.btnLog = new System.Windows.Forms.Button();
            this.lblAPInvoiceNote = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnProcess = new System.Windows.Forms.Button();
            this.dgvDupAPInvoices = new System.Windows.Forms.DataGridView();
            this.vendor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.invoice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnDatabases = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.lansaTraHomePageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLogFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.dtDocDate = new System.Windows.Forms.DateTimePicker();
            this.lblDocDate = new System.Windows.Forms.Label();
            this.checkForProductUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1.SuspendLayout();
            this.tabPageAPInvoices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDupAPInvoices)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageAPInvoices);
            this.tabControl1.Location = new System.Drawing.Point(18, 85);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(927, 635);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPageAPInvoices
            // 
            this.tabPageAPInvoices.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tabPageAPInvoices.Controls.Add(this.btnLog);
            this.tabPageAPInvoices.Controls.Add(this.lblAPInvoiceNote);
            this.tabPageAPInvoices.Controls.Add(this.btnClose);
            this.tabPageAPInvoices.Controls.Add(this.btnProcess);
            this.tabPageAPInvoices.Controls.Add(this.dgvDupAPInvoices);
            this.tabPageAPInvoices.Location = new System.Drawing.Point(4, 29);
            this.tabPageAPInvoices.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageAPInvoices.Name = "tabPageAPInvoices";
            this.tabPageAPInvoices.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageAPInvoices.Size = new System.Drawing.Size(919, 602);
            this.tabPageAPInvoices.TabIndex = 0;
            this.tabPageAPInvoices.Text = "A/P Invoices";
            // 
            // btnLog
            // 
            this.btnLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLog.Location = new System.Drawing.Point(164, 537);
            this.btnLog.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnLog.Name = "btnLog";
            this.btnLog.Size = new System.Drawing.Size(112, 35);
            this.btnLog.TabIndex = 7;
            this.btnLog.Text = "View Log...";
            this.btnLog.UseVisualStyleBackColor = true;
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // lblAPInvoiceNote
            // 
            this.lblAPInvoiceNote.AutoSize = true;
            this.lblAPInvoiceNote.Location = new System.Drawing.Point(38, 48);
            this.lblAPInvoiceNote.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAPInvoiceNote.Name = "lblAPInvoiceNote";
            this.lblAPInvoiceNote.Size = new System.Drawing.Size(426, 20);
            this.lblAPInvoiceNote.TabIndex = 4;
            this.lblAPInvoiceNote.Text = "The following AP Invoices exist in more than one database. ";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(762, 537);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(112, 35);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnProcess
            // 
            this.btnProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnProcess.Location = new System.Drawing.Point(42, 537);
            this.btnProcess.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnProcess.Name = "btnProcess";
            this.btnProcess.Size = new System.Drawing.Size(112, 35);
            this.btnProcess.TabIndex = 6;
            this.btnProcess.Text = "&Process";
            this.btnProcess.UseVisualStyleBackColor = true;
            this.btnProcess.Click += new System.EventHandler(this.btnProcess_Click);
            // 
            // dgvDupAPInvoices
            // 
            this.dgvDupAPInvoices.AllowUserToAddRows = false;
            this.dgvDupAPInvoices.AllowUserToDeleteRows = false;
            this.dgvDupAPInvoices.AllowUserToOrderColumns = true;
            this.dgvDupAPInvoices.AllowUserToResizeColumns = false;
            this.dgvDupAPInvoices.AllowUserToResizeRows = false;
            this.dgvDupAPInvoices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvDupAPInvoices.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.dgvDupAPInvoices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDupAPInvoices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.vendor,
            this.invoice,
            this.count});
            this.dgvDupAPInvoices.Location = new System.Drawing.Point(42, 86);
            this.dgvDupAPInvoices.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgvDupAPInvoices.MultiSelect = false;
            this.dgvDupAPInvoices.Name = "dgvDupAPInvoices";
            this.dgvDupAPInvoices.ReadOnly = true;
            this.dgvDupAPInvoices.RowHeadersVisible = false;
            this.dgvDupAPInvoices.RowHeadersWidth = 62;
            this.dgvDupAPInvoices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDupAPInvoices.Size = new System.Drawing.Size(832, 425);
            this.dgvDupAPInvoices.TabIndex = 5;
            this.dgvDupAPInvoices.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDupAPInvoices_CellDoubleClick);
            // 
            // vendor
            // 
            this.vendor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.vendor.HeaderText = "Vendor Number";
            this.vendor.MinimumWidth = 8;
            this.vendor.Name = "vendor";
            this.vendor.ReadOnly = true;
            // 
            // invoice
            // 
            this.invoice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.invoice.HeaderText = "Invoice Number";
            this.invoice.MinimumWidth = 8;
            this.invoice.Name = "invoice";
            this.invoice.ReadOnly = true;
            // 
            // count
            // 
            this.count.HeaderText = "Occurances";
            this.count.MinimumWidth = 8;
            this.count.Name = "count";
            this.count.ReadOnly = true;
            this.count.Width = 150;
            // 
            // btnDatabases
            // 
            this.btnDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDatabases.Location = new System.Drawing.Point(771, 65);
            this.btnDatabases.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDatabases.Name = "btnDatabases";
            this.btnDatabases.Size = new System.Drawing.Size(168, 35);
            this.btnDatabases.TabIndex = 2;
            this.btnDatabases.Text = "&Databases...";
            this.btnDatabases.UseVisualStyleBackColor = true;
            this.btnDatabases.Click += new System.EventHandler(this.btnDatabases_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(963, 35);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(54, 29);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(190, 34);
            this.settingsToolStripMenuItem.Text = "&Settings...";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(187, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(190, 34);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.userGuideToolStripMenuItem,
            this.licenseInformationToolStripMenuItem,
            this.toolStripMenuItem2,
            this.lansaTraHomePageToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.checkForProductUpdatesToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(65, 29);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // userGuideToolStripMenuItem
            // 
            this.userGuideToolStripMenuItem.Name = "userGuideToolStripMenuItem";
            this.userGuideToolStripMenuItem.Size = new System.Drawing.Size(339, 34);
            this.userGuideToolStripMenuItem.Text = "&User Guide";
            this.userGuideToolStripMenuItem.Click += new System.EventHandler(this.userGuideToolStripMenuItem_Click);
            // 
            // licenseInformationToolStripMenuItem
            // 
            this.licenseInformationToolStripMenuItem.Name = "licenseInformationToolStripMenuItem";
            this.licenseInformationToolStripMenuItem.Size = new System.Drawing.Size(339, 34);
            this.licenseInformationToolStripMenuItem.Text = "License Information...";
            this.licenseInformationToolStripMenuItem.Click += new System.EventHandler(this.licenseInformationToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(336, 6);
            // 
            // lansaTraHomePageToolStripMenuItem
            // 
            this.lansaTraHomePageToolStripMenuItem.Name = "lansaTraHomePageToolStripMenuItem";
            this.lansaTraHomePageToolStripMenuItem.Size = new System.Drawing.Size(339, 34);
            this.lansaTraHomePageToolStripMenuItem.Text = "Contoso Home Page";
            this.lansaTraHomePageToolStripMenuItem.Click += new System.EventHandler(this.lansaTraHomePageToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(339, 34);
            this.aboutToolStripMenuItem.Text = "&About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // openLogFileDialog
            // 
            this.openLogFileDialog.Title = "Select Log File";
            // 
            // dtDocDate
            // 
            this.dtDocDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtDocDate.Location = new System.Drawing.Point(582, 69);
            this.dtDocDate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dtDocDate.Name = "dtDocDate";
            this.dtDocDate.Size = new System.Drawing.Size(142, 26);
            this.dtDocDate.TabIndex = 1;
            // 
            // lblDocDate
            // 
            this.lblDocDate.AutoSize = true;
            this.lblDocDate.Location = new System.Drawing.Point(392, 72);
            this.lblDocDate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDocDate.Name = "lblDocDate";
            this.lblDocDate.Size = new System.Drawing.Size(182, 20);
            this.lblDocDate.TabIndex = 0;
            this.lblDocDate.Text = "Starting Document Date";
            // 
            // checkForProductUpdatesToolStripMenuItem
            // 
            this.checkForProductUpdatesToolStripMenuItem.Name = "checkForProductUpdatesToolStripMenuItem";
            this.checkForProductUpdatesToolStripMenuItem.Size = new System.Drawing.Size(339, 34);
            this.checkForProductUpdatesToolStripMenuItem.Text = "Check for Updates...";
            this.checkForProductUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForProductUpdatesToolStripMenuItem_Click);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(963, 748);
            this.Controls.Add(this.lblDocDate);
            this.Controls.Add(this.dtDocDate);
            this.Controls.Add(this.btnDatabases);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.Name = "Main";
            this.Text = "Fast Duplicates Check";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Main_FormClosed);
            this.Load += new System.EventHandler(this.Main_Load);
            this.Shown += new System.EventHandler(this.Main_Shown);
            this.tabControl1.ResumeLayout(false);
            this.tabPageAPInvoices.ResumeLayout(false);
            this.tabPageAPInvoices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDupAPInvoices)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageAPInvoices;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnProcess;
        private System.Windows.Forms.DataGridView dgvDupAPInvoices;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.Label lblAPInvoiceNote;
        private System.Windows.Forms.Button btnDatabases;
        private System.Windows.Forms.ToolStripMenuItem userGuideToolStripMenuItem;
        private System.Windows.Forms.Button btnLog;
        private System.Windows.Forms.ToolStripMenuItem licenseInformationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem lansaTraHomePageToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openLogFileDialog;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.DataGridViewTextBoxColumn vendor;
        private System.Windows.Forms.DataGridViewTextBoxColumn invoice;
        private System.Windows.Forms.DataGridViewTextBoxColumn count;
        private System.Windows.Forms.DateTimePicker dtDocDate;
        private System.Windows.Forms.Label lblDocDate;
        private System.Windows.Forms.ToolStripMenuItem checkForProductUpdatesToolStripMenuItem;
    }
}
