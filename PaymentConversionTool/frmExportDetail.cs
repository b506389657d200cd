/*
 * A modal dialog with no event handlers: the OK and Cancel buttons carry DialogResult values, so
 * clicking either one, or pressing Enter or Esc, closes ShowDialog with that result.
 */
namespace PaymentConversionTool
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Asks for the value date of an export. ValueDate can be read after the dialog closes,
    /// whatever the result; the caller goes on only when the result is OK.
    /// </summary>
    public class frmExportDetail : Form
    {
        public frmExportDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Strips the time of day, and the picker starts at today.
        /// </summary>
        public DateTime ValueDate
        {
            get { return dtpValueDate.Value.Date; }
        }

        #region Generated Code

        private Label lblValueDate;
        private DateTimePicker dtpValueDate;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent()
        {
            lblValueDate = new Label { Name = "lblValueDate", AutoSize = true, Location = new Point(20, 27), Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))), Text = "Value Date :" };
            dtpValueDate = new DateTimePicker { Name = "dtpValueDate", Location = new Point(130, 24), Size = new Size(150, 22), Format = DateTimePickerFormat.Short, Value = DateTime.Today, TabIndex = 0 };
            btnOK = new Button { Name = "btnOK", Location = new Point(110, 70), Size = new Size(75, 25), Text = "&OK", DialogResult = DialogResult.OK, TabIndex = 1, UseVisualStyleBackColor = true };
            btnCancel = new Button { Name = "btnCancel", Location = new Point(205, 70), Size = new Size(75, 25), Text = "&Cancel", DialogResult = DialogResult.Cancel, TabIndex = 2, UseVisualStyleBackColor = true };

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(300, 110);
            Controls.AddRange(new Control[] { lblValueDate, dtpValueDate, btnOK, btnCancel });
            Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmExportDetail";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Jompay Export Detail";
        }

        #endregion Generated Code
    }
}
