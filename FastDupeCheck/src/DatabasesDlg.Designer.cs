namespace FastDupeCheck
{
    partial class DatabasesDlg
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
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colCompanyId = new System.Windows.Forms.ColumnHeader();
            this.colCompanyName = new System.Windows.Forms.ColumnHeader();
            this.colAP = new System.Windows.Forms.ColumnHeader();
            this.colCollation = new System.Windows.Forms.ColumnHeader();
            this.lblNote = new System.Windows.Forms.Label();
            this.lvDatabases = new System.Windows.Forms.ListView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // colName
            // 
            this.colName.Text = "Database";
            this.colName.Width = 110;
            // 
            // colCompanyId
            // 
            this.colCompanyId.Text = "Company ID";
            this.colCompanyId.Width = 80;
            // 
            // colCompanyName
            // 
            this.colCompanyName.Text = "Company Name";
            this.colCompanyName.Width = 200;
            // 
            // colAP
            // 
            this.colAP.Text = "A/P";
            this.colAP.Width = 45;
            // 
            // colCollation
            // 
            this.colCollation.Text = "Collation";
            this.colCollation.Width = 190;
            // 
            // lblNote
            // 
            this.lblNote.Name = "lblNote";
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(12, 12);
            this.lblNote.Text = "Tick the databases to check for duplicate A/P invoices.";
            this.lblNote.TabIndex = 0;
            // 
            // lvDatabases
            // 
            this.lvDatabases.Name = "lvDatabases";
            this.lvDatabases.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colName, this.colCompanyId, this.colCompanyName, this.colAP, this.colCollation });
            this.lvDatabases.FullRowSelect = true;
            this.lvDatabases.Location = new System.Drawing.Point(12, 35);
            this.lvDatabases.Size = new System.Drawing.Size(636, 240);
            this.lvDatabases.UseCompatibleStateImageBehavior = false;
            this.lvDatabases.View = System.Windows.Forms.View.Details;
            this.lvDatabases.CheckBoxes = true;
            this.lvDatabases.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Name = "btnOK";
            this.btnOK.Location = new System.Drawing.Point(492, 287);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnOK.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Location = new System.Drawing.Point(573, 287);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.TabIndex = 3;
            // 
            // DatabasesDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(660, 320);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lvDatabases);
            this.Controls.Add(this.lblNote);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabasesDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Databases";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colCompanyId;
        private System.Windows.Forms.ColumnHeader colCompanyName;
        private System.Windows.Forms.ColumnHeader colAP;
        private System.Windows.Forms.ColumnHeader colCollation;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.ListView lvDatabases;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
