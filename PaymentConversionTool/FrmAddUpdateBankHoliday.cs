/*
 * Shows the record's date and name, requires a non-blank name, and on OK writes the trimmed values
 * back into the same BankHoliday object the caller passed in. Because the edit is in place, the
 * caller's own reference already holds the changes.
 */
namespace PaymentConversionTool
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using BRIROREN.Common.Interface;

    /// <summary>
    /// Edits one bank holiday row of the import before it is stored. Only the import mode is used:
    /// nothing is saved here, the caller reads ImportActiveRecord, which holds the given record
    /// unchanged after a cancel.
    /// </summary>
    public class FrmAddUpdateBankHoliday : Form
    {
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        private BankHoliday ActiveRecord;

        public bool ImportMode = false;

        public FrmAddUpdateBankHoliday(BankHoliday record)
        {
            InitializeComponent();
            ActiveRecord = record;
            // The record must not be null, and its date must lie within the picker's MinDate to
            // MaxDate range, or setting Value throws.
            dtpHolidayDate.Value = record.HolidayDate;
            txtHolidayName.Text = record.HolidayName;
        }

        public BankHoliday ImportActiveRecord
        {
            get { return ActiveRecord; }
        }

        private bool FieldValidate()
        {
            // Clears the earlier error marks first, so a corrected field does not keep its old
            // mark.
            WFormHelper.ClearError();

            // Trim makes a name made only of spaces count as empty.
            if (txtHolidayName.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtHolidayName, "Value required.");
                txtHolidayName.Focus();
                return false;
            }
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!FieldValidate()) return;

                // .Date drops the picker's time part, so only the calendar day is stored.
                ActiveRecord.HolidayDate = dtpHolidayDate.Value.Date;
                ActiveRecord.HolidayName = txtHolidayName.Text.Trim();
                // Setting DialogResult before Close lets the caller's ShowDialog return OK.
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

        private DateTimePicker dtpHolidayDate;
        private TextBox txtHolidayName;
        private Button btnSave;
        private Button btnCancel;

        private void InitializeComponent()
        {
            Font bold = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            dtpHolidayDate = new DateTimePicker { Name = "dtpHolidayDate", Location = new Point(160, 20), Size = new Size(150, 22), Format = DateTimePickerFormat.Short, TabIndex = 0 };
            txtHolidayName = new TextBox { Name = "txtHolidayName", Location = new Point(160, 54), Size = new Size(260, 22), TabIndex = 1 };
            btnSave = new Button { Name = "btnSave", Location = new Point(250, 94), Size = new Size(75, 25), Text = "&OK", TabIndex = 2, UseVisualStyleBackColor = true };
            btnSave.Click += btnSave_Click;
            btnCancel = new Button { Name = "btnCancel", Location = new Point(345, 94), Size = new Size(75, 25), Text = "&Cancel", DialogResult = DialogResult.Cancel, TabIndex = 3, UseVisualStyleBackColor = true };

            AcceptButton = btnSave;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(440, 134);
            Controls.AddRange(new Control[] {
                new Label { AutoSize = true, Location = new Point(20, 23), Font = bold, Text = "Holiday Date :" },
                new Label { AutoSize = true, Location = new Point(20, 57), Font = bold, Text = "Holiday Name :" },
                dtpHolidayDate, txtHolidayName, btnSave, btnCancel });
            Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmAddUpdateBankHoliday";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Bank Holiday";
        }

        #endregion Generated Code
    }
}
