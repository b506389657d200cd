/*
 * A Windows Forms dialog for changing a user's password, or, in reset mode, for setting a new one
 * without the current password. The caller sets RecordId, and optionally ResetPwdMode, before
 * showing the form. On Load, GetUser fetches the record into ActiveRecord and fills the read-only
 * user ID box. On OK, FieldValidate checks the boxes in a fixed order and stops at the first
 * failure. CommonHelper.ChangePwd then receives the record, the trimmed old and new passwords, and
 * a flag that is true outside reset mode; success closes the form and failure shows the returned
 * message.
 */
namespace PaymentConversionTool
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using BRIROREN.Common.Data;
    using BRIROREN.Common.Interface;

    public class FrmPasswordChange : Form
    {
        /// <summary>
        /// Starts as an empty ApplicationUser and is replaced by GetUser; this is the object handed
        /// to ChangePwd on save.
        /// </summary>
        private ApplicationUser ActiveRecord;
        private Label lblTitle;
        private readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Must be set before the form loads; left empty, Load disables every input and the OK
        /// button.
        /// </summary>
        public string RecordId = "";

        /// <summary>
        /// When true, the current-password box is disabled and skipped by validation, and ChangePwd
        /// receives false as its last argument.
        /// </summary>
        public bool ResetPwdMode = false;

        private int PwdExpiryDays = 90;

        #region Constructors

        public FrmPasswordChange()
        {
            try
            {
                // Must run first, because the following lines use text boxes it creates.
                InitializeComponent();
                txtPwd.UseSystemPasswordChar = true;
                txtNewPwd1.UseSystemPasswordChar = true;
                txtNewPwd2.UseSystemPasswordChar = true;

                ActiveRecord = new ApplicationUser();
                logger.EnterMethod(MethodBase.GetCurrentMethod().Name);

                LoadSystemDefault();

            }
            catch (Exception ex)
            {
                // A failure here is logged and shown, but the form object still exists and can be
                // displayed.
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Constructors

        private void LoadSystemDefault()
        {
            if (Globals.AppOptions.ContainsKey("PasswordExpiryDays"))
            {
                // Convert.ToInt16 throws on non-numeric text or values outside -32768..32767,
                // which lands in the constructor's catch.
                Globals.PasswordExpiryDays = Convert.ToInt16(Globals.AppOptions["PasswordExpiryDays"]);
            }
        }

        #region Form Events

        private void FrmPasswordChange_Load(object sender, EventArgs e)
        {
            if (ResetPwdMode)
            {
                this.Text = "Reset Password";
                lblTitle.Text = "Reset Password";
                txtPwd.Enabled = false;
            }

            // With an empty RecordId the message shows empty quotes, since the empty value is
            // formatted in.
            if (!string.IsNullOrEmpty(RecordId)) GetUser(RecordId);
            else
            {
                txtPwd.Enabled = false;
                txtNewPwd1.Enabled = false;
                txtNewPwd2.Enabled = false;
                btnSave.Enabled = false;
                MessageBox.Show(string.Format("User record not found '{0}'", RecordId), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Form Events

        public void ResetField()
        {
            WFormHelper.SetError(txtUserId, "");
            WFormHelper.SetError(txtPwd, "");
            WFormHelper.SetError(txtNewPwd1, "");
            WFormHelper.SetError(txtNewPwd2, "");
        }

        private bool FieldValidate()
        {
            // Clears earlier error marks so that only the current failure is flagged.
            ResetField();
            #region Validate Field

            if (txtUserId.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtUserId, "Value required.");
                txtUserId.Focus();
                return false;
            }

            if (!ResetPwdMode)
            {
                if (txtPwd.Text.Trim() == string.Empty)
                {
                    WFormHelper.SetError(txtPwd, "Value required.");
                    txtPwd.Focus();
                    return false;
                }
            }

            if (txtNewPwd1.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtNewPwd1, "Value required.");
                txtNewPwd1.Focus();
                return false;
            }

            if (txtNewPwd2.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtNewPwd2, "Value required.");
                txtNewPwd2.Focus();
                return false;
            }

            // Both sides are trimmed, so "abc " and "abc" count as equal; save also sends trimmed
            // text.
            if (txtNewPwd1.Text.Trim() != txtNewPwd2.Text.Trim())
            {
                WFormHelper.SetError(txtNewPwd1, "New passwords mismatch.");
                txtNewPwd1.Focus();
                return false;
            }

            if (!ResetPwdMode)
            {
                // Compares against the second entry, which the previous check guarantees equals
                // the first.
                if (txtPwd.Text.Trim() == txtNewPwd2.Text.Trim())
                {
                    WFormHelper.SetError(txtNewPwd1, "New passwords cannot match old password.");
                    txtNewPwd1.Focus();
                    return false;
                }
            }

            #endregion Validate Field

            return true;
        }

        #region Button click

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!FieldValidate()) return;
                // In reset mode the disabled current-password box is still read and its trimmed
                // text passed along.
                ApiResponse response = CommonHelper.ChangePwd(ActiveRecord, txtPwd.Text.Trim(), txtNewPwd2.Text.Trim(), !ResetPwdMode);
                if (response.Success)
                {
                    MessageBox.Show("Password successfully changed.", "Record Updated", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                }
                else
                {
                    MessageBox.Show(response.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returns focus to the current password, since a rejected old password is a
                    // likely cause.
                    txtPwd.Focus();
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Button click

        #region Helper method

        /// <summary>
        /// If the lookup returns null, txtUserId stays empty, so FieldValidate stops at the user ID
        /// check.
        /// </summary>
        private void GetUser(string userId)
        {
            if (!string.IsNullOrEmpty(userId))
            {
                ActiveRecord = CommonHelper.GetUserByUserId(userId);
                if (ActiveRecord != null)
                {
                    txtUserId.Text = ActiveRecord.UserId;
                }
            }
        }

        #endregion Helper method

        #region Generated Code

        private IContainer components = null;

        /// <summary>
        /// Releases designer components only on explicit disposal, then defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; AcceptButton and CancelButton map Enter to save and Esc to cancel,
        /// and MaxLength caps each password box at 32 characters.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmPasswordChange));
            lblTitle = new Label();
            btnCancel = new Button();
            btnSave = new Button();
            panel1 = new Panel();
            txtPwd = new STextbox();
            txtUserId = new TextBox();
            label6 = new Label();
            label2 = new Label();
            groupBox1 = new GroupBox();
            txtNewPwd1 = new STextbox();
            label4 = new Label();
            label3 = new Label();
            txtNewPwd2 = new STextbox();
            panel1.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblTitle.Location = new Point(12, 15);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(153, 20);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "Change Password";
            // 
            // btnCancel
            // 
            btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(218, 302);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 25);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnSave
            // 
            btnSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            btnSave.Location = new Point(111, 302);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(75, 25);
            btnSave.TabIndex = 2;
            btnSave.Text = "&OK";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // panel1
            // 
            panel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            panel1.BackColor = Color.MistyRose;
            panel1.Controls.Add(txtPwd);
            panel1.Controls.Add(txtUserId);
            panel1.Controls.Add(label6);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(groupBox1);
            panel1.Location = new Point(12, 52);
            panel1.Name = "panel1";
            panel1.Size = new Size(380, 232);
            panel1.TabIndex = 1;
            // 
            // txtPwd
            // 
            txtPwd.BorderStyle = BorderStyle.FixedSingle;
            txtPwd.Location = new Point(144, 60);
            txtPwd.MaxLength = 32;
            txtPwd.Name = "txtPwd";
            txtPwd.Size = new Size(190, 22);
            txtPwd.TabIndex = 1;
            // 
            // txtUserId
            // 
            txtUserId.BorderStyle = BorderStyle.FixedSingle;
            txtUserId.Enabled = false;
            txtUserId.Location = new Point(144, 20);
            txtUserId.Name = "txtUserId";
            txtUserId.Size = new Size(190, 22);
            txtUserId.TabIndex = 0;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new Point(49, 26);
            label6.Name = "label6";
            label6.Size = new Size(68, 16);
            label6.TabIndex = 0;
            label6.Text = "User ID :";
            label6.TextAlign = ContentAlignment.TopRight;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label2.Location = new Point(33, 66);
            label2.Name = "label2";
            label2.Size = new Size(84, 16);
            label2.TabIndex = 1;
            label2.Text = "Password :";
            label2.TextAlign = ContentAlignment.TopRight;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            groupBox1.Controls.Add(txtNewPwd2);
            groupBox1.Controls.Add(txtNewPwd1);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(label3);
            groupBox1.Location = new Point(13, 103);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(354, 112);
            groupBox1.TabIndex = 3;
            groupBox1.TabStop = false;
            groupBox1.Text = "New Password";
            // 
            // txtNewPwd1
            // 
            txtNewPwd1.BorderStyle = BorderStyle.FixedSingle;
            txtNewPwd1.Location = new Point(131, 29);
            txtNewPwd1.MaxLength = 32;
            txtNewPwd1.Name = "txtNewPwd1";
            txtNewPwd1.Size = new Size(190, 22);
            txtNewPwd1.TabIndex = 0;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new Point(51, 35);
            label4.Name = "label4";
            label4.Size = new Size(52, 16);
            label4.TabIndex = 3;
            label4.Text = "Enter :";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label3.Location = new Point(35, 74);
            label3.Name = "label3";
            label3.Size = new Size(68, 16);
            label3.TabIndex = 3;
            label3.Text = "Confirm :";
            // 
            // txtNewPwd2
            // 
            txtNewPwd2.BorderStyle = BorderStyle.FixedSingle;
            txtNewPwd2.Location = new Point(131, 68);
            txtNewPwd2.MaxLength = 32;
            txtNewPwd2.Name = "txtNewPwd2";
            txtNewPwd2.Size = new Size(190, 22);
            txtNewPwd2.TabIndex = 1;
            // 
            // FrmPasswordChange
            // 
            AcceptButton = btnSave;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(404, 342);
            Controls.Add(lblTitle);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(panel1);
            Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmPasswordChange";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Change Password";
            Load += FrmPasswordChange_Load;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private TextBox txtUserId;
        private Button btnCancel;
        private Button btnSave;
        private Panel panel1;
        private Label label6;
        private Label label2;
        private STextbox txtPwd;
        private STextbox txtNewPwd1;
        private GroupBox groupBox1;
        private Label label4;
        private Label label3;
        private STextbox txtNewPwd2;

        #endregion Generated Code
    }
}
