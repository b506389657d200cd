/*
 * Runs the payment screens end to end by calling their private click handlers through reflection,
 * with the ModalDriver answering every dialog and recording each message text for the asserts.
 * Each test calls Login first, which sets the company's encryption flag, signs in and loads the
 * options, and then seeds rows through the data helpers or raw SQL. Screens open through Child,
 * using a main form's menu handler, or through Show, and both paths put the form on a list that
 * Dispose empties. The instance fields dir, driver and forms are shared by every step of one test.
 * Static Globals values such as GPGPath and GPGDKey are changed only inside try/finally and put
 * back afterwards, because they outlive the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIROREN.Common.Data;
using BRIROREN.Common.Interface;
using BRIROREN.Jompay.Data;
using BRIROREN.RPP.Data;
using PaymentConversionTool.UI;
using Xunit;

namespace PaymentConversionTool.Tests
{
    /// <summary>
    /// The JomPAY and DuitNow screens (PaymentConversionTool) driven through their own handlers on a fresh database,
    /// signed in as the seeded user, with the files written in the test's folder (the working
    /// directory, where tmp.export and tmp.out go) and the real gpg stand-in. A ModalDriver
    /// answers the message boxes, the file dialogs, the value-date dialog and the row editors.
    /// </summary>
    public class ScreenTests : IDisposable
    {
        /// <summary>
        /// The value the value-date dialog sets. Exports are expected to carry it in yyyyMMdd form,
        /// and exported rows are stamped with it.
        /// </summary>
        private static readonly DateTime ValueDate = new DateTime(2026, 3, 16);
        /// <summary>
        /// Static, so the walk up from the base directory in RepoRoot runs once for the class. It
        /// holds the sample import files.
        /// </summary>
        private static readonly string Samples = Path.Combine(RepoRoot(), "PaymentConversionTool", "samples");
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own fresh database
        /// folder. Exported files are searched for here.
        /// </summary>
        private readonly string dir = TestDb.Fresh();
        /// <summary>
        /// FileName answers the file dialogs, OnDialog handles any other dialog, and Messages
        /// collects the message box texts in the order they were shown.
        /// </summary>
        private readonly ModalDriver driver = new ModalDriver();
        /// <summary>
        /// Every form passed through Show is kept here so Dispose can release it.
        /// </summary>
        private readonly List<Form> forms = new List<Form>();

        /// <summary>
        /// Installs the default dialog answer. A test that drives a row editor replaces OnDialog
        /// with its own handler.
        /// </summary>
        public ScreenTests()
        {
            // The value-date dialog of the exports.
            driver.OnDialog = d =>
            {
                // The picker must hold ValueDate before OK is clicked, because the exports take
                // the date from the closed dialog.
                Ctl<DateTimePicker>(d, "dtpValueDate").Value = ValueDate;
                Ctl<Button>(d, "btnOK").PerformClick();
            };
        }

        public void Dispose()
        {
            // Forms are released before the driver.
            foreach (Form f in forms) f.Dispose();
            driver.Dispose();
        }

        [Fact]
        public void JompayImport_SampleFiles_AddBillersAndFavourites_AndReplaceTheStoredPayments_WithAnEditedRow()
        {
            // Login must come before Payment, because Payment reads Globals.ActiveCompany, which
            // is set by the sign-in.
            Login();
            // A stored payment that the payment import is expected to clear: none of the four
            // stored rows checked later has code 9999.
            Assert.True(JompayHelper.AddPayment(Payment("9999", 1m, "OLD")).Success);
            // Opened through the main form's menu so that the child is an MDI child of a shown
            // main form.
            frmJompayImport f = Child<frmJompayImport>(new FrmJompayMain(), "mnuImport_Click");
            Ctl<TabControl>(f, "tabControl1").SelectedIndex = 1;

            // The open handler reads the file named by the driver as the dialog's answer.
            driver.FileName = Path.Combine(Samples, "JomPay_Biller_Import.txt");
            Invoke(f, "btnOpenBillerFile_Click");
            DataGridView billers = Ctl<DataGridView>(f, "dgvBiller");
            // The sample holds three billers, and each one passes the checks.
            Assert.Equal(Enumerable.Repeat("Ready to import.", 3), Column(billers, "ImportStatus"));
            // Answers the biller row editor: it renames the biller, asks for a favourite and
            // saves.
            driver.OnDialog = d =>
            {
                Ctl<TextBox>(d, "txtBillerName").Text = "INDAH WATER";
                Ctl<CheckBox>(d, "chkAddFav").Checked = true;
                Ctl<Button>(d, "btnSave").PerformClick();
            };
            // The current cell is moved to row 2 as well, since the event args alone may not tell
            // the handler which row is meant. Row 2 is biller 6114 in the result.
            billers.CurrentCell = billers.Rows[2].Cells["BillerCode"];
            Invoke(f, "dgvBiller_CellDoubleClick", billers, new DataGridViewCellEventArgs(0, 2));
            Invoke(f, "btnImportBiller_Click");

            // Billers are sorted by code and formatted with the invariant culture so the text does
            // not depend on the machine's culture. 6114 shows the edited name.
            Assert.Equal(new[] { "4200 SYABAS BHD 5000.00 1.00", "5454 TENAGA NASIONAL BHD 30000.00 1.00", "6114 INDAH WATER 1000.00 5.00" },
                JompayHelper.GetBiller().OrderBy(b => b.BillerCode).Select(b => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2:0.00} {3:0.00}", b.BillerCode, b.BillerName, b.MaximumAmount, b.MinimumAmount)));
            // After the biller import there is exactly one favourite, the one the edit asked for,
            // and it belongs to the signed-in user1.
            Assert.Equal("6114 INDAH WATER user1", JompayHelper.GetFavBiller().Select(v => v.BillerCode + " " + v.BillerName + " " + v.UserId).Single());

            driver.FileName = Path.Combine(Samples, "JomPay_Payment_Import.txt");
            Invoke(f, "btnOpenPaymentFile_Click");
            DataGridView payments = Ctl<DataGridView>(f, "dgvPayment");
            // The payment sample has four rows, all ready.
            Assert.Equal(Enumerable.Repeat("Ready to import.", 4), Column(payments, "ImportStatus"));
            // The payment row's biller name comes from the biller just stored under its code,
            // including the edited name.
            Assert.Equal("INDAH WATER", payments.Rows[3].Cells["BillerName"].Value);
            // Changes the amount of row 0 through the payment row editor.
            driver.OnDialog = d =>
            {
                Ctl<NumericTextBox>(d, "txtAmount").Text = "300.00";
                Ctl<Button>(d, "btnSave").PerformClick();
            };
            Invoke(f, "dgvPayment_CellDoubleClick", payments, new DataGridViewCellEventArgs(0, 0));
            Invoke(f, "btnImportPayment_Click");

            // Each import first asks for confirmation and then confirms it is done. The driver
            // answers the questions, and all four texts arrive in this order.
            Assert.Equal(new[] { "Import Biller Data ?", "Biller data imported.",
                "Import Payment Data ? This will clear all existing payment data.", "Payment data imported." }, driver.Messages);
            // Ordering by Id gives the rows in file order. The OLD payment is gone, so the import
            // replaced the stored rows.
            JompayPayment[] stored = JompayHelper.GetPayment().OrderBy(p => p.Id).ToArray();
            // 300 is the edited amount of row 0. The other amounts come from the file unchanged.
            Assert.Equal(new decimal?[] { 300m, 1480.25m, 48.20m, 24m }, stored.Select(p => p.Amount));
            Assert.Equal(new[] { "TENAGA NASIONAL BHD", "TENAGA NASIONAL BHD", "SYABAS BHD", "INDAH WATER" }, stored.Select(p => p.BillerName));
            // Every imported row gets the company's account and name, type Normal, the source file
            // path and status A.
            Assert.All(stored, p => Assert.Equal(new[] { Globals.ActiveCompany.AccountNumber, TestDb.Company, "Normal", driver.FileName, "A" },
                new[] { p.FromAccount, p.FromName, p.PayType, p.ImportFilename, p.RowStatus }));
            // One favourite per biller code + RRN1 + RRN2, beside the one the edited biller row asked for.
            Assert.Equal(new[] { "4200 4001234567", "5454 220012345678", "5454 220087654321", "6114 ", "6114 61140099" },
                JompayHelper.GetFavBiller().Select(v => v.BillerCode + " " + v.RRN1).OrderBy(s => s));
        }

        [Fact]
        public void JompayImport_MarksAWrongHeader_AStoredOrUnknownBiller_ARepeatAndAmountsOutsideTheLimits_AndImportsNoneOfThem()
        {
            // The signed-in company here has no encryption set.
            Login();
            // A stored biller with limits 1 to 30000. It makes 5454 an existing code for the
            // biller import and sets the amount bounds for the payment rows.
            Assert.True(JompayHelper.AddBiller(new JompayBiller { BillerCode = "5454", BillerName = "TENAGA NASIONAL BHD", MinimumAmount = 1m, MaximumAmount = 30000m }).Success);
            // Shown on its own: the import screen does not need a main form.
            frmJompayImport f = Show(new frmJompayImport());
            DataGridView billers = Ctl<DataGridView>(f, "dgvBiller"), payments = Ctl<DataGridView>(f, "dgvPayment");

            // The header is comma-separated, not tab-separated, so the file is refused. Its one
            // data row is still listed with the status.
            OpenFile(f, "btnOpenBillerFile_Click", "Biller Code,Biller Name,Biller Limit,Minimum Payment Amount", "4200\tSYABAS BHD\t5000\t1");
            Assert.Equal(new[] { "Invalid file header." }, Column(billers, "ImportStatus"));
            // This payment header has no RRN2 column (compare the header used later), and that is
            // enough to reject it.
            OpenFile(f, "btnOpenPaymentFile_Click", "Biller Code\tBiller Name\tAmount\tRRN", "5454\tTNB\t10\tR1");
            Assert.Equal(new[] { "Invalid file header." }, Column(payments, "ImportStatus"));
            // After a rejected payment file the import button stays disabled.
            Assert.False(Ctl<Button>(f, "btnImportPayment").Enabled);

            // A code given twice in the file is taken once, like a stored one.
            OpenFile(f, "btnOpenBillerFile_Click", "Biller Code\tBiller Name\tBiller Limit\tMinimum Payment Amount", "5454\tTNB\t100\t1", "4200\tSYABAS BHD\t5000\t1", "4200\tSYABAS\t5000\t1");
            // 5454 is already stored. The first 4200 is ready, and the second 4200 repeats it, so
            // it gets the same status as a stored code.
            Assert.Equal(new[] { "Biller code already exist.", "Ready to import.", "Biller code already exist." }, Column(billers, "ImportStatus"));
            // Only ready rows are ticked for import.
            Assert.Equal(new object[] { false, true, false }, Column(billers, "Import"));

            // Rows in order: an unknown code; R1/X; R1/X again with a different amount; 30000.01,
            // just over the 30000 limit; 0.50, under the minimum of 1; and a valid R4. The
            // duplicate key ignores the amount.
            OpenFile(f, "btnOpenPaymentFile_Click", "Biller Code\tBiller Name\tAmount\tRRN\tRRN2",
                "1111\tNOBODY\t10\tR0\t", "5454\tTNB\t10\tR1\tX", "5454\tTNB\t11\tR1\tX", "5454\tTNB\t30000.01\tR2\t", "5454\tTNB\t0.50\tR3\t", "5454\tTNB\t20\tR4\t");
            // The expected texts are built with current-culture N2 to match however the screen
            // formats the limits.
            string over = string.Format("Amount exceed limit {0}. [Biller]", 30000m.ToString("N2"));
            Assert.Equal(new[] { "Biller code invalid.", "Ready to import.", "Duplicate Biller Code + RRN1 + RRN2.", over,
                string.Format("Amount less than minimum {0}. [Biller]", 1m.ToString("N2")), "Ready to import." }, Column(payments, "ImportStatus"));

            // A ready row edited over the biller limit is marked and left out of the import.
            driver.OnDialog = d =>
            {
                Ctl<NumericTextBox>(d, "txtAmount").Text = "30001";
                Ctl<Button>(d, "btnSave").PerformClick();
            };
            // Row 5 is the ready R4 row. Saving 30001 is expected to recheck it against the limit
            // and mark it.
            Invoke(f, "dgvPayment_CellDoubleClick", payments, new DataGridViewCellEventArgs(0, 5));
            // The status is the same over-limit text as row 3, because both break the same 30000
            // limit.
            Assert.Equal(over, Column(payments, "ImportStatus")[5]);
            Invoke(f, "btnImportPayment_Click");
            // Of all six rows only the first R1 row is stored: invalid, repeated and
            // edited-over-limit rows are left out.
            Assert.Equal("R1", JompayHelper.GetPayment().Single().RRN1);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void JompayExport_WritesTheBankFile_PlainOrEncryptedAsTheCompanyIsSet_AndStampsTheRows(bool encrypt)
        {
            // The parameter decides the company's EncryptExportFile flag before sign-in.
            Login(encrypt);
            // The two payments total 235.80 + 48.20 = 284.00, which the trailer check below
            // depends on.
            Assert.True(JompayHelper.AddPayment(Payment("5454", 235.80m, "220012345678")).Success);
            Assert.True(JompayHelper.AddPayment(Payment("4200", 48.20m, "4001234567")).Success);
            FrmJompayMain main = new FrmJompayMain();
            frmJompayExport f = Child<frmJompayExport>(main, "mnuExport_Click");
            // The save dialog answers with this path.
            driver.FileName = Path.Combine(dir, "JOM-upload.txt");

            // Run with dir as the working directory, so the temporary export file can be checked
            // afterwards.
            TestDb.InDir(dir, () => Invoke(f, "btnExportJompay_Click"));
            // The main form's status strip shows only the file name, while the message box shows
            // the full path.
            Assert.Equal("Payment data exported to JOM-upload.txt", main.Controls.OfType<StatusStrip>().Single().Items[0].Text);

            // Encrypted exports add the word "encrypted " to the message.
            Assert.Equal(new[] { "Payment data exported to " + (encrypt ? "encrypted " : "") + "file \r\n" + driver.FileName }, driver.Messages);
            string[] lines = File.ReadAllLines(driver.FileName);
            // The first line is the gpg header exactly when encryption is on.
            Assert.Equal(encrypt, lines[0] == Globals.GPGHeader);
            // Decrypting returns exit code 0 and replaces lines with the plain text, so the checks
            // below cover both cases.
            if (encrypt) TestDb.InDir(dir, () => Assert.Equal(0, JompayHelper.DecryptPaymentFile(driver.FileName, out lines)));
            // The temporary export file must not be left behind in either case.
            Assert.False(File.Exists(Path.Combine(dir, "tmp.export")));
            // The file holds what the screen showed, after line endings are normalised and
            // trailing newlines dropped.
            Assert.Equal(Ctl<TextBox>(f, "txtPaymentData").Text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n'), lines);
            // At offset 62, 27 characters: the value date in yyyyMMdd form, a 6-digit count of 2
            // payments, and the total 284.00 in sen as 28400, zero-padded to 13 digits.
            Assert.Equal("20260316" + "000002" + "0000000028400", lines[0].Substring(62, 27));
            // Each exported payment is stamped with the value date, the chosen file path and an
            // export time.
            Assert.All(JompayHelper.GetPayment(), p => Assert.Equal(new object[] { ValueDate, driver.FileName, true },
                new object[] { p.ValueDate, p.ExportFilename, p.ExportDate.HasValue }));
        }

        [Fact]
        public void JompayExport_NeedsThePermission_AndRefusesNothingToExportAndATotalOverTheCompanyLimit()
        {
            Login();
            FrmJompayMain main = new FrmJompayMain();
            frmJompayExport f = Child<frmJompayExport>(main, "mnuExport_Click");
            driver.FileName = Path.Combine(dir, "JOM-upload.txt");

            // With nothing stored, the total is 0 and the export is refused.
            Invoke(f, "btnExportJompay_Click");
            // 500000.01 is one sen over the company limit of 500000 shown in the refusal.
            Assert.True(JompayHelper.AddPayment(Payment("5454", 500000.01m, "R1")).Success);
            Invoke(f, "btnExportJompay_Click");
            // Export permission is taken away in the database, and signing in again reloads it.
            TestDb.Exec("UPDATE [UserPermission] SET PermissionString=? WHERE UserId=?", "ExportFile=False,", "user1");
            Login();
            // The refusal comes from the menu, so no second child is opened, as the Single check
            // confirms.
            Invoke(main, "mnuExport_Click", null, EventArgs.Empty);

            Assert.Equal(new[] {
                string.Format("Total payment amount of [{0}] indicates no payment made.\r\n\r\nFile was not exported.", 0m.ToString("N2")),
                string.Format("Total payment amount of [{0}] exceeds company transfer limit of [{1}].\r\n\r\nFile was not exported.", 500000.01m.ToString("N2"), 500000m.ToString("N2")),
                "You do not have permission to export file." }, driver.Messages);
            // The refused export still left the built data in the text box.
            Assert.StartsWith("01", Ctl<TextBox>(f, "txtPaymentData").Text);
            Assert.False(File.Exists(driver.FileName));
            // A refused export does not stamp the payment.
            Assert.False(JompayHelper.GetPayment().Single().ExportDate.HasValue);
            Assert.Single(main.MdiChildren);
        }

        [Fact]
        public void JompayExport_BillerList_WritesTheStoredBillersByCode_AsTheImportReadsThem()
        {
            Login();
            Assert.True(JompayHelper.AddBiller(new JompayBiller { BillerCode = "5454", BillerName = "TENAGA NASIONAL BHD", MinimumAmount = 1m, MaximumAmount = 30000m }).Success);
            Assert.True(JompayHelper.AddBiller(new JompayBiller { BillerCode = "4200", BillerName = "SYABAS BHD", MinimumAmount = 1m, MaximumAmount = 5000m }).Success);
            frmJompayExport f = Show(new frmJompayExport());
            Ctl<TabControl>(f, "tabControl1").SelectedIndex = 1;
            driver.FileName = Path.Combine(dir, "billers.txt");

            // The save dialog answers with billers.txt.
            Invoke(f, "btnExportBiller_Click");

            // The expected file has a tab-separated header matching the import's, rows sorted by
            // code, and limits in current-culture N2.
            Assert.Equal(new[] { "Biller Code\tBiller Name\tBiller Limit\tMinimum Payment Amount",
                "4200\tSYABAS BHD\t" + 5000m.ToString("N2") + "\t" + 1m.ToString("N2"),
                "5454\tTENAGA NASIONAL BHD\t" + 30000m.ToString("N2") + "\t" + 1m.ToString("N2") }, File.ReadAllLines(driver.FileName));
            frmJompayImport import = Show(new frmJompayImport());
            // The driver still names billers.txt, so the import reads the file just written. Both
            // codes are stored, so both rows report an existing code, which shows the header and
            // fields are accepted.
            Invoke(import, "btnOpenBillerFile_Click");
            Assert.Equal(new[] { "Biller code already exist.", "Biller code already exist." }, Column(Ctl<DataGridView>(import, "dgvBiller"), "ImportStatus"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DuitNowExport_EachTab_WritesItsFile_PlainOrEncrypted_AndMarksTheCompanysRowsExported(bool encrypt)
        {
            Login(encrypt);
            // other belongs to another company and must not reach any export file.
            RppPayment transfer = Transfer(1234.5m), other = Transfer(10m, "Other Co");
            Assert.True(RPPHelper.AddDuitNowTransfer(transfer).Success);
            Assert.True(RPPHelper.AddDuitNowTransfer(other).Success);
            Assert.True(RPPHelper.AddConsentRegistration(NewConsent()).Success);
            Assert.True(RPPHelper.AddAutoDebitPayment(NewAutodebit(75.25m)).Success);
            frmRppExport f = Child<frmRppExport>(new FrmRPPMain(), "mnuExport_Click");
            driver.FileName = Path.Combine(dir, "chosen.txt");

            TestDb.InDir(dir, () =>
            {
                // All three tabs are exported in this order: transfers, consents, auto debits. The
                // messages follow the same order.
                foreach (string handler in new[] { "btnExportRpp_Click", "btnExportConsent_Click", "btnExportAutodebit_Click" }) Invoke(f, handler);
            });

            // Each tab writes its own _01 file into dir whatever name the dialog gives: .csv when
            // encrypted, .txt when plain. Sorting by name gives CRB, RDB, RPP.
            string[] files = Directory.GetFiles(dir, "*_01" + (encrypt ? ".csv" : ".txt")).OrderBy(p => p).ToArray();
            Assert.Equal(new[] { "CRB", "RDB", "RPP" }, files.Select(p => Path.GetFileName(p).Substring(0, 3)));
            string wording = encrypt ? "exported to encrypted file \r\n" : "exported to file \r\n";
            // Messages 0 and 1 are checked in full: transfers go to files[2] and consents to
            // files[0]. Only the end of the auto-debit message is checked.
            Assert.Equal(new[] { "Payment data " + wording + files[2], "Consent Registration data " + wording + files[0] }, driver.Messages.Take(2));
            Assert.EndsWith(wording + files[1], driver.Messages[2]);
            // Decrypted when needed, so contents[0..2] are the CRB, RDB and RPP lines.
            string[][] contents = files.Select(p => ReadExport(p, encrypt)).ToArray();
            // Each file equals its text box, which is split on \n with \r trimmed. The order
            // consent, autodebit, payment matches the sorted files.
            Assert.Equal(new[] { "txtConsentData", "txtAutodebitData", "txtPaymentData" }.Select(t => Ctl<TextBox>(f, t).Text.TrimEnd('\n').Split('\n').Select(l => l.TrimEnd('\r'))), contents);
            // The header's count of 1 shows the other company's transfer was left out.
            Assert.Equal("0|01|M|1|payments@example.com", contents[2][0]);
            // In the detail line, fields 5 and 6 are the amount with two decimals and the value
            // date in yyyyMMdd form.
            Assert.Equal(new[] { "1234.50", "20260316" }, contents[2][1].Split('|').Skip(4).Take(2));
            // In the auto-debit detail, the amount and value date come at fields 8 and 9.
            Assert.Equal(new[] { "75.25", "20260316" }, contents[1][1].Split('|').Skip(7).Take(2));
            Assert.False(File.Exists(Path.Combine(dir, "tmp.export")));

            RppPayment marked = RPPHelper.GetDuitNowTransfer(transfer.Id.ToString());
            // Exported rows get status U and the bare file name, without its folder.
            Assert.Equal(new object[] { "U", Path.GetFileName(files[2]), ValueDate }, new object[] { marked.RowStatus, marked.ExportFilename, marked.ValueDate });
            Assert.Equal(Path.GetFileName(files[0]), RPPHelper.GetConsentRegistrations().Single().ExportFilename);
            Autodebit ad = RPPHelper.GetAutoDebitPayments().Single();
            Assert.Equal(new object[] { "U", Path.GetFileName(files[1]), ValueDate, true }, new object[] { ad.RowStatus, ad.ExportFilename, ad.ValueDate, ad.ExportFileDate.HasValue });
        }

        [Fact]
        public void DuitNowExport_NeedsThePermission_RefusesNothingToExportOrATotalOverTheLimit_AndSplitsFilesAt500()
        {
            Login();
            FrmRPPMain main = new FrmRPPMain();
            frmRppExport f = Child<frmRppExport>(main, "mnuExport_Click");
            driver.FileName = Path.Combine(dir, "chosen.txt");
            string[] handlers = { "btnExportRpp_Click", "btnExportConsent_Click", "btnExportAutodebit_Click" };

            // With nothing stored, each of the three tabs refuses with a zero message: payments
            // and auto debits share the same text.
            foreach (string handler in handlers) Invoke(f, handler);
            Assert.True(RPPHelper.AddDuitNowTransfer(Transfer(500000.01m)).Success);
            Assert.True(RPPHelper.AddAutoDebitPayment(NewAutodebit(500000.01m)).Success);
            // Transfers and auto debits over 500000 are each refused with the same over-limit
            // text.
            Invoke(f, handlers[0]);
            Invoke(f, handlers[2]);
            string zero = string.Format("Total payment amount of [{0}] indicates no payment made.\r\n\r\nFile was not exported.", 0m.ToString("N2"));
            string over = string.Format("Total payment amount of [{0}] exceeds company transfer limit of [{1}].\r\n\r\nFile was not exported.", 500000.01m.ToString("N2"), 500000m.ToString("N2"));
            Assert.Equal(new[] { zero, "Total Consent Registration of [0] indicates no registration made.\r\n\r\nFile was not exported.", zero, over, over }, driver.Messages);
            // No RPP or RDB file was written by any refused export.
            Assert.Empty(Directory.GetFiles(dir, "R*"));

            // 501 transfers of 1.00: files _01 with 500 rows and _02 with one.
            Assert.True(RPPHelper.DeleteAllDuitNowTransfers().Success);
            // A recursive query makes 501 transfers of 1 each, with accounts A1 to A501 and status
            // A. This goes past the 500-row split.
            TestDb.Exec("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 501) " +
                "INSERT INTO [RPPPayment] (CompanyName, PaymentToType, AccountNumber, BankCode, Currency, Amount, RowStatus, CreatedBy, CreatedDate) " +
                "SELECT ?, 'ACCT', 'A' || i, 'MBBEMYKL', 'MYR', 1, 'A', 'user1', '2026-03-01 00:00:00' FROM n", TestDb.Company);
            // Cleared so that only this export's message is left.
            driver.Messages.Clear();
            Invoke(f, handlers[0]);
            string[] files = Directory.GetFiles(dir, "RPP*.txt").OrderBy(p => p).ToArray();
            // The last seven characters of each path give the file's sequence suffix.
            Assert.Equal(new[] { "_01.txt", "_02.txt" }, files.Select(p => p.Substring(p.Length - 7)));
            // Each file's header counts its own rows: 500 and then 1.
            Assert.Equal(new[] { "0|01|M|500|payments@example.com", "0|01|M|1|payments@example.com" }, files.Select(p => File.ReadLines(p).First()));
            // Both files are reported in a single message, joined by "; ".
            Assert.Equal(string.Join("; ", files.Select(p => "Payment data exported to file \r\n" + p)), driver.Messages.Single());
            // All 501 rows are marked U, across both files.
            Assert.All(RPPHelper.GetDuitNowTransfers(), t => Assert.Equal("U", t.RowStatus));

            // Taking away the DuitNow export permission makes the next menu call refuse before any
            // child is opened.
            TestDb.Exec("UPDATE [UserRPPPermission] SET PermissionString=? WHERE UserId=?", "DuitNowExportFile=False,", "user1");
            Login();
            Invoke(main, "mnuExport_Click", null, EventArgs.Empty);
            Assert.Equal("You do not have permission to export file.", driver.Messages.Last());
            Assert.Single(main.MdiChildren);
        }

        [Fact]
        public void DuitNowExport_Encrypted_WhenGpgIsMissingOrFails_WritesNoFile_MarksNoRow_AndReportsNoExport()
        {
            // Encryption is on, so every export has to go through gpg.
            Login(encrypt: true);
            Assert.True(RPPHelper.AddDuitNowTransfer(Transfer(1234.5m)).Success);
            Assert.True(RPPHelper.AddConsentRegistration(NewConsent()).Success);
            Assert.True(RPPHelper.AddAutoDebitPayment(NewAutodebit(75.25m)).Success);
            frmRppExport f = Show(new frmRppExport());
            driver.FileName = Path.Combine(dir, "chosen.txt");
            // missing ends with a separator because GPGPath is used as a folder prefix: the
            // expected message is missing + "gpg.exe".
            string gpgPath = Globals.GPGPath, missing = Path.Combine(dir, "nogpg") + Path.DirectorySeparatorChar;
            try
            {
                Globals.GPGPath = missing;
                // With no gpg at all, only the transfer tab is tried.
                TestDb.InDir(dir, () => Invoke(f, "btnExportRpp_Click"));
                // A gpg that ends with an error, as without the recipient's key.
                Globals.GPGPath = GpgKey.Wrapped(dir, "exit 2");
                TestDb.InDir(dir, () =>
                {
                    foreach (string handler in new[] { "btnExportRpp_Click", "btnExportConsent_Click", "btnExportAutodebit_Click" }) Invoke(f, handler);
                });
            }
            finally
            {
                // GPGPath is static, so it is put back even when an assert or handler throws.
                Globals.GPGPath = gpgPath;
            }

            string failed = "Encrypt file failed with Exit Code 2", none = "No record exported.";
            // Each failed run gives its error and then "No record exported.": first for the
            // missing gpg, then a pair for each of the three tabs.
            Assert.Equal(new[] { "File not found : " + missing + "gpg.exe", none, failed, none, failed, none, failed, none }, driver.Messages);
            // No encrypted file is kept after a failed encryption.
            Assert.Empty(Directory.GetFiles(dir, "*.csv"));
            // No row is marked exported: all three keep status A.
            Assert.Equal(new[] { "A", "A", "A" }, new[] { RPPHelper.GetDuitNowTransfers().Single().RowStatus,
                RPPHelper.GetConsentRegistrations().Single().RowStatus, RPPHelper.GetAutoDebitPayments().Single().RowStatus });
        }

        [Fact]
        public void JompayAndDuitNowExport_Encrypted_WaitForAGpgThatTakesOverFiveSeconds()
        {
            Login(encrypt: true);
            Assert.True(JompayHelper.AddPayment(Payment("5454", 235.80m, "220012345678")).Success);
            Assert.True(RPPHelper.AddDuitNowTransfer(Transfer(1234.5m)).Success);
            frmJompayExport jompay = Child<frmJompayExport>(new FrmJompayMain(), "mnuExport_Click");
            frmRppExport rpp = Show(new frmRppExport());
            string gpgPath = Globals.GPGPath, upload = Path.Combine(dir, "JOM-upload.txt");
            try
            {
                // As gpg does when another gpg holds the key ring: a notice, then a wait.
                Globals.GPGPath = GpgKey.Wrapped(dir, "echo 'gpg: waiting for lock' >&2; sleep 6");
                // Both exports run in dir as the working directory. Each gets its own dialog
                // answer before its handler runs.
                TestDb.InDir(dir, () =>
                {
                    driver.FileName = upload;
                    Invoke(jompay, "btnExportJompay_Click");
                    driver.FileName = Path.Combine(dir, "chosen.txt");
                    Invoke(rpp, "btnExportRpp_Click");
                });
            }
            finally
            {
                Globals.GPGPath = gpgPath;
            }

            string transfers = Directory.GetFiles(dir, "RPP*.csv").Single();
            // Both exports report success, so the handlers waited out the slow gpg instead of
            // failing.
            Assert.Equal(new[] { upload, transfers }.Select(p => "Payment data exported to encrypted file \r\n" + p), driver.Messages);
            Assert.False(File.Exists(Path.Combine(dir, "tmp.export")));
            TestDb.InDir(dir, () =>
            {
                // Both files still decrypt to the plain export: a JomPAY line starting "01", and a
                // DuitNow header with one row.
                Assert.StartsWith("01", ReadExport(upload, true)[0]);
                Assert.Equal("0|01|M|1|payments@example.com", ReadExport(transfers, true)[0]);
            });
            // The transfer is marked exported only after the wait.
            Assert.Equal("U", RPPHelper.GetDuitNowTransfers().Single().RowStatus);
        }

        [Fact]
        public void AutoDebitReport_FromTheDatabase_AndFromAnEncryptedOrPlainExportedFile_ShowsRowsHeaderFooterAndTotalInWords()
        {
            Login(encrypt: true);
            // Report options: no standard footer, a custom footer reading "Thank you.", and the
            // total in words.
            foreach (string[] kv in new[] { new[] { "RptStdFooter", "False" }, new[] { "RptCustomFooterFlag", "True" }, new[] { "RptCustomFooterText", "Thank you." }, new[] { "RptTotalAsWords", "True" } })
                TestDb.Exec("UPDATE [Parameter] SET [Value]=? WHERE KeyName=?", kv[1], kv[0]);
            // A category used by RPP, so the report can show its description for sub purpose 001.
            Assert.True(CommonHelper.AddPaymentCategory(new PaymentCategory { CategoryCode = "01", CategorySubCode = "001", Description = "Bill Payment - Utilities", UsedByRPP = true }).Success);
            // The amounts 75.25 + 24.75 = 100.00 give "One Hundred Ringgit Malaysia Only" and a
            // total of 100.00 in Parameters.
            Assert.True(RPPHelper.AddAutoDebitPayment(NewAutodebit(75.25m)).Success);
            Assert.True(RPPHelper.AddAutoDebitPayment(NewAutodebit(24.75m)).Success);
            frmRppExport export = Show(new frmRppExport());
            driver.FileName = Path.Combine(dir, "chosen.txt");
            // The first export is encrypted and gives the RDB .csv file.
            TestDb.InDir(dir, () => Invoke(export, "btnExportAutodebit_Click"));
            // Only the in-memory company is changed, with no new sign-in, so the second export
            // writes plain .txt.
            Globals.ActiveCompany.EncryptExportFile = false;
            TestDb.InDir(dir, () => Invoke(export, "btnExportAutodebit_Click"));
            string encrypted = Directory.GetFiles(dir, "RDB*.csv").Single(), plain = Directory.GetFiles(dir, "RDB*.txt").Single();
            frmAutodebitReport f = Child<frmAutodebitReport>(new FrmRPPMain(), "mnuReport_Click");
            // The open-file button is shown here; the company in Globals still has encryption
            // turned off at this point.
            Assert.True(Ctl<Button>(f, "btnOpenFile").Visible);

            // Report built from the database rows.
            Invoke(f, "btnGenerateReport_Click");
            // The stored frequency code 04 is shown as Monthly.
            Assert.Equal(new[] { "Monthly", "Monthly" }, Column(ReportGrid(f), "PaymentFrequencyMode"));
            Assert.Equal(new[] { "Bill Payment - Utilities", "Bill Payment - Utilities" }, Column(ReportGrid(f), "CategorySubPurpose"));
            // The database report carries the file name of the most recent export, the plain one.
            Assert.Equal(Parameters(plain), ReportParameters(f));

            TestDb.InDir(dir, () =>
            {
                foreach (string file in new[] { encrypted, plain })
                {
                    driver.FileName = file;
                    // Each file, encrypted and plain, gives the same two amounts and parameters
                    // apart from its own file name.
                    Invoke(f, "btnOpenFile_Click");
                    Assert.Equal(new[] { "75.25", "24.75" }, Column(ReportGrid(f), "Amount").Select(a => ((decimal)a).ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    Assert.Equal(Parameters(file), ReportParameters(f));
                }

                // Kept so the real passphrase comes back even if opening the file throws.
                string passphrase = Globals.GPGDKey;
                try
                {
                    // GPGDKey holds a Base64-encoded value, so the wrong passphrase is encoded the
                    // same way.
                    Globals.GPGDKey = Utility.Base64Encode("not the passphrase");
                    driver.FileName = encrypted;
                    Invoke(f, "btnOpenFile_Click");
                }
                finally
                {
                    Globals.GPGDKey = passphrase;
                }
            });
            // The failed decryption is reported with gpg's exit code 2.
            Assert.Equal("Decoding Payment File failed with code 2", driver.Messages.Last());
            // After the failure the report still shows the last file that opened, the plain one.
            Assert.Equal(Parameters(plain), ReportParameters(f));
        }

        /// <summary>
        /// The lines the report's parameter box is expected to show. Filename's value itself begins
        /// with "Filename : ". ValueDate uses DateTime's current-culture text.
        /// </summary>
        private static string[] Parameters(string file)
        {
            return new[] { "CompanyName: " + TestDb.Company, "ApplicantEmail: payments@example.com",
                "TotalInWords: One Hundred Ringgit Malaysia Only", "LogoFilename: ", "ValueDate: " + ValueDate,
                "CustomFooter: Thank you.", "Filename: Filename : " + Path.GetFileName(file), "TotalTransaction: 2",
                "TotalPaymentAmount: " + 100m.ToString("0.00"), "MerchantID: M001" };
        }

        private static string[] ReportParameters(frmAutodebitReport f)
        {
            // Blank lines are dropped, so only the parameter lines are compared.
            return Viewer(f).Controls.OfType<TextBox>().Single().Lines.Where(l => l != "").ToArray();
        }

        private static DataGridView ReportGrid(frmAutodebitReport f)
        {
            return Viewer(f).Controls.OfType<DataGridView>().Single();
        }

        /// <summary>
        /// If the field is absent, GetField returns null and the call ends in a
        /// NullReferenceException.
        /// </summary>
        private static Control Viewer(frmAutodebitReport f)
        {
            // The report renames its viewer, so it is found by its field.
            return (Control)typeof(frmAutodebitReport).GetField("crystalReportViewer1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        private static string[] ReadExport(string path, bool encrypted)
        {
            string[] lines = File.ReadAllLines(path);
            // DecryptPaymentFile replaces lines with the decrypted text, and a non-zero return
            // fails the assert.
            if (encrypted) Assert.Equal(0, RPPHelper.DecryptPaymentFile(path, out lines));
            return lines;
        }

        private void Login(bool encrypt = false)
        {
            // The flag is written before the sign-in so that the loaded company carries it.
            // Calling Login again also reloads permissions.
            TestDb.Exec("UPDATE [CompanyProfile] SET EncryptExportFile=?", encrypt);
            // The gpg key is prepared only when the exports will encrypt.
            if (encrypt) GpgKey.Ensure();
            Assert.True(CommonHelper.UserLogin("user1", "User@12345"));
            CommonHelper.LoadAppOptions();
        }

        private static JompayPayment Payment(string code, decimal amount, string rrn1)
        {
            // RRN2 is empty, and the biller name is built from the code.
            return new JompayPayment
            {
                FromAccount = Globals.ActiveCompany.AccountNumber, FromName = TestDb.Company, BillerCode = code, BillerName = "BILLER " + code,
                RRN1 = rrn1, RRN2 = "", Amount = amount, CreatedBy = "user1", CreatedDate = DateTime.Now
            };
        }

        /// <summary>
        /// The default for company must be a constant, so TestDb.Company is a const.
        /// </summary>
        private static RppPayment Transfer(decimal amount, string company = TestDb.Company)
        {
            return new RppPayment
            {
                CompanyName = company, PaymentToType = "ACCT", AccountNumber = "1122334455", BankCode = "MBBEMYKL", Currency = "MYR",
                Amount = amount, RecipientReference = "Rent", CategoryPurpose = "01", CategorySubPurpose = "001", CreatedBy = "user1", CreatedDate = DateTime.Now
            };
        }

        private static Consent NewConsent()
        {
            // The dates derive from ValueDate: the consent runs for one year, and the request
            // expires after 14 days. ConsentId C100 and merchant M001 match NewAutodebit.
            return new Consent
            {
                CompanyName = TestDb.Company, ConsentSourceType = "01", MerchantCode = "M001", ProductCode = "P01", MaxConsentAmount = 250m,
                PaymentFrequencyMode = "04", DebitFromUser = "ACCT", DebtorName = "Ali", DebtorAccountIdUser = "1234567890",
                DebtorBankAccountType = "SVGC", DebitingAgentBIC = "CIBBMYKL", DebitFromIdType = "NRIC", DebtorAccountNumber = "800101145555",
                CreditorName = "Demo", CreditAccountType = "CACC", CreditorDuitNowIdType = "BREG", CreditorAccountNumber = "123456-A",
                EffectiveDateOfConsent = ValueDate, ExpiryDateOfConsent = ValueDate.AddYears(1), ExpiryDateOfConsentRequest = ValueDate.AddDays(14),
                AcceptableSourceOfFunds = "01", FirstPartyPaymentValidation = "00", ConsentId = "C100", CreatedBy = "user1", CreatedDate = DateTime.Now
            };
        }

        private static Autodebit NewAutodebit(decimal amount)
        {
            // Merchant M001 is the MerchantID the report shows. Frequency 04 is shown as Monthly.
            return new Autodebit
            {
                CompanyName = TestDb.Company, MerchantCode = "M001", ProductCode = "P01", CreditorAccountNumber = "5140123456", CreditorAccountType = "CACC",
                Currency = "MYR", Amount = amount, CategoryPurpose = "01", CategorySubPurpose = "001", ConsentId = "C100", PaymentFrequencyMode = "04",
                CreatedBy = "user1", CreatedDate = DateTime.Now
            };
        }

        private void OpenFile(Form f, string handler, params string[] lines)
        {
            // Every call overwrites the same import.txt in dir, one line for each string.
            driver.FileName = Path.Combine(dir, "import.txt");
            File.WriteAllLines(driver.FileName, lines);
            Invoke(f, handler);
        }

        private static object[] Column(DataGridView grid, string column)
        {
            // Cells come back as raw values, so the asserts compare objects: strings, bools or
            // decimals.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value).ToArray();
        }

        /// <summary>
        /// Shows the main screen and opens the child through the given menu handler.
        /// </summary>
        private T Child<T>(Form main, string menuHandler) where T : Form
        {
            // Show also records the main form for disposal. Single throws unless the menu opened
            // exactly one child.
            Show(main);
            Invoke(main, menuHandler, null, EventArgs.Empty);
            return (T)main.MdiChildren.Single();
        }

        private T Show<T>(T f) where T : Form
        {
            forms.Add(f);
            f.Show();
            return f;
        }

        private static T Ctl<T>(Control parent, string name) where T : Control
        {
            // Searches nested controls too. Single throws if the name is missing or used twice.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs a private handler of the form. Mono's file dialogs open in the folder last used
        /// (~/.mono/mwf_config), and a save dialog takes its file name there only, so the test's
        /// folder is made the last one first.
        /// </summary>
        private void Invoke(Form f, string handler, object sender = null, EventArgs e = null)
        {
            // Type.GetType returns null when that internal type is absent, and then this line
            // throws. The folder must be set before every handler call, because a dialog may
            // change it.
            Type.GetType("System.Windows.Forms.MWFConfig, System.Windows.Forms").GetMethod("SetValue", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(null, new object[] { "FileDialog", "LastFolder", dir });
            // Only private instance handlers are found. Exceptions thrown by a handler arrive
            // wrapped in TargetInvocationException.
            f.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new[] { sender, e ?? EventArgs.Empty });
        }

        private static string RepoRoot()
        {
            // BaseDirectory ends with a separator, and trimming it makes GetDirectoryName return
            // the parent rather than the same folder. If no ancestor holds PaymentConversionTool,
            // d becomes null and Path.Combine throws.
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(d, "PaymentConversionTool"))) d = Path.GetDirectoryName(d.TrimEnd(Path.DirectorySeparatorChar));
            return d;
        }
    }
}
