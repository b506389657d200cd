/*
 * Shows a payment category's code, sub code and description for editing. It writes the trimmed
 * values back to the record only after both codes pass FieldValidate. The constructor fills the
 * three boxes from the record. OK runs btnSave_Click, which sets DialogResult.OK and closes, while
 * Cancel or Escape close through the cancel button without calling it.
 */
namespace PaymentConversionTool
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using BRIROREN.Common.Interface;

    /// <summary>
    /// Edits one payment category row of the import before it is stored. Only the import mode is
    /// used: nothing is saved here, the caller reads ImportActiveRecord, which holds the given
    /// record unchanged after a cancel.
    /// </summary>
    public class FrmAddUpdatePaymentCategory : Form
    {
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        private PaymentCategory ActiveRecord;

        public bool ImportMode = false;

        public FrmAddUpdatePaymentCategory(PaymentCategory record)
        {
            InitializeComponent();
            ActiveRecord = record;
            txtCategoryCode.Text = record.CategoryCode;
            txtCategorySubCode.Text = record.CategorySubCode;
            txtDescription.Text = record.Description;
        }

        public PaymentCategory ImportActiveRecord
        {
            get { return ActiveRecord; }
        }

        /// <summary>
        /// Category code is checked before sub code, and only the first blank one is marked and
        /// focused. Whitespace-only text counts as blank because of Trim.
        /// </summary>
        private bool FieldValidate()
        {
            WFormHelper.ClearError();

            if (txtCategoryCode.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtCategoryCode, "Value required.");
                txtCategoryCode.Focus();
                return false;
            }

            if (txtCategorySubCode.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtCategorySubCode, "Value required.");
                txtCategorySubCode.Focus();
                return false;
            }
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!FieldValidate()) return;

                ActiveRecord.CategoryCode = txtCategoryCode.Text.Trim();
                ActiveRecord.CategorySubCode = txtCategorySubCode.Text.Trim();
                // Description is not validated, so an empty box stores an empty string.
                ActiveRecord.Description = txtDescription.Text.Trim();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any exception is logged under this handler's name and shown, and the dialog
                // stays open. Fields assigned before the throw keep their new values.
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        #region Generated Code

        private TextBox txtCategoryCode;
        private TextBox txtCategorySubCode;
        private TextBox txtDescription;
        private Button btnSave;
        private Button btnCancel;

        private void InitializeComponent()
        {
            Font bold = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            txtCategoryCode = new TextBox { Name = "txtCategoryCode", Location = new Point(190, 20), Size = new Size(120, 22), TabIndex = 0 };
            txtCategorySubCode = new TextBox { Name = "txtCategorySubCode", Location = new Point(190, 54), Size = new Size(120, 22), TabIndex = 1 };
            txtDescription = new TextBox { Name = "txtDescription", Location = new Point(190, 88), Size = new Size(260, 22), TabIndex = 2 };
            btnSave = new Button { Name = "btnSave", Location = new Point(280, 128), Size = new Size(75, 25), Text = "&OK", TabIndex = 3, UseVisualStyleBackColor = true };
            btnSave.Click += btnSave_Click;
            btnCancel = new Button { Name = "btnCancel", Location = new Point(375, 128), Size = new Size(75, 25), Text = "&Cancel", DialogResult = DialogResult.Cancel, TabIndex = 4, UseVisualStyleBackColor = true };

            AcceptButton = btnSave;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(470, 168);
            Controls.AddRange(new Control[] {
                new Label { AutoSize = true, Location = new Point(20, 23), Font = bold, Text = "Category Code :" },
                new Label { AutoSize = true, Location = new Point(20, 57), Font = bold, Text = "Category Sub Code :" },
                new Label { AutoSize = true, Location = new Point(20, 91), Font = bold, Text = "Description :" },
                txtCategoryCode, txtCategorySubCode, txtDescription, btnSave, btnCancel });
            Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmAddUpdatePaymentCategory";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Payment Category";
        }

        #endregion Generated Code
    }
}
