/*
 * Looks up one payment import row by id when the dialog loads, shows its biller code, amount and
 * two RRNs, and writes the edited values back onto that list entry when OK passes validation. The
 * constructor only stores the id. The lookup waits for Load, so the caller can assign
 * ActiveRecordList between construction and ShowDialog. When the id is missing, OK is disabled and
 * the id is reported.
 */
namespace PaymentConversionTool
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using BRIROREN.Common.Interface;
    using PaymentConversionTool.UI;

    /// <summary>
    /// Edits one row of the payment import list in place. The row is found by its Id in
    /// ActiveRecordList, which must be set before the dialog is shown; the caller re-checks the
    /// whole list afterwards, which also replaces the biller name with the stored one.
    /// </summary>
    public class FrmImportUpdateJompayBillPayment : Form
    {
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly string RecordId;
        private JompayPaymentImport ActiveRecord;

        public List<JompayPaymentImport> ActiveRecordList;

        public FrmImportUpdateJompayBillPayment(string id)
        {
            InitializeComponent();
            RecordId = id;
        }

        private void FrmImportUpdateJompayBillPayment_Load(object sender, EventArgs e)
        {
            // Ids are compared as strings, so RecordId must equal Id.ToString() exactly. With
            // duplicate ids the first match is edited, and an empty list gives null.
            ActiveRecord = ActiveRecordList.FirstOrDefault(x => x.Id.ToString() == RecordId);
            if (ActiveRecord == null)
            {
                btnSave.Enabled = false;
                WFormHelper.ErrorDialog(string.Format("Record not found '{0}'", RecordId));
                return;
            }

            txtBillerCode.Text = ActiveRecord.BillerCode;
            // N2 shows two decimals with group separators. For example, 1234.5 becomes 1,234.50
            // under a culture that uses comma groups and a dot decimal.
            txtAmount.Text = ActiveRecord.Amount.ToString("N2");
            txtRRN1.Text = ActiveRecord.RRN1;
            txtRRN2.Text = ActiveRecord.RRN2;
        }

        private bool FieldValidate()
        {
            WFormHelper.ClearError();

            if (txtBillerCode.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtBillerCode, "Value required.");
                txtBillerCode.Focus();
                return false;
            }

            // RRN2 is not checked; only the biller code and RRN1 are required, in that order.
            if (txtRRN1.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtRRN1, "Value required.");
                txtRRN1.Focus();
                return false;
            }
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!FieldValidate()) return;

                ActiveRecord.BillerCode = txtBillerCode.Text.Trim();
                // If this conversion throws, BillerCode has already been changed on the list entry
                // while the later fields keep their old values.
                ActiveRecord.Amount = txtAmount.ConvertDecimal(txtAmount.Text);
                ActiveRecord.RRN1 = txtRRN1.Text.Trim();
                ActiveRecord.RRN2 = txtRRN2.Text.Trim();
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

        private TextBox txtBillerCode;
        private NumericTextBox txtAmount;
        private TextBox txtRRN1;
        private TextBox txtRRN2;
        private Button btnSave;
        private Button btnCancel;

        private void InitializeComponent()
        {
            Font bold = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            txtBillerCode = new TextBox { Name = "txtBillerCode", Location = new Point(150, 20), Size = new Size(120, 22), TabIndex = 0 };
            txtAmount = new NumericTextBox { Name = "txtAmount", Location = new Point(150, 54), Size = new Size(150, 22), FormatPattern = "N2", TabIndex = 1 };
            txtRRN1 = new TextBox { Name = "txtRRN1", Location = new Point(150, 88), Size = new Size(260, 22), MaxLength = 20, TabIndex = 2 };
            txtRRN2 = new TextBox { Name = "txtRRN2", Location = new Point(150, 122), Size = new Size(260, 22), MaxLength = 20, TabIndex = 3 };
            btnSave = new Button { Name = "btnSave", Location = new Point(240, 162), Size = new Size(75, 25), Text = "&OK", TabIndex = 4, UseVisualStyleBackColor = true };
            btnSave.Click += btnSave_Click;
            btnCancel = new Button { Name = "btnCancel", Location = new Point(335, 162), Size = new Size(75, 25), Text = "&Cancel", DialogResult = DialogResult.Cancel, TabIndex = 5, UseVisualStyleBackColor = true };

            AcceptButton = btnSave;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(430, 202);
            Controls.AddRange(new Control[] {
                new Label { AutoSize = true, Location = new Point(20, 23), Font = bold, Text = "Biller Code :" },
                new Label { AutoSize = true, Location = new Point(20, 57), Font = bold, Text = "Amount :" },
                new Label { AutoSize = true, Location = new Point(20, 91), Font = bold, Text = "RRN :" },
                new Label { AutoSize = true, Location = new Point(20, 125), Font = bold, Text = "RRN2 :" },
                txtBillerCode, txtAmount, txtRRN1, txtRRN2, btnSave, btnCancel });
            Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmImportUpdateJompayBillPayment";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Bill Payment";
            Load += FrmImportUpdateJompayBillPayment_Load;
        }

        #endregion Generated Code
    }
}
