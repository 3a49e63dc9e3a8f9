namespace FastDupeCheck
{
    partial class InvoiceDetailsDlg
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
            this.colDatabase = new System.Windows.Forms.ColumnHeader();
            this.colCompanyId = new System.Windows.Forms.ColumnHeader();
            this.colCompanyName = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.colAmount = new System.Windows.Forms.ColumnHeader();
            this.lblInvoice = new System.Windows.Forms.Label();
            this.lvOccurrences = new System.Windows.Forms.ListView();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // colDatabase
            // 
            this.colDatabase.Text = "Database";
            this.colDatabase.Width = 100;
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
            // colDate
            // 
            this.colDate.Text = "Document Date";
            this.colDate.Width = 100;
            // 
            // colAmount
            // 
            this.colAmount.Text = "Amount";
            this.colAmount.Width = 110;
            // 
            // lblInvoice
            // 
            this.lblInvoice.Name = "lblInvoice";
            this.lblInvoice.AutoSize = true;
            this.lblInvoice.Location = new System.Drawing.Point(12, 12);
            this.lblInvoice.Text = "";
            this.lblInvoice.TabIndex = 0;
            // 
            // lvOccurrences
            // 
            this.lvOccurrences.Name = "lvOccurrences";
            this.lvOccurrences.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colDatabase, this.colCompanyId, this.colCompanyName, this.colDate, this.colAmount });
            this.lvOccurrences.FullRowSelect = true;
            this.lvOccurrences.Location = new System.Drawing.Point(12, 35);
            this.lvOccurrences.Size = new System.Drawing.Size(606, 180);
            this.lvOccurrences.UseCompatibleStateImageBehavior = false;
            this.lvOccurrences.View = System.Windows.Forms.View.Details;
            this.lvOccurrences.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Name = "btnClose";
            this.btnClose.Location = new System.Drawing.Point(543, 227);
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.TabIndex = 2;
            // 
            // InvoiceDetailsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(630, 260);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lvOccurrences);
            this.Controls.Add(this.lblInvoice);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InvoiceDetailsDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Invoice Details";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ColumnHeader colDatabase;
        private System.Windows.Forms.ColumnHeader colCompanyId;
        private System.Windows.Forms.ColumnHeader colCompanyName;
        private System.Windows.Forms.ColumnHeader colDate;
        private System.Windows.Forms.ColumnHeader colAmount;
        private System.Windows.Forms.Label lblInvoice;
        private System.Windows.Forms.ListView lvOccurrences;
        private System.Windows.Forms.Button btnClose;
    }
}
