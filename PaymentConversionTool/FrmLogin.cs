/*
 * Signs a user in after checking that both fields are non-blank, authenticating through
 * CommonHelper.UserLogin and, for non-admin users, matching the module chosen by the radio buttons
 * against the module permission record. A successful login copies the radio choice into JomPayMode
 * and RPPMode, sets IsGoodLogin and closes the form. An expired password opens FrmPasswordChange
 * and clears the password box. Any other failure leaves the form open for another try. IsGoodLogin
 * is reset in the constructor and on each click, so a failed retry cannot inherit an earlier
 * success.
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
    /// Start-up and sign-in. Load reads the configuration, the local profile and the application
    /// options; a failure there ends the program. A good login sets the module globals and
    /// IsGoodLogin, then closes; closing any other way sets AbortApp.
    /// </summary>
    public class FrmLogin : Form
    {
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string errLoginFailed = "Invalid user ID or password.";
        private const string errModuleDenied = "You do not have permission to use {0}.";
        private const string msgPasswordExpired = "Your password has expired. Please change your password.";

        public FrmLogin()
        {
            InitializeComponent();
            logger.EnterMethod(MethodBase.GetCurrentMethod().Name);
            // Starts in the failed state, so closing before any login attempt counts as an abort
            // in FrmLogin_FormClosing.
            Globals.IsGoodLogin = false;
        }

        private void FrmLogin_Load(object sender, EventArgs e)
        {
            try
            {
                CommonHelper.ReadConfigFile();
                // The result only tells whether the import tables are set up; the company name it
                // sets is what UserLogin matches ordinary users against.
                CommonHelper.ReadLocalProfile();
                CommonHelper.LoadAppOptions();

                // The labels are filled only after all three reads succeed; if one throws, they
                // keep their default text and the form closes.
                lblTitle.Text = Globals.ApplicationName;
                lblCompany.Text = Globals.CompanyName;
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
                // FormClosing would set this too, since IsGoodLogin is still false here, but
                // setting it explicitly makes the failure path clear without that handler.
                Globals.AbortApp = true;
                Close();
            }
        }

        private void FrmLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, Esc and the close box all end the program unless a login succeeded.
            if (!Globals.IsGoodLogin)
                Globals.AbortApp = true;
        }

        /// <summary>
        /// Error markers from a previous attempt are cleared first. The user ID is checked before
        /// the password, so only the first empty field gets a marker and the focus. Input made only
        /// of spaces counts as empty.
        /// </summary>
        private bool FieldValidate()
        {
            WFormHelper.SetError(txtUserId, "");
            WFormHelper.SetError(txtPassword, "");

            if (txtUserId.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtUserId, "Value required.");
                txtUserId.Focus();
                return false;
            }

            if (txtPassword.Text.Trim() == string.Empty)
            {
                WFormHelper.SetError(txtPassword, "Value required.");
                txtPassword.Focus();
                return false;
            }
            return true;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                // Reset on each attempt, so a close after a failed retry still aborts the program.
                Globals.IsGoodLogin = false;
                if (!FieldValidate()) return;

                // Both values are trimmed, so leading or trailing spaces typed into the password
                // are dropped before authentication.
                if (CommonHelper.UserLogin(txtUserId.Text.Trim(), txtPassword.Text.Trim()))
                {
                    // Administrators always go to the admin screen, so the module choice is
                    // checked for ordinary users only.
                    if (!Globals.IsAdmin && !ModuleAllowed())
                    {
                        // The message names the selected radio button, for example "You do not
                        // have permission to use DuitNow." when DuitNow is checked.
                        WFormHelper.ErrorDialog(string.Format(errModuleDenied, rdoJompay.Checked ? rdoJompay.Text : rdoDuitNow.Text));
                        return;
                    }

                    // Both radio buttons sit in grpModule, so exactly one is checked and these two
                    // flags always take opposite values.
                    Globals.JomPayMode = rdoJompay.Checked;
                    Globals.RPPMode = rdoDuitNow.Checked;
                    Globals.IsGoodLogin = true;
                    Close();
                }
                else if (Globals.IsPasswordExpired)
                {
                    // UserLogin has already filled Globals.UserId; the user signs in again with
                    // the new password afterwards.
                    WFormHelper.InfoDialog(msgPasswordExpired);
                    FrmPasswordChange f = new FrmPasswordChange { RecordId = Globals.UserId };
                    // The dialog result is ignored, and the password box is cleared whether or not
                    // the change was saved.
                    f.ShowDialog();
                    txtPassword.Text = "";
                    txtPassword.Focus();
                }
                else
                {
                    WFormHelper.ErrorDialog(errLoginFailed);
                    // The user ID is kept and only the focus moves, so the user can retype the
                    // password.
                    txtPassword.Focus();
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// A user without a module permission record may use neither module.
        /// </summary>
        private bool ModuleAllowed()
        {
            // The permission key follows the radio choice: JompayLogin for JomPAY and DuitNowLogin
            // for DuitNow.
            ApplicationUserModulePermission mp = Globals.ActiveUser.ModulePermission;
            if (mp == null)
                return false;
            return rdoJompay.Checked ? mp.GetPermission("JompayLogin") : mp.GetPermission("DuitNowLogin");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing here goes through FrmLogin_FormClosing, which sets AbortApp; Esc does the
            // same because this is the CancelButton.
            Close();
        }

        #region Generated Code

        private Label lblTitle;
        private Label lblCompany;
        private Label lblUserId;
        private Label lblPassword;
        private TextBox txtUserId;
        private TextBox txtPassword;
        private GroupBox grpModule;
        private RadioButton rdoJompay;
        private RadioButton rdoDuitNow;
        private Button btnLogin;
        private Button btnCancel;

        private void InitializeComponent()
        {
            Font bold = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblTitle = new Label { Name = "lblTitle", AutoSize = true, Location = new Point(12, 15), Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))) };
            lblCompany = new Label { Name = "lblCompany", AutoSize = true, Location = new Point(14, 42) };
            lblUserId = new Label { Name = "lblUserId", AutoSize = true, Location = new Point(20, 83), Font = bold, Text = "User ID :" };
            txtUserId = new TextBox { Name = "txtUserId", Location = new Point(120, 80), Size = new Size(200, 22), MaxLength = 32, TabIndex = 0 };
            lblPassword = new Label { Name = "lblPassword", AutoSize = true, Location = new Point(20, 117), Font = bold, Text = "Password :" };
            txtPassword = new TextBox { Name = "txtPassword", Location = new Point(120, 114), Size = new Size(200, 22), MaxLength = 32, UseSystemPasswordChar = true, TabIndex = 1 };
            rdoJompay = new RadioButton { Name = "rdoJompay", AutoSize = true, Location = new Point(20, 24), Text = "JomPAY", Checked = true };
            rdoDuitNow = new RadioButton { Name = "rdoDuitNow", AutoSize = true, Location = new Point(150, 24), Text = "DuitNow" };
            grpModule = new GroupBox { Name = "grpModule", Location = new Point(20, 148), Size = new Size(300, 58), Text = "Module", TabIndex = 2 };
            grpModule.Controls.Add(rdoJompay);
            grpModule.Controls.Add(rdoDuitNow);
            btnLogin = new Button { Name = "btnLogin", Location = new Point(140, 222), Size = new Size(85, 25), Text = "&Login", TabIndex = 3, UseVisualStyleBackColor = true };
            btnLogin.Click += btnLogin_Click;
            btnCancel = new Button { Name = "btnCancel", Location = new Point(235, 222), Size = new Size(85, 25), Text = "&Cancel", TabIndex = 4, UseVisualStyleBackColor = true };
            btnCancel.Click += btnCancel_Click;

            AcceptButton = btnLogin;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(340, 262);
            Controls.AddRange(new Control[] { lblTitle, lblCompany, lblUserId, txtUserId, lblPassword, txtPassword, grpModule, btnLogin, btnCancel });
            Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmLogin";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Login";
            Load += FrmLogin_Load;
            FormClosing += FrmLogin_FormClosing;
        }

        #endregion Generated Code
    }
}
