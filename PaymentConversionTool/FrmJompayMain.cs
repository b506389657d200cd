/*
 * Hosts the JomPAY import and export windows as MDI children opened from its menu, and ends the
 * session through Logout or Exit. The constructor titles the window with the application name and
 * user ID from Globals and puts the company name in the status label. Export checks the active
 * user's permission object before any child window is created. Errors while opening a child are
 * logged and shown in an error dialog instead of being thrown on. Logout differs from Exit only by
 * setting Globals.IsSwitchLogin before closing.
 */
namespace PaymentConversionTool
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using BRIROREN.Common.Interface;

    /// <summary>
    /// JomPAY screen, the MDI parent of the JomPAY import and export forms. Its status strip is
    /// written through WFormHelper.SetJompayStatusLabel. The export needs the ExportFile permission.
    /// </summary>
    public class FrmJompayMain : Form
    {
        /// <summary>
        /// The logger is static, so every instance of this form shares one logger named after this
        /// type.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string errNoPermission = "You do not have permission to export file.";

        public FrmJompayMain()
        {
            // This must run first, because lblStatus is created here and the SetStatustext call
            // below would throw a NullReferenceException without it.
            InitializeComponent();
            logger.EnterMethod(MethodBase.GetCurrentMethod().Name);
            Text = string.Format("{0} - JomPAY [{1}]", Globals.ApplicationName, Globals.UserId);
            SetStatustext(Globals.CompanyName);
        }

        /// <summary>
        /// Replaces the label text rather than appending to it.
        /// </summary>
        public void SetStatustext(string msg)
        {
            lblStatus.Text = msg;
        }

        private void mnuImport_Click(object sender, EventArgs e)
        {
            try
            {
                // A new child is created on each click, so repeated clicks open several import
                // windows side by side.
                frmJompayImport f = new frmJompayImport { MdiParent = this };
                f.Show();
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        private void mnuExport_Click(object sender, EventArgs e)
        {
            try
            {
                ApplicationUserPermission pm = Globals.ActiveUser.Permission;
                // A missing permission object counts as a denial, and the short-circuit keeps
                // GetPermission from being called on null.
                if (pm == null || !pm.GetPermission("ExportFile"))
                {
                    WFormHelper.ErrorDialog(errNoPermission);
                    return;
                }

                frmJompayExport f = new frmJompayExport { MdiParent = this };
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
            // The dialog is modal and owned by this form, and it edits the signed-in user's own
            // record.
            FrmPasswordChange f = new FrmPasswordChange { RecordId = Globals.UserId };
            f.ShowDialog(this);
        }

        private void mnuLogout_Click(object sender, EventArgs e)
        {
            // The flag is set before Close so that it is already in place when the closing
            // handlers run.
            Globals.IsSwitchLogin = true;
            Close();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Generated Code

        private MenuStrip menuStrip1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblStatus;

        private void InitializeComponent()
        {
            menuStrip1 = new MenuStrip { Name = "menuStrip1" };
            menuStrip1.Items.Add(new ToolStripMenuItem("&File", null,
                new ToolStripMenuItem("&Logout", null, mnuLogout_Click) { Name = "mnuLogout" },
                new ToolStripMenuItem("E&xit", null, mnuExit_Click) { Name = "mnuExit" }));
            menuStrip1.Items.Add(new ToolStripMenuItem("&JomPAY", null,
                new ToolStripMenuItem("&Import", null, mnuImport_Click) { Name = "mnuImport" },
                new ToolStripMenuItem("&Export", null, mnuExport_Click) { Name = "mnuExport" }));
            menuStrip1.Items.Add(new ToolStripMenuItem("&User", null,
                new ToolStripMenuItem("Change &Password", null, mnuChangePassword_Click) { Name = "mnuChangePassword" }));
            lblStatus = new ToolStripStatusLabel { Name = "lblStatus" };
            statusStrip1 = new StatusStrip { Name = "statusStrip1" };
            statusStrip1.Items.Add(lblStatus);

            ClientSize = new Size(800, 560);
            Controls.Add(statusStrip1);
            Controls.Add(menuStrip1);
            IsMdiContainer = true;
            MainMenuStrip = menuStrip1;
            Name = "FrmJompayMain";
            StartPosition = FormStartPosition.CenterScreen;
        }

        #endregion Generated Code
    }
}
