/*
 * Hosts the DuitNow export and the AutoDebit report as MDI children opened from its menu. Unlike
 * the JomPAY screen, it has no status strip and shows the user ID only in its title. The export is
 * gated by RppPermission, a separate object from the JomPAY Permission, and a null object counts
 * as a denial. The report opens with no permission check. Logout sets Globals.IsSwitchLogin before
 * closing, while Exit only closes.
 */
namespace PaymentConversionTool
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using BRIROREN.Common.Interface;

    /// <summary>
    /// DuitNow screen, the MDI parent of the DuitNow export and the AutoDebit report. The export
    /// needs the DuitNowExportFile permission.
    /// </summary>
    public class FrmRPPMain : Form
    {
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string errNoPermission = "You do not have permission to export file.";

        public FrmRPPMain()
        {
            InitializeComponent();
            logger.EnterMethod(MethodBase.GetCurrentMethod().Name);
            Text = string.Format("{0} - DuitNow [{1}]", Globals.ApplicationName, Globals.UserId);
        }

        private void mnuExport_Click(object sender, EventArgs e)
        {
            try
            {
                ApplicationUserRppPermission pm = Globals.ActiveUser.RppPermission;
                // The short-circuit stops GetPermission from being called when the user has no RPP
                // permission object.
                if (pm == null || !pm.GetPermission("DuitNowExportFile"))
                {
                    WFormHelper.ErrorDialog(errNoPermission);
                    return;
                }

                frmRppExport f = new frmRppExport { MdiParent = this };
                f.Show();
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        private void mnuReport_Click(object sender, EventArgs e)
        {
            try
            {
                // No permission check is done here, so any user who reaches this screen can open
                // the report.
                frmAutodebitReport f = new frmAutodebitReport { MdiParent = this };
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
            Globals.IsSwitchLogin = true;
            Close();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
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
            menuStrip1.Items.Add(new ToolStripMenuItem("&DuitNow", null,
                new ToolStripMenuItem("&Export", null, mnuExport_Click) { Name = "mnuExport" },
                new ToolStripMenuItem("AutoDebit &Report", null, mnuReport_Click) { Name = "mnuReport" }));
            menuStrip1.Items.Add(new ToolStripMenuItem("&User", null,
                new ToolStripMenuItem("Change &Password", null, mnuChangePassword_Click) { Name = "mnuChangePassword" }));

            ClientSize = new Size(800, 560);
            Controls.Add(menuStrip1);
            IsMdiContainer = true;
            MainMenuStrip = menuStrip1;
            Name = "FrmRPPMain";
            StartPosition = FormStartPosition.CenterScreen;
        }

        #endregion Generated Code
    }
}
