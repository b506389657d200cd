/*
 * Exercises the DuitNow (RPP) data layer against a fresh database for each test, signed in as
 * user1 by the constructor. Builders make transfers, consents and autodebits for the active
 * company; tests store them through RPPHelper, read, update, mark exported and delete them, and
 * check that reads return only rows of the active company's name. The export tests generate
 * pipe-delimited text, write it under the test directory, check field by field and read it back
 * with the matching reader. The decryption test adds a gpg step between export and read, and the
 * report tests fill Crystal Reports parameters by name and by index-bound property.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BRIROREN.Common.Data;
using BRIROREN.Common.Interface;
using BRIROREN.RPP.Data;
using BRIROREN.RPP.Data.Report;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Xunit;

namespace PaymentConversionTool.Tests
{
    /// <summary>
    /// The DuitNow (RPP) data part through RPPHelper on a fresh database, signed in as the seeded
    /// user: the records, their favourites, the three export files and the reports.
    /// </summary>
    public class RppDataTests
    {
        /// <summary>
        /// Fixed value date put on each record, so the yyyyMMdd field and the ValueDate read back
        /// can be compared exactly.
        /// </summary>
        private static readonly DateTime ValueDate = new DateTime(2025, 3, 14);
        /// <summary>
        /// Directory returned by TestDb.Fresh; every export and encrypted file of a test is written
        /// under it.
        /// </summary>
        private string dir;

        /// <summary>
        /// Runs before each test: a fresh database, then a login whose assertion stops the test
        /// early if the seeded user cannot sign in.
        /// </summary>
        public RppDataTests()
        {
            dir = TestDb.Fresh();
            Assert.True(CommonHelper.UserLogin("user1", "User@12345"));
        }

        /// <summary>
        /// Builds an unsaved transfer with fixed bank, currency, value date and purpose codes; the
        /// recipient reference is built from the account so exported rows can be told apart.
        /// Passing another company name gives a row the company-scoped reads do not return.
        /// </summary>
        private static RppPayment Transfer(string toType, string account, decimal amount, string company = TestDb.Company)
        {
            return new RppPayment
            {
                CompanyName = company, PaymentToType = toType, AccountNumber = account, BankCode = "MBBEMYKL",
                BankName = "Maybank", Currency = "MYR", Amount = amount, ValueDate = ValueDate,
                RecipientReference = "Ref " + account, OtherPaymentInstruction = "Rent", BeneficialEmail = "b@example.com",
                CategoryPurpose = "01", CategorySubPurpose = "001", CreatedBy = "user1", CreatedDate = DateTime.Now
            };
        }

        /// <summary>
        /// Builds an unsaved consent; the source type, debit-from type and consent id vary per
        /// test, while the passport-style debtor id and its country MY feed the id formatting rules
        /// checked in the export.
        /// </summary>
        private static Consent NewConsent(string source, string debitFrom, string consentId)
        {
            return new Consent
            {
                CompanyName = TestDb.Company, ConsentSourceType = source, MerchantCode = "M001", ProductCode = "P01",
                MaxConsentAmount = 250.5m, PaymentFrequencyMode = "04", DebitFromUser = debitFrom, DebtorName = "Ali",
                DebtorAccountIdUser = "A1234567", DebtorBankAccountType = "SVGC", DebitingAgentBIC = "CIBBMYKL",
                DebitFromIdType = "PSPT", DebtorAccountNumber = "A1234567", CountryIssuance = "MY",
                CreditorName = "Demo", CreditAccountType = "CACC", CreditorDuitNowIdType = "BREG", CreditorAccountNumber = "123456-A",
                EffectiveDateOfConsent = new DateTime(2025, 4, 1), ExpiryDateOfConsent = new DateTime(2026, 3, 31),
                ExpiryDateOfConsentRequest = new DateTime(2025, 3, 31), TerminatableByDebtor = true,
                AcceptableSourceOfFunds = "01", FirstPartyPaymentValidation = "00", Ref1 = "R1", Ref2 = "R2", ConsentId = consentId,
                CreatedBy = "user1", CreatedDate = DateTime.Now
            };
        }

        /// <summary>
        /// Builds an unsaved autodebit for the seeded company tied to the given consent id, with
        /// the amount varied per test.
        /// </summary>
        private static Autodebit NewAutodebit(string consentId, decimal amount)
        {
            return new Autodebit
            {
                CompanyName = TestDb.Company, MerchantCode = "M001", ProductCode = "P01", CreditorAccountNumber = "5140123456",
                CreditorAccountType = "CACC", Currency = "MYR", Amount = amount, ValueDate = ValueDate, CategoryPurpose = "01",
                CategorySubPurpose = "001", BeneficialEmail = "b@example.com", ConsentId = consentId, PaymentFrequencyMode = "04",
                CreatedBy = "user1", CreatedDate = DateTime.Now
            };
        }

        /// <summary>
        /// Fails with the helper's own message when generation failed; otherwise writes the string
        /// Data unchanged and returns the path for the readers.
        /// </summary>
        private string WriteExport(ApiResponse resp, string fileName)
        {
            Assert.True(resp.Success, resp.Message);
            string path = Path.Combine(dir, fileName);
            File.WriteAllText(path, (string)resp.Data);
            return path;
        }

        /// <summary>
        /// String.Split keeps empty fields, so trailing pipes count: "a||" gives three fields.
        /// </summary>
        private static string[] Fields(string line)
        {
            return line.Split('|');
        }

        [Fact]
        public void DuitNowTransfers_AddGetUpdateMarkExportedAndDelete_KeepToTheActiveCompany()
        {
            RppPayment mine = Transfer("ACCT", "1122334455", 1234.5m);
            mine.Invoice1Amount = 100m;
            Assert.True(RPPHelper.AddDuitNowTransfer(mine).Success);
            // AddDuitNowTransfer writes the new id back to the object.
            Assert.True(mine.Id > 0);
            RppPayment other = Transfer("ACCT", "9988776655", 10m, "Other Co");
            Assert.True(RPPHelper.AddDuitNowTransfer(other).Success);

            // Only the active company's row is listed; the other company's row is hidden even when
            // asked for by id, as the null below shows.
            RppPayment read = Assert.Single(RPPHelper.GetDuitNowTransfers());
            Assert.Equal(mine.Id, read.Id);
            Assert.Equal(1234.5m, read.Amount);
            Assert.Equal(ValueDate, read.ValueDate);
            Assert.Equal(100m, read.Invoice1Amount);
            // An invoice amount never set stays null rather than becoming zero.
            Assert.Null(read.Invoice2Amount);
            Assert.Null(RPPHelper.GetDuitNowTransfer(other.Id.ToString()));

            read.Amount = 99.9m;
            read.SecondValidationRequired = true;
            // The update stores the new amount and flag and sets UpdatedDate.
            Assert.True(RPPHelper.UpdateDuitNowTransfer(read).Success);
            read = RPPHelper.GetDuitNowTransfer(mine.Id.ToString());
            Assert.Equal(99.9m, read.Amount);
            Assert.True(read.SecondValidationRequired);
            Assert.NotNull(read.UpdatedDate);

            DateTime exportDate = new DateTime(2025, 3, 13, 10, 30, 0);
            // Copies the export details from the template object onto the listed ids, including a
            // new value date one day later and the row status, as the re-read shows.
            Assert.True(RPPHelper.UpdateDuitNowTransferExported(new List<int> { mine.Id }, new RppPayment
            {
                ValueDate = ValueDate.AddDays(1), PayType = "Normal", ExportFilename = "RPP.txt", ExportDate = exportDate,
                UpdatedBy = "user1", UpdatedDate = DateTime.Now, RowStatus = Globals.RowStatusUpdated
            }).Success);
            read = RPPHelper.GetDuitNowTransfer(mine.Id.ToString());
            Assert.Equal("RPP.txt", read.ExportFilename);
            Assert.Equal(exportDate, read.ExportDate);
            Assert.Equal(ValueDate.AddDays(1), read.ValueDate);
            // The status written through Globals.RowStatusUpdated reads back as U.
            Assert.Equal("U", read.RowStatus);

            // A soft delete hides the row; a hard delete removes it, whatever its company.
            Assert.True(RPPHelper.DeleteDuitNowTransfer(read, true).Success);
            Assert.Empty(RPPHelper.GetDuitNowTransfers());
            Assert.True(RPPHelper.DeleteDuitNowTransfer(other).Success);
            // A second hard delete of the same row fails because nothing was removed.
            Assert.False(RPPHelper.DeleteDuitNowTransfer(other).Success);
        }

        [Fact]
        public void DuitNowTransfers_StatusIsSetByAccountNumber_AndCompanyNameByIds()
        {
            RppPayment first = Transfer("ACCT", "1122334455", 1m);
            RppPayment second = Transfer("ACCT", "1122334455", 2m);
            RppPayment third = Transfer("ACCT", "9988776655", 3m);
            foreach (RppPayment p in new[] { first, second, third }) Assert.True(RPPHelper.AddDuitNowTransfer(p).Success);
            RppPaymentComponent component = new RppPaymentComponent();

            // UpdateRecordStatus takes a JompayPayment: BillerCode is matched against the account
            // number, RowStatus is set on every match, and with the flag true BillerName replaces
            // the bank name. Two rows share that account, hence the count in the message.
            ApiResponse resp = component.UpdateRecordStatus(new JompayPayment { BillerCode = "1122334455", BillerName = "CIMB Bank",
                RowStatus = "U", UpdatedBy = "user1", UpdatedDate = DateTime.Now }, true);
            Assert.True(resp.Success, resp.Message);
            Assert.Equal("2 Record Updated", resp.Message);
            Assert.Equal(new[] { "U CIMB Bank", "U CIMB Bank", "A Maybank" },
                RPPHelper.GetDuitNowTransfers().OrderBy(p => p.Id).Select(p => p.RowStatus + " " + p.BankName));

            // Takes the ids as a comma-separated string; the renamed rows no longer carry the
            // active company's name, so only the second transfer stays listed.
            resp = component.UpdateCompanyName(first.Id + "," + third.Id, new JompayPayment { FromName = "New Name Sdn Bhd", UpdatedBy = "user1", UpdatedDate = DateTime.Now });
            Assert.True(resp.Success, resp.Message);
            Assert.Equal(new[] { second.Id }, RPPHelper.GetDuitNowTransfers().Select(p => p.Id));
            // Switching the active company name makes the company-scoped read find the two renamed
            // rows instead.
            Globals.ActiveCompany.CompanyName = "New Name Sdn Bhd";
            Assert.Equal(new[] { first.Id, third.Id }, RPPHelper.GetDuitNowTransfers().OrderBy(p => p.Id).Select(p => p.Id));
        }

        [Fact]
        public void DeleteAll_EmptiesEachTable_AndRestartsItsIds()
        {
            Assert.True(RPPHelper.AddDuitNowTransfer(Transfer("ACCT", "1", 1m)).Success);
            Assert.True(RPPHelper.AddDuitNowTransfer(Transfer("ACCT", "2", 1m)).Success);
            Assert.True(RPPHelper.AddConsentRegistration(NewConsent("01", "ACCT", "C1")).Success);
            Assert.True(RPPHelper.AddAutoDebitPayment(NewAutodebit("C1", 1m)).Success);

            // Each table has its own delete-all, and each empties only that table.
            Assert.True(RPPHelper.DeleteAllDuitNowTransfers().Success);
            Assert.True(RPPHelper.DeleteAllConsentRegistrations().Success);
            Assert.True(RPPHelper.DeleteAllAutoDebitPayments().Success);
            Assert.Empty(RPPHelper.GetDuitNowTransfers());
            Assert.Empty(RPPHelper.GetConsentRegistrations());
            Assert.Empty(RPPHelper.GetAutoDebitPayments());
            // Nothing left to delete is reported as a failure.
            Assert.False(RPPHelper.DeleteAllDuitNowTransfers().Success);

            RppPayment next = Transfer("ACCT", "3", 1m);
            Assert.True(RPPHelper.AddDuitNowTransfer(next).Success);
            // Ids start again at 1 after delete-all.
            Assert.Equal(1, next.Id);
        }

        [Fact]
        public void DuitNowFavourites_AddOrUpdateMatchesOnAccountNumber_AndDeleteByIdOrAccount()
        {
            RppFavouriteBiller fav = new RppFavouriteBiller { PaymentToType = "ACCT", AccountNumber = "1122334455", BankCode = "MBBEMYKL", Currency = "MYR", Amount = 10m };
            Assert.True(RPPHelper.AddDuitNowTransferFavBiller(fav).Success);
            // AddDuitNowTransferFavBiller writes the new id back to the object.
            Assert.Equal("1122334455", RPPHelper.GetDuitNowTransferFavBiller(fav.Id.ToString()).AccountNumber);

            // The same account updates that favourite; another account adds one.
            RppFavouriteBiller again = new RppFavouriteBiller { PaymentToType = "ACCT", AccountNumber = "1122334455", Currency = "MYR", Amount = 20m };
            // AddOrUpdate matches on the account number, updates the existing favourite and copies
            // its id into again; a new account number adds a row instead.
            Assert.True(RPPHelper.AddOrUpdateDuitNowTransferFavBiller(again).Success);
            Assert.Equal(fav.Id, again.Id);
            RppFavouriteBiller mobile = new RppFavouriteBiller { PaymentToType = "MBNO", AccountNumber = "60123456789", Currency = "MYR", Amount = 5m };
            Assert.True(RPPHelper.AddOrUpdateDuitNowTransferFavBiller(mobile).Success);
            Assert.Equal(2, RPPHelper.GetDuitNowTransferFavBillers().Count());
            RppFavouriteBiller read = RPPHelper.GetDuitNowTransferFavBiller(fav.Id.ToString());
            Assert.Equal(20m, read.Amount);
            // A favourite changed through AddOrUpdate reads back with RowStatus U and the new
            // amount.
            Assert.Equal("U", read.RowStatus);

            mobile.Amount = 7m;
            Assert.True(RPPHelper.UpdateDuitNowTransferFavBiller(mobile).Success);
            Assert.Equal(7m, RPPHelper.GetDuitNowTransferFavBiller(mobile.Id.ToString()).Amount);

            Assert.True(RPPHelper.DeleteDuitNowTransferFavBiller(mobile).Success);
            // Removes the favourites with that account number; after this and the delete by object
            // nothing remains.
            Assert.True(RPPHelper.DeleteFavBillerByAccNo("1122334455").Success);
            Assert.Empty(RPPHelper.GetDuitNowTransferFavBillers());
        }

        [Fact]
        public void ConsentRegistrations_AddGetByIdsUpdateMarkExportedAndDelete()
        {
            Consent consent = NewConsent("01", "PSPT", "C100");
            Assert.True(RPPHelper.AddConsentRegistration(consent).Success);
            Consent other = NewConsent("01", "ACCT", "C200");
            other.ProductCode = "P02";
            Assert.True(RPPHelper.AddConsentRegistration(other).Success);

            Assert.Equal(2, RPPHelper.GetConsentRegistrations().Count());
            // Filters by merchant and product code, so only the consent with product P02 matches.
            Assert.Equal(other.Id, Assert.Single(RPPHelper.GetConsentRegistrations("M001", "P02")).Id);
            // Looks a consent up by its ConsentId rather than its row id.
            Consent read = RPPHelper.GetConsentRegistrationByConsentId("C100");
            Assert.Equal(consent.Id, read.Id);
            Assert.Equal(250.5m, read.MaxConsentAmount);
            Assert.Equal(new DateTime(2025, 4, 1), read.EffectiveDateOfConsent);
            // Amount, effective date and the boolean come back with their stored types.
            Assert.True(read.TerminatableByDebtor);

            read.MaxConsentAmount = 300m;
            read.TerminatableByDebtor = false;
            Assert.True(RPPHelper.UpdateConsentRegistration(read).Success);
            read = RPPHelper.GetConsentRegistration(consent.Id.ToString());
            Assert.Equal(300m, read.MaxConsentAmount);
            Assert.False(read.TerminatableByDebtor);

            // One call marks both consents exported with the same file name.
            Assert.True(RPPHelper.UpdateConsentRegistrationExported(new List<int> { consent.Id, other.Id }, new Consent
            {
                PayType = "Normal", ExportFilename = "CRB.txt", ExportFileDate = DateTime.Now, UpdatedBy = "user1",
                UpdatedDate = DateTime.Now, RowStatus = Globals.RowStatusUpdated
            }).Success);
            Assert.All(RPPHelper.GetConsentRegistrations(), c => Assert.Equal("CRB.txt", c.ExportFilename));

            // After a soft delete the lookup by id returns null, so soft-deleted consents are
            // hidden from reads.
            Assert.True(RPPHelper.DeleteConsentRegistration(read, true).Success);
            Assert.Null(RPPHelper.GetConsentRegistration(consent.Id.ToString()));
            // The default delete is hard; once both are gone the list is empty.
            Assert.True(RPPHelper.DeleteConsentRegistration(other).Success);
            Assert.Empty(RPPHelper.GetConsentRegistrations());
        }

        [Fact]
        public void AutoDebitPayments_AddGetUpdateMarkExportedAndDelete_KeepToTheActiveCompany()
        {
            Autodebit payment = NewAutodebit("C100", 75.25m);
            Assert.True(RPPHelper.AddAutoDebitPayment(payment).Success);
            Autodebit other = NewAutodebit("C900", 1m);
            other.CompanyName = "Other Co";
            Assert.True(RPPHelper.AddAutoDebitPayment(other).Success);

            // As with transfers, only the active company's autodebit is listed.
            Autodebit read = Assert.Single(RPPHelper.GetAutoDebitPayments());
            Assert.Equal(payment.Id, read.Id);
            Assert.Equal(75.25m, read.Amount);
            Assert.Equal("b@example.com", read.BeneficialEmail);

            read.Amount = 80m;
            read.ConsentId = "C101";
            // The update replaces the consent id as well as the amount.
            Assert.True(RPPHelper.UpdateAutoDebitPayment(read).Success);
            read = RPPHelper.GetAutoDebitPayment(payment.Id.ToString());
            Assert.Equal(80m, read.Amount);
            Assert.Equal("C101", read.ConsentId);

            Assert.True(RPPHelper.UpdateAutoDebitPaymentExported(new List<int> { payment.Id }, new Autodebit
            {
                ValueDate = ValueDate, PayType = "Normal", ExportFilename = "RDB.txt", ExportFileDate = DateTime.Now,
                UpdatedBy = "user1", UpdatedDate = DateTime.Now, RowStatus = Globals.RowStatusUpdated
            }).Success);
            read = RPPHelper.GetAutoDebitPayment(payment.Id.ToString());
            Assert.Equal("RDB.txt", read.ExportFilename);
            // The export date set by the template object is stored.
            Assert.True(read.ExportFileDate.HasValue);

            Assert.True(RPPHelper.DeleteAutoDebitPayment(read, true).Success);
            Assert.Empty(RPPHelper.GetAutoDebitPayments());
            Assert.True(RPPHelper.DeleteAutoDebitPayment(other).Success);
            // A hard delete removes the other company's row as well, so the lookup by id returns
            // null.
            Assert.Null(RPPHelper.GetAutoDebitPayment(other.Id.ToString()));
        }

        [Fact]
        public void AutoDebitFavourites_AddOrUpdateMatchesOnCreditorAccount_AndDeleteByIdOrAccount()
        {
            AutoDebitFavouriteBiller fav = new AutoDebitFavouriteBiller { MerchantCode = "M001", ProductCode = "P01", CreditorAccountNumber = "5140123456", Currency = "MYR", Amount = 10m, ConsentId = "C100" };
            Assert.True(RPPHelper.AddAutoDebitFavBiller(fav).Success);
            Assert.Equal("C100", RPPHelper.GetAutoDebitFavBiller(fav.Id.ToString()).ConsentId);

            AutoDebitFavouriteBiller again = new AutoDebitFavouriteBiller { MerchantCode = "M001", ProductCode = "P01", CreditorAccountNumber = "5140123456", Currency = "MYR", Amount = 30m };
            // AddOrUpdate matches on the creditor account number and copies the existing id into
            // again; a different creditor account adds a second favourite.
            Assert.True(RPPHelper.AddOrUpdateAutoDebitFavBiller(again).Success);
            Assert.Equal(fav.Id, again.Id);
            AutoDebitFavouriteBiller second = new AutoDebitFavouriteBiller { MerchantCode = "M002", ProductCode = "P01", CreditorAccountNumber = "5140999999", Currency = "MYR", Amount = 5m };
            Assert.True(RPPHelper.AddOrUpdateAutoDebitFavBiller(second).Success);
            Assert.Equal(2, RPPHelper.GetAutoDebitFavBillers().Count());
            Assert.Equal(30m, RPPHelper.GetAutoDebitFavBiller(fav.Id.ToString()).Amount);

            second.Amount = 6m;
            Assert.True(RPPHelper.UpdateAutoDebitFavBiller(second).Success);
            AutoDebitFavouriteBiller read = RPPHelper.GetAutoDebitFavBiller(second.Id.ToString());
            Assert.Equal(6m, read.Amount);
            // An update through UpdateAutoDebitFavBiller leaves RowStatus U.
            Assert.Equal("U", read.RowStatus);

            Assert.True(RPPHelper.DeleteAutoDebitFavBiller(second).Success);
            // Removes the favourites with that creditor account; with the other deleted by object,
            // none remain.
            Assert.True(RPPHelper.DeleteAutoDebitFavBillerByAccountNo("5140123456").Success);
            Assert.Empty(RPPHelper.GetAutoDebitFavBillers());
        }

        [Fact]
        public void IdHelpersAndLookupLists_FollowTheIdTypeAndSourceRules()
        {
            // Maximum id length per id type: 34 for ACCT, 12 for NRIC, and -1 for an unknown type.
            Assert.Equal(34, RPPHelper.GetIdTypeMaxLength("ACCT"));
            Assert.Equal(12, RPPHelper.GetIdTypeMaxLength("NRIC"));
            Assert.Equal(-1, RPPHelper.GetIdTypeMaxLength("XXXX"));

            // A passport id carries its country of issue; other ids are left alone.
            Assert.Equal("A1234567MY", RPPHelper.FormatDuitNowId("PSPT", "A1234567", "MY"));
            // A non-passport id is returned unchanged.
            Assert.Equal("800101145555", RPPHelper.FormatDuitNowId("NRIC", "800101145555", "MY"));
            // FilterDuitNowId strips the given country from the end of a passport id; with an
            // empty country the id is left as it is.
            Assert.Equal("A1234567", RPPHelper.FilterDuitNowId("PSPT", "A1234567MY", "MY"));
            Assert.Equal("A1234567MY", RPPHelper.FilterDuitNowId("PSPT", "A1234567MY", ""));

            // Maps id types to two-digit codes in this order; MBNO has no code and gives an empty
            // string.
            Assert.Equal(new[] { "01", "02", "03", "04", "" },
                new[] { "NRIC", "ARMN", "PSPT", "BREG", "MBNO" }.Select(RPPHelper.ConvertAccIdType));

            // Source 02 always gives the fixed agent code; source 01 gives the consent's own
            // DebitingAgentBIC for an account debit and nothing for an NRIC debit.
            Assert.Equal("BOTKMYKX", RPPHelper.GetBankName(NewConsent("02", "ACCT", "C1")));
            Assert.Equal("CIBBMYKL", RPPHelper.GetBankName(NewConsent("01", "ACCT", "C1")));
            Assert.Equal("", RPPHelper.GetBankName(NewConsent("01", "NRIC", "C1")));

            // The payment-to types come back in this fixed order.
            Assert.Equal(new[] { "ACCT", "NRIC", "PSPT", "BREG", "MBNO", "ARMN" }, RPPHelper.GetPaymentToTypes().Select(t => t.PaymentCode));
            Assert.Equal("MYR", Assert.Single(RPPHelper.GetCurrencies()).Code);
            // Consent via the debiting agent ("02") narrows every list.
            Assert.Equal("ACCT", Assert.Single(RPPHelper.GetDebitFromUserTypes("02")).PaymentCode);
            Assert.Equal("BREG", Assert.Single(RPPHelper.GetDebitFromIdTypes("02")).PaymentCode);
            // For source 02 there are no creditor or validation id types; without a source four
            // validation types are offered.
            Assert.Empty(RPPHelper.GetCreditorIdTypes("02"));
            Assert.Empty(RPPHelper.GetValidationIdTypes("02"));
            Assert.Equal(4, RPPHelper.GetValidationIdTypes().Count());
            // The third argument adds the PRXY account type, which is otherwise left out.
            Assert.Contains(RPPHelper.GetBankAccountTypes("01", "ACCT", true), t => t.Code == "PRXY");
            Assert.DoesNotContain(RPPHelper.GetBankAccountTypes("01", "ACCT"), t => t.Code == "PRXY");
        }

        [Fact]
        public void DuitNowTransferExport_WritesThePipeLayout_AndReadsBack()
        {
            RppPayment acct = Transfer("ACCT", "1122334455", 1234.5m);
            acct.Invoice1Date = new DateTime(2025, 3, 1);
            acct.Invoice1Number = "INV-1";
            acct.Invoice1Amount = 100m;
            acct.Invoice1Description = "March";
            Assert.True(RPPHelper.AddDuitNowTransfer(acct).Success);
            RppPayment nric = Transfer("NRIC", "800101145555", 20m);
            nric.SecondValidationRequired = true;
            nric.ValidationIdType = "01";
            nric.ValidationId = "800101145555";
            Assert.True(RPPHelper.AddDuitNowTransfer(nric).Success);

            // Transfers in listed order feed the export, so the row order below follows
            // GetDuitNowTransfers.
            List<RppPayment> records = RPPHelper.GetDuitNowTransfers().ToList();
            string name = RPPHelper.GetDuitNowTransferExportFilename(Globals.ActiveCompany.AccountNumber, "MYR", new DateTime(2025, 3, 13, 9, 5, 7));
            // RPP, the account, the currency, the yyyyMMddHHmmss time, sequence 01 and .txt by
            // default.
            Assert.Matches(@"^RPP\d{6,}MYR_20250313090507_01\.txt$", name);
            // The account is zero-padded to six digits, 1234 becomes 001234; true switches the
            // extension to .csv and 3 gives sequence 03.
            Assert.Equal("RPP001234MYR_20250313090507_03.csv", RPPHelper.GetDuitNowTransferExportFilename("1234", "MYR", new DateTime(2025, 3, 13, 9, 5, 7), true, 3));
            string path = WriteExport(RPPHelper.GenerateDuitNowTransferExportData(Globals.ActiveCompany, records), name);

            string[] lines = File.ReadAllLines(path);
            // Header, first transfer, its invoice line and second transfer make 4; the transfer
            // without invoice details gets no invoice line.
            Assert.Equal(4, lines.Length);
            // Header: record type 0, two fixed fields, the transfer count 2 and the company
            // applicant email.
            Assert.Equal("0|01|M|2|payments@example.com", lines[0]);
            string[] first = Fields(lines[1]);
            // Each transfer line has 29 fields, empty ones included.
            Assert.Equal(29, first.Length);
            // Amount to two decimals, value date as yyyyMMdd, and N for no second validation
            // followed by two empty validation fields.
            Assert.Equal(new[] { "1", "8001234567", "MYR", "MYR", "1234.50", "20250314", "ACCT", "MBBEMYKL", "1122334455", "", "N", "", "" },
                first.Take(13));
            Assert.Equal(new[] { "Ref 1122334455", "Rent", "01", "001", "b@example.com" }, first.Skip(13).Take(5));
            // Invoice line: type 2, invoice date as yyyyMMdd, number, amount to two decimals and
            // description.
            Assert.Equal("2|20250301|INV-1|100.00|March", lines[2]);
            string[] second = Fields(lines[3]);
            // For the NRIC transfer, fields 6 to 12: the id type, empty bank code and account, the
            // id in field 9 instead, then Y with the validation type and id.
            Assert.Equal(new[] { "NRIC", "", "", "800101145555", "Y", "01", "800101145555" }, second.Skip(6).Take(7));

            // The second argument is the name to record; ExportFilename gets only its file name,
            // without the /elsewhere/ directory.
            ApiResponse back = RPPHelper.ReadDuitNowTransferExportedData(path, "/elsewhere/" + name);
            Assert.True(back.Success, back.Message);
            List<RppPayment> read = ((IEnumerable<RppPayment>)back.Data).ToList();
            Assert.Equal(new[] { "1122334455", "800101145555" }, read.Select(r => r.AccountNumber));
            Assert.Equal(new decimal?[] { 1234.5m, 20m }, read.Select(r => r.Amount));
            // Value date and second-validation flag are read back from the fields they were
            // written to.
            Assert.All(read, r => Assert.Equal(ValueDate, r.ValueDate));
            Assert.True(read[1].SecondValidationRequired);
            Assert.All(read, r => Assert.Equal(name, r.ExportFilename));
        }

        [Fact]
        public void ConsentExport_AppliesTheSourceAndIdRules_AndReadsBack()
        {
            Assert.True(RPPHelper.AddConsentRegistration(NewConsent("01", "PSPT", "C100")).Success);
            Consent viaDebtorBank = NewConsent("02", "ACCT", "C200");
            viaDebtorBank.DebitFromIdType = "BREG";
            viaDebtorBank.DebtorAccountNumber = "998877-X";
            viaDebtorBank.ProductCode = "P02";
            Assert.True(RPPHelper.AddConsentRegistration(viaDebtorBank).Success);

            List<Consent> records = RPPHelper.GetConsentRegistrations().ToList();
            // CRB plus the same account, currency, time and sequence form as the transfer file.
            string name = RPPHelper.GetConsentRegistrationExportFilename("1234", "MYR", new DateTime(2025, 3, 13, 9, 5, 7));
            Assert.Equal("CRB001234MYR_20250313090507_01.txt", name);
            // The source type is taken from the first record, yet each row below still follows its
            // own consent's source rules.
            string path = WriteExport(RPPHelper.GenerateConsentRegistrationExportData(Globals.ActiveCompany, records, records.First().ConsentSourceType), name);

            string[] lines = File.ReadAllLines(path);
            // A header and one line per consent; there are no invoice-style lines here.
            Assert.Equal(3, lines.Length);
            // The consent header carries the count and three empty fields, and no email.
            Assert.Equal("0|01|M|2|||", lines[0]);
            string[] pspt = Fields(lines[1]);
            // Each consent line has 32 fields.
            Assert.Equal(32, pspt.Length);
            // Source 01, passport debtor: no debtor account, the DuitNow id with its country.
            Assert.Equal(new[] { "1", "M001", "P01", "PSPT", "", "", "", "", "A1234567MY", "03", "A1234567MY",
                "Demo", "8001234567", "CACC", "04", "123456-A", "MYR", "250.50", "04", "20250401", "20260331", "20250331",
                "YES", "01", "00", "R1", "R2" }, pspt.Take(27));
            // Fields 3 to 10 of the source 02 row: id type, debtor name, the fixed agent code,
            // account id, account type, an empty field, 04 from BREG, and the BREG number.
            string[] acct = Fields(lines[2]);
            // Source 02: the debiting agent is fixed and the creditor account is left out.
            Assert.Equal(new[] { "ACCT", "Ali", "BOTKMYKX", "A1234567", "SVGC", "", "04", "998877-X" }, acct.Skip(3).Take(8));
            // Field 12 holds the company account in the passport row but is blank for source 02.
            Assert.Equal("", acct[12]);

            ApiResponse back = RPPHelper.ReadConsentRegistrationExportedData(path, path);
            Assert.True(back.Success, back.Message);
            List<Consent> read = ((IEnumerable<Consent>)back.Data).ToList();
            // The debtor account comes back as written: the passport id with its country, the BREG
            // number unchanged.
            Assert.Equal(new[] { "A1234567MY", "998877-X" }, read.Select(c => c.DebtorAccountNumber));
            // "250.50" is read back as 250.5, and the dates from their yyyyMMdd fields.
            Assert.All(read, c => Assert.Equal(250.5m, c.MaxConsentAmount));
            Assert.All(read, c => Assert.Equal(new DateTime(2026, 3, 31), c.ExpiryDateOfConsent));
            Assert.Equal("P02", read[1].ProductCode);
        }

        [Fact]
        public void AutoDebitExport_WritesThePipeLayout_AndReadsBack()
        {
            Assert.True(RPPHelper.AddAutoDebitPayment(NewAutodebit("C100", 75.25m)).Success);

            List<Autodebit> records = RPPHelper.GetAutoDebitPayments().ToList();
            string name = RPPHelper.GetAutoDebitPaymentExportFilename("1234", "MYR", new DateTime(2025, 3, 13, 9, 5, 7));
            // RDB plus the same account, currency, time and sequence form.
            Assert.Equal("RDB001234MYR_20250313090507_01.txt", name);
            string path = WriteExport(RPPHelper.GenerateAutoDebitPaymentExportData(Globals.ActiveCompany, records), name);

            // Header: count 1, applicant email and three empty fields. Detail: merchant, product,
            // consent, creditor account and type, currency, amount to two decimals, yyyyMMdd date,
            // purpose codes, email, then five empty fields.
            Assert.Equal(new[]
            {
                "0|01|M|1|payments@example.com|||",
                "1|M001|P01|C100|5140123456|CACC|MYR|75.25|20250314|01|001|b@example.com|||||"
            }, File.ReadAllLines(path));

            // Reads the autodebit back; ExportFilename takes the file name of the second argument.
            ApiResponse back = RPPHelper.ReadAutoDebitPaymentExportedData(path, path);
            Assert.True(back.Success, back.Message);
            Autodebit read = Assert.Single((IEnumerable<Autodebit>)back.Data);
            Assert.Equal("C100", read.ConsentId);
            Assert.Equal(75.25m, read.Amount);
            Assert.Equal(ValueDate, read.ValueDate);
            Assert.Equal(name, read.ExportFilename);
        }

        /// <summary>
        /// Each reader rejects a record type it does not know: 9 for transfers, 2 for consents,
        /// where it is the transfer invoice line, and H for autodebits.
        /// </summary>
        [Theory]
        [InlineData("transfer", "0|01|M|1|x\n9|bad")]
        [InlineData("consent", "0|01|M|1|||\n2|20250101|INV|1.00|x")]
        [InlineData("autodebit", "0|01|M|1|x|||\nH|x")]
        public void ExportReaders_FailOnAnUnknownRecordType(string reader, string content)
        {
            string path = Path.Combine(dir, reader + ".txt");
            File.WriteAllText(path, content);
            // Maps each case name to the reader's method group; all three share the (path, name)
            // to ApiResponse shape.
            Dictionary<string, Func<string, string, ApiResponse>> readers = new Dictionary<string, Func<string, string, ApiResponse>>
            {
                { "transfer", RPPHelper.ReadDuitNowTransferExportedData },
                { "consent", RPPHelper.ReadConsentRegistrationExportedData },
                { "autodebit", RPPHelper.ReadAutoDebitPaymentExportedData },
            };
            ApiResponse resp = readers[reader](path, path);
            Assert.False(resp.Success);
            Assert.Equal("Unknown record type.", resp.Message);
        }

        [Fact]
        public void DecryptPaymentFile_ReturnsTheLinesOfAnEncryptedExport_OrTheGpgCodeOnAWrongPassphrase()
        {
            GpgKey.Ensure();
            Assert.True(RPPHelper.AddAutoDebitPayment(NewAutodebit("C100", 75.25m)).Success);
            // The plain autodebit export is the input gpg encrypts.
            string plain = WriteExport(RPPHelper.GenerateAutoDebitPaymentExportData(Globals.ActiveCompany, RPPHelper.GetAutoDebitPayments()), "plain.txt");
            string encrypted = Path.Combine(dir, "RDB001234MYR_20250313090507_01.csv");
            // Encrypts outside InDir, so absolute paths are given to gpg.
            Process gpg = Process.Start(new ProcessStartInfo(Globals.GPGPath + "gpg.exe",
                string.Format(Globals.GPGEncryptCmd, Globals.GPGPubKey, encrypted, plain)) { UseShellExecute = false });
            gpg.WaitForExit();
            Assert.Equal(0, gpg.ExitCode);
            // The first line of the encrypted file must equal the configured GPG header.
            Assert.Equal(Globals.GPGHeader, File.ReadLines(encrypted).First());

            // Saved so the finally block can restore it; Globals is static and outlives this test.
            string passphrase = Globals.GPGDKey;
            // Runs with the test directory as working directory, so the relative tmp.out lands
            // there.
            TestDb.InDir(dir, () =>
            {
                string[] lines;
                // Returns 0 on success, with the decrypted lines equal to the plain export.
                Assert.Equal(0, RPPHelper.DecryptPaymentFile(encrypted, out lines));
                Assert.Equal(File.ReadAllLines(plain), lines);
                Assert.False(File.Exists("tmp.out"));
                // The audit description carries the full path of the decrypted file.
                Assert.Contains(CommonHelper.GetAuditLog(), a => a.Action == "Decrypt" && a.Description == "Decrypt Payment file " + encrypted);

                try
                {
                    // The passphrase is held base64-encoded, so the wrong one is stored the same
                    // way.
                    Globals.GPGDKey = Utility.Base64Encode("not the passphrase");
                    // A wrong passphrase gives a non-zero result and an empty line array, not
                    // null.
                    Assert.NotEqual(0, RPPHelper.DecryptPaymentFile(encrypted, out lines));
                    Assert.Empty(lines);
                }
                finally
                {
                    Globals.GPGDKey = passphrase;
                }
            });
        }

        [Fact]
        public void AutoDebitPaymentReport_KeepsTheTableAndEachAppliedParameter_AsTheReportScreenFillsIt()
        {
            Assert.True(RPPHelper.AddAutoDebitPayment(NewAutodebit("C100", 75.25m)).Success);
            Assert.True(RPPHelper.AddAutoDebitPayment(NewAutodebit("C101", 24.75m)).Success);
            List<Autodebit> datalist = RPPHelper.GetAutoDebitPayments().ToList();

            // As frmAutodebitReport.GenerateReport: one value object and one collection reused
            // across the parameters, the footers through the index-bound properties.
            AutoDebitPaymentReport report = new AutoDebitPaymentReport();
            // ToDataTable turns the list into the table the report reads, one row per autodebit
            // with an Amount column.
            report.SetDataSource(Utility.ToDataTable(datalist));
            ParameterValues paramValues = new ParameterValues();
            ParameterDiscreteValue paramValue = new ParameterDiscreteValue();
            ParameterFieldDefinitions paramFields = report.DataDefinition.ParameterFields;
            // Applies one value to a named field: the shared value object is set, the field's own
            // CurrentValues collection is cleared, refilled with it and applied. Afterwards
            // paramValues refers to that field's collection.
            Action<string, object> apply = (name, value) =>
            {
                ParameterFieldDefinition field = paramFields[name];
                paramValue.Value = value;
                paramValues = field.CurrentValues;
                paramValues.Clear();
                paramValues.Add(paramValue);
                field.ApplyCurrentValues(paramValues);
            };
            apply("CompanyName", TestDb.Company);
            // Reuses the value object and the collection apply left behind for another field; the
            // assertions below expect each field to keep the value it was applied with.
            paramValue.Value = Globals.ActiveCompany.ApplicantEmail;
            paramValues.Clear();
            paramValues.Add(paramValue);
            paramFields["ApplicantEmail"].ApplyCurrentValues(paramValues);
            apply("ValueDate", ValueDate);
            apply("MerchantID", "M001");
            apply("TotalPaymentAmount", 100m);
            // The footer goes through the index-bound property, whose CurrentValues setter stores
            // the new collection.
            IParameterField footer = report.Parameter_CustomFooter;
            ParameterValues footerValues = footer.CurrentValues;
            footerValues.Clear();
            footerValues.Add(new ParameterDiscreteValue { Value = "Thank you" });
            footer.CurrentValues = footerValues;

            // Both autodebits reach the report as rows, in listed order.
            Assert.Equal(2, report.DataSource.Rows.Count);
            Assert.Equal(75.25m, report.DataSource.Rows[0]["Amount"]);
            // Reads a field's single applied value; Assert.Single fails if the field holds none or
            // several.
            Func<IParameterField, object> valueOf = f => ((ParameterDiscreteValue)Assert.Single(f.CurrentValues)).Value;
            Assert.Equal(TestDb.Company, valueOf(report.Parameter_CompanyName));
            Assert.Equal("payments@example.com", valueOf(report.Parameter_ApplicantEmail));
            Assert.Equal(ValueDate, valueOf(report.Parameter_ValueDate));
            Assert.Equal("M001", valueOf(report.Parameter_MerchantID));
            Assert.Equal(100m, valueOf(report.Parameter_TotalPaymentAmount));
            // Read by name, the footer shows the value set through the property, so both reach the
            // same field.
            Assert.Equal("Thank you", valueOf(paramFields["CustomFooter"]));
            // TotalInWords was never set, so it holds no value.
            Assert.Empty(report.Parameter_TotalInWords.CurrentValues);
        }

        [Theory]
        [InlineData(typeof(AutoDebitPaymentReport), "MerchantID")]
        [InlineData(typeof(ConsentReport), "ReceivingAccount")]
        [InlineData(typeof(RPPPaymentReport), null)]
        public void EachReportClass_ReachesEveryParameterOfItsDesignByIndex(Type reportType, string lastParameter)
        {
            // Each report class has a parameterless constructor and derives from ReportClass.
            ReportClass report = (ReportClass)Activator.CreateInstance(reportType);
            // A one-row transfer table serves every report here; only the parameters are under
            // test.
            report.SetDataSource(Utility.ToDataTable(new List<RppPayment> { Transfer("ACCT", "1", 1m) }));
            // The nine parameters all three reports share; the extra name, when given, is each
            // report's last one.
            List<string> names = new List<string> { "CompanyName", "ApplicantEmail", "TotalInWords", "LogoFilename", "ValueDate", "CustomFooter", "Filename", "TotalTransaction", "TotalPaymentAmount" };
            if (lastParameter != null) names.Add(lastParameter);
            foreach (string name in names)
            {
                // Finds the property Parameter_ plus the name; if none exists, GetProperty returns
                // null and the call throws, failing the case.
                IParameterField field = (IParameterField)reportType.GetProperty("Parameter_" + name).GetValue(report);
                ParameterValues values = new ParameterValues();
                values.Add(new ParameterDiscreteValue { Value = name });
                // Sets through the property and reads back through DataDefinition by name, so a
                // property bound to the wrong index shows as a different value.
                field.CurrentValues = values;
                Assert.Equal(name, ((ParameterDiscreteValue)Assert.Single(report.DataDefinition.ParameterFields[name].CurrentValues)).Value);
            }
            // Setting parameters leaves the data source row in place.
            Assert.Equal(1, report.DataSource.Rows.Count);
        }
    }
}
