namespace PaymentConversionTool
{
    partial class frmJompayExport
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmJompayExport));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabJompay = new System.Windows.Forms.TabPage();
            this.btnCloseJompay = new System.Windows.Forms.Button();
            this.btnExportJompay = new System.Windows.Forms.Button();
            this.tabBiller = new System.Windows.Forms.TabPage();
            this.btnCloseBiller = new System.Windows.Forms.Button();
            this.btnExportBiller = new System.Windows.Forms.Button();
            this.dgvBiller = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtPaymentData = new System.Windows.Forms.TextBox();
            this.tabControl1.SuspendLayout();
            this.tabJompay.SuspendLayout();
            this.tabBiller.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBiller)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabJompay);
            this.tabControl1.Controls.Add(this.tabBiller);
            this.tabControl1.Location = new System.Drawing.Point(1, 41);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(582, 318);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabJompay
            // 
            this.tabJompay.BackColor = System.Drawing.SystemColors.Control;
            this.tabJompay.Controls.Add(this.txtPaymentData);
            this.tabJompay.Controls.Add(this.btnCloseJompay);
            this.tabJompay.Controls.Add(this.btnExportJompay);
            this.tabJompay.Location = new System.Drawing.Point(4, 25);
            this.tabJompay.Name = "tabJompay";
            this.tabJompay.Padding = new System.Windows.Forms.Padding(3);
            this.tabJompay.Size = new System.Drawing.Size(574, 289);
            this.tabJompay.TabIndex = 0;
            this.tabJompay.Text = "Jompay";
            // 
            // btnCloseJompay
            // 
            this.btnCloseJompay.Location = new System.Drawing.Point(84, 10);
            this.btnCloseJompay.Name = "btnCloseJompay";
            this.btnCloseJompay.Size = new System.Drawing.Size(75, 23);
            this.btnCloseJompay.TabIndex = 1;
            this.btnCloseJompay.Text = "Close";
            this.btnCloseJompay.UseVisualStyleBackColor = true;
            this.btnCloseJompay.Click += new System.EventHandler(this.btnCloseJompay_Click);
            // 
            // btnExportJompay
            // 
            this.btnExportJompay.Location = new System.Drawing.Point(3, 10);
            this.btnExportJompay.Name = "btnExportJompay";
            this.btnExportJompay.Size = new System.Drawing.Size(75, 23);
            this.btnExportJompay.TabIndex = 1;
            this.btnExportJompay.Text = "Export";
            this.btnExportJompay.UseVisualStyleBackColor = true;
            this.btnExportJompay.Click += new System.EventHandler(this.btnExportJompay_Click);
            // 
            // tabBiller
            // 
            this.tabBiller.BackColor = System.Drawing.SystemColors.Control;
            this.tabBiller.Controls.Add(this.btnCloseBiller);
            this.tabBiller.Controls.Add(this.btnExportBiller);
            this.tabBiller.Controls.Add(this.dgvBiller);
            this.tabBiller.Location = new System.Drawing.Point(4, 25);
            this.tabBiller.Name = "tabBiller";
            this.tabBiller.Padding = new System.Windows.Forms.Padding(3);
            this.tabBiller.Size = new System.Drawing.Size(574, 289);
            this.tabBiller.TabIndex = 1;
            this.tabBiller.Text = "Biller";
            // 
            // btnCloseBiller
            // 
            this.btnCloseBiller.Location = new System.Drawing.Point(84, 10);
            this.btnCloseBiller.Name = "btnCloseBiller";
            this.btnCloseBiller.Size = new System.Drawing.Size(75, 23);
            this.btnCloseBiller.TabIndex = 2;
            this.btnCloseBiller.Text = "Close";
            this.btnCloseBiller.UseVisualStyleBackColor = true;
            this.btnCloseBiller.Click += new System.EventHandler(this.btnCloseBiller_Click);
            // 
            // btnExportBiller
            // 
            this.btnExportBiller.Location = new System.Drawing.Point(3, 10);
            this.btnExportBiller.Name = "btnExportBiller";
            this.btnExportBiller.Size = new System.Drawing.Size(75, 23);
            this.btnExportBiller.TabIndex = 3;
            this.btnExportBiller.Text = "Export";
            this.btnExportBiller.UseVisualStyleBackColor = true;
            this.btnExportBiller.Click += new System.EventHandler(this.btnExportBiller_Click);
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
            this.dgvBiller.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            this.dgvBiller.Location = new System.Drawing.Point(5, 39);
            this.dgvBiller.MultiSelect = false;
            this.dgvBiller.Name = "dgvBiller";
            this.dgvBiller.ReadOnly = true;
            this.dgvBiller.RowHeadersVisible = false;
            this.dgvBiller.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvBiller.ShowCellErrors = false;
            this.dgvBiller.ShowCellToolTips = false;
            this.dgvBiller.ShowEditingIcon = false;
            this.dgvBiller.ShowRowErrors = false;
            this.dgvBiller.Size = new System.Drawing.Size(564, 247);
            this.dgvBiller.TabIndex = 1;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Biller Code";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Biller Name";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 150;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Biller Limit Amount";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Width = 150;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "Biller Minimum Amount";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Width = 180;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(5, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "Jompay Export";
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
            // frmJompayExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tabControl1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmJompayExport";
            this.Text = "Jompay Export";
            this.Load += new System.EventHandler(this.frmJompayExport_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabJompay.ResumeLayout(false);
            this.tabJompay.PerformLayout();
            this.tabBiller.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvBiller)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabJompay;
        private System.Windows.Forms.Button btnCloseJompay;
        private System.Windows.Forms.Button btnExportJompay;
        private System.Windows.Forms.TabPage tabBiller;
        private System.Windows.Forms.Button btnCloseBiller;
        private System.Windows.Forms.Button btnExportBiller;
        private System.Windows.Forms.DataGridView dgvBiller;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox txtPaymentData;
    }
}
