/*
 * Shows a bank record's BIC, name and RPP flag for editing and writes them back to the record only
 * when OK passes validation. The constructor copies the record into the controls. btnSave_Click
 * runs FieldValidate, copies the trimmed text and the check state back, and closes with
 * DialogResult.OK. Cancel and Escape close through the cancel button's DialogResult without
 * calling that handler.
 */
namespace PaymentConversionTool
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using BRIROREN.Common.Interface;

    /// <summary>
    /// Edits one bank row of the BIC import before it is stored. Only the import mode is used:
    /// nothing is saved here, the caller reads ImportActiveRecord, which holds the given record
    /// unchanged after a cancel.
    /// </summary>
    public class FrmAddUpdateBicCode : Form
    {
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        private Bank ActiveRecord;

        public bool ImportMode = false;

        public FrmAddUpdateBicCode(Bank record)
        {
            InitializeComponent();
            ActiveRecord = record;
            txtBIC.Text = record.BIC;
            txtBankName.Text = record.BankName;
            chkUsedByRPP.Checked = record.UsedByRPP;
        }

        public Bank ImportActiveRecord
        {
            get { return ActiveRecord; }
        }

        /// <summary>
        /// Checks the BIC, then the bank name, and stops at the first blank one. Trim makes
        /// whitespace-only text count as blank, so "   " fails. Earlier error markers are cleared
        /// first, so only the current failure shows.
        /// </summary>
        private bool FieldValidate()
        {
            WFormHelper.ClearError();

            if (txtBIC.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtBIC, "Value required.");
                txtBIC.Focus();
                return false;
            }

            if (txtBankName.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtBankName, "Value required.");
                txtBankName.Focus();
                return false;
            }
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Returning here writes nothing to the record and keeps the dialog open, so the
                // user can correct the marked field.
                if (!FieldValidate()) return;

                ActiveRecord.BIC = txtBIC.Text.Trim();
                ActiveRecord.BankName = txtBankName.Text.Trim();
                ActiveRecord.UsedByRPP = chkUsedByRPP.Checked;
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

        private TextBox txtBIC;
        private TextBox txtBankName;
        private CheckBox chkUsedByRPP;
        private Button btnSave;
        private Button btnCancel;

        private void InitializeComponent()
        {
            Font bold = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            txtBIC = new TextBox { Name = "txtBIC", Location = new Point(190, 20), Size = new Size(200, 22), TabIndex = 0 };
            txtBankName = new TextBox { Name = "txtBankName", Location = new Point(190, 54), Size = new Size(260, 22), TabIndex = 1 };
            chkUsedByRPP = new CheckBox { Name = "chkUsedByRPP", AutoSize = true, Location = new Point(190, 88), Text = "Used By RPP", TabIndex = 2 };
            btnSave = new Button { Name = "btnSave", Location = new Point(280, 128), Size = new Size(75, 25), Text = "&OK", TabIndex = 3, UseVisualStyleBackColor = true };
            btnSave.Click += btnSave_Click;
            btnCancel = new Button { Name = "btnCancel", Location = new Point(375, 128), Size = new Size(75, 25), Text = "&Cancel", DialogResult = DialogResult.Cancel, TabIndex = 4, UseVisualStyleBackColor = true };

            AcceptButton = btnSave;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(470, 168);
            Controls.AddRange(new Control[] {
                new Label { AutoSize = true, Location = new Point(20, 23), Font = bold, Text = "Bank Identifier Code :" },
                new Label { AutoSize = true, Location = new Point(20, 57), Font = bold, Text = "Bank Name :" },
                txtBIC, txtBankName, chkUsedByRPP, btnSave, btnCancel });
            Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmAddUpdateBicCode";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "BIC Code";
        }

        #endregion Generated Code
    }
}
