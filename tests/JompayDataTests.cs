/*
 * Exercises the JomPAY data layer against a fresh database for each test: the constructor runs
 * before every test, resets the database and signs in, so every helper call sees user1 and no
 * earlier rows. Tests build objects with small factories, store them through JompayHelper, read
 * them back, update and delete them, then scan the audit log for the entries each step should have
 * left. The export tests chain GenerateExportData, a file written under the test directory and
 * ParsePaymentLines, so the fixed-width layout is checked as text and again by round trip. The
 * decryption test puts a gpg encryption step between export and parse.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BRIROREN.Common.Data;
using BRIROREN.Common.Interface;
using BRIROREN.Jompay.Data;
using Xunit;

namespace PaymentConversionTool.Tests
{
    /// <summary>
    /// The JomPAY data part through JompayHelper on a fresh database, signed in as the seeded user:
    /// billers, favourite billers, payments, the bank upload file (plain and encrypted) and the
    /// audit entries they write.
    /// </summary>
    public class JompayDataTests
    {
        /// <summary>
        /// Fixed value date passed to every export, so the header date and the ValueDate of parsed
        /// payments can be compared exactly.
        /// </summary>
        private static readonly DateTime ValueDate = new DateTime(2025, 3, 14);
        /// <summary>
        /// Directory returned by TestDb.Fresh; export, encrypted and temporary files are written
        /// under it.
        /// </summary>
        private string dir;

        /// <summary>
        /// Runs before each test; the login assertion stops the test early if the seeded user
        /// cannot sign in, and the login is what makes CreatedBy and the audit UserId match user1.
        /// </summary>
        public JompayDataTests()
        {
            dir = TestDb.Fresh();
            Assert.True(CommonHelper.UserLogin("user1", "User@12345"));
        }

        /// <summary>
        /// Builds an unsaved payment from the active company's account with fixed RRN2 and PayType.
        /// The company defaults to the seeded name; passing another name gives a payment that the
        /// export leaves out, as the export test shows.
        /// </summary>
        private static JompayPayment Payment(string code, string name, decimal amount, string rrn1, string company = TestDb.Company)
        {
            return new JompayPayment
            {
                FromAccount = Globals.ActiveCompany.AccountNumber, FromName = company, BillerCode = code, BillerName = name,
                RRN1 = rrn1, RRN2 = "REF2", Amount = amount, PayType = "Normal", ImportDate = DateTime.Now,
                ImportFilename = "/tmp/payments.txt", CreatedBy = "user1", CreatedDate = DateTime.Now
            };
        }

        /// <summary>
        /// True when the log holds an entry from module JomPayHelper by user1 with exactly this
        /// action, record key and result; export and decrypt entries are matched with empty key and
        /// result.
        /// </summary>
        private static bool Audited(string action, string recordKey, string result)
        {
            return CommonHelper.GetAuditLog().Any(a => a.Module == "JomPayHelper" && a.Action == action && a.RecordKey == recordKey
                && a.Result == result && a.UserId == "user1");
        }

        /// <summary>
        /// Generates the export for the active company at ValueDate and unpacks the list; the tests
        /// read index 1 as the file text, 2 as the file name and 3 as the N2-formatted total.
        /// </summary>
        private static string[] Export(out ApiResponse resp)
        {
            resp = JompayHelper.GenerateExportData(Globals.ActiveCompany.AccountNumber, Globals.ActiveCompany.CompanyName, Globals.ActiveCompany.ApplicantEmail, ValueDate);
            Assert.True(resp.Success);
            // The cast expects Data to be a List<string>; any other type throws and fails the
            // calling test.
            return ((List<string>)resp.Data).ToArray();
        }

        [Fact]
        public void Billers_AreAddedReadUpdatedAndDeleted_SoftOrHard_WithAudit()
        {
            // The maximum amount checks that all decimal places survive storage.
            Assert.True(JompayHelper.AddBiller(new JompayBiller { BillerCode = "5454", BillerName = "TENAGA NASIONAL BHD", MinimumAmount = 1m, MaximumAmount = 99999999.99m, CreatedBy = "user1", CreatedDate = DateTime.Now }).Success);
            JompayBiller biller = JompayHelper.GetBiller().Single();
            Assert.Equal(99999999.99m, biller.MaximumAmount);
            // An id that does not exist yields null rather than an exception.
            Assert.Null(JompayHelper.GetBiller("99"));

            biller.BillerName = "TNB";
            Assert.True(JompayHelper.UpdateBiller(biller).Success);
            // GetBiller takes the id as a string; the id was filled in on the object read back
            // above.
            JompayBiller stored = JompayHelper.GetBiller(biller.Id.ToString());
            Assert.Equal("TNB", stored.BillerName);
            // The minimum amount, untouched on the object, must still be 1 after the update.
            Assert.Equal(1m, stored.MinimumAmount);
            Assert.NotNull(stored.UpdatedDate);

            // A soft delete keeps the row and marks RowStatus D, so the lookup by id still finds
            // it.
            Assert.True(JompayHelper.DeleteBiller(stored, softdelete: true).Success);
            Assert.Equal("D", JompayHelper.GetBiller(biller.Id.ToString()).RowStatus);
            // The default delete is hard and removes the row; deleting it again then reports
            // failure, which is audited with result Error.
            Assert.True(JompayHelper.DeleteBiller(stored).Success);
            Assert.Empty(JompayHelper.GetBiller());
            Assert.False(JompayHelper.DeleteBiller(stored).Success);

            // Biller audit entries use the biller code as their record key, not the id.
            Assert.True(Audited("Update", "5454", "OK"));
            Assert.True(Audited("Delete", "5454", "OK"));
            Assert.True(Audited("Delete", "5454", "Error"));
        }

        [Fact]
        public void FavouriteBillers_AddOrUpdateMatchesCodeAndRrn1_DeletesByRowCodeOrAll_AndRenumber()
        {
            // Favourites differ only in code and RRN1, the pair AddUpdFavBiller matches on.
            Func<string, string, JompayFavouriteBiller> fav = (code, rrn1) => new JompayFavouriteBiller { BillerCode = code, BillerName = "B" + code, UserId = "user1", RRN1 = rrn1, RRN2 = "X", Description = "first", CreatedBy = "user1", CreatedDate = DateTime.Now };
            Assert.True(JompayHelper.AddFavBiller(fav("5454", "ACC1")).Success);

            JompayFavouriteBiller same = fav("5454", "ACC1");
            same.Description = "second";
            // Same code and RRN1 as the stored favourite, so this updates it in place and fills
            // same.Id; one row remains with the new description. The next call, with another RRN1,
            // adds a row instead.
            Assert.True(JompayHelper.AddUpdFavBiller(same).Success);
            Assert.Equal("second", JompayHelper.GetFavBiller().Single().Description);
            Assert.True(JompayHelper.AddUpdFavBiller(fav("5454", "ACC2")).Success);
            Assert.True(JompayHelper.AddFavBiller(fav("4200", "ACC9")).Success);
            Assert.Equal(3, JompayHelper.GetFavBiller().Count());

            JompayFavouriteBiller first = JompayHelper.GetFavBiller(same.Id.ToString());
            first.RRN2 = "Y";
            Assert.True(JompayHelper.UpdateFavBiller(first).Success);
            Assert.Equal("Y", JompayHelper.GetFavBiller(first.Id.ToString()).RRN2);
            Assert.True(JompayHelper.DeleteFavBiller(first).Success);
            // Removes every remaining favourite with code 5454, here the ACC2 row, leaving only
            // the 4200 one.
            Assert.True(JompayHelper.DeleteFavBillerByBillerCode("5454").Success);
            Assert.Equal("4200", JompayHelper.GetFavBiller().Single().BillerCode);

            Assert.True(JompayHelper.DeleteAllFavBiller().Success);
            Assert.Empty(JompayHelper.GetFavBiller());
            // Delete-all on an empty table fails; that failure is audited with record key ALL and
            // result Error.
            Assert.False(JompayHelper.DeleteAllFavBiller().Success);
            Assert.True(JompayHelper.AddFavBiller(fav("4200", "ACC9")).Success);
            // After delete-all the ids start again at 1, not after the highest id used before.
            Assert.Equal(1, JompayHelper.GetFavBiller().Single().Id);

            Assert.True(Audited("Add", "5454", "OK"));
            Assert.True(Audited("Update", "5454", "OK"));
            Assert.True(Audited("Delete", "ALL", "Error"));
        }

        [Fact]
        public void Payments_AreAddedWithTheirId_ReadUpdatedCountedAndDeleted()
        {
            JompayPayment p1 = Payment("5454", "TENAGA", 12.5m, "INV1");
            JompayPayment p2 = Payment("4200", "SYABAS", 30m, "INV2");
            Assert.True(JompayHelper.AddPayment(p1).Success);
            Assert.True(JompayHelper.AddPayment(p2).Success);
            // AddPayment writes the new id back to the object, and consecutive inserts get
            // consecutive ids.
            Assert.Equal(p1.Id + 1, p2.Id);

            JompayPayment stored = JompayHelper.GetPayment(p1.Id.ToString());
            // RowStatus A and IsOnHold false come from the add itself; the factory sets neither.
            Assert.Equal(new object[] { "5454", "TENAGA", "INV1", "REF2", 12.5m, "A", false, TestDb.Company },
                new object[] { stored.BillerCode, stored.BillerName, stored.RRN1, stored.RRN2, stored.Amount, stored.RowStatus, stored.IsOnHold, stored.FromName });
            // The expected order puts the payment added second first, so this depends on the
            // helper's ordering, not on insertion order.
            Assert.Equal(new[] { "SYABAS", "TENAGA" }, JompayHelper.GetPayment().Select(p => p.BillerName));
            // Counts payments by biller code; a code with no payments gives zero.
            Assert.Equal(1, JompayHelper.GetBillerCount("5454"));
            Assert.Equal(0, JompayHelper.GetBillerCount("1111"));

            stored.Amount = 20m;
            stored.IsOnHold = true;
            // The update writes both the new amount and the on-hold flag, as the re-read shows.
            Assert.True(JompayHelper.UpdateBPayment(stored).Success);
            stored = JompayHelper.GetPayment(p1.Id.ToString());
            Assert.Equal(20m, stored.Amount);
            Assert.True(stored.IsOnHold);

            Assert.True(JompayHelper.DeletePayment(stored).Success);
            // DeletePayment also takes the id as a string.
            Assert.True(JompayHelper.DeletePayment(p2.Id.ToString()).Success);
            Assert.Empty(JompayHelper.GetPayment());
            // Deleting a payment that is already gone reports failure.
            Assert.False(JompayHelper.DeletePayment(stored).Success);

            // Audit keys embed the amount formatted N2 in the current culture, so it is formatted
            // here rather than written out; 12.5 gives "12.50" in a culture with a point. The
            // Update key starts with a lower-case "id".
            Assert.True(Audited("Add", string.Format("Id {0}, Biller '5454'. Amount '{1}'.", p1.Id, 12.5m.ToString("N2")), "OK"));
            Assert.True(Audited("Update", string.Format("id {0}, Biller '5454'. Amount '{1}'.", p1.Id, 20m.ToString("N2")), "OK"));
            Assert.True(Audited("Delete", "Id " + p2.Id, "OK"));
        }

        [Fact]
        public void Payments_StatusAndCompanyAreSetForAllMatching_AndDeleteAllRenumbers()
        {
            JompayPayment p1 = Payment("5454", "OLD NAME", 10m, "A1");
            JompayPayment p2 = Payment("5454", "OLD NAME", 11m, "A2");
            JompayPayment p3 = Payment("4200", "SYABAS", 12m, "A3");
            foreach (JompayPayment p in new[] { p1, p2, p3 }) Assert.True(JompayHelper.AddPayment(p).Success);

            // With updateName true the biller name is replaced along with RowStatus on every
            // payment with that code; the next call, without it, changes only the status, so
            // IGNORED never appears.
            Assert.True(JompayHelper.UpdateAllPaymentStatus(new JompayPayment { BillerCode = "5454", BillerName = "TNB", RowStatus = "B" }, updateName: true).Success);
            Assert.True(JompayHelper.UpdateAllPaymentStatus(new JompayPayment { BillerCode = "4200", BillerName = "IGNORED", RowStatus = "B" }).Success);
            Assert.Equal(new[] { "TNB/B", "TNB/B", "SYABAS/B" }, new[] { p1, p2, p3 }.Select(p => JompayHelper.GetPayment(p.Id.ToString())).Select(p => p.BillerName + "/" + p.RowStatus));
            // No payment has code 1111, and zero matched rows counts as failure.
            Assert.False(JompayHelper.UpdateAllPaymentStatus(new JompayPayment { BillerCode = "1111", RowStatus = "A" }).Success);

            // Marks p3 as exported so that the company update below can be seen to skip it.
            Assert.True(new JompayPaymentComponent().UpdateExported(p3.Id.ToString(), new JompayPayment { ValueDate = ValueDate, ExportFilename = "x.txt", ExportDate = DateTime.Now }).Success);
            // Arguments are the old company name, the new name and the new account number.
            Assert.True(JompayHelper.UpdateAllPaymentCompany(TestDb.Company, "New Co", "0099").Success);
            // The exported p3 keeps its account and company name; only the two unexported payments
            // move.
            Assert.Equal(new[] { "0099 New Co", "0099 New Co", Globals.ActiveCompany.AccountNumber + " " + TestDb.Company },
                new[] { p1, p2, p3 }.Select(p => JompayHelper.GetPayment(p.Id.ToString())).Select(p => p.FromAccount + " " + p.FromName));
            // IncludeExported extends the update to exported payments, so p3 now takes the new
            // name too.
            Assert.True(JompayHelper.UpdateAllPaymentCompany(TestDb.Company, "New Co", "0099", IncludeExported: true).Success);
            Assert.Equal("New Co", JompayHelper.GetPayment(p3.Id.ToString()).FromName);
            Assert.True(Audited("Update", "New Co", "OK"));

            // Delete-all is audited with its own fixed record key; on an empty table it fails.
            Assert.True(JompayHelper.DeleteAllPayment().Success);
            Assert.Empty(JompayHelper.GetPayment());
            Assert.False(JompayHelper.DeleteAllPayment().Success);
            JompayPayment again = Payment("5454", "TNB", 1m, "A1");
            Assert.True(JompayHelper.AddPayment(again).Success);
            // Ids restart at 1 after delete-all.
            Assert.Equal(1, again.Id);
            Assert.True(Audited("Delete", "Delete ALL payments.", "OK"));
        }

        [Fact]
        public void GenerateExportData_WritesTheFixedWidthBankFile_ThatParsePaymentLinesReadsBack()
        {
            JompayPayment tnb = Payment("5454", "TENAGA NASIONAL BHD", 1234.56m, "INV-0001");
            tnb.ReceipientEmail = "payer@example.com";
            Assert.True(JompayHelper.AddPayment(tnb).Success);
            // The amount of 0.05 checks zero-padding of the cents field.
            Assert.True(JompayHelper.AddPayment(Payment("4200", "SYABAS", 0.05m, "ACC-42")).Success);
            JompayPayment held = Payment("4200", "SYABAS", 7m, "HELD");
            held.IsOnHold = true;
            // The held payment, the one for another company and the one marked D are all left out
            // of the export.
            Assert.True(JompayHelper.AddPayment(held).Success);
            Assert.True(JompayHelper.AddPayment(Payment("4200", "SYABAS", 8m, "OTHER", "Other Company")).Success);
            JompayPayment deleted = Payment("4200", "SYABAS", 9m, "GONE");
            deleted.RowStatus = "D";
            Assert.True(JompayHelper.AddPayment(deleted).Success);

            ApiResponse resp;
            string[] payload = Export(out resp);
            Assert.Equal("2,1", payload[0]);
            // The name embeds the 14-digit time of the export, so only its form is checked; with a
            // fixed time GetJompayFilename shows the exact form, account then yyyyMMddHHmmss.
            Assert.Matches(@"^JOM8001234567_\d{14}\.txt$", payload[2]);
            Assert.Equal("JOM8001234567_20250314090507.txt", JompayHelper.GetJompayFilename("8001234567", new DateTime(2025, 3, 14, 9, 5, 7)));
            // 1234.56 + 0.05 = 1234.61; the three skipped payments add nothing to the total.
            Assert.Equal(1234.61m.ToString("N2"), payload[3]);

            string file = Path.Combine(dir, payload[2]);
            File.WriteAllText(file, payload[1]);
            // Written and read back so lines are split as a saved file would be.
            string[] lines = File.ReadAllLines(file);
            // A header, then a 02 detail line and a 04 email line per payment, then a trailer: 1 +
            // 2 × 2 + 1 = 6.
            Assert.Equal(6, lines.Length);
            // Header: 01, account, company name padded to 50, value date as yyyyMMdd, a 6-digit
            // record count, the total in cents to 13 digits and 30 blanks; 1234.61 becomes
            // 0000000123461.
            Assert.Equal("01" + "8001234567" + TestDb.Company.PadRight(50) + "20250314" + "000002" + "0000000123461" + new string(' ', 30), lines[0]);
            // Detail: 02CR8, code padded to 8, 33 blanks, amount in cents to 10 digits, 15 blanks,
            // RRN1 and RRN2 each padded to 20, a 1, and the biller name padded to 15.
            Assert.Equal("02CR8" + "4200    " + new string(' ', 33) + "0000000005" + new string(' ', 15) + "ACC-42".PadRight(20) + "REF2".PadRight(20) + "1" + "SYABAS".PadRight(15), lines[1]);
            // Email line: 04, the company applicant email padded to 150, then the payment's
            // recipient email padded to 150, all blanks when the payment has none.
            Assert.Equal("04" + "payments@example.com".PadRight(150) + new string(' ', 150), lines[2]);
            // A biller name longer than 15 characters is cut to its first 15, so this line ends
            // without padding.
            Assert.Equal("02CR8" + "5454    " + new string(' ', 33) + "0000123456" + new string(' ', 15) + "INV-0001".PadRight(20) + "REF2".PadRight(20) + "1" + "TENAGA NASIONAL", lines[3]);
            Assert.Equal("04" + "payments@example.com".PadRight(150) + "payer@example.com".PadRight(150), lines[4]);
            Assert.Equal("9999999", lines[5]);
            Assert.True(Audited("Export", "", ""));

            string company, email;
            decimal total;
            // Reads the file back: the header gives the company name and total, the 04 lines the
            // email.
            JompayPayment[] read = JompayHelper.ParsePaymentLines(lines, file, out company, out email, out total).ToArray();
            Assert.Equal(new object[] { TestDb.Company, "payments@example.com", 1234.61m }, new object[] { company, email, total });
            // Padding is trimmed, the cut name stays cut, and cents become amounts again:
            // 0000000005 gives 0.05. The invariant culture keeps the decimal point fixed in the
            // joined text.
            Assert.Equal(new[] { "4200 SYABAS 0.05 ACC-42 REF2", "5454 TENAGA NASIONAL 1234.56 INV-0001 REF2" },
                read.Select(p => string.Join(" ", p.BillerCode, p.BillerName, p.Amount.Value.ToString(System.Globalization.CultureInfo.InvariantCulture), p.RRN1, p.RRN2)));
            // Each parsed payment takes its ValueDate from the header date and its ExportFilename
            // from the path passed in.
            Assert.All(read, p => Assert.Equal(ValueDate, p.ValueDate));
            Assert.All(read, p => Assert.Equal(file, p.ExportFilename));
        }

        [Fact]
        public void GenerateExportData_WithNoPayments_GivesAnEmptyFileWithAZeroTotal()
        {
            ApiResponse resp;
            string[] payload = Export(out resp);
            // With no payments the first entry is an empty string and the total is zero.
            Assert.Equal("", payload[0]);
            Assert.Equal(0m.ToString("N2"), payload[3]);
            string[] lines = payload[1].Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // The count starts at offset 70 because 2 + 10 + 50 + 8 = 70, and the 13-digit total
            // follows at 76.
            Assert.Equal(new[] { "000000", "0000000000000" }, new[] { lines[0].Substring(70, 6), lines[0].Substring(76, 13) });
            Assert.Equal("9999999", lines[1]);
            // A file of only header and trailer parses to no payments and does not throw.
            Assert.Empty(JompayHelper.ParsePaymentLines(lines, "f", out string c, out string e, out decimal t));
        }

        [Theory]
        [InlineData(0, 1, "Invalid payment file header.")]
        [InlineData(1, -1, "Invalid payment detail at line 2")]
        [InlineData(2, 1, "Invalid payment detail at line 3")]
        public void ParsePaymentLines_RejectsALineOfTheWrongLength(int line, int change, string message)
        {
            Assert.True(JompayHelper.AddPayment(Payment("5454", "TNB", 5m, "A1")).Success);
            ApiResponse resp;
            string[] lines = Export(out resp)[1].Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Adds one space or drops the last character, changing only the line's length.
            lines[line] = change > 0 ? lines[line] + " " : lines[line].Substring(0, lines[line].Length - 1);
            // Assert.Throws matches the exact type, so the parser must throw a plain Exception.
            Exception ex = Assert.Throws<Exception>(() => JompayHelper.ParsePaymentLines(lines, "f", out string c, out string e, out decimal t));
            Assert.Equal(message, ex.Message);
        }

        [Fact]
        public void DecryptPaymentFile_RecoversAnExportEncryptedAsTheExportScreenDoes_OrFailsOnAWrongPassphrase()
        {
            // Makes sure the gpg key the encryption and decryption use is in place.
            GpgKey.Ensure();
            Assert.True(JompayHelper.AddPayment(Payment("5454", "TNB", 99.99m, "INV9")).Success);
            ApiResponse resp;
            string[] payload = Export(out resp);
            string encrypted = Path.Combine(dir, payload[2]);
            // Saved so the finally block can restore it; Globals is static and outlives this test.
            string passphrase = Globals.GPGDKey;

            // Runs the body with the test directory as working directory, so the relative
            // tmp.export and tmp.out land there.
            TestDb.InDir(dir, () =>
            {
                // As frmJompayExport: the plain text goes to tmp.export, gpg.exe encrypts it into the
                // chosen file with the fixed recipient.
                File.WriteAllText("tmp.export", payload[1]);
                Process gpg = Process.Start(new ProcessStartInfo(Globals.GPGPath + "gpg.exe",
                    string.Format(Globals.GPGEncryptCmd, Globals.GPGPubKey, encrypted, "tmp.export")) { UseShellExecute = false });
                // Waits for gpg to finish before its exit code and output file are checked.
                gpg.WaitForExit();
                Assert.Equal(0, gpg.ExitCode);
                // The first line of the encrypted file must equal the configured GPG header.
                Assert.Equal(Globals.GPGHeader, File.ReadLines(encrypted).First());

                string[] lines;
                // Returns 0 on success and the decrypted lines through the out parameter, equal to
                // the plain text encrypted above.
                Assert.Equal(0, JompayHelper.DecryptPaymentFile(encrypted, out lines));
                Assert.Equal(File.ReadAllLines("tmp.export"), lines);
                // The intermediate tmp.out is removed once decryption is done.
                Assert.False(File.Exists("tmp.out"));
                JompayPayment read = JompayHelper.ParsePaymentLines(lines, encrypted, out string c, out string e, out decimal t).Single();
                Assert.Equal(new object[] { "5454", 99.99m, "INV9" }, new object[] { read.BillerCode, read.Amount, read.RRN1 });

                try
                {
                    // The passphrase is held base64-encoded, so the wrong one is stored the same
                    // way.
                    Globals.GPGDKey = Utility.Base64Encode("NotThePassphrase");
                    // A wrong passphrase gives a non-zero result and an empty line array, not
                    // null.
                    Assert.NotEqual(0, JompayHelper.DecryptPaymentFile(encrypted, out lines));
                    Assert.Empty(lines);
                }
                finally
                {
                    Globals.GPGDKey = passphrase;
                }
            });
            // Decryption leaves an audit entry with empty key and result.
            Assert.True(Audited("Decrypt", "", ""));
        }
    }
}
