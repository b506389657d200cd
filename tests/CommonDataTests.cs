/*
 * Tests CommonHelper and CommonApi by calling them and reading the results back through the same
 * helpers, or by setting up rows with raw SQL through TestDb.Exec. Tests that read or write files
 * run inside TestDb.InDir with the per-test directory; the rest work on the database directly.
 * Globals is static and carries login state between calls within a test: a UserLogin sets UserId,
 * IsAdmin, ActiveUser and ActiveCompany, and later calls such as the payment limit checks read
 * them. Three private builders at the end make a user with one permission in each of its three
 * permission records, a merchant product, and one row per reference table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIROREN.Common.Data;
using BRIROREN.Common.Interface;
using Xunit;

namespace PaymentConversionTool.Tests
{
    /// <summary>
    /// CommonHelper and CommonApi (BRIROREN.Common.Data) on a fresh seeded database through the OleDb stand-in:
    /// settings, sign-in, users, company, parameters, audit log, local profile, reference tables,
    /// payment limits, and the rules they rest on.
    /// </summary>
    public class CommonDataTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this initializer runs before
        /// every test and each test gets its own directory from TestDb.Fresh.
        /// </summary>
        private readonly string dir = TestDb.Fresh();

        [Fact]
        public void ReadConfigFile_ThenAdminLogin_WorkOnTheShippedSettings_AndAWrongPasswordIsCounted()
        {
            TestDb.InDir(dir, () =>
            {
                // The asserted values, the DB file name and the relative GPG path, are what
                // ReadConfigFile loads into Globals from the settings in this directory.
                CommonHelper.ReadConfigFile();
                Assert.Equal("PaymentConversionTool.db", Globals.DBFile);
                Assert.Equal("../../../stubs/gpg/", Globals.GPGPath);

                Assert.True(CommonHelper.UserLogin("admin", "Admin@12345"));
                Assert.True(Globals.IsAdmin);
                // A wrong password returns false and raises the seeded admin's BadLoginCount from
                // 0 to 1.
                Assert.False(CommonHelper.UserLogin("admin", "wrong"));
                Assert.Equal(1, CommonHelper.GetUserByUserId("admin").BadLoginCount);
            });

            // The new subdirectory holds no database file, so ReadConfigFile must throw;
            // Assert.Throws<Exception> needs exactly System.Exception, not a subclass, and the
            // message only has to start with the given text.
            string empty = Directory.CreateDirectory(Path.Combine(dir, "empty")).FullName;
            TestDb.InDir(empty, () =>
                Assert.StartsWith("Database file not found.", Assert.Throws<Exception>(() => CommonHelper.ReadConfigFile()).Message));
        }

        [Fact]
        public void UserLogin_GoodPassword_LoadsTheUserWithPermissionsAndCompany_AndAudits()
        {
            // No ReadConfigFile call is needed here: the login works straight on the fresh
            // database, and the seeded user1 has permissions in all three records.
            Assert.True(CommonHelper.UserLogin("user1", "User@12345"));

            Assert.False(Globals.IsAdmin);
            Assert.Equal("user1", Globals.UserId);
            Assert.True(Globals.ActiveUser.ModulePermission.GetPermission("DuitNowLogin"));
            Assert.True(Globals.ActiveUser.Permission.GetPermission("ExportFile"));
            Assert.True(Globals.ActiveUser.RppPermission.GetPermission("DuitNowExportFile"));
            // The 500000 limit comes from the seeded company that the login loads into
            // ActiveCompany; PaymentLimits relies on the same figure.
            Assert.Equal(500000m, Globals.ActiveCompany.BankTransferLimit);
            Assert.NotNull(CommonHelper.GetUserByUserId("user1").LastLoginTime);
            // GetAuditLog(1) returns the latest entry only, so Single proves the login wrote
            // exactly that entry with this description.
            Assert.Equal("Login successful by 'user1'.", CommonHelper.GetAuditLog(1).Single().Description);
        }

        [Fact]
        public void UserLogin_WrongPasswordsAreCounted_AGoodOneResets_AndTheFifthLocks()
        {
            // Four failures leave the user active with a count of 4; a good login then resets the
            // count to 0.
            for (int i = 0; i < 4; i++) Assert.False(CommonHelper.UserLogin("user1", "bad"));
            Assert.Equal(4, CommonHelper.GetUserByUserId("user1").BadLoginCount);
            Assert.True(CommonHelper.UserLogin("user1", "User@12345"));
            Assert.Equal(0, CommonHelper.GetUserByUserId("user1").BadLoginCount);

            // Counting starts again from 0, so the fifth failure here is the one that sets
            // RowStatus to "P".
            for (int i = 0; i < 5; i++) Assert.False(CommonHelper.UserLogin("user1", "bad"));
            Assert.Equal("P", CommonHelper.GetUserByUserId("user1").RowStatus);
            // Locked: the lookup no longer finds the user, so even the right password fails.
            Assert.False(CommonHelper.UserLogin("user1", "User@12345"));
            // The count stays at 5, so the refused attempt on a locked user is not counted.
            Assert.Equal(5, CommonHelper.GetUserByUserId("user1").BadLoginCount);
        }

        [Fact]
        public void UserLogin_IdsIgnoreCase_UsersNeedTheirExactCompany_AdminsAnyAndUnknownIdsFail()
        {
            // The user id matches whatever its case, while the company name must match exactly, as
            // the next step shows.
            Assert.True(CommonHelper.UserLogin("USER1", "User@12345"));

            // With only the case of Globals.CompanyName changed, user1 is refused without a
            // bad-login count, yet the admin still signs in.
            Globals.CompanyName = TestDb.Company.ToUpper();
            Assert.False(CommonHelper.UserLogin("user1", "User@12345"));
            Assert.Equal(0, CommonHelper.GetUserByUserId("user1").BadLoginCount);
            Assert.True(CommonHelper.UserLogin("Admin", "Admin@12345"));
            Assert.True(Globals.IsAdmin);

            // An unknown id fails and also clears the IsAdmin flag left by the admin login above.
            Assert.False(CommonHelper.UserLogin("nobody", "Admin@12345"));
            Assert.False(Globals.IsAdmin);
        }

        [Fact]
        public void UserLogin_ExpiredPassword_FailsWithIsPasswordExpired()
        {
            // The two values bind by position to the two "?" markers: a past expiry date for
            // user1.
            TestDb.Exec("UPDATE [User] SET PasswordExpiryDate=? WHERE UserId=?", "2020-01-01 00:00:00", "user1");

            // With an expired password, the right password still returns false but sets
            // IsPasswordExpired and UserId; a later wrong password clears the flag again.
            Assert.False(CommonHelper.UserLogin("user1", "User@12345"));
            Assert.True(Globals.IsPasswordExpired);
            Assert.Equal("user1", Globals.UserId);
            Assert.False(CommonHelper.UserLogin("user1", "bad"));
            Assert.False(Globals.IsPasswordExpired);
        }

        [Fact]
        public void SuperUserLogin_ChecksOnlyTheSuperUserTable_AndGrantsAdmin()
        {
            // The super user is written straight to the table, with a hash made from an
            // 8-character salt in the same way the login checks it.
            string salt = Utility.CreateSalt(8);
            TestDb.Exec("INSERT INTO [SuperUser] (UserId, [Password], Salt, UserName, UserType, RowStatus) VALUES (?, ?, ?, ?, ?, ?)",
                "support", Utility.CreatePasswordHash("Support#1", salt), salt, "Support", "User", "A");

            // The seeded admin exists only in the User table, so SuperUserLogin refuses it; a good
            // super-user login grants IsAdmin even with UserType "User".
            Assert.False(CommonHelper.SuperUserLogin("admin", "Admin@12345"));
            Assert.False(CommonHelper.SuperUserLogin("support", "bad"));
            Assert.True(CommonHelper.SuperUserLogin("support", "Support#1"));
            Assert.True(Globals.IsAdmin);
            Assert.Equal("support", Globals.UserId);
        }

        [Fact]
        public void Users_AddUpdateDelete_CarryTheirThreePermissionRecords_AndUpdateUserCompanyRenames()
        {
            Assert.True(CommonHelper.AddUser(NewUser("u2")).Success);
            // GetUserById takes the row Id as a string, so the id is found first through
            // GetUserByUserId.
            ApplicationUser user = CommonHelper.GetUserById(CommonHelper.GetUserByUserId("u2").Id.ToString());
            Assert.True(user.Permission.GetPermission("ExportFile"));
            Assert.False(user.Permission.GetPermission("BeneficiaryAdd"));
            Assert.True(user.ModulePermission.GetPermission("JompayLogin"));
            Assert.True(user.RppPermission.GetPermission("ConsentAdd"));
            // AddUser sets the expiry more than 89 days ahead, and the new user can sign in at
            // once with PasswordClear.
            Assert.True(user.PasswordExpiryDate > DateTime.Now.AddDays(89));
            Assert.True(CommonHelper.UserLogin("u2", "Pass#123"));

            user.UserName = "Renamed";
            user.Permission.SetPermission("BeneficiaryAdd", true);
            // As in NewUser, PermissionString is refreshed from GetPermissionString after
            // SetPermission, before UpdateUser saves the record.
            user.Permission.PermissionString = user.Permission.GetPermissionString();
            Assert.True(CommonHelper.UpdateUser(user).Success);
            user = CommonHelper.GetUserById(user.Id.ToString());
            Assert.Equal("Renamed", user.UserName);
            Assert.True(user.Permission.GetPermission("BeneficiaryAdd"));

            Assert.True(CommonHelper.UpdateUserCompany(TestDb.Company, "New Co").Success);
            Assert.Equal("New Co", CommonHelper.GetUserByUserId("user1").CompanyName);
            // After the rename, Globals.CompanyName follows the new name, so the failed u2 login
            // below comes from the soft delete, not from a company mismatch.
            Globals.CompanyName = "New Co";

            // A delete with true only marks the row "D" and blocks login; the plain delete removes
            // the row and all three of u2's permission records, leaving user1's in place.
            Assert.True(CommonHelper.DeleteUser(user, true).Success);
            Assert.Equal("D", CommonHelper.GetUserByUserId("u2").RowStatus);
            Assert.False(CommonHelper.UserLogin("u2", "Pass#123"));

            Assert.True(CommonHelper.DeleteUser(user).Success);
            Assert.Null(CommonHelper.GetUserByUserId("u2"));
            Assert.False(new UserPermissionComponent().GetRecord("u2").Success);
            Assert.False(new UserModulePermissionComponent().GetRecord("u2").Success);
            Assert.False(new UserRppPermissionComponent().GetRecord("u2").Success);
            Assert.True(new UserPermissionComponent().GetRecord("user1").Success);
        }

        [Fact]
        public void Users_AnUnknownRowIdGivesNull_ADeleteWithoutRppRowsSucceeds_AndThePermissionListsLoad()
        {
            // There is no row with Id 999, so the lookup gives null rather than throwing.
            Assert.Null(CommonHelper.GetUserById("999"));

            ApplicationUser user = NewUser("u4");
            // With RppPermission null, AddUser writes no RPP row, and DeleteUser still succeeds
            // without one to remove.
            user.RppPermission = null;
            Assert.True(CommonHelper.AddUser(user).Success);
            Assert.False(new UserRppPermissionComponent().GetRecord("u4").Success);
            Assert.True(CommonHelper.DeleteUser(CommonHelper.GetUserByUserId("u4")).Success);
            Assert.Null(CommonHelper.GetUserByUserId("u4"));

            // Once u4 is removed, each permission list holds only the seeded user1, read from the
            // Data of a GetRecordList response.
            Assert.Equal(new[] { "user1" }, ((IEnumerable<ApplicationUserPermission>)new UserPermissionComponent().GetRecordList().Data).Select(p => p.UserId));
            Assert.Equal(new[] { "user1" }, ((IEnumerable<ApplicationUserRppPermission>)new UserRppPermissionComponent().GetRecordList().Data).Select(p => p.UserId));
            Assert.Equal(new[] { "user1" }, ((IEnumerable<ApplicationUserModulePermission>)new UserModulePermissionComponent().GetRecordList().Data).Select(p => p.UserId));
        }

        [Fact]
        public void ChangePwd_NeedsTheCurrentPassword_ButAResetDoesNot_AndEitherUnlocks()
        {
            ApplicationUser user = CommonHelper.GetUserByUserId("user1");
            // A wrong current password fails with this exact message; the right one switches the
            // login to the new password.
            ApiResponse wrong = CommonHelper.ChangePwd(user, "bad", "New#1234");
            Assert.False(wrong.Success);
            Assert.Equal("Current password is incorrect.", wrong.Message);
            Assert.True(CommonHelper.ChangePwd(user, "User@12345", "New#1234").Success);
            Assert.True(CommonHelper.UserLogin("user1", "New#1234"));

            // Five bad attempts lock user1 again, as in the lockout test above.
            for (int i = 0; i < 5; i++) CommonHelper.UserLogin("user1", "bad");
            // A null current password with false as the fourth argument changes the password
            // without checking the old one. It also resets RowStatus to "A", the count to 0 and
            // the expiry, even though `user` was loaded before the lock.
            Assert.True(CommonHelper.ChangePwd(user, null, "Reset#1", false).Success);
            ApplicationUser reset = CommonHelper.GetUserByUserId("user1");
            Assert.Equal("A", reset.RowStatus);
            Assert.Equal(0, reset.BadLoginCount);
            Assert.True(reset.PasswordExpiryDate > DateTime.Now.AddDays(89));
            Assert.True(CommonHelper.UserLogin("user1", "Reset#1"));
        }

        [Fact]
        public void Company_AddUpdateAndLimit_RewriteTheFirstProfile_AndLoginSwapsTheAccountNumbers()
        {
            // GetCompanyByName matches the name exactly (the lowercase name gives null), and the
            // default company stays the seeded one, not the newly added one.
            Assert.True(CommonHelper.AddCompany(new CompanyProfile { CompanyName = "Zeta Trading", AccountNumber = "1", BankTransferLimit = 10m, PayType = "Normal" }).Success);
            Assert.Equal(10m, CommonHelper.GetCompanyByName("Zeta Trading").BankTransferLimit);
            Assert.Null(CommonHelper.GetCompanyByName("zeta trading"));
            Assert.Equal(TestDb.Company, CommonHelper.GetDefaultCompany().CompanyName);

            CompanyProfile comp = CommonHelper.GetCompanyByName(TestDb.Company);
            comp.AccountNumber = "800-1234-567890";
            comp.BankTransferLimit = 2500.50m;
            comp.EncryptExportFile = true;
            // The limit keeps its cents (2500.50) and the EncryptExportFile flag is stored.
            Assert.True(CommonHelper.UpdateCompanyAccountLimit(comp).Success);
            CompanyProfile stored = CommonHelper.GetCompanyByName(TestDb.Company);
            Assert.Equal(2500.50m, stored.BankTransferLimit);
            Assert.True(stored.EncryptExportFile);

            // Id is changed to 99, yet the update succeeds and afterwards `stored.Id` equals the
            // first profile's Id again, so UpdateCompany writes that profile whatever Id it is
            // given.
            stored.Id = 99;
            stored.PayType = "Confidential";
            Assert.True(CommonHelper.UpdateCompany(stored).Success);
            Assert.Equal(comp.Id, stored.Id);
            Assert.Equal("Confidential", CommonHelper.GetCompanyByName(TestDb.Company).PayType);

            // After login, ActiveCompany.AccountNumber reads "1234567890", and RPPAccountNumber
            // holds the "800-1234-567890" value stored above.
            Assert.True(CommonHelper.UserLogin("user1", "User@12345"));
            Assert.Equal("1234567890", Globals.ActiveCompany.AccountNumber);
            Assert.Equal("800-1234-567890", Globals.ActiveCompany.RPPAccountNumber);
        }

        [Fact]
        public void Parameters_AddUpdateDelete_AndLoadAppOptionsTakesOnlyAppSettings()
        {
            // The parameter has the same key as an app setting but the group "Other", and
            // LoadAppOptions still reports "90", so only app-settings rows reach
            // Globals.AppOptions.
            Assert.True(CommonHelper.AddParameter(new ApplicationParameter { GroupName = "Other", KeyName = "PasswordExpiryDays", Value = "7", SortIndex = 1 }).Success);
            CommonHelper.LoadAppOptions();
            Assert.Equal("90", Globals.AppOptions["PasswordExpiryDays"]);
            Assert.True(Utility.GetOptionValue("RptShowApplicantEmail"));
            Assert.False(Utility.GetOptionValue("RptTotalAsWords"));

            ApplicationParameter p = CommonHelper.GetParameters().Single(x => x.GroupName == "Other");
            p.Value = "8";
            p.SortIndex = 4;
            Assert.True(CommonHelper.UpdateParameter(p).Success);
            // GetParameterId takes the row Id as a string and reads back the saved SortIndex of 4.
            Assert.Equal(4, CommonHelper.GetParameterId(p.Id.ToString()).SortIndex);

            p.Value = "9";
            // AddUpdateParameter updates p, which has an Id, and adds the new row, which has none.
            // The new row, with no SortIndex set, is listed before p with SortIndex 4.
            Assert.True(CommonHelper.AddUpdateParameter(p).Success);
            Assert.True(CommonHelper.AddUpdateParameter(new ApplicationParameter { GroupName = "Other", KeyName = "New", Value = "x" }).Success);
            Assert.Equal(new[] { "x", "9" }, CommonHelper.GetParameters().Where(x => x.GroupName == "Other").Select(x => x.Value));

            // The soft delete keeps the row marked "D"; the plain delete removes it, so the lookup
            // gives null.
            Assert.True(CommonHelper.DeleteParameter(p, true).Success);
            Assert.Equal("D", CommonHelper.GetParameterId(p.Id.ToString()).RowStatus);
            Assert.True(CommonHelper.DeleteParameter(p).Success);
            Assert.Null(CommonHelper.GetParameterId(p.Id.ToString()));
        }

        [Fact]
        public void AuditLog_AddLastNSearchAndClear()
        {
            // The three-argument AddAuditLog records Globals.UserId as the creator, which is why
            // the search for "auditor" finds all three entries.
            Globals.UserId = "auditor";
            CommonHelper.AddAuditLog("u", "ModA", "Export", "first entry");
            // Only the first entry exists at this point, so this backdates just that one;
            // GetAuditLog(2) then leaves it out and returns the two latest.
            TestDb.Exec("UPDATE [AuditLog] SET CreatedDate=?", "2025-01-01 00:00:00");
            CommonHelper.AddAuditLog(new AuditLog { UserId = "u", Module = "ModB", Action = "Import", Description = "second entry", CreatedBy = "auditor", CreatedDate = DateTime.Now });
            CommonHelper.AddAuditLog("u", "ModC", "Print", "third entry");

            Assert.Equal(3, CommonHelper.GetAuditLog().Count());
            Assert.DoesNotContain(CommonHelper.GetAuditLog(2), a => a.Description == "first entry");
            // Search ignores case and matches the Action ("EXPORT"), the Module ("modb"), the
            // creator ("auditor") and the description text ("entry"). A second argument caps the
            // count, here at 2.
            Assert.Equal("first entry", CommonHelper.SearchAuditLog("EXPORT").Single().Description);
            Assert.Equal("second entry", CommonHelper.SearchAuditLog("modb").Single().Description);
            Assert.Equal(3, CommonHelper.SearchAuditLog("auditor").Count());
            Assert.Equal(2, CommonHelper.SearchAuditLog("entry", 2).Count());
            Assert.Empty(CommonHelper.SearchAuditLog("nothing"));

            // After the clear, a single row with Id 1 and Result "OK" remains, so ids start again
            // from 1.
            CommonHelper.ClearAuditLog();
            AuditLog left = CommonHelper.GetAuditLog().Single();
            Assert.Equal(1, left.Id);
            Assert.Equal("OK", left.Result);
        }

        [Fact]
        public void LocalProfile_ReadWriteDeleteClear_AndTheImportTableCheck()
        {
            TestDb.InDir(dir, () =>
            {
                string value;
                // With no profile yet, ReadLocalProfile fails. It still fails once CompanyName is
                // written and the check stores "0" for empty reference tables, though it loads
                // CompanyName into Globals.
                Assert.False(CommonHelper.ReadLocalProfile());
                Assert.True(CommonHelper.WriteLocalProfileValue("CompanyName", "Acme Sdn Bhd"));
                CommonHelper.UpdateProfileImportTableChecks();
                Assert.True(CommonHelper.ReadLocalProfileValue("ImportTableSetupCompleted", out value));
                Assert.Equal("0", value);
                Assert.False(CommonHelper.ReadLocalProfile());
                Assert.Equal("Acme Sdn Bhd", Globals.CompanyName);

                // With one row in each reference table, the check passes, so ReadLocalProfile
                // succeeds and sets BankImportTablesGood.
                AddReferenceRows();
                CommonHelper.UpdateProfileImportTableChecks();
                Assert.True(CommonHelper.ReadLocalProfile());
                Assert.True(Globals.BankImportTablesGood);

                // Writing an empty value succeeds, but reading it back then reports no value.
                Assert.True(CommonHelper.WriteLocalProfileValue("CompanyName", ""));
                Assert.False(CommonHelper.ReadLocalProfileValue("CompanyName", out value));
                // Clearing deletes profile.dat from the working directory and resets
                // Globals.CompanyName to "Not Defined".
                Assert.True(CommonHelper.ClearLocalProfile().Success);
                Assert.False(File.Exists("profile.dat"));
                Assert.Equal("Not Defined", Globals.CompanyName);
            });
        }

        [Fact]
        public void UpdateProfileImportTableChecks_AFailedBankLookup_WritesZero()
        {
            TestDb.InDir(dir, () =>
            {
                string value;
                AddReferenceRows();
                CommonHelper.UpdateProfileImportTableChecks();
                Assert.True(CommonHelper.ReadLocalProfileValue("ImportTableSetupCompleted", out value));
                Assert.Equal("1", value);

                // Renaming the Bank table makes the bank lookup fail; the check then writes "0"
                // instead of throwing.
                TestDb.Exec("ALTER TABLE [Bank] RENAME TO [BankGone]");
                CommonHelper.UpdateProfileImportTableChecks();
                Assert.True(CommonHelper.ReadLocalProfileValue("ImportTableSetupCompleted", out value));
                Assert.Equal("0", value);
            });
        }

        [Fact]
        public void Banks_FilterByRpp_SoftDeleteHidesHardDeleteRemoves_DeleteAllRestartsIds()
        {
            // BankCodeExist is false on the fresh database and true once a bank is added.
            Assert.False(CommonHelper.BankCodeExist());
            Assert.True(CommonHelper.AddBank(new Bank { BIC = "AAAAMYKL", BankName = "Alpha Bank", UsedByRPP = true }).Success);
            Assert.True(CommonHelper.AddBank(new Bank { BIC = "BBBBMYKL", BankName = "Beta Bank" }).Success);
            Assert.True(CommonHelper.BankCodeExist());
            // With two banks, GetBanks() puts a "-- Please select --" entry first; with one bank
            // left, as at the soft delete and at the end, it returns just that bank.
            Assert.Equal(new[] { "-- Please select --", "Alpha Bank", "Beta Bank" }, CommonHelper.GetBanks().Select(b => b.BankName));
            Assert.Equal("Alpha Bank", CommonHelper.GetBanks(Globals.FilterRppOnly).Single().BankName);

            Bank beta = CommonHelper.GetBanks(Globals.FilterNonRppOnly).Single();
            beta.UsedByRPP = true;
            Assert.True(CommonHelper.UpdateBank(beta).Success);
            Assert.Empty(CommonHelper.GetBanks(Globals.FilterNonRppOnly));

            // A soft-deleted bank drops out of GetBanks but is still found by Id with RowStatus
            // "D"; the plain delete removes it.
            Assert.True(CommonHelper.DeleteBank(beta, true).Success);
            Assert.Equal("Alpha Bank", CommonHelper.GetBanks().Single().BankName);
            Assert.Equal("D", CommonHelper.GetBank(beta.Id.ToString()).RowStatus);
            Assert.True(CommonHelper.DeleteBank(beta).Success);
            Assert.Null(CommonHelper.GetBank(beta.Id.ToString()));

            // After DeleteAllBanks, the next bank gets Id 1, so the id counter restarts.
            Assert.True(CommonHelper.DeleteAllBanks().Success);
            Assert.False(CommonHelper.BankCodeExist());
            CommonHelper.AddBank(new Bank { BIC = "CCCCMYKL", BankName = "Gamma Bank" });
            Assert.Equal(1, CommonHelper.GetBanks().Single().Id);
        }

        [Fact]
        public void MerchantProducts_DuplicateCheckIgnoresCase_AndSoftDeletedRowsAreGoneFromReads()
        {
            Assert.False(CommonHelper.MerchantProductExist());
            Assert.True(CommonHelper.AddMerchantProduct(Product("M001", "P001")).Success);
            Assert.True(CommonHelper.MerchantProductExist());
            // The duplicate check ignores case and counts only rows with both the same merchant
            // and the same product code.
            Assert.Equal(1, CommonHelper.CheckMerchantProductDuplicatedRecord("m001", "p001"));
            Assert.Equal(0, CommonHelper.CheckMerchantProductDuplicatedRecord("M001", "P002"));

            MerchantProduct rec = CommonHelper.GetMerchantProducts().Single();
            rec.ProductStatus = "Suspend";
            Assert.True(CommonHelper.UpdateMerchantProduct(rec).Success);
            Assert.Equal("Suspend", CommonHelper.GetMerchantProduct(rec.Id.ToString()).ProductStatus);

            // Unlike a bank, a soft-deleted product is no longer found by Id and no longer counts
            // as a duplicate.
            Assert.True(CommonHelper.DeleteMerchantProduct(rec, true).Success);
            Assert.Null(CommonHelper.GetMerchantProduct(rec.Id.ToString()));
            Assert.Equal(0, CommonHelper.CheckMerchantProductDuplicatedRecord("M001", "P001"));
            Assert.True(CommonHelper.DeleteMerchantProduct(rec).Success);

            // DeleteAllMerchantProducts removes rows that were never soft-deleted too, leaving
            // GetMerchantProducts empty.
            CommonHelper.AddMerchantProduct(Product("M002", "P001"));
            Assert.True(CommonHelper.DeleteAllMerchantProducts().Success);
            Assert.Empty(CommonHelper.GetMerchantProducts());
        }

        [Fact]
        public void PaymentCategories_FilterByRpp_DuplicateCheck_SoftAndHardDelete()
        {
            Assert.False(CommonHelper.PaymentCategoryExist());
            Assert.True(CommonHelper.AddPaymentCategory(new PaymentCategory { CategoryCode = "01", CategorySubCode = "A", Description = "Salary", UsedByRPP = true }).Success);
            Assert.True(CommonHelper.AddPaymentCategory(new PaymentCategory { CategoryCode = "02", CategorySubCode = "B", Description = "Bills" }).Success);
            Assert.True(CommonHelper.PaymentCategoryExist());
            Assert.Equal("Salary", CommonHelper.GetPaymentCategories(Globals.FilterRppOnly).Single().Description);
            // The sub code "b" matches the stored "B", so the duplicate check ignores case here
            // too.
            Assert.Equal(1, CommonHelper.CheckPaymentCategoryDuplicatedRecord("02", "b"));

            PaymentCategory bills = CommonHelper.GetPaymentCategories(Globals.FilterNonRppOnly).Single();
            bills.Description = "Utility bills";
            Assert.True(CommonHelper.UpdatePaymentCategory(bills).Success);
            Assert.Equal("Utility bills", CommonHelper.GetPaymentCategory(bills.Id.ToString()).Description);

            // The soft-deleted category stops counting as a duplicate and drops out of the
            // unfiltered list, leaving only "Salary".
            Assert.True(CommonHelper.DeletePaymentCategory(bills, true).Success);
            Assert.Equal(0, CommonHelper.CheckPaymentCategoryDuplicatedRecord("02", "B"));
            Assert.Equal("Salary", CommonHelper.GetPaymentCategories().Single().Description);
            Assert.True(CommonHelper.DeletePaymentCategory(bills).Success);
            Assert.True(CommonHelper.DeleteAllPaymentCategory().Success);
            Assert.Empty(CommonHelper.GetPaymentCategories());
        }

        [Fact]
        public void BankHolidays_CurrentYearFilter_SoftAndHardDelete_DeleteAll()
        {
            int year = DateTime.Today.Year;
            // A holiday from last year alone does not make BankHolidayExist true; one in the
            // current year does.
            Assert.True(CommonHelper.AddBankHoliday(new BankHoliday { HolidayName = "Last year", HolidayDate = new DateTime(year - 1, 12, 25) }).Success);
            Assert.False(CommonHelper.BankHolidayExist());
            Assert.True(CommonHelper.AddBankHoliday(new BankHoliday { HolidayName = "This year", HolidayDate = new DateTime(year, 8, 31, 10, 30, 0) }).Success);
            Assert.True(CommonHelper.BankHolidayExist());

            // GetBankHoliday(true) returns only current-year holidays, and the 10:30 time is read
            // back as a plain date.
            BankHoliday current = CommonHelper.GetBankHoliday(true).Single();
            Assert.Equal(new DateTime(year, 8, 31), current.HolidayDate);
            // The full list is in date order: once "This year" is moved two years back, it comes
            // first.
            Assert.Equal(new[] { "Last year", "This year" }, CommonHelper.GetBankHoliday().Select(h => h.HolidayName));

            current.HolidayDate = new DateTime(year - 2, 1, 1);
            Assert.True(CommonHelper.UpdateBankHoliday(current).Success);
            // With no holiday left in the current year, BankHolidayExist is false again.
            Assert.False(CommonHelper.BankHolidayExist());
            Assert.Equal("This year", CommonHelper.GetBankHoliday().First().HolidayName);

            // After the soft delete, GetBankHoliday with the Id as a string gives null, and only
            // "Last year" remains in the list.
            Assert.True(CommonHelper.DeleteBankHoliday(current, true).Success);
            Assert.Null(CommonHelper.GetBankHoliday(current.Id.ToString()));
            Assert.Equal("Last year", CommonHelper.GetBankHoliday().Single().HolidayName);
            Assert.True(CommonHelper.DeleteBankHoliday(current).Success);
            Assert.True(CommonHelper.DeleteAllBankHoliday().Success);
            Assert.Empty(CommonHelper.GetBankHoliday());
        }

        [Fact]
        public void Countries_AreTheSeededOnesInIdOrder()
        {
            // The fresh database is seeded with six countries; the first by Id is Malaysia, with
            // numeric code 458, and all are usable for transactions.
            List<CountryIssuance> countries = CommonHelper.GetCountries().ToList();
            Assert.Equal(6, countries.Count);
            Assert.Equal("MY", countries[0].CountryTwoCode);
            Assert.Equal(458, countries[0].CountryNumCode);
            Assert.True(countries.All(c => c.UsableForTransaction));
        }

        [Fact]
        public void PaymentLimits_AreCheckedBillerThenSchemeThenCompany()
        {
            // The login is needed so that ActiveCompany holds the company limit of 500000 used
            // below.
            Assert.True(CommonHelper.UserLogin("user1", "User@12345"));
            var biller = new JompayBiller { MinimumAmount = 10m, MaximumAmount = 5000m };
            decimal amount;
            string limit;

            // 9.99 is below the biller minimum, so the check fails and reports 10 with the
            // "Biller" source. Exactly 10 passes, and with a null biller 0.01 passes.
            Assert.False(CommonHelper.ValidatePaymentLowerAmount(9.99m, biller, out amount, out limit));
            Assert.Equal(10m, amount);
            Assert.Equal("Biller", limit);
            Assert.True(CommonHelper.ValidatePaymentLowerAmount(10m, biller, out amount, out limit));
            Assert.True(CommonHelper.ValidatePaymentLowerAmount(0.01m, null, out amount, out limit));

            // For 2000000, a biller maximum of 5000 is hit first; a biller with no limits falls
            // through to the "Jompay" scheme limit. With a null biller, 500000.01 exceeds only the
            // company limit. 5000 equal to the maximum passes.
            Assert.False(CommonHelper.ValidatePaymentUpperAmount(2000000m, biller, out amount, out limit));
            Assert.Equal("Biller", limit);
            Assert.Equal(5000m, amount);
            Assert.False(CommonHelper.ValidatePaymentUpperAmount(2000000m, new JompayBiller(), out amount, out limit));
            Assert.Equal("Jompay", limit);
            Assert.False(CommonHelper.ValidatePaymentUpperAmount(500000.01m, null, out amount, out limit));
            Assert.Equal("Company", limit);
            Assert.Equal(500000m, amount);
            Assert.True(CommonHelper.ValidatePaymentUpperAmount(5000m, biller, out amount, out limit));

            // DuitNow has no biller step: 10000000.01 breaks the scheme limit, 500000.01 breaks
            // only the company limit, and 500000 equal to that limit passes.
            Assert.False(CommonHelper.ValidateDuitNowPaymentUpperAmount(10000000.01m, out amount, out limit));
            Assert.Equal("Duitnow", limit);
            Assert.False(CommonHelper.ValidateDuitNowPaymentUpperAmount(500000.01m, out amount, out limit));
            Assert.Equal("Company", limit);
            Assert.True(CommonHelper.ValidateDuitNowPaymentUpperAmount(500000m, out amount, out limit));
        }

        [Fact]
        public void EncodeDBPwd_GivesWhatTheConnectionStringDecodes_AndAudits()
        {
            // The encoded password comes back as a string in Data; after it is stored in
            // Globals.DPx, Utility.InitIV(Globals.DGw2) gives the original text back.
            ApiResponse resp = CommonHelper.EncodeDBPwd("An0ther-Pwd");

            Assert.True(resp.Success);
            Globals.DPx = (string)resp.Data;
            Assert.Equal("An0ther-Pwd", Utility.InitIV(Globals.DGw2));
            // The encoding also writes one audit entry with the action "Generate Password".
            Assert.Equal("Generate Password", CommonHelper.GetAuditLog(1).Single().Action);
        }

        [Fact]
        public void ErrorBuilder_JoinsErrors_AndReadingClearsIt()
        {
            // The two errors join as "A, B", whose 4 characters are the size reported.
            CommonHelper.EB_InitErrorBuilder();
            CommonHelper.EB_AddError("A", false);
            CommonHelper.EB_AddError("B", false);
            Assert.Equal(4, CommonHelper.EB_GetSize());
            Assert.Equal("A, B", CommonHelper.EB_GetErrorString(false));

            // An RPP error is added after " / ". The read with no argument returns the text and
            // then empties the builder, so the size goes to 0 and a second read gives "".
            CommonHelper.EB_Add_RPP_Error("C");
            Assert.Equal("A, B / C", CommonHelper.EB_GetErrorString());
            Assert.Equal(0, CommonHelper.EB_GetSize());
            Assert.Equal("", CommonHelper.EB_GetErrorString());
        }

        [Fact]
        public void CommonApi_SettingsAndUsers_GoStraightToTheirTables()
        {
            var api = new CommonApi();
            // The setting is added, updated, read back through GetSetting with the Id as a string,
            // and deleted; afterwards that lookup fails.
            Assert.True(api.AddSetting(new ApplicationParameter { GroupName = "G", KeyName = "K", Value = "1" }).Success);
            ApplicationParameter setting = ((IEnumerable<ApplicationParameter>)api.GetSetting().Data).Single(p => p.GroupName == "G");
            setting.Value = "2";
            Assert.True(api.UpdateSetting(setting).Success);
            Assert.Equal("2", ((IEnumerable<ApplicationParameter>)api.GetSetting(setting.Id.ToString()).Data).Single().Value);
            Assert.True(api.DeleteSetting(setting).Success);
            Assert.False(api.GetSetting(setting.Id.ToString()).Success);

            Assert.True(api.AddUser(NewUser("u3")).Success);
            ApplicationUser user = ((IEnumerable<ApplicationUser>)api.GetUser().Data).Single(u => u.UserId == "user1");
            user.Email = "new@example.com";
            Assert.True(api.UpdateUser(user).Success);
            Assert.Equal("new@example.com", ((IEnumerable<ApplicationUser>)api.GetUser(user.Id.ToString()).Data).Single().Email);
            // CommonApi.DeleteUser removes user1 from the list, leaving admin and u3 in that
            // order. Unlike CommonHelper.DeleteUser, it leaves user1's permission record in place.
            Assert.True(api.DeleteUser(user).Success);
            Assert.Equal(new[] { "admin", "u3" }, ((IEnumerable<ApplicationUser>)api.GetUser().Data).Select(u => u.UserId));
            Assert.True(new UserPermissionComponent().GetRecord("user1").Success);
        }

        /// <summary>
        /// Builds a user in the seeded company with password "Pass#123", so it can sign in once
        /// added. Each of the three permission records gets one permission, and its
        /// PermissionString is refreshed after SetPermission.
        /// </summary>
        private static ApplicationUser NewUser(string id)
        {
            var user = new ApplicationUser { UserId = id, PasswordClear = "Pass#123", UserName = "New user", CompanyName = TestDb.Company, UserType = "User", LoginStatus = "Yes", CreatedBy = "admin", CreatedDate = DateTime.Now };
            user.Permission = new ApplicationUserPermission { UserId = id };
            user.Permission.SetPermission("ExportFile", true);
            user.Permission.PermissionString = user.Permission.GetPermissionString();
            user.ModulePermission = new ApplicationUserModulePermission { UserId = id };
            user.ModulePermission.SetPermission("JompayLogin", true);
            user.ModulePermission.PermissionString = user.ModulePermission.GetPermissionString();
            user.RppPermission = new ApplicationUserRppPermission { UserId = id };
            user.RppPermission.SetPermission("ConsentAdd", true);
            user.RppPermission.PermissionString = user.RppPermission.GetPermissionString();
            return user;
        }

        /// <summary>
        /// Fills every field with fixed text around the two codes; only the codes vary between
        /// calls.
        /// </summary>
        private static MerchantProduct Product(string merchant, string product)
        {
            return new MerchantProduct { CompanyRegistrationNo = "123456-A", MerchantCode = merchant, MerchantName = "Merchant " + merchant, ProductCode = product, ProductName = "Product " + product, ServiceSubscribed = "None", MerchantStatus = "Active", ProductStatus = "Active" };
        }

        /// <summary>
        /// Adds one row each to banks, merchant products, current-year bank holidays and payment
        /// categories, which is enough for the import table check to store "1".
        /// </summary>
        private static void AddReferenceRows()
        {
            CommonHelper.AddBank(new Bank { BIC = "AAAAMYKL", BankName = "Alpha Bank", UsedByRPP = true });
            CommonHelper.AddMerchantProduct(Product("M001", "P001"));
            CommonHelper.AddBankHoliday(new BankHoliday { HolidayName = "New Year", HolidayDate = new DateTime(DateTime.Today.Year, 1, 1) });
            CommonHelper.AddPaymentCategory(new PaymentCategory { CategoryCode = "01", CategorySubCode = "A", Description = "Salary" });
        }
    }
}
