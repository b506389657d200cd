namespace PaymentConversionTool
{
    partial class frmJompayImport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmJompayImport));
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lnkGeneratePaymentFile = new System.Windows.Forms.LinkLabel();
            this.btnImportPayment = new System.Windows.Forms.Button();
            this.btnOpenPaymentFile = new System.Windows.Forms.Button();
            this.dgvPayment = new System.Windows.Forms.DataGridView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lnkBillerTemplateFile = new System.Windows.Forms.LinkLabel();
            this.btnImportBiller = new System.Windows.Forms.Button();
            this.btnOpenBillerFile = new System.Windows.Forms.Button();
            this.dgvBiller = new System.Windows.Forms.DataGridView();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPayment)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBiller)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(5, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Jompay Import";
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(1, 41);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(582, 318);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.lnkGeneratePaymentFile);
            this.tabPage1.Controls.Add(this.btnImportPayment);
            this.tabPage1.Controls.Add(this.btnOpenPaymentFile);
            this.tabPage1.Controls.Add(this.dgvPayment);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(574, 289);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Jompay";
            // 
            // lnkGeneratePaymentFile
            // 
            this.lnkGeneratePaymentFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkGeneratePaymentFile.AutoSize = true;
            this.lnkGeneratePaymentFile.Location = new System.Drawing.Point(476, 14);
            this.lnkGeneratePaymentFile.Name = "lnkGeneratePaymentFile";
            this.lnkGeneratePaymentFile.Size = new System.Drawing.Size(91, 16);
            this.lnkGeneratePaymentFile.TabIndex = 2;
            this.lnkGeneratePaymentFile.TabStop = true;
            this.lnkGeneratePaymentFile.Text = "Template File";
            this.lnkGeneratePaymentFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGeneratePaymentFile_LinkClicked);
            // 
            // btnImportPayment
            // 
            this.btnImportPayment.Enabled = false;
            this.btnImportPayment.Location = new System.Drawing.Point(84, 10);
            this.btnImportPayment.Name = "btnImportPayment";
            this.btnImportPayment.Size = new System.Drawing.Size(75, 25);
            this.btnImportPayment.TabIndex = 1;
            this.btnImportPayment.Text = "&Import";
            this.btnImportPayment.UseVisualStyleBackColor = true;
            this.btnImportPayment.Click += new System.EventHandler(this.btnImportPayment_Click);
            // 
            // btnOpenPaymentFile
            // 
            this.btnOpenPaymentFile.Location = new System.Drawing.Point(3, 10);
            this.btnOpenPaymentFile.Name = "btnOpenPaymentFile";
            this.btnOpenPaymentFile.Size = new System.Drawing.Size(75, 25);
            this.btnOpenPaymentFile.TabIndex = 1;
            this.btnOpenPaymentFile.Text = "&File";
            this.btnOpenPaymentFile.UseVisualStyleBackColor = true;
            this.btnOpenPaymentFile.Click += new System.EventHandler(this.btnOpenPaymentFile_Click);
            // 
            // dgvPayment
            // 
            this.dgvPayment.AllowUserToAddRows = false;
            this.dgvPayment.AllowUserToDeleteRows = false;
            this.dgvPayment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPayment.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPayment.Location = new System.Drawing.Point(5, 39);
            this.dgvPayment.MultiSelect = false;
            this.dgvPayment.Name = "dgvPayment";
            this.dgvPayment.ReadOnly = true;
            this.dgvPayment.RowHeadersVisible = false;
            this.dgvPayment.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPayment.Size = new System.Drawing.Size(564, 247);
            this.dgvPayment.TabIndex = 0;
            this.dgvPayment.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPayment_CellDoubleClick);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.lnkBillerTemplateFile);
            this.tabPage2.Controls.Add(this.btnImportBiller);
            this.tabPage2.Controls.Add(this.btnOpenBillerFile);
            this.tabPage2.Controls.Add(this.dgvBiller);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(574, 289);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Biller";
            // 
            // lnkBillerTemplateFile
            // 
            this.lnkBillerTemplateFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkBillerTemplateFile.AutoSize = true;
            this.lnkBillerTemplateFile.Location = new System.Drawing.Point(476, 14);
            this.lnkBillerTemplateFile.Name = "lnkBillerTemplateFile";
            this.lnkBillerTemplateFile.Size = new System.Drawing.Size(91, 16);
            this.lnkBillerTemplateFile.TabIndex = 4;
            this.lnkBillerTemplateFile.TabStop = true;
            this.lnkBillerTemplateFile.Text = "Template File";
            this.lnkBillerTemplateFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkBillerTemplateFile_LinkClicked);
            // 
            // btnImportBiller
            // 
            this.btnImportBiller.Enabled = false;
            this.btnImportBiller.Location = new System.Drawing.Point(84, 10);
            this.btnImportBiller.Name = "btnImportBiller";
            this.btnImportBiller.Size = new System.Drawing.Size(75, 25);
            this.btnImportBiller.TabIndex = 2;
            this.btnImportBiller.Text = "&Import";
            this.btnImportBiller.UseVisualStyleBackColor = true;
            this.btnImportBiller.Click += new System.EventHandler(this.btnImportBiller_Click);
            // 
            // btnOpenBillerFile
            // 
            this.btnOpenBillerFile.Location = new System.Drawing.Point(3, 10);
            this.btnOpenBillerFile.Name = "btnOpenBillerFile";
            this.btnOpenBillerFile.Size = new System.Drawing.Size(75, 25);
            this.btnOpenBillerFile.TabIndex = 3;
            this.btnOpenBillerFile.Text = "&File";
            this.btnOpenBillerFile.UseVisualStyleBackColor = true;
            this.btnOpenBillerFile.Click += new System.EventHandler(this.btnOpenBillerFile_Click);
            // 
            // dgvBiller
            // 
            this.dgvBiller.AllowUserToAddRows = false;
            this.dgvBiller.AllowUserToDeleteRows = false;
            this.dgvBiller.AllowUserToResizeRows = false;
            this.dgvBiller.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvBiller.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBiller.Location = new System.Drawing.Point(5, 39);
            this.dgvBiller.MultiSelect = false;
            this.dgvBiller.Name = "dgvBiller";
            this.dgvBiller.ReadOnly = true;
            this.dgvBiller.RowHeadersVisible = false;
            this.dgvBiller.RowHeadersWidth = 12;
            this.dgvBiller.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvBiller.ShowCellErrors = false;
            this.dgvBiller.ShowCellToolTips = false;
            this.dgvBiller.ShowEditingIcon = false;
            this.dgvBiller.ShowRowErrors = false;
            this.dgvBiller.Size = new System.Drawing.Size(564, 247);
            this.dgvBiller.TabIndex = 1;
            this.dgvBiller.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBiller_CellDoubleClick);
            // 
            // frmJompayImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmJompayImport";
            this.ShowInTaskbar = false;
            this.Text = "Jompay Import / Export";
            this.Load += new System.EventHandler(this.frmJompayImport_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPayment)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBiller)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnImportPayment;
        private System.Windows.Forms.Button btnOpenPaymentFile;
        private System.Windows.Forms.DataGridView dgvPayment;
        private System.Windows.Forms.Button btnImportBiller;
        private System.Windows.Forms.Button btnOpenBillerFile;
        private System.Windows.Forms.DataGridView dgvBiller;
        private System.Windows.Forms.LinkLabel lnkGeneratePaymentFile;
        private System.Windows.Forms.LinkLabel lnkBillerTemplateFile;
    }
}
