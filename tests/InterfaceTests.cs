using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using BRIROREN.Common.Interface;
using Xunit;

namespace PaymentConversionTool.Tests
{
    /// <summary>
    /// Rules held in BRIROREN.Common.Interface: the login's password hash and salt, the text
    /// validators, ToDataTable as the grids bind it, the JomPAY account number, and the decryption
    /// of an exported file through gpg.
    /// </summary>
    public class InterfaceTests
    {
        [Fact]
        public void PasswordHash_IsSha256HexOfPasswordThenSalt_AndOnlyTheSamePasswordAndSaltMatch()
        {
            // SHA-256 of "abc": the password comes first, then the salt.
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad",
                Utility.CreatePasswordHash("ab", "c"));

            // As AddUser stores it and UserLogin checks it: 8 random bytes as base64.
            string salt = Utility.CreateSalt(8);
            string otherSalt = Utility.CreateSalt(8);
            // Eight bytes encode to a 12-character base64 string; decoding back shows the size
            // asked for is a byte count.
            Assert.Equal(8, Convert.FromBase64String(salt).Length);
            // Two draws differ, so two users with equal passwords get different hashes.
            Assert.NotEqual(salt, otherSalt);

            string stored = Utility.CreatePasswordHash("Secret#1", salt);
            Assert.Equal(stored, Utility.CreatePasswordHash("Secret#1", salt));
            // Case matters: only the first letter differs.
            Assert.NotEqual(stored, Utility.CreatePasswordHash("secret#1", salt));
            Assert.NotEqual(stored, Utility.CreatePasswordHash("Secret#1", otherSalt));
        }

        /// <summary>
        /// Each row names a validator, a text and whether it must pass; a minus, a digit in an
        /// Alpha text or a space in Type2 is enough to fail.
        /// </summary>
        [Theory]
        [InlineData("Alpha", "AbcXyz", true)]
        [InlineData("Alpha", "Abc1", false)]
        [InlineData("Alphanumeric", "Lot 12 Jalan 3", true)]
        [InlineData("Alphanumeric", "Lot-12", false)]
        [InlineData("Special", "Lot 5, Jln. O'Neil (A-1) + 2\\3", true)]
        [InlineData("Special", "a@b", false)]
        [InlineData("Type2", "AB-12/3+'", true)]
        [InlineData("Type2", "AB 12", false)]
        [InlineData("Email", "john.doe@mail.com.my", true)]
        [InlineData("Email", "john@mail", false)]
        [InlineData("Numeric", "0123456789", true)]
        [InlineData("Numeric", "12.50", false)]
        public void TextValidators_AcceptOnlyTheirCharacterSets(string validator, string text, bool expected)
        {
            Dictionary<string, Func<string, bool>> validators = new Dictionary<string, Func<string, bool>>
            {
                { "Alpha", Utility.IsAlpha },
                { "Alphanumeric", Utility.IsAlphanumeric },
                { "Special", Utility.IsAlphanumericWithSpecialChars },
                { "Type2", Utility.IsAlphanumericWithSpecialCharsType2 },
                { "Email", Utility.IsValidEmail },
                { "Numeric", Utility.IsNumeric },
            };

            Assert.Equal(expected, validators[validator](text));
        }

        [Theory]
        [InlineData("Alpha")]
        [InlineData("Alphanumeric")]
        [InlineData("Special")]
        [InlineData("Numeric")]
        public void TextValidators_RejectALongValidRunEndingInABadCharacter_WithoutHanging(string validator)
        {
            Dictionary<string, Func<string, bool>> validators = new Dictionary<string, Func<string, bool>>
            {
                { "Alpha", Utility.IsAlpha },
                { "Alphanumeric", Utility.IsAlphanumeric },
                { "Special", Utility.IsAlphanumericWithSpecialChars },
                { "Numeric", Utility.IsNumeric },
            };
            // A long run of accepted characters ending in one rejected character; the false result
            // must arrive within the time limit below.
            string text = new string('1', 40) + "!";
            // Digits are not letters, so Alpha gets a run of letters instead.
            if (validator == "Alpha") text = new string('a', 40) + "!";

            // Run on a pool thread, so a slow check cannot hold the test past the wait.
            Task<bool> check = Task.Run(() => validators[validator](text));
            // Wait returns false if five seconds pass first.
            Assert.True(check.Wait(TimeSpan.FromSeconds(5)));
            Assert.False(check.Result);
        }

        [Fact]
        public void AesEncryptBase64_DecryptsBackToTheText_WithAFreshCipherTextEachTime_AndOnlyWithItsPassword()
        {
            string first = Utility.AesEncryptBase64("Acct 1234-5678", "pw");
            string second = Utility.AesEncryptBase64("Acct 1234-5678", "pw");

            // The same text and password give different cipher text, so the output depends on more
            // than those two inputs.
            Assert.NotEqual(first, second);
            Assert.Equal("Acct 1234-5678", Utility.AesDecryptBase64(first, "pw"));
            Assert.Equal("Acct 1234-5678", Utility.AesDecryptBase64(second, "pw"));

            string padded;
            // A wrong password either fails the padding check, caught here, or decrypts to other
            // text; both count as refusal.
            try { padded = Utility.AesDecryptBase64(first, "pwxxxxxx"); }
            catch (CryptographicException) { padded = null; }
            Assert.NotEqual("Acct 1234-5678", padded);
        }

