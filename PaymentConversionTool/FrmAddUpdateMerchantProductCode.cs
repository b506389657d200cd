/*
 * Shows a merchant product record in nine fields for editing and copies all nine back, trimmed,
 * only when OK passes validation. The constructor fills the three drop-down lists first and then
 * sets every control from the record, so each combo's Text is set after its items exist.
 * btnSave_Click calls FieldValidate, writes the fields and closes with DialogResult.OK. Cancel
 * closes through its button's DialogResult.
 */
namespace PaymentConversionTool
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using BRIROREN.Common.Data;
    using BRIROREN.Common.Interface;

    /// <summary>
    /// Edits one merchant product row of the import before it is stored. Only the import mode is
    /// used: nothing is saved here, the caller reads ImportActiveRecord, which holds the given
    /// record unchanged after a cancel. The lists only suggest values, so a file value that is not
    /// in them is kept.
    /// </summary>
    public class FrmAddUpdateMerchantProductCode : Form
    {
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        private MerchantProduct ActiveRecord;

        public bool ImportMode = false;

        public FrmAddUpdateMerchantProductCode(MerchantProduct record)
        {
            InitializeComponent();
            cboServiceSubscribed.Items.AddRange(CommonHelper.GetServiceSubcription().ToArray());
            // Merchant status and product status use the same source list, fetched once for each
            // combo so each gets its own items.
            cboMerchantStatus.Items.AddRange(CommonHelper.GetMerchantProductStatusList().ToArray());
            cboProductStatus.Items.AddRange(CommonHelper.GetMerchantProductStatusList().ToArray());

            ActiveRecord = record;
            txtCompanyRegistrationNo.Text = record.CompanyRegistrationNo;
            txtMerchantCode.Text = record.MerchantCode;
            txtMerchantName.Text = record.MerchantName;
            txtProductCode.Text = record.ProductCode;
            txtProductName.Text = record.ProductName;
            cboServiceSubscribed.Text = record.ServiceSubscribed;
            txtCreditingAgent.Text = record.CreditingAgent;
            cboMerchantStatus.Text = record.MerchantStatus;
            cboProductStatus.Text = record.ProductStatus;
        }

        public MerchantProduct ImportActiveRecord
        {
            get { return ActiveRecord; }
        }

        /// <summary>
        /// Only the merchant code and the product code are required. They are checked in that
        /// order, and the first blank one is marked and focused. Every other field may be left
        /// empty and is then stored as an empty string.
        /// </summary>
        private bool FieldValidate()
        {
            WFormHelper.ClearError();

            if (txtMerchantCode.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtMerchantCode, "Value required.");
                txtMerchantCode.Focus();
                return false;
            }

            if (txtProductCode.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtProductCode, "Value required.");
                txtProductCode.Focus();
                return false;
            }
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // A failed check returns before any field is written, leaving the record as it
                // was.
                if (!FieldValidate()) return;

                ActiveRecord.CompanyRegistrationNo = txtCompanyRegistrationNo.Text.Trim();
                ActiveRecord.MerchantCode = txtMerchantCode.Text.Trim();
                ActiveRecord.MerchantName = txtMerchantName.Text.Trim();
                ActiveRecord.ProductCode = txtProductCode.Text.Trim();
                ActiveRecord.ProductName = txtProductName.Text.Trim();
                // Combo text is read rather than the selected item, so a typed value that is not
                // in the list is stored as typed.
                ActiveRecord.ServiceSubscribed = cboServiceSubscribed.Text.Trim();
                ActiveRecord.CreditingAgent = txtCreditingAgent.Text.Trim();
                ActiveRecord.MerchantStatus = cboMerchantStatus.Text.Trim();
                ActiveRecord.ProductStatus = cboProductStatus.Text.Trim();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        #region Generated Code

        private TextBox txtCompanyRegistrationNo;
        private TextBox txtMerchantCode;
        private TextBox txtMerchantName;
        private TextBox txtProductCode;
        private TextBox txtProductName;
        private ComboBox cboServiceSubscribed;
        private TextBox txtCreditingAgent;
        private ComboBox cboMerchantStatus;
        private ComboBox cboProductStatus;
        private Button btnSave;
        private Button btnCancel;

        /// <summary>
        /// Rows are 34 pixels apart starting at y=20, so the ninth box (i=8) sits at 20+8*34=292
        /// and the buttons at 332 clear it. The boxes take tab order 0 to 8 and the buttons take 9
        /// and 10.
        /// </summary>
        private void InitializeComponent()
        {
            Font bold = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            txtCompanyRegistrationNo = new TextBox { Name = "txtCompanyRegistrationNo" };
            txtMerchantCode = new TextBox { Name = "txtMerchantCode" };
            txtMerchantName = new TextBox { Name = "txtMerchantName" };
            txtProductCode = new TextBox { Name = "txtProductCode" };
            txtProductName = new TextBox { Name = "txtProductName" };
            cboServiceSubscribed = new ComboBox { Name = "cboServiceSubscribed" };
            txtCreditingAgent = new TextBox { Name = "txtCreditingAgent" };
            cboMerchantStatus = new ComboBox { Name = "cboMerchantStatus" };
            cboProductStatus = new ComboBox { Name = "cboProductStatus" };

            // One row per field: the label on the left, the box on the right, in tab order.
            Control[] boxes = { txtCompanyRegistrationNo, txtMerchantCode, txtMerchantName, txtProductCode, txtProductName, cboServiceSubscribed, txtCreditingAgent, cboMerchantStatus, cboProductStatus };
            string[] labels = { "Company Reg. No :", "Merchant Code :", "Merchant Name :", "Product Code :", "Product Name :", "Service Subscribed :", "Crediting Agent :", "Merchant Status :", "Product Status :" };
            for (int i = 0; i < boxes.Length; i++)
            {
                Controls.Add(new Label { AutoSize = true, Location = new Point(20, 23 + i * 34), Font = bold, Text = labels[i] });
                boxes[i].Location = new Point(190, 20 + i * 34);
                boxes[i].Size = new Size(260, 22);
                boxes[i].TabIndex = i;
                Controls.Add(boxes[i]);
            }

            btnSave = new Button { Name = "btnSave", Location = new Point(280, 332), Size = new Size(75, 25), Text = "&OK", TabIndex = 9, UseVisualStyleBackColor = true };
            btnSave.Click += btnSave_Click;
            btnCancel = new Button { Name = "btnCancel", Location = new Point(375, 332), Size = new Size(75, 25), Text = "&Cancel", DialogResult = DialogResult.Cancel, TabIndex = 10, UseVisualStyleBackColor = true };

            AcceptButton = btnSave;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(470, 372);
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmAddUpdateMerchantProductCode";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Merchant Product Code";
        }

        #endregion Generated Code
    }
}
