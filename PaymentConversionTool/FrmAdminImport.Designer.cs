namespace PaymentConversionTool
{
    partial class FrmAdminImport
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAdminImport));
            this.lblHeader = new System.Windows.Forms.Label();
            this.RPPTabControl = new System.Windows.Forms.TabControl();
            this.BICCodeTabPage = new System.Windows.Forms.TabPage();
            this.dgvBIC = new System.Windows.Forms.DataGridView();
            this.lnkBICFile = new System.Windows.Forms.LinkLabel();
            this.btnImportBIC = new System.Windows.Forms.Button();
            this.btnOpenFileBIC = new System.Windows.Forms.Button();
            this.MerchantProductCodeTabPage = new System.Windows.Forms.TabPage();
            this.dgvMerchant = new System.Windows.Forms.DataGridView();
            this.lnkMerchantProductFile = new System.Windows.Forms.LinkLabel();
            this.btnImportMerchant = new System.Windows.Forms.Button();
            this.btnOpenFileMerchant = new System.Windows.Forms.Button();
            this.PaymentCategoryTabPage = new System.Windows.Forms.TabPage();
            this.dgvPaymentCategory = new System.Windows.Forms.DataGridView();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.btnImportPaymentCategory = new System.Windows.Forms.Button();
            this.btnOpenFilePaymentCategory = new System.Windows.Forms.Button();
            this.BankHolidayTabPage = new System.Windows.Forms.TabPage();
            this.dgvBankHoliday = new System.Windows.Forms.DataGridView();
            this.linkLabel5 = new System.Windows.Forms.LinkLabel();
            this.btnImportBankHoliday = new System.Windows.Forms.Button();
            this.btnOpenFileBankHoliday = new System.Windows.Forms.Button();
            this.RPPTabControl.SuspendLayout();
            this.BICCodeTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBIC)).BeginInit();
            this.MerchantProductCodeTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMerchant)).BeginInit();
            this.PaymentCategoryTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPaymentCategory)).BeginInit();
            this.BankHolidayTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBankHoliday)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(5, 9);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(120, 16);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "BIC Code Import";
            // 
            // RPPTabControl
            // 
            this.RPPTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RPPTabControl.Controls.Add(this.BICCodeTabPage);
            this.RPPTabControl.Controls.Add(this.MerchantProductCodeTabPage);
            this.RPPTabControl.Controls.Add(this.PaymentCategoryTabPage);
            this.RPPTabControl.Controls.Add(this.BankHolidayTabPage);
            this.RPPTabControl.Location = new System.Drawing.Point(1, 41);
            this.RPPTabControl.Name = "RPPTabControl";
            this.RPPTabControl.SelectedIndex = 0;
            this.RPPTabControl.Size = new System.Drawing.Size(582, 318);
            this.RPPTabControl.TabIndex = 1;
            this.RPPTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.RPPTabControl_Selected);
            // 
            // BICCodeTabPage
            // 
            this.BICCodeTabPage.Controls.Add(this.dgvBIC);
            this.BICCodeTabPage.Controls.Add(this.lnkBICFile);
            this.BICCodeTabPage.Controls.Add(this.btnImportBIC);
            this.BICCodeTabPage.Controls.Add(this.btnOpenFileBIC);
            this.BICCodeTabPage.Location = new System.Drawing.Point(4, 25);
            this.BICCodeTabPage.Name = "BICCodeTabPage";
            this.BICCodeTabPage.Size = new System.Drawing.Size(574, 289);
            this.BICCodeTabPage.TabIndex = 3;
            this.BICCodeTabPage.Text = "BIC";
            this.BICCodeTabPage.UseVisualStyleBackColor = true;
            // 
            // dgvBIC
            // 
            this.dgvBIC.AllowUserToAddRows = false;
            this.dgvBIC.AllowUserToDeleteRows = false;
            this.dgvBIC.AllowUserToResizeRows = false;
            this.dgvBIC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvBIC.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBIC.Location = new System.Drawing.Point(6, 35);
            this.dgvBIC.MultiSelect = false;
            this.dgvBIC.Name = "dgvBIC";
            this.dgvBIC.ReadOnly = true;
            this.dgvBIC.RowHeadersVisible = false;
            this.dgvBIC.RowHeadersWidth = 12;
            this.dgvBIC.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvBIC.ShowCellErrors = false;
            this.dgvBIC.ShowCellToolTips = false;
            this.dgvBIC.ShowEditingIcon = false;
            this.dgvBIC.ShowRowErrors = false;
            this.dgvBIC.Size = new System.Drawing.Size(564, 247);
            this.dgvBIC.TabIndex = 9;
            this.dgvBIC.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBIC_CellContentClick);
            this.dgvBIC.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBIC_CellDoubleClick);
            // 
            // lnkBICFile
            // 
            this.lnkBICFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkBICFile.AutoSize = true;
            this.lnkBICFile.Location = new System.Drawing.Point(477, 10);
            this.lnkBICFile.Name = "lnkBICFile";
            this.lnkBICFile.Size = new System.Drawing.Size(91, 16);
            this.lnkBICFile.TabIndex = 8;
            this.lnkBICFile.TabStop = true;
            this.lnkBICFile.Text = "Template File";
            this.lnkBICFile.Visible = false;
            this.lnkBICFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkBICFile_LinkClicked);
            // 
            // btnImportBIC
            // 
            this.btnImportBIC.Enabled = false;
            this.btnImportBIC.Location = new System.Drawing.Point(85, 6);
            this.btnImportBIC.Name = "btnImportBIC";
            this.btnImportBIC.Size = new System.Drawing.Size(75, 25);
            this.btnImportBIC.TabIndex = 6;
            this.btnImportBIC.Text = "&Import";
            this.btnImportBIC.UseVisualStyleBackColor = true;
            this.btnImportBIC.Visible = false;
            // 
            // btnOpenFileBIC
            // 
            this.btnOpenFileBIC.Location = new System.Drawing.Point(4, 6);
            this.btnOpenFileBIC.Name = "btnOpenFileBIC";
            this.btnOpenFileBIC.Size = new System.Drawing.Size(75, 25);
            this.btnOpenFileBIC.TabIndex = 7;
            this.btnOpenFileBIC.Text = "&File";
            this.btnOpenFileBIC.UseVisualStyleBackColor = true;
            this.btnOpenFileBIC.Click += new System.EventHandler(this.btnOpenFileBIC_Click);
            // 
            // MerchantProductCodeTabPage
            // 
            this.MerchantProductCodeTabPage.Controls.Add(this.dgvMerchant);
            this.MerchantProductCodeTabPage.Controls.Add(this.lnkMerchantProductFile);
            this.MerchantProductCodeTabPage.Controls.Add(this.btnImportMerchant);
            this.MerchantProductCodeTabPage.Controls.Add(this.btnOpenFileMerchant);
            this.MerchantProductCodeTabPage.Location = new System.Drawing.Point(4, 25);
            this.MerchantProductCodeTabPage.Name = "MerchantProductCodeTabPage";
            this.MerchantProductCodeTabPage.Size = new System.Drawing.Size(574, 289);
            this.MerchantProductCodeTabPage.TabIndex = 4;
            this.MerchantProductCodeTabPage.Text = "Merchant Product";
            this.MerchantProductCodeTabPage.UseVisualStyleBackColor = true;
            // 
            // dgvMerchant
            // 
            this.dgvMerchant.AllowUserToAddRows = false;
            this.dgvMerchant.AllowUserToDeleteRows = false;
            this.dgvMerchant.AllowUserToResizeRows = false;
            this.dgvMerchant.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMerchant.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMerchant.Location = new System.Drawing.Point(6, 35);
            this.dgvMerchant.MultiSelect = false;
            this.dgvMerchant.Name = "dgvMerchant";
            this.dgvMerchant.ReadOnly = true;
            this.dgvMerchant.RowHeadersVisible = false;
            this.dgvMerchant.RowHeadersWidth = 12;
            this.dgvMerchant.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvMerchant.ShowCellErrors = false;
            this.dgvMerchant.ShowCellToolTips = false;
            this.dgvMerchant.ShowEditingIcon = false;
            this.dgvMerchant.ShowRowErrors = false;
            this.dgvMerchant.Size = new System.Drawing.Size(564, 247);
            this.dgvMerchant.TabIndex = 9;
            this.dgvMerchant.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMerchant_CellContentClick);
            this.dgvMerchant.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMerchant_CellDoubleClick);
            // 
            // lnkMerchantProductFile
            // 
            this.lnkMerchantProductFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkMerchantProductFile.AutoSize = true;
            this.lnkMerchantProductFile.Location = new System.Drawing.Point(477, 10);
            this.lnkMerchantProductFile.Name = "lnkMerchantProductFile";
            this.lnkMerchantProductFile.Size = new System.Drawing.Size(91, 16);
            this.lnkMerchantProductFile.TabIndex = 8;
            this.lnkMerchantProductFile.TabStop = true;
            this.lnkMerchantProductFile.Text = "Template File";
            this.lnkMerchantProductFile.Visible = false;
            this.lnkMerchantProductFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMerchantProductFile_LinkClicked);
            // 
            // btnImportMerchant
            // 
            this.btnImportMerchant.Enabled = false;
            this.btnImportMerchant.Location = new System.Drawing.Point(85, 6);
            this.btnImportMerchant.Name = "btnImportMerchant";
            this.btnImportMerchant.Size = new System.Drawing.Size(75, 25);
            this.btnImportMerchant.TabIndex = 6;
            this.btnImportMerchant.Text = "&Import";
            this.btnImportMerchant.UseVisualStyleBackColor = true;
            this.btnImportMerchant.Visible = false;
            // 
            // btnOpenFileMerchant
            // 
            this.btnOpenFileMerchant.Location = new System.Drawing.Point(4, 6);
            this.btnOpenFileMerchant.Name = "btnOpenFileMerchant";
            this.btnOpenFileMerchant.Size = new System.Drawing.Size(75, 25);
            this.btnOpenFileMerchant.TabIndex = 7;
            this.btnOpenFileMerchant.Text = "&File";
            this.btnOpenFileMerchant.UseVisualStyleBackColor = true;
            this.btnOpenFileMerchant.Click += new System.EventHandler(this.btnOpenFileMerchant_Click);
            // 
            // PaymentCategoryTabPage
            // 
            this.PaymentCategoryTabPage.Controls.Add(this.dgvPaymentCategory);
            this.PaymentCategoryTabPage.Controls.Add(this.linkLabel4);
            this.PaymentCategoryTabPage.Controls.Add(this.btnImportPaymentCategory);
            this.PaymentCategoryTabPage.Controls.Add(this.btnOpenFilePaymentCategory);
            this.PaymentCategoryTabPage.Location = new System.Drawing.Point(4, 25);
            this.PaymentCategoryTabPage.Name = "PaymentCategoryTabPage";
            this.PaymentCategoryTabPage.Size = new System.Drawing.Size(574, 289);
            this.PaymentCategoryTabPage.TabIndex = 6;
            this.PaymentCategoryTabPage.Text = "Payment Category";
            this.PaymentCategoryTabPage.UseVisualStyleBackColor = true;
            // 
            // dgvPaymentCategory
            // 
            this.dgvPaymentCategory.AllowUserToAddRows = false;
            this.dgvPaymentCategory.AllowUserToDeleteRows = false;
            this.dgvPaymentCategory.AllowUserToResizeRows = false;
            this.dgvPaymentCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPaymentCategory.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPaymentCategory.Location = new System.Drawing.Point(6, 35);
            this.dgvPaymentCategory.MultiSelect = false;
            this.dgvPaymentCategory.Name = "dgvPaymentCategory";
            this.dgvPaymentCategory.ReadOnly = true;
            this.dgvPaymentCategory.RowHeadersVisible = false;
            this.dgvPaymentCategory.RowHeadersWidth = 12;
            this.dgvPaymentCategory.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPaymentCategory.ShowCellErrors = false;
            this.dgvPaymentCategory.ShowCellToolTips = false;
            this.dgvPaymentCategory.ShowEditingIcon = false;
            this.dgvPaymentCategory.ShowRowErrors = false;
            this.dgvPaymentCategory.Size = new System.Drawing.Size(564, 247);
            this.dgvPaymentCategory.TabIndex = 9;
            this.dgvPaymentCategory.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPaymentCategory_CellContentClick);
            this.dgvPaymentCategory.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPaymentCategory_CellDoubleClick);
            // 
            // linkLabel4
            // 
            this.linkLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel4.AutoSize = true;
            this.linkLabel4.Location = new System.Drawing.Point(477, 10);
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.Size = new System.Drawing.Size(91, 16);
            this.linkLabel4.TabIndex = 8;
            this.linkLabel4.TabStop = true;
            this.linkLabel4.Text = "Template File";
            this.linkLabel4.Visible = false;
            // 
            // btnImportPaymentCategory
            // 
            this.btnImportPaymentCategory.Enabled = false;
            this.btnImportPaymentCategory.Location = new System.Drawing.Point(85, 6);
            this.btnImportPaymentCategory.Name = "btnImportPaymentCategory";
            this.btnImportPaymentCategory.Size = new System.Drawing.Size(75, 25);
            this.btnImportPaymentCategory.TabIndex = 6;
            this.btnImportPaymentCategory.Text = "&Import";
            this.btnImportPaymentCategory.UseVisualStyleBackColor = true;
            this.btnImportPaymentCategory.Visible = false;
            // 
            // btnOpenFilePaymentCategory
            // 
            this.btnOpenFilePaymentCategory.Location = new System.Drawing.Point(4, 6);
            this.btnOpenFilePaymentCategory.Name = "btnOpenFilePaymentCategory";
            this.btnOpenFilePaymentCategory.Size = new System.Drawing.Size(75, 25);
            this.btnOpenFilePaymentCategory.TabIndex = 7;
            this.btnOpenFilePaymentCategory.Text = "&File";
            this.btnOpenFilePaymentCategory.UseVisualStyleBackColor = true;
            this.btnOpenFilePaymentCategory.Click += new System.EventHandler(this.btnOpenFilePaymentCategory_Click);
            // 
            // BankHolidayTabPage
            // 
            this.BankHolidayTabPage.Controls.Add(this.dgvBankHoliday);
            this.BankHolidayTabPage.Controls.Add(this.linkLabel5);
            this.BankHolidayTabPage.Controls.Add(this.btnImportBankHoliday);
            this.BankHolidayTabPage.Controls.Add(this.btnOpenFileBankHoliday);
            this.BankHolidayTabPage.Location = new System.Drawing.Point(4, 25);
            this.BankHolidayTabPage.Name = "BankHolidayTabPage";
            this.BankHolidayTabPage.Size = new System.Drawing.Size(574, 289);
            this.BankHolidayTabPage.TabIndex = 7;
            this.BankHolidayTabPage.Text = "Bank Holiday";
            this.BankHolidayTabPage.UseVisualStyleBackColor = true;
            // 
            // dgvBankHoliday
            // 
            this.dgvBankHoliday.AllowUserToAddRows = false;
            this.dgvBankHoliday.AllowUserToDeleteRows = false;
            this.dgvBankHoliday.AllowUserToResizeRows = false;
            this.dgvBankHoliday.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvBankHoliday.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBankHoliday.Location = new System.Drawing.Point(6, 35);
            this.dgvBankHoliday.MultiSelect = false;
            this.dgvBankHoliday.Name = "dgvBankHoliday";
            this.dgvBankHoliday.ReadOnly = true;
            this.dgvBankHoliday.RowHeadersVisible = false;
            this.dgvBankHoliday.RowHeadersWidth = 12;
            this.dgvBankHoliday.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvBankHoliday.ShowCellErrors = false;
            this.dgvBankHoliday.ShowCellToolTips = false;
            this.dgvBankHoliday.ShowEditingIcon = false;
            this.dgvBankHoliday.ShowRowErrors = false;
            this.dgvBankHoliday.Size = new System.Drawing.Size(564, 247);
            this.dgvBankHoliday.TabIndex = 13;
            this.dgvBankHoliday.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBankHoliday_CellContentClick);
            this.dgvBankHoliday.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBankHoliday_CellDoubleClick);
            // 
            // linkLabel5
            // 
            this.linkLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel5.AutoSize = true;
            this.linkLabel5.Location = new System.Drawing.Point(477, 10);
            this.linkLabel5.Name = "linkLabel5";
            this.linkLabel5.Size = new System.Drawing.Size(91, 16);
            this.linkLabel5.TabIndex = 12;
            this.linkLabel5.TabStop = true;
            this.linkLabel5.Text = "Template File";
            this.linkLabel5.Visible = false;
            // 
            // btnImportBankHoliday
            // 
            this.btnImportBankHoliday.Enabled = false;
            this.btnImportBankHoliday.Location = new System.Drawing.Point(85, 6);
            this.btnImportBankHoliday.Name = "btnImportBankHoliday";
            this.btnImportBankHoliday.Size = new System.Drawing.Size(75, 25);
            this.btnImportBankHoliday.TabIndex = 10;
            this.btnImportBankHoliday.Text = "&Import";
            this.btnImportBankHoliday.UseVisualStyleBackColor = true;
            this.btnImportBankHoliday.Visible = false;
            // 
            // btnOpenFileBankHoliday
            // 
            this.btnOpenFileBankHoliday.Location = new System.Drawing.Point(4, 6);
            this.btnOpenFileBankHoliday.Name = "btnOpenFileBankHoliday";
            this.btnOpenFileBankHoliday.Size = new System.Drawing.Size(75, 25);
            this.btnOpenFileBankHoliday.TabIndex = 11;
            this.btnOpenFileBankHoliday.Text = "&File";
            this.btnOpenFileBankHoliday.UseVisualStyleBackColor = true;
            this.btnOpenFileBankHoliday.Click += new System.EventHandler(this.btnOpenFileBankHoliday_Click);
            // 
            // FrmAdminImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.RPPTabControl);
            this.Controls.Add(this.lblHeader);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FrmAdminImport";
            this.ShowInTaskbar = false;
            this.Text = "DuitNow Import";
            this.Load += new System.EventHandler(this.FrmAdminImport_Load);
            this.RPPTabControl.ResumeLayout(false);
            this.BICCodeTabPage.ResumeLayout(false);
            this.BICCodeTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBIC)).EndInit();
            this.MerchantProductCodeTabPage.ResumeLayout(false);
            this.MerchantProductCodeTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMerchant)).EndInit();
            this.PaymentCategoryTabPage.ResumeLayout(false);
            this.PaymentCategoryTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPaymentCategory)).EndInit();
            this.BankHolidayTabPage.ResumeLayout(false);
            this.BankHolidayTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBankHoliday)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.TabControl RPPTabControl;
        private System.Windows.Forms.TabPage BICCodeTabPage;
        private System.Windows.Forms.TabPage MerchantProductCodeTabPage;
        private System.Windows.Forms.TabPage PaymentCategoryTabPage;
        private System.Windows.Forms.DataGridView dgvBIC;
        private System.Windows.Forms.LinkLabel lnkBICFile;
        private System.Windows.Forms.Button btnImportBIC;
        private System.Windows.Forms.Button btnOpenFileBIC;
        private System.Windows.Forms.DataGridView dgvMerchant;
        private System.Windows.Forms.LinkLabel lnkMerchantProductFile;
        private System.Windows.Forms.Button btnImportMerchant;
        private System.Windows.Forms.Button btnOpenFileMerchant;
        private System.Windows.Forms.DataGridView dgvPaymentCategory;
        private System.Windows.Forms.LinkLabel linkLabel4;
        private System.Windows.Forms.Button btnImportPaymentCategory;
        private System.Windows.Forms.Button btnOpenFilePaymentCategory;
        private System.Windows.Forms.TabPage BankHolidayTabPage;
        private System.Windows.Forms.DataGridView dgvBankHoliday;
        private System.Windows.Forms.LinkLabel linkLabel5;
        private System.Windows.Forms.Button btnImportBankHoliday;
        private System.Windows.Forms.Button btnOpenFileBankHoliday;
    }
}
