/*
 * Runs the app as a loop of forms. It records the Windows user and machine name in the shared
 * Globals, shows the login form, and after a good login shows either the admin form or a user main
 * form chosen by mode flags. Flags that those forms leave in Globals decide whether the loop
 * returns to login or ends.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using BRIROREN.Common.Interface;

namespace PaymentConversionTool
{
    internal static class Program
    {
        /// <summary>
        /// One logger, tagged with the Program type, used for the start and exit entries.
        /// </summary>
        static readonly ILogger logger = new BRIROREN.Common.Interface.Logger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Globals.UserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            Globals.MachineName = SystemInformation.ComputerName;

            logger.LogInfo("started. " + Globals.UserName + " on " + Globals.MachineName, MethodBase.GetCurrentMethod().Name);
            // These two calls come before the first Application.Run, since compatible text
            // rendering can't be changed once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The loop repeats only while IsSwitchLogin is set and AbortApp is not.
            while (Globals.IsSwitchLogin && !Globals.AbortApp)
            {
                // IsSwitchLogin is cleared on each pass, so the session ends unless a form sets it
                // again. The modes also reset to JomPay on and RPP off.
                Globals.IsSwitchLogin = false;
                Globals.JomPayMode = true;
                Globals.RPPMode = false;

                //Login Form Start
                Application.Run(new FrmLogin());
                //Login form close

                if (Globals.AbortApp)
                    Application.Exit();

                if (Globals.IsGoodLogin)
                {
                    if (Globals.IsAdmin)
                    {
                        #region "Admin Task Start"
                        Application.Run(new FrmAdminMain());
                        #endregion "Admin task End"
                    }
                    else
                    {
                        #region "User Task Right Start JompayMode"
                        // FrmRPPMain runs only if the login form cleared JomPayMode and set
                        // RPPMode. If neither flag is set, no main form opens.
                        if (Globals.JomPayMode)
                        {
                            Application.Run(new FrmJompayMain());
                        }
                        else if (Globals.RPPMode)
                        {
                            Application.Run(new FrmRPPMain());
                        }
                        #endregion "User Task Right END JompayMode"
                    }
                }

            }

            logger.LogInfo("EXIT ======= ", MethodBase.GetCurrentMethod().Name);
        }
    }
}
