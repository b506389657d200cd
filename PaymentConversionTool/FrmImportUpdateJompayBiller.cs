/*
 * Looks up one biller import row by id on Load and shows its code, name, amount limits and
 * favourite flag. On a validated OK it writes them back onto that list entry. Construction only
 * records the id, so ActiveRecordList may be assigned at any time before the dialog is shown. When
 * no row matches, OK is disabled and the missing id is reported.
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
    /// Edits one row of the biller import list in place. The row is found by its Id in
    /// ActiveRecordList, which must be set before the dialog is shown; the caller re-checks the
    /// whole list afterwards.
    /// </summary>
    public class FrmImportUpdateJompayBiller : Form
    {
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly string RecordId;
        private JompayBillerImport ActiveRecord;

        public List<JompayBillerImport> ActiveRecordList;

        public FrmImportUpdateJompayBiller(string id)
        {
            InitializeComponent();
            RecordId = id;
        }

        private void FrmImportUpdateJompayBiller_Load(object sender, EventArgs e)
        {
            // Matches Id.ToString() against the stored string. The first match wins if ids repeat,
            // and no match or an empty list leaves ActiveRecord null.
            ActiveRecord = ActiveRecordList.FirstOrDefault(x => x.Id.ToString() == RecordId);
            if (ActiveRecord == null)
            {
                btnSave.Enabled = false;
                WFormHelper.ErrorDialog(string.Format("Record not found '{0}'", RecordId));
                return;
            }

            txtBillerCode.Text = ActiveRecord.BillerCode;
            txtBillerName.Text = ActiveRecord.BillerName;
            // Both amounts are shown with two decimals, so 500 appears as 500.00, matching the
            // boxes' N2 FormatPattern.
            txtMaximumAmount.Text = string.Format("{0:N2}", ActiveRecord.MaximumAmount);
            txtMinimumAmount.Text = string.Format("{0:N2}", ActiveRecord.MinimumAmount);
            chkAddFav.Checked = ActiveRecord.AddFav;
        }

        /// <summary>
        /// Only the code and the name are required. The amount boxes may be blank, and what a blank
        /// becomes is up to ConvertDecimal.
        /// </summary>
        private bool FieldValidate()
        {
            WFormHelper.ClearError();

            if (txtBillerCode.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtBillerCode, "Value required.");
                txtBillerCode.Focus();
                return false;
            }

            if (txtBillerName.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtBillerName, "Value required.");
                txtBillerName.Focus();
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
                ActiveRecord.BillerName = txtBillerName.Text.Trim();
                // A throw here leaves BillerCode and BillerName already updated while the amounts
                // and the flag keep their old values. The catch then keeps the dialog open.
                ActiveRecord.MaximumAmount = txtMaximumAmount.ConvertDecimal(txtMaximumAmount.Text);
                ActiveRecord.MinimumAmount = txtMinimumAmount.ConvertDecimal(txtMinimumAmount.Text);
                ActiveRecord.AddFav = chkAddFav.Checked;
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
        private TextBox txtBillerName;
        private NumericTextBox txtMaximumAmount;
        private NumericTextBox txtMinimumAmount;
        private CheckBox chkAddFav;
        private Button btnSave;
        private Button btnCancel;

        /// <summary>
        /// The label beside txtMaximumAmount reads "Biller Limit", so the maximum is what users see
        /// as the limit.
        /// </summary>
        private void InitializeComponent()
        {
            Font bold = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            txtBillerCode = new TextBox { Name = "txtBillerCode", Location = new Point(190, 20), Size = new Size(120, 22), TabIndex = 0 };
            txtBillerName = new TextBox { Name = "txtBillerName", Location = new Point(190, 54), Size = new Size(260, 22), TabIndex = 1 };
            txtMaximumAmount = new NumericTextBox { Name = "txtMaximumAmount", Location = new Point(190, 88), Size = new Size(150, 22), FormatPattern = "N2", TabIndex = 2 };
            txtMinimumAmount = new NumericTextBox { Name = "txtMinimumAmount", Location = new Point(190, 122), Size = new Size(150, 22), FormatPattern = "N2", TabIndex = 3 };
            chkAddFav = new CheckBox { Name = "chkAddFav", AutoSize = true, Location = new Point(190, 156), Text = "Add to favourite", TabIndex = 4 };
            btnSave = new Button { Name = "btnSave", Location = new Point(280, 196), Size = new Size(75, 25), Text = "&OK", TabIndex = 5, UseVisualStyleBackColor = true };
            btnSave.Click += btnSave_Click;
            btnCancel = new Button { Name = "btnCancel", Location = new Point(375, 196), Size = new Size(75, 25), Text = "&Cancel", DialogResult = DialogResult.Cancel, TabIndex = 6, UseVisualStyleBackColor = true };

            AcceptButton = btnSave;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(470, 236);
            Controls.AddRange(new Control[] {
                new Label { AutoSize = true, Location = new Point(20, 23), Font = bold, Text = "Biller Code :" },
                new Label { AutoSize = true, Location = new Point(20, 57), Font = bold, Text = "Biller Name :" },
                new Label { AutoSize = true, Location = new Point(20, 91), Font = bold, Text = "Biller Limit :" },
                new Label { AutoSize = true, Location = new Point(20, 125), Font = bold, Text = "Minimum Amount :" },
                txtBillerCode, txtBillerName, txtMaximumAmount, txtMinimumAmount, chkAddFav, btnSave, btnCancel });
            Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmImportUpdateJompayBiller";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Biller";
            Load += FrmImportUpdateJompayBiller_Load;
        }

        #endregion Generated Code
    }
}
