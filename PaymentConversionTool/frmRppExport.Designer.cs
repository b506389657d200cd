namespace PaymentConversionTool
{
    partial class frmRppExport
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRppExport));
            this.tabCtrlRppExport = new System.Windows.Forms.TabControl();
            this.tabRpp = new System.Windows.Forms.TabPage();
            this.txtPaymentData = new System.Windows.Forms.TextBox();
            this.btnCloseRpp = new System.Windows.Forms.Button();
            this.btnExportRpp = new System.Windows.Forms.Button();
            this.tabConsent = new System.Windows.Forms.TabPage();
            this.txtConsentData = new System.Windows.Forms.TextBox();
            this.btnCloseConsent = new System.Windows.Forms.Button();
            this.btnExportConsent = new System.Windows.Forms.Button();
            this.tabAutodebit = new System.Windows.Forms.TabPage();
            this.txtAutodebitData = new System.Windows.Forms.TextBox();
            this.btnCloseAutodebit = new System.Windows.Forms.Button();
            this.btnExportAutodebit = new System.Windows.Forms.Button();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabCtrlRppExport.SuspendLayout();
            this.tabRpp.SuspendLayout();
            this.tabConsent.SuspendLayout();
            this.tabAutodebit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabCtrlRppExport
            // 
            this.tabCtrlRppExport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabCtrlRppExport.Controls.Add(this.tabRpp);
            this.tabCtrlRppExport.Controls.Add(this.tabConsent);
            this.tabCtrlRppExport.Controls.Add(this.tabAutodebit);
            this.tabCtrlRppExport.Location = new System.Drawing.Point(1, 41);
            this.tabCtrlRppExport.Name = "tabCtrlRppExport";
            this.tabCtrlRppExport.SelectedIndex = 0;
            this.tabCtrlRppExport.Size = new System.Drawing.Size(582, 318);
            this.tabCtrlRppExport.TabIndex = 2;
            this.tabCtrlRppExport.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabCtrlRppExport_Selected);
            // 
            // tabRpp
            // 
            this.tabRpp.BackColor = System.Drawing.SystemColors.Control;
            this.tabRpp.Controls.Add(this.txtPaymentData);
            this.tabRpp.Controls.Add(this.btnCloseRpp);
            this.tabRpp.Controls.Add(this.btnExportRpp);
            this.tabRpp.Location = new System.Drawing.Point(4, 25);
            this.tabRpp.Name = "tabRpp";
            this.tabRpp.Padding = new System.Windows.Forms.Padding(3);
            this.tabRpp.Size = new System.Drawing.Size(574, 289);
            this.tabRpp.TabIndex = 0;
            this.tabRpp.Text = "DuitNow Transfer";
            // 
            // txtPaymentData
            // 
            this.txtPaymentData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPaymentData.Font = new System.Drawing.Font("Lucida Console", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPaymentData.Location = new System.Drawing.Point(6, 39);
            this.txtPaymentData.Multiline = true;
            this.txtPaymentData.Name = "txtPaymentData";
            this.txtPaymentData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtPaymentData.Size = new System.Drawing.Size(561, 244);
            this.txtPaymentData.TabIndex = 2;
            this.txtPaymentData.WordWrap = false;
            // 
            // btnCloseRpp
            // 
            this.btnCloseRpp.Location = new System.Drawing.Point(84, 10);
            this.btnCloseRpp.Name = "btnCloseRpp";
            this.btnCloseRpp.Size = new System.Drawing.Size(75, 23);
            this.btnCloseRpp.TabIndex = 1;
            this.btnCloseRpp.Text = "Close";
            this.btnCloseRpp.UseVisualStyleBackColor = true;
            this.btnCloseRpp.Click += new System.EventHandler(this.btnCloseRpp_Click);
            // 
            // btnExportRpp
            // 
            this.btnExportRpp.Location = new System.Drawing.Point(3, 10);
            this.btnExportRpp.Name = "btnExportRpp";
            this.btnExportRpp.Size = new System.Drawing.Size(75, 23);
            this.btnExportRpp.TabIndex = 1;
            this.btnExportRpp.Text = "Export";
            this.btnExportRpp.UseVisualStyleBackColor = true;
            this.btnExportRpp.Click += new System.EventHandler(this.btnExportRpp_Click);
            // 
            // tabConsent
            // 
            this.tabConsent.BackColor = System.Drawing.SystemColors.Control;
            this.tabConsent.Controls.Add(this.txtConsentData);
            this.tabConsent.Controls.Add(this.btnCloseConsent);
            this.tabConsent.Controls.Add(this.btnExportConsent);
            this.tabConsent.Location = new System.Drawing.Point(4, 25);
            this.tabConsent.Name = "tabConsent";
            this.tabConsent.Padding = new System.Windows.Forms.Padding(3);
            this.tabConsent.Size = new System.Drawing.Size(574, 289);
            this.tabConsent.TabIndex = 1;
            this.tabConsent.Text = "Consent Registration";
            // 
            // txtConsentData
            // 
            this.txtConsentData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConsentData.Font = new System.Drawing.Font("Lucida Console", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtConsentData.Location = new System.Drawing.Point(6, 39);
            this.txtConsentData.Multiline = true;
            this.txtConsentData.Name = "txtConsentData";
            this.txtConsentData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtConsentData.Size = new System.Drawing.Size(561, 244);
            this.txtConsentData.TabIndex = 4;
            this.txtConsentData.WordWrap = false;
            // 
            // btnCloseConsent
            // 
            this.btnCloseConsent.Location = new System.Drawing.Point(84, 10);
            this.btnCloseConsent.Name = "btnCloseConsent";
            this.btnCloseConsent.Size = new System.Drawing.Size(75, 23);
            this.btnCloseConsent.TabIndex = 2;
            this.btnCloseConsent.Text = "Close";
            this.btnCloseConsent.UseVisualStyleBackColor = true;
            this.btnCloseConsent.Click += new System.EventHandler(this.btnCloseConsent_Click);
            // 
            // btnExportConsent
            // 
            this.btnExportConsent.Location = new System.Drawing.Point(3, 10);
            this.btnExportConsent.Name = "btnExportConsent";
            this.btnExportConsent.Size = new System.Drawing.Size(75, 23);
            this.btnExportConsent.TabIndex = 3;
            this.btnExportConsent.Text = "Export";
            this.btnExportConsent.UseVisualStyleBackColor = true;
            this.btnExportConsent.Click += new System.EventHandler(this.btnExportConsent_Click);
            // 
            // tabAutodebit
            // 
            this.tabAutodebit.Controls.Add(this.txtAutodebitData);
            this.tabAutodebit.Controls.Add(this.btnCloseAutodebit);
            this.tabAutodebit.Controls.Add(this.btnExportAutodebit);
            this.tabAutodebit.Location = new System.Drawing.Point(4, 25);
            this.tabAutodebit.Name = "tabAutodebit";
            this.tabAutodebit.Padding = new System.Windows.Forms.Padding(3);
            this.tabAutodebit.Size = new System.Drawing.Size(574, 289);
            this.tabAutodebit.TabIndex = 2;
            this.tabAutodebit.Text = "AutoDebit";
            // 
            // txtAutodebitData
            // 
            this.txtAutodebitData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAutodebitData.Font = new System.Drawing.Font("Lucida Console", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAutodebitData.Location = new System.Drawing.Point(6, 39);
            this.txtAutodebitData.Multiline = true;
            this.txtAutodebitData.Name = "txtAutodebitData";
            this.txtAutodebitData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtAutodebitData.Size = new System.Drawing.Size(561, 244);
            this.txtAutodebitData.TabIndex = 7;
            this.txtAutodebitData.WordWrap = false;
            // 
            // btnCloseAutodebit
            // 
            this.btnCloseAutodebit.Location = new System.Drawing.Point(84, 10);
            this.btnCloseAutodebit.Name = "btnCloseAutodebit";
            this.btnCloseAutodebit.Size = new System.Drawing.Size(75, 23);
            this.btnCloseAutodebit.TabIndex = 5;
            this.btnCloseAutodebit.Text = "Close";
            this.btnCloseAutodebit.UseVisualStyleBackColor = true;
            this.btnCloseAutodebit.Click += new System.EventHandler(this.btnCloseAutodebit_Click);
            // 
            // btnExportAutodebit
            // 
            this.btnExportAutodebit.Location = new System.Drawing.Point(3, 10);
            this.btnExportAutodebit.Name = "btnExportAutodebit";
            this.btnExportAutodebit.Size = new System.Drawing.Size(75, 23);
            this.btnExportAutodebit.TabIndex = 6;
            this.btnExportAutodebit.Text = "Export";
            this.btnExportAutodebit.UseVisualStyleBackColor = true;
            this.btnExportAutodebit.Click += new System.EventHandler(this.btnExportAutodebit_Click);
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(5, 9);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(178, 16);
            this.lblHeader.TabIndex = 3;
            this.lblHeader.Text = "DuitNow Transfer Report";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(521, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(51, 51);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            // 
            // frmRppExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.tabCtrlRppExport);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmRppExport";
            this.Text = "Export DuitNow Transfer Record";
            this.Load += new System.EventHandler(this.frmRppExport_Load);
            this.tabCtrlRppExport.ResumeLayout(false);
            this.tabRpp.ResumeLayout(false);
            this.tabRpp.PerformLayout();
            this.tabConsent.ResumeLayout(false);
            this.tabConsent.PerformLayout();
            this.tabAutodebit.ResumeLayout(false);
            this.tabAutodebit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabCtrlRppExport;
        private System.Windows.Forms.TabPage tabRpp;
        private System.Windows.Forms.Button btnCloseRpp;
        private System.Windows.Forms.Button btnExportRpp;
        private System.Windows.Forms.TabPage tabConsent;
        private System.Windows.Forms.Button btnCloseConsent;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox txtPaymentData;
        private System.Windows.Forms.TabPage tabAutodebit;
        private System.Windows.Forms.TextBox txtConsentData;
        private System.Windows.Forms.TextBox txtAutodebitData;
        private System.Windows.Forms.Button btnCloseAutodebit;
        private System.Windows.Forms.Button btnExportAutodebit;
        private System.Windows.Forms.Button btnExportConsent;
    }
}