        [Fact]
        public void ToDataTable_KeepsDeclarationOrder_UnwrapsNullables_AndWritesNullsAsDBNull()
        {
            List<BankHolidayImport> rows = new List<BankHolidayImport>
            {
                new BankHolidayImport { HolidayDate = new DateTime(2024, 8, 31), HolidayName = "Merdeka" },
                new BankHolidayImport { HolidayName = "Invalid", Import = false, ImportDate = new DateTime(2024, 1, 2) },
            };

            DataTable tb = rows.ToDataTable();

            // The import grid toggles the tick on column 0 and looks the other columns up by name.
            Assert.Equal(new[] { "Import", "HolidayDate", "HolidayName", "ImportStatus", "ImportFileName", "ImportDate",
                    "ImportBy", "RowStatus", "CreatedDate", "CreatedBy", "UpdatedDate", "UpdateBy" },
                tb.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
            // ImportDate holds DBNull on row 0, yet the column type is plain DateTime.
            Assert.Equal(typeof(DateTime), tb.Columns["ImportDate"].DataType);
            Assert.Equal(typeof(bool), tb.Columns["Import"].DataType);

            Assert.Equal(2, tb.Rows.Count);
            Assert.Equal(true, tb.Rows[0]["Import"]);
            // ImportStatus comes back empty, not DBNull, on a row that never set it.
            Assert.Equal("", tb.Rows[0]["ImportStatus"]);
            Assert.Equal(new DateTime(2024, 8, 31), tb.Rows[0]["HolidayDate"]);
            Assert.Equal(DBNull.Value, tb.Rows[0]["ImportDate"]);
            Assert.Equal(DBNull.Value, tb.Rows[0]["ImportFileName"]);
            Assert.Equal(false, tb.Rows[1]["Import"]);
            Assert.Equal(new DateTime(2024, 1, 2), tb.Rows[1]["ImportDate"]);
        }

        /// <summary>
        /// "514-0123-4567" keeps its 11 digits 51401234567, then the last ten: 1401234567. "12
        /// 3456" keeps all six, and null stays null.
        /// </summary>
        [Theory]
        [InlineData("514-0123-4567", "1401234567")]
        [InlineData("12 3456", "123456")]
        [InlineData(null, null)]
        public void GetJompayAccountNumber_KeepsDigits_AndAtMostTheLastTen(string stored, string expected)
        {
            CompanyProfile company = new CompanyProfile { AccountNumber = stored };

            // The number is passed in rather than read from the object.
            Assert.Equal(expected, company.GetJompayAccountNumber(company.AccountNumber));
            // Pure: the login swaps the two numbers itself.
            Assert.Equal(stored, company.AccountNumber);
        }

        [Fact]
        public void GPGDecryptFile_GivesGpgThePassphraseOnStandardInput_NotOnItsCommandLine()
        {
            // Points GNUPGHOME at the shared test key before any gpg runs.
            GpgKey.Ensure();
            // Each run gets its own temporary folder, removed in finally.
            string dir = Path.Combine(Path.GetTempPath(), "pct-gpg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string plain = Path.Combine(dir, "RDB.txt"), encrypted = Path.Combine(dir, "RDB.csv"), output = Path.Combine(dir, "tmp.out"), args = Path.Combine(dir, "args");
                File.WriteAllText(plain, "1|M001|P01|75.25\n");
                // The gpg stand-in, writing down the command line it is given (as a process list shows it).
                string gpg = GpgKey.Wrapped(dir, "echo \"$@\" > \"" + args + "\"") + Globals.GPGExe;
                Process.Start(new ProcessStartInfo(gpg, string.Format(Globals.GPGEncryptCmd, Globals.GPGPubKey, encrypted, plain)) { UseShellExecute = false }).WaitForExit();

                string message;
                // 0 is the success code; the message is not checked.
                Assert.Equal(0, Utility.GPGDecryptFile(gpg, encrypted, output, Globals.GPGPubKey, Globals.GPGDKey, out message));
                Assert.Equal("1|M001|P01|75.25\n", File.ReadAllText(output));
                // The args file is overwritten on every call, so it now holds the decrypt call's
                // arguments.
                Assert.Contains("--decrypt", File.ReadAllText(args));
                // The decoded key is the passphrase; it must not appear among the recorded
                // arguments.
                Assert.DoesNotContain(Utility.Base64Decode(Globals.GPGDKey), File.ReadAllText(args));
            }
            finally
            {
                // Recursive, so the wrapped gpg folder goes too.
                Directory.Delete(dir, true);
            }
        }
    }
}
