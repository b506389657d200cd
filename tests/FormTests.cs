/*
 * Drives the program's WinForms screens end to end on a fresh database per test. Each test builds
 * a form, fills its controls by name, and clicks buttons or calls private handlers by reflection.
 * It then checks the Globals flags, the stored rows and the texts of the message boxes. The
 * constructor resets the login flags and writes a profile.dat into the test folder, so tests that
 * run inside it through TestDb.InDir start with the import-setup flag at 0. One ModalDriver per
 * test answers every modal window on the test thread and records the message texts in order. The
 * assertions compare that whole list. Forms made through Show are released, together with the
 * driver, in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIROREN.Common.Data;
using BRIROREN.Common.Interface;
using Xunit;

namespace PaymentConversionTool.Tests
{
    /// <summary>
    /// The program's screens (PaymentConversionTool) driven through their own handlers on a fresh database: the
    /// login, the administrator's reference-table import and the password change. The message
    /// boxes, the open-file dialog and the dialogs a screen opens are answered by a ModalDriver,
    /// so no test waits on a modal box.
    /// </summary>
    public class FormTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own database folder, since xUnit builds a new instance of the class
        /// for every test.
        /// </summary>
        private readonly string dir = TestDb.Fresh();
        /// <summary>
        /// Created on the test thread, whose modal loops it must answer; its timer is running
        /// before the first form is shown.
        /// </summary>
        private readonly ModalDriver driver = new ModalDriver();
        /// <summary>
        /// Every form passed through Show, kept so Dispose can release them even when a test fails
        /// midway.
        /// </summary>
        private readonly List<Form> forms = new List<Form>();
        /// <summary>
        /// Resolved once by walking up from the test assembly's folder; the admin import tests read
        /// their CSV files from here.
        /// </summary>
        private static readonly string Samples = Path.Combine(RepoRoot(), "PaymentConversionTool", "samples");

        public FormTests()
        {
            // Globals is static and shared by all tests, so flags a previous test left set are
            // cleared before any login.
            Globals.IsGoodLogin = false;
            Globals.AbortApp = false;
            // The admin import tests expect this flag line to stay 0 until the last reference
            // table is imported and to read 1 afterwards.
            File.WriteAllLines(Path.Combine(dir, "profile.dat"), new[] { "CompanyName=" + TestDb.Company, "ImportTableSetupCompleted=0" });
        }

        public void Dispose()
        {
            foreach (Form f in forms) f.Dispose();
            driver.Dispose();
        }

        [Fact]
        public void Login_StartUpReadsTheSettings_AndAGoodLoginTakesTheChosenModule()
        {
            // Runs in the test folder, so the Load handler reads the profile.dat written by the
            // constructor; the company label check relies on it.
            TestDb.InDir(dir, () =>
            {
                // Shown, so the Load handler runs and fills Globals.AppOptions before the login is
                // tried.
                FrmLogin login = Show(new FrmLogin());
                Assert.True(Globals.AppOptions.ContainsKey("PasswordExpiryDays"));
                Assert.Equal("Demo Company Sdn Bhd", Ctl<Label>(login, "lblCompany").Text);

                // The DuitNow radio button picks the module; the asserts below expect RPPMode set
                // and the login form closed.
                Login(login, "user1", "User@12345", duitNow: true);

                // A good login raises no message box at all.
                Assert.Empty(driver.Messages);
                Assert.True(Globals.IsGoodLogin);
                Assert.True(Globals.RPPMode);
                Assert.False(Globals.JomPayMode);
                Assert.False(Globals.AbortApp);
                Assert.True(login.IsDisposed);
            });
        }

        [Fact]
        public void Login_BadPasswordOrRefusedModule_FailsWithAnError_AndClearsAStaleGoodLogin()
        {
            // Not shown, so Load is skipped; the login handler is called directly and outside the
            // test folder.
            FrmLogin login = Show(new FrmLogin(), load: false);

            // Set beforehand so a failed login has to clear it, not just leave it false.
            Globals.IsGoodLogin = true;
            Login(login, "user1", "wrong");
            Assert.False(Globals.IsGoodLogin);

            // Leaves user1 with the JomPAY module only, so the right password with DuitNow chosen
            // is refused by the permission check.
            TestDb.Exec("UPDATE [UserModulePermission] SET PermissionString=? WHERE UserId=?", "JompayLogin=True,DuitNowLogin=False,", "user1");
            Login(login, "user1", "User@12345", duitNow: true);
            Assert.False(Globals.IsGoodLogin);
            // Each failure raises exactly one message box, in this order.
            Assert.Equal(new[] { "Invalid user ID or password.", "You do not have permission to use DuitNow." }, driver.Messages);

            // Without duitNow the helper ticks the JomPAY radio button, which the permission row
            // still allows.
            Login(login, "user1", "User@12345");
            Assert.True(Globals.IsGoodLogin);
            Assert.True(Globals.JomPayMode);
        }

        [Fact]
        public void Login_ExpiredPassword_OpensThePasswordChange_ThenTheNewPasswordLogsIn()
        {
            // Any expiry already past sends the login into the change-password path.
            TestDb.Exec("UPDATE [User] SET PasswordExpiryDate=? WHERE UserId=?", "2020-01-01 00:00:00", "user1");
            // The change-password dialog the login opens is modal, so the driver fills and saves
            // it from inside its loop.
            driver.OnDialog = f => FillPasswordChange((FrmPasswordChange)f, "User@12345", "Fresh@2026");
            FrmLogin login = Show(new FrmLogin(), load: false);

            Login(login, "user1", "User@12345");

            // The login itself still fails and its form stays open; the user must log in again
            // with the new password.
            Assert.False(Globals.IsGoodLogin);
            Assert.Equal(new[] { "Your password has expired. Please change your password.", "Password successfully changed." }, driver.Messages);
            Assert.False(login.IsDisposed);

            Login(login, "user1", "Fresh@2026");
            Assert.True(Globals.IsGoodLogin);
        }

        [Fact]
        public void AdminImport_EachTableFromItsSampleFile_ReplacesTheTable_AndTheLastOneSetsTheProfileFlag()
        {
            // Runs in the test folder because profile.dat is read there by a relative path.
            TestDb.InDir(dir, () =>
            {
                // The admin login sets the user that every imported bank row is stamped with in
                // ImportBy.
                Assert.True(CommonHelper.UserLogin("admin", "Admin@12345"));
                // A bank stored beforehand, to prove the BIC import replaces the table rather than
                // adding to it.
                CommonHelper.AddBank(new Bank { BIC = "OLDBMYKL", BankName = "OLD BANK" });
                FrmAdminImport f = Show(new FrmAdminImport());

                // Each Import call selects a tab, sets the file the open-file dialog returns and
                // clicks that tab's button; the driver answers Yes to the confirm question.
                Import(f, "BICCodeTabPage", "btnOpenFileBIC", "BIC_Import.csv");
                Import(f, "MerchantProductCodeTabPage", "btnOpenFileMerchant", "Merchant_Product_Import.csv");
                Import(f, "PaymentCategoryTabPage", "btnOpenFilePaymentCategory", "Payment_Category_Import.csv");
                // After three of the four tables the flag is still 0; only after the bank-holiday
                // import does it read 1.
                Assert.Contains("ImportTableSetupCompleted=0", File.ReadAllLines("profile.dat"));
                Import(f, "BankHolidayTabPage", "btnOpenFileBankHoliday", "Bank_Holiday_Import.csv");

                // Each import raises a Yes/No question and then a count box, in the order the
                // tables were imported.
                Assert.Equal(new[] {
                    "Import BIC Data?", "4 records are imported into the system",
                    "Import Merchant Product Data?", "3 records are imported into the system",
                    "Import Payment Category Data?", "4 records are imported into the system",
                    "Import Bank Holiday Data?", "4 records are imported into the system" }, driver.Messages);
                // Only the CodeValue 70 rows, and the stored OLDBMYKL is gone (GetBanks adds a blank
                // choice row of its own).
                Bank[] banks = CommonHelper.GetBanks().Where(b => b.BIC != "").ToArray();
                Assert.Equal(new[] { "CIBBMYKL", "MBBEMYKL", "PBBEMYKL", "RHBBMYKL" }, banks.Select(b => b.BIC).OrderBy(b => b));
                Assert.All(banks, b => Assert.Equal("admin", b.ImportBy));
                // Ordered by BIC, so the one false flag belongs to RHBBMYKL.
                Assert.Equal(new[] { true, true, true, false }, banks.OrderBy(b => b.BIC).Select(b => b.UsedByRPP));
                Assert.Equal(new[] { "M0000001/P001", "M0000001/P002", "M0000002/P001" },
                    CommonHelper.GetMerchantProducts().Select(m => m.MerchantCode + "/" + m.ProductCode).OrderBy(m => m));
                Assert.Equal("Real time debit", CommonHelper.GetMerchantProducts().Single(m => m.ProductCode == "P002").ServiceSubscribed);
                Assert.Equal(4, CommonHelper.GetPaymentCategories().Count());
                Assert.Equal(new[] { new DateTime(2026, 1, 1), new DateTime(2026, 8, 31), new DateTime(2026, 12, 25), new DateTime(2027, 1, 1) },
                    CommonHelper.GetBankHoliday().Select(h => h.HolidayDate).OrderBy(d => d));
                Assert.Contains("ImportTableSetupCompleted=1", File.ReadAllLines("profile.dat"));
                // ReadLocalProfile is expected to succeed once the flag line reads 1.
                Assert.True(CommonHelper.ReadLocalProfile());
            });
        }

        [Fact]
        public void AdminImport_AnsweringNoKeepsTheStoredRows_AndAnEditedRowPassesTheCheck()
        {
            TestDb.InDir(dir, () =>
            {
                Assert.True(CommonHelper.UserLogin("admin", "Admin@12345"));
                // The stored bank that a No answer must leave in place.
                CommonHelper.AddBank(new Bank { BIC = "OLDBMYKL", BankName = "OLD BANK" });
                // Two rows: the first is complete, and the second has an empty bank name, which
                // the screen marks invalid.
                File.WriteAllLines("bic.csv", new[] { "CodeValue,BIC,BankName,UsedByRpp", "70,MBBEMYKL,MALAYAN BANKING BERHAD,True", "70,AMBBMYKL,,False" });
                FrmAdminImport f = Show(new FrmAdminImport());
                // No to the confirm question, so the file is only loaded into the grid and nothing
                // is written.
                driver.Answer = DialogResult.No;

                // A full path, because the driver splits it into a folder and a file name for the
                // dialog.
                driver.FileName = Path.GetFullPath("bic.csv");
                Ctl<Button>(f, "btnOpenFileBIC").PerformClick();

                Assert.Equal("OLDBMYKL", CommonHelper.GetBanks().Single(b => b.BIC != "").BIC);
                Assert.Contains("ImportTableSetupCompleted=0", File.ReadAllLines("profile.dat"));
                DataGridView grid = Ctl<DataGridView>(f, "dgvBIC");
                // Row 1 is the AMBBMYKL row with no bank name.
                Assert.Equal("Invalid data", grid.Rows[1].Cells["ImportStatus"].Value);

                // Double-clicking a row opens a modal edit dialog; from its loop the driver fills
                // the missing name, ticks RPP and saves.
                driver.OnDialog = d =>
                {
                    Ctl<TextBox>(d, "txtBankName").Text = "AMBANK BERHAD";
                    Ctl<CheckBox>(d, "chkUsedByRPP").Checked = true;
                    Ctl<Button>(d, "btnSave").PerformClick();
                };
                // Called by reflection with column 1 and row 1, the arguments a real double click
                // on the second row sends.
                Invoke(f, "dgvBIC_CellDoubleClick", grid, new DataGridViewCellEventArgs(1, 1));

                DataGridViewRow row = Ctl<DataGridView>(f, "dgvBIC").Rows[1];
                Assert.Equal("AMBANK BERHAD", row.Cells["BankName"].Value);
                // The grid cell holds the CSV text "True", not a bool.
                Assert.Equal("True", row.Cells["UsedByRpp"].Value);
                Assert.Equal("Ready to import.", row.Cells["ImportStatus"].Value);
                // The edited row is re-checked and ticked for import but not stored; the only
                // message is still the question answered No.
                Assert.Equal(true, row.Cells["Import"].Value);
                Assert.Equal(new[] { "Import BIC Data?" }, driver.Messages);
            });
        }

        [Fact]
        public void ImportHelper_AFileWithoutAHeader_ReadsTheFirstRowAsARecord()
        {
            // Pipe-separated with no header line, so both lines must come back as records.
            string file = Path.Combine(dir, "merchant-noheader.csv");
            File.WriteAllLines(file, new[] { "02|201901012345|M0000001|ACME UTILITIES SDN BHD|P001|MONTHLY BILL|Consent decoupled|MBBEMYKL|Active|Active",
                "02|201901012345|M0000001|ACME UTILITIES SDN BHD|P002|TOP UP|Real time debit|MBBEMYKL|Active|Active" });

            // Called with the header flag false and a pipe delimiter; the first line must be read
            // as data, not skipped.
            List<MerchantProductImport> read = Common.ImportHelper.GetCSVRecords<MerchantProductImport, MerchantProductImportMap>(file, false, "|");

            Assert.Equal(new[] { "M0000001/P001", "M0000001/P002" }, read.Select(r => r.MerchantCode + "/" + r.ProductCode));
        }

        [Fact]
        public void PasswordChange_WrongOldPasswordIsRefused_ThenOwnChangeAndAdminResetTakeEffect()
        {
            // Logs in as user1, so Globals.UserId names the account the form changes.
            Assert.True(CommonHelper.UserLogin("user1", "User@12345"));
            // RecordId is the account being changed; without ResetPwdMode the current password is
            // checked.
            FrmPasswordChange own = Show(new FrmPasswordChange { RecordId = Globals.UserId });

            // Wrong current password: the form stays open and shows an error.
            FillPasswordChange(own, "wrong", "Fresh@2026");
            Assert.False(own.IsDisposed);
            // Right current password: the form saves and closes itself.
            FillPasswordChange(own, "User@12345", "Fresh@2026");
            Assert.True(own.IsDisposed);
            Assert.True(CommonHelper.UserLogin("user1", "Fresh@2026"));

            // The reset needs no old password and also unlocks a locked account.
            TestDb.Exec("UPDATE [User] SET RowStatus=?, BadLoginCount=? WHERE UserId=?", "P", 5, "user1");
            // Logged in as admin for the second path of the same form.
            Assert.True(CommonHelper.UserLogin("admin", "Admin@12345"));
            FrmPasswordChange reset = Show(new FrmPasswordChange { RecordId = "user1", ResetPwdMode = true });
            // In reset mode the current-password box is disabled, so an empty old password is
            // passed.
            Assert.False(Ctl<TextBox>(reset, "txtPwd").Enabled);
            FillPasswordChange(reset, "", "Reset@2026");

            // One refusal, then one success message for each change: the user's own change and the
            // reset.
            Assert.Equal(new[] { "Current password is incorrect.", "Password successfully changed.", "Password successfully changed." }, driver.Messages);
            Assert.True(CommonHelper.UserLogin("user1", "Reset@2026"));
            // The reset also cleared the bad-login count of 5 set above.
            Assert.Equal(0, CommonHelper.GetUserByUserId("user1").BadLoginCount);
        }

        private void Import(FrmAdminImport f, string tab, string button, string sample)
        {
            TabControl tabs = Ctl<TabControl>(f, "RPPTabControl");
            tabs.SelectedTab = (TabPage)Ctl<Control>(f, tab);
            // The driver copies FileName when the dialog appears, so it must be set before the
            // click.
            driver.FileName = Path.Combine(Samples, sample);
            Ctl<Button>(f, button).PerformClick();
        }

        private static void Login(FrmLogin login, string userId, string password, bool duitNow = false)
        {
            Ctl<TextBox>(login, "txtUserId").Text = userId;
            Ctl<TextBox>(login, "txtPassword").Text = password;
            // Exactly one module radio button is checked; false picks JomPAY.
            Ctl<RadioButton>(login, duitNow ? "rdoDuitNow" : "rdoJompay").Checked = true;
            // btnLogin_Click is private, so it is called by reflection with the form as the
            // sender.
            Invoke(login, "btnLogin_Click", login, EventArgs.Empty);
        }

        private static void FillPasswordChange(FrmPasswordChange f, string oldPassword, string newPassword)
        {
            Ctl<TextBox>(f, "txtPwd").Text = oldPassword;
            Ctl<TextBox>(f, "txtNewPwd1").Text = newPassword;
            // The new password is typed twice, as the confirmation box needs, before Save.
            Ctl<TextBox>(f, "txtNewPwd2").Text = newPassword;
            Ctl<Button>(f, "btnSave").PerformClick();
        }

        /// <summary>
        /// Shows the form modeless (its Load handler runs unless load is false), so its buttons
        /// can be clicked; it is disposed after the test.
        /// </summary>
        private T Show<T>(T f, bool load = true) where T : Form
        {
            // Registered even when not shown, so Dispose still releases it.
            forms.Add(f);
            if (load) f.Show();
            return f;
        }

        private static T Ctl<T>(Control parent, string name) where T : Control
        {
            // Searches child controls at any depth; Single throws if the name is missing or
            // appears twice, so a renamed control fails the test.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void Invoke(Form f, string handler, params object[] args)
        {
            // Private instance handlers only; an exception from the handler arrives wrapped in
            // TargetInvocationException.
            f.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, args);
        }

        private static string RepoRoot()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(d, "PaymentConversionTool"))) d = Path.GetDirectoryName(d.TrimEnd(Path.DirectorySeparatorChar));
            return d;
        }
    }

    /// <summary>
    /// Answers the modal windows of the test thread: a WinForms timer ticks inside every modal loop
    /// and looks at the open forms. A message box (Mono's MessageBoxForm) is recorded in Messages
    /// and answered with Answer (Yes/No questions) or OK; Mono's open-file dialog gets FileName
    /// and is confirmed through its own Open handler; any other modal form goes to OnDialog, or is
    /// cancelled when none is set. The names read by reflection are Mono's own
    /// (System.Windows.Forms 4.0 of Mono 6.8).
    /// </summary>
    internal sealed class ModalDriver : IDisposable
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Checks every 50 ms, so a modal box waits about that long before it is answered.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };
        /// <summary>
        /// Forms already handled; a modal form can stay open across several ticks, and handling it
        /// twice would record its text twice or press Open again.
        /// </summary>
        private readonly HashSet<Form> seen = new HashSet<Form>();

        /// <summary>
        /// Texts in the order the boxes appeared; the tests compare the whole list.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Used only for Yes/No questions; every other message box gets OK.
        /// </summary>
        public DialogResult Answer = DialogResult.Yes;
        public string FileName;
        /// <summary>
        /// Posted through BeginInvoke, so it runs in the dialog's own message loop after the tick
        /// returns.
        /// </summary>
        public Action<Form> OnDialog;

        public ModalDriver()
        {
            timer.Tick += Tick;
            // A WinForms timer ticks only while the thread pumps messages, which a modal loop
            // does.
            timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            // Copied to an array first, because answering a box closes a form and changes
            // OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                // seen.Add returns false for a form met before, so each modal form is handled
                // once.
                if (!f.Modal || !f.Visible || !seen.Add(f)) continue;

                Type t = f.GetType();
                if (t.Name == "MessageBoxForm")
                {
                    Messages.Add((string)t.GetField("msgbox_text", Private).GetValue(f));
                    bool question = (MessageBoxButtons)t.GetField("msgbox_buttons", Private).GetValue(f) == MessageBoxButtons.YesNo;
                    // Setting DialogResult on a modal form closes it and makes ShowDialog return
                    // that value.
                    f.DialogResult = question ? Answer : DialogResult.OK;
                }
                else if (t.FullName == "System.Windows.Forms.CommonDialog+DialogForm")
                {
                    // The folder is entered first: from a virtual folder (Desktop, when the last
                    // folder is gone) Mono does not take a full path.
                    var fd = (FileDialog)t.GetField("owner", Private).GetValue(f);
                    var name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(fd);
                    MethodInfo open = typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Private);
                    // Captured now, so the deferred action opens the file set before this dialog
                    // appeared.
                    string file = FileName;
                    // Deferred, so this tick returns before the dialog starts closing.
                    f.BeginInvoke(new Action(() =>
                    {
                        name.Text = Path.GetDirectoryName(file);
                        open.Invoke(fd, new object[] { null, EventArgs.Empty });
                        // The second Open takes the bare file name, relative to the folder just
                        // entered.
                        name.Text = Path.GetFileName(file);
                        open.Invoke(fd, new object[] { null, EventArgs.Empty });
                    }));
                }
                else if (OnDialog != null)
                {
                    // The callback must close the form itself, as the tests do by clicking its
                    // Save button.
                    f.BeginInvoke(new Action(() => OnDialog(f)));
                }
                else
                {
                    // Recorded, so a test comparing Messages fails on a dialog it did not expect.
                    Messages.Add("Unexpected dialog: " + f.Text);
                    f.DialogResult = DialogResult.Cancel;
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
