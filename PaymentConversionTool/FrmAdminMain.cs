/*
 * Hosts the administrator menus in an MDI window titled with the application name and the user id.
 * Import opens the reference-table screen as a child window, and Change Password opens a modal
 * dialog for the current user. Logout and Exit both close the window and differ only in setting
 * Globals.IsSwitchLogin.
 */
namespace PaymentConversionTool
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using BRIROREN.Common.Interface;

    /// <summary>
    /// Administrator screen: the reference-table import and the password change. Logout sets
    /// IsSwitchLogin so Program shows the login again; a plain close ends the program.
    /// </summary>
    public class FrmAdminMain : Form
    {
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        public FrmAdminMain()
        {
            InitializeComponent();
            logger.EnterMethod(MethodBase.GetCurrentMethod().Name);
            Text = string.Format("{0} - Administrator [{1}]", Globals.ApplicationName, Globals.UserId);
        }

        private void mnuImport_Click(object sender, EventArgs e)
        {
            try
            {
                // Opened non-modally inside this window; each click creates another instance.
                FrmAdminImport f = new FrmAdminImport { MdiParent = this };
                f.Show();
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        private void mnuChangePassword_Click(object sender, EventArgs e)
        {
            FrmPasswordChange f = new FrmPasswordChange { RecordId = Globals.UserId };
            f.ShowDialog(this);
        }

        private void mnuLogout_Click(object sender, EventArgs e)
        {
            // Set before Close, so the flag is already true once the form has closed.
            Globals.IsSwitchLogin = true;
            Close();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            // Leaves IsSwitchLogin as it is.
            Close();
        }

        #region Generated Code

        private MenuStrip menuStrip1;

        private void InitializeComponent()
        {
            menuStrip1 = new MenuStrip { Name = "menuStrip1" };
            menuStrip1.Items.Add(new ToolStripMenuItem("&File", null,
                new ToolStripMenuItem("&Logout", null, mnuLogout_Click) { Name = "mnuLogout" },
                new ToolStripMenuItem("E&xit", null, mnuExit_Click) { Name = "mnuExit" }));
            menuStrip1.Items.Add(new ToolStripMenuItem("&Import", null,
                new ToolStripMenuItem("&Reference Tables", null, mnuImport_Click) { Name = "mnuImport" }));
            menuStrip1.Items.Add(new ToolStripMenuItem("&User", null,
                new ToolStripMenuItem("Change &Password", null, mnuChangePassword_Click) { Name = "mnuChangePassword" }));

            ClientSize = new Size(800, 560);
            Controls.Add(menuStrip1);
            IsMdiContainer = true;
            MainMenuStrip = menuStrip1;
            Name = "FrmAdminMain";
            StartPosition = FormStartPosition.CenterScreen;
        }

        #endregion Generated Code
    }
}
