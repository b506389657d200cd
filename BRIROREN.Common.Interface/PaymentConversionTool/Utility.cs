/*
 * Keeps the application's process-wide state in Globals and a set of static helpers in Utility.
 * Globals holds the logged-in user and company, login flags, one-letter row status codes, result
 * strings, the option map read by GetOptionValue, and gpg command templates. Most are plain static
 * fields, so any code can change them and every later reader sees the change. Utility provides
 * Base64 and hash helpers, two symmetric ciphers, lenient conversion of database values, a
 * list-to-DataTable converter, regex field checks, connection-string building, and a routine that
 * runs gpg to decrypt a file.
 */
using System.Reflection;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

namespace PaymentConversionTool
{
    public static class Globals
    {
        /// <summary>
        /// Session objects shared by the whole process; they stay null until code elsewhere assigns
        /// them.
        /// </summary>
        public static BRIROREN.Common.Interface.ApplicationUser ActiveUser;
        public static BRIROREN.Common.Interface.CompanyProfile ActiveCompany;

        public static string ApplicationName = "Payment Creation Tool";
        public static string CompanyName = CompanyNameDefault;
        public static string UserName = "";
        public static string UserId = "";
        public static string MachineName = "";
        public static string DBFile = "";
        public const string CompanyNameDefault = "Not Defined";
        public const string MsgYes = "Yes";
        public const string MsgNo = "No";

        public static bool IsGoodLogin;
        public static bool IsMasterLogin;
        public static bool IsAdminLoginOnly;
        public static bool IsPasswordExpired;
        public static bool AbortApp;
        public static bool IsAdmin;
        public static bool BankImportTablesGood = false;
        /// <summary>
        /// A count of days.
        /// </summary>
        public static int PasswordExpiryDays = 90;

        public static bool RptPrintTotalInWords = false;
        /// <summary>
        /// Being readonly, these limits are fixed when the type initializes and cannot be
        /// reassigned later.
        /// </summary>
        public static readonly decimal JompayTxnLimit = 1000000;
        public static readonly decimal DuitNowTxnLimit = 10000000;
        public static bool RPPMode;

        /// <summary>
        /// Values are read with Convert.ToBoolean in GetOptionValue, so each entry should hold a
        /// bool or "true"/"false" text.
        /// </summary>
        public static Dictionary<string, object> AppOptions = new Dictionary<string, object>();

        public const string StrDeleted = "--- DELETED ---";

        public const string sProfileCompany = "CompanyName";
        public const string sProfileImportTables = "ImportTableSetupCompleted";

        /// <summary>
        /// These one-letter codes are what the entity classes store in their RowStatus property.
        /// New ApplicationParameter, AutoDebitFavouriteBiller and permission objects start with
        /// "A".
        /// </summary>
        public static string RowStatusActive = "A";
        public static string RowStatusBadBiller = "B";
        public static string RowStatusDeleted = "D";
        public static string RowStatusBadLoginMax = "P";
        public static string RowStatusExported = "X";
        public static string RowStatusUpdated = "U";

        public static string ResultSuccess = "OK";
        public static string ResultError = "Error";

        public const string LocalProfileFileName = "profile.dat";

        //GPG
        public static string GPGPath = ""; 
        public const string GPGExe = "gpg.exe";
        public static string GPGDKey = "UGN0R3BnVGVzdDIwMjU=";
        public const string GPGPubKeyConf = "mygiro_confidential";
        public const string GPGPubKey = "mygiro_normal";
        public const string GPGDecryptFileCheck = "ImportSECRING.bat";
        public const string GPGHeader = "-----BEGIN PGP MESSAGE-----";
        /// <summary>
        /// Placeholders: {0} is the recipient key, {1} is the output path and {2} is the input
        /// path. Paths are quoted so they may contain spaces.
        /// </summary>
        public const string GPGEncryptCmd = "--recipient {0} --always-trust --armor --yes --output \"{1}\" --encrypt \"{2}\"";
        /// <summary>
        /// "--passphrase-fd 0" makes gpg read the passphrase from standard input, which
        /// GPGDecryptFile writes before closing the stream.
        /// </summary>
        public const string GPGDecryptCmd = "--recipient {0} --passphrase-fd 0 --always-trust --armor --yes --output \"{1}\" --decrypt \"{2}\"";
        public static string DKey = "VXhLRG5SMXhiUEN5bXZzaw==";
        public static string DPx = "<ENCRYPTED_DB_PASSWORD_BASE64>";
        public const string DGw2 = "<DB_GATEWAY_KEY_BASE64>";
        /// <summary>
        /// Base64 text that GetConnectionString decodes into a format pattern and fills with the
        /// database file and password.
        /// </summary>
        public const string ConnStr = "UHJvdmlkZXI9TWljcm9zb2Z0LkFDRS5PTEVEQi4xMi4wO0RhdGEgU291cmNlPXswfTtVc2VyIElEPUFkbWluO0pldCBPTEVEQjpFbmNyeXB0IERhdGFiYXNlPVRydWU7SmV0IE9MRURCOkRhdGFiYXNlIFBhc3N3b3JkPXsxfQ==";

        public static bool JomPayMode = true;
        public static bool IsSwitchLogin = true;

        /// <summary>
        /// Three distinct selector values (0, 1, 2) for choosing all rows, RPP rows only or non-RPP
        /// rows only.
        /// </summary>
        public static int FilterAll = 0;
        public static int FilterRppOnly = 1;
        public static int FilterNonRppOnly = 2;
    }

    public static class Utility
    {
        /// <summary>
        /// Decrypts Globals.DPx with UpData, using the key obtained by Base64-decoding
        /// Globals.DKey. GetConnectionString uses the result as the database password.
        /// </summary>
        public static string InitIV(string encodedString)
        {
            string k = Base64Decode(Globals.DKey);
            return UpData(Globals.DPx, k);
        }

        public static string Base64Decode(string encodedString)
        {
            // Throws FormatException if the input is not valid Base64, and throws on null input.
            byte[] data = Convert.FromBase64String(encodedString);
            return System.Text.Encoding.UTF8.GetString(data);
        }

        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Hashes the ASCII bytes of the input, so characters outside ASCII become '?' before
        /// hashing. The result is 32 uppercase hex characters.
        /// </summary>
        public static string CreateMD5(string input)
        {
            // Use input string to calculate MD5 hash
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                // Convert the byte array to hexadecimal string
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes and returns 64 lowercase hex characters, so the output is not
        /// directly comparable with CreateMD5's uppercase form.
        /// </summary>
        public static string CreateSHA256(string rawData)
        {
            // Create a SHA256
            using (System.Security.Cryptography.SHA256 sha256Hash = System.Security.Cryptography.SHA256.Create())
            {
                // ComputeHash - returns byte array
                byte[] bytes = sha256Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(rawData));

                // Convert byte array to a string
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder.Append(bytes[i].ToString("x2"));
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Formats with the current culture's "N2" pattern, so 1234.5 gives "1,234.50" under en-US.
        /// Null gives "0.00".
        /// </summary>
        public static object ToDecimal(decimal? amount)
        {
            return amount.HasValue ? amount.Value.ToString("N2") : "0.00";
        }

        /// <summary>
        /// Fills size random bytes and returns them as Base64. For example, 16 bytes give a
        /// 24-character string.
        /// </summary>
        public static string CreateSalt(int size)
        {
            // Generate a cryptographic random number using the cryptographic service provider
            var rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            var buff = new byte[size];
            rng.GetBytes(buff);

            // Return a Base64 string representation of the random number
            return Convert.ToBase64String(buff);
        }

        /// <summary>
        /// The password comes first and the salt second. The same pair always gives the same
        /// 64-character hash, so the salt must be stored to check a password later.
        /// </summary>
        public static string CreatePasswordHash(string pwd, string salt)
        {
            string saltAndPwd = String.Concat(pwd, salt);
            string hashedPwd = CreateSHA256(saltAndPwd);
            return hashedPwd;
        }

        public static string AesEncryptBase64(string message, string password)
        {
            // AES-256 with a key derived from the password (PBKDF2, random salt) and a random IV;
            // the result holds salt, IV and cipher text.
            byte[] data = System.Text.Encoding.ASCII.GetBytes(message);
            byte[] salt = new byte[16];
            new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(salt);
            System.Security.Cryptography.Rfc2898DeriveBytes keyBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt, 100000, System.Security.Cryptography.HashAlgorithmName.SHA256);

            System.Security.Cryptography.Aes cryptor = System.Security.Cryptography.Aes.Create();
            System.Security.Cryptography.ICryptoTransform transform = cryptor.CreateEncryptor(keyBytes.GetBytes(32), cryptor.IV);
            System.Security.Cryptography.CryptoStreamMode mode = System.Security.Cryptography.CryptoStreamMode.Write;
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();
            // Salt and IV are written in clear ahead of the cipher text. AesDecryptBase64 reads
            // them back from the first 32 bytes.
            memStream.Write(salt, 0, salt.Length);
            memStream.Write(cryptor.IV, 0, cryptor.IV.Length);
            System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memStream, transform, mode);
            cryptoStream.Write(data, 0, data.Length);
            cryptoStream.FlushFinalBlock();
            byte[] ret = new byte[memStream.Length];
            memStream.Position = 0;
            memStream.Read(ret, 0, ret.Length);
            return Convert.ToBase64String(ret);
        }

        /// <summary>
        /// Reverses AesEncryptBase64. It takes the first 16 bytes as salt and the next 16 as IV,
        /// then rebuilds the 32-byte key with the same password, iteration count and hash. For
        /// example, a 5-character message pads to one 16-byte block, giving 48 bytes in all, or 64
        /// Base64 characters.
        /// </summary>
        public static string AesDecryptBase64(string encryptedMessage, string password)
        {
            byte[] data = Convert.FromBase64String(encryptedMessage);
            byte[] salt = new byte[16];
            byte[] iv = new byte[16];
            Array.Copy(data, 0, salt, 0, salt.Length);
            Array.Copy(data, salt.Length, iv, 0, iv.Length);
            System.Security.Cryptography.Rfc2898DeriveBytes keyBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt, 100000, System.Security.Cryptography.HashAlgorithmName.SHA256);

            System.Security.Cryptography.Aes cryptor = System.Security.Cryptography.Aes.Create();
            System.Security.Cryptography.ICryptoTransform transform = cryptor.CreateDecryptor(keyBytes.GetBytes(32), iv);
            System.Security.Cryptography.CryptoStreamMode mode = System.Security.Cryptography.CryptoStreamMode.Write;
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memStream, transform, mode);

            // Only the bytes after the 32-byte prefix are cipher text. A wrong password normally
            // fails on padding at FlushFinalBlock rather than returning garbage.
            cryptoStream.Write(data, salt.Length + iv.Length, data.Length - salt.Length - iv.Length);
            cryptoStream.FlushFinalBlock();
            byte[] ret = new byte[memStream.Length];
            memStream.Position = 0;
            memStream.Read(ret, 0, ret.Length);
            string value = System.Text.Encoding.ASCII.GetString(ret);
            return value;
        }

        /// <summary>
        /// Encrypts UTF-8 text with 128-bit AES in CBC mode with PKCS7 padding and returns it as
        /// Base64. UpData is the matching decryption.
        /// </summary>
        public static string PkData(string textData, string Encryptionkey)
        {
            System.Security.Cryptography.RijndaelManaged objrij = new System.Security.Cryptography.RijndaelManaged();
            objrij.Mode = System.Security.Cryptography.CipherMode.CBC;
            objrij.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            objrij.KeySize = 0x80;
            objrij.BlockSize = 0x80;
            byte[] passBytes = System.Text.Encoding.UTF8.GetBytes(Encryptionkey);
            // The key text becomes a 16-byte key by taking its first 16 UTF-8 bytes, padding with
            // zero bytes if shorter. For example, "abc" gives 3 bytes followed by 13 zeros.
            byte[] EncryptionkeyBytes = new byte[0x10];
            int len = passBytes.Length;
            if (len >= EncryptionkeyBytes.Length)
            {
                len = EncryptionkeyBytes.Length;
            }

            Array.Copy(passBytes, EncryptionkeyBytes, len);
            objrij.Key = EncryptionkeyBytes;
            // The same 16 bytes are used as both key and IV, so the same text and key always give
            // the same output.
            objrij.IV = EncryptionkeyBytes;
            System.Security.Cryptography.ICryptoTransform objtransform = objrij.CreateEncryptor();
            byte[] textDataByte = System.Text.Encoding.UTF8.GetBytes(textData);
            return Convert.ToBase64String(objtransform.TransformFinalBlock(textDataByte, 0, textDataByte.Length));
        }

        /// <summary>
        /// Reverses PkData. It builds the 16-byte key and IV from the key text the same way, so
        /// both sides must use identical key text.
        /// </summary>
        public static string UpData(string EncryptedText, string Encryptionkey)
        {
            System.Security.Cryptography.RijndaelManaged objrij = new System.Security.Cryptography.RijndaelManaged();
            objrij.Mode = System.Security.Cryptography.CipherMode.CBC;
            objrij.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            objrij.KeySize = 0x80;
            objrij.BlockSize = 0x80;

            byte[] encryptedTextByte = Convert.FromBase64String(EncryptedText);
            byte[] passBytes = System.Text.Encoding.UTF8.GetBytes(Encryptionkey);
            byte[] EncryptionkeyBytes = new byte[0x10];
            int len = passBytes.Length;

            if (len >= EncryptionkeyBytes.Length)
            {
                len = EncryptionkeyBytes.Length;
            }

            Array.Copy(passBytes, EncryptionkeyBytes, len);

            objrij.Key = EncryptionkeyBytes;
            objrij.IV = EncryptionkeyBytes;
            // Fails with a cryptographic exception when the key text does not match the one used
            // to encrypt.
            byte[] TextByte = objrij.CreateDecryptor().TransformFinalBlock(encryptedTextByte, 0, encryptedTextByte.Length);
            return System.Text.Encoding.UTF8.GetString(TextByte);
        }

        /// <summary>
        /// Maps null to DBNull.Value so the result can be passed directly as a database parameter
        /// value. Anything else becomes its string form.
        /// </summary>
        public static object NullString(object obj)
        {
            if (obj == null) return System.DBNull.Value;
            else return obj.ToString();
        }
        public static DateTime? GetDate(object obj)
        {
            DateTime? dt = null;
            if (obj != null)
            {
                DateTime dtt;
                DateTime.TryParse(obj.ToString(), out dtt);
                // A failed parse leaves dtt at DateTime.MinValue, so both unparsable text and a
                // value that really is MinValue return null.
                if (dtt != DateTime.MinValue)
                {
                    dt = dtt;
                }
            }
            return dt;
        }

        /// <summary>
        /// Accepts only "True" or "False" in any letter case, with surrounding spaces allowed.
        /// Anything else, and null, gives false.
        /// </summary>
        public static bool GetBool(object obj)
        {
            bool b = false;
            if (obj != null)
            {
                bool.TryParse(obj.ToString(), out b);
            }
            return b;
        }
        /// <summary>
        /// Only null input gives null. Non-null text that does not parse gives 0, because TryParse
        /// leaves dd at zero.
        /// </summary>
        public static decimal? GetDecimal(object obj)
        {
            decimal? d = null;
            if (obj != null)
            {
                decimal dd;
                decimal.TryParse(obj.ToString(), out dd);
                d = dd;
            }
            return d;
        }
        /// <summary>
        /// Null or unparsable input gives 0. Text such as "12.5" also gives 0, because int.TryParse
        /// does not accept decimals.
        /// </summary>
        public static int GetInteger(object obj)
        {
            int i = 0;
            if (obj != null)
            {
                int.TryParse(obj.ToString(), out i);
            }
            return i;
        }

        /// <summary>
        /// Clamps an index past the end to the last row. For example, rowIndex 5 with 3 rows gives
        /// 2, and 0 rows gives -1. Indexes below the count, including negative ones, pass through
        /// unchanged.
        /// </summary>
        public static int GetLastRowIndex(int rowIndex, int dataCount)
        {
            if (rowIndex >= dataCount)
            {
                rowIndex = dataCount - 1;
            }
            return rowIndex;
        }

        /// <summary>
        /// Extension method that builds a table named after T, with one column per public instance
        /// property and one row per item.
        /// </summary>
        public static DataTable ToDataTable<T>(this IEnumerable<T> items)
        {
            var tb = new DataTable(typeof(T).Name);

            PropertyDescriptorCollection props =
                TypeDescriptor.GetProperties(typeof(T));

            PropertyInfo[] piT = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo pi in piT)
            {
                // Nullable types are unwrapped because a DataColumn cannot have a Nullable<T>
                // type. Missing values are stored as DBNull instead.
                tb.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
            }

            foreach (T item in items)
            {
                DataRow dr = tb.NewRow();
                foreach (PropertyDescriptor prop in props)
                    dr[prop.Name] = prop.GetValue(item) ?? DBNull.Value;

                tb.Rows.Add(dr);
            }

            return tb;
        }

        /// <summary>
        /// A missing option reads as false. A stored string other than true or false makes
        /// Convert.ToBoolean throw FormatException.
        /// </summary>
        public static bool GetOptionValue(string optionName)
        {
            var val = false;
            if (Globals.AppOptions.ContainsKey(optionName))
            {
                val = Convert.ToBoolean(Globals.AppOptions[optionName]);
            }
            return val;
        }

        #region REGEX
        public static bool IsValidEmail(string emailaddress)
        {
            Regex regex = new Regex("^([\\w.]+[@][\\w]+([.][\\w]+)+)*$");
            return regex.IsMatch(emailaddress);
        }

        /// <summary>
        /// Letters, digits and spaces only. An empty string passes.
        /// </summary>
        public static bool IsAlphanumeric(string val)
        {
            Regex regex = new Regex("^[A-Za-z0-9 ]*$");
            if (!regex.IsMatch(val))
            {
                return false;
            }
            return true;
        }

        public static bool IsAlphanumericWithSpecialChars(string val)
        {
            // Adds + - ' _ . , \ ( ) and space to letters and digits. An empty string passes.
            Regex regex = new Regex("^[A-Za-z0-9+ \\-'_.,\\\\()]*$");
            if (!regex.IsMatch(val))
            {
                return false;
            }
            return true;
        }

        public static bool IsAlphanumericWithSpecialCharsType2(string val)
        {
            // Letters, digits and + - ' / only, with no spaces. An empty string passes.
            Regex regex = new Regex("^([A-Za-z0-9+\\-'\\/](?!\\\\|\\^)+)*$");
            if (!regex.IsMatch(val))
            {
                return false;
            }
            return true;
        }

        public static bool IsAlpha(string val)
        {
            Regex regex = new Regex("^[A-Za-z]*$");
            if (!regex.IsMatch(val))
            {
                return false;
            }
            return true;
        }

        public static bool IsNumeric(string val)
        {
            // ASCII digits only, so "-1" and "1.5" fail while "" passes.
            Regex regex = new Regex("^[0-9]*$");
            if (!regex.IsMatch(val))
            {
                return false;
            }
            return true;
        }

        public static bool IsMaxLengthExceed(string val, int maxLength)
        {
            // The test is strictly greater than, so a length equal to maxLength is allowed.
            return (val.Length > maxLength);
        }

        public static string filterPlusPrefix(string val)
        {
            // Removes only one leading '+'. For example, "+6012" becomes "6012" and "++1" becomes
            // "+1".
            Regex regex = new Regex("^([+])");
            return regex.Replace(val, "");
        }
        #endregion


        #region Old Utility Functions
        /// <summary>
        /// Decodes the Base64 pattern in Globals.ConnStr and fills it with Globals.DBFile and the
        /// password from InitIV. DBFile must be set before this is called.
        /// </summary>
        public static string GetConnectionString()
        {
            var pattern = Utility.Base64Decode(Globals.ConnStr);
            var filePath = Globals.DBFile;
            return string.Format(pattern, filePath, Utility.InitIV(Globals.DGw2));
        }
        public static string GetSqlFormat(string fieldList)
        {
            var retval = "";
            var tempArr = fieldList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < tempArr.Length; i++)
            {
                retval += String.Format("[{0}]=@{1}", tempArr[i].Trim(), tempArr[i].Trim());
                if (i < tempArr.Length - 1) retval += ", ";
            }

            return retval;
        }

        /// <summary>
        /// Encrypts text with PkData under the key decoded from Globals.DKey. UpData with the same
        /// key turns it back, which is how InitIV reads Globals.DPx.
        /// </summary>
        public static string EncodeDBPwd(string _newpwd)
        {
            var k = Utility.Base64Decode(Globals.DKey);
            return PkData(_newpwd, k);
        }

        /// <summary>
        /// Runs gpg hidden with all three standard streams redirected and returns its exit code.
        /// The output path and decrypt arguments come from GPGDecryptCmd. The collected text from
        /// gpg is returned through message.
        /// </summary>
        public static int GPGDecryptFile(string GPGexeFile, string TmpFileName, string exportFilename, string enckey, string passwd, out string message)
        {
            var msg = "";

            // Start the child process.
            System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();
            p.RedirectStandardError = true;
            p.UseShellExecute = false;
            p.RedirectStandardOutput = true;
            p.CreateNoWindow = true;
            p.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            p.FileName = GPGexeFile;
            p.RedirectStandardInput = true;
            p.Arguments = string.Format(Globals.GPGDecryptCmd, enckey, exportFilename, TmpFileName);
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(p);
            // passwd is expected in Base64. It is decoded and sent as one line on standard input.
            // Closing the stream afterwards lets gpg see the end of the passphrase.
            process.StandardInput.WriteLine(Utility.Base64Decode(passwd));
            process.StandardInput.Close();

            // Read the error first
            while (!process.StandardError.EndOfStream)
            {
                // Error lines are read in full first, then output lines. All are joined without
                // separators.
                string line = process.StandardError.ReadLine();
                System.Diagnostics.Debug.WriteLine(line);
                msg += line;
            }

            while (!process.StandardOutput.EndOfStream)
            {
                string line = process.StandardOutput.ReadLine();
                System.Diagnostics.Debug.WriteLine(line);
                msg += line;
            }
            message = msg;
            // Waits for the process to exit after both streams reach their end. ExitCode is read
            // before Dispose because it is no longer available afterwards.
            process.WaitForExit();
            int exitCode = process.ExitCode;
            process.Dispose();
            return exitCode;
        }

        /// <summary>
        /// Only checks that the given file exists; it does not try a decryption.
        /// </summary>
        public static bool GPGCanDecryptFile(string filetocheck)
        {
            if (System.IO.File.Exists(filetocheck)) return true;
            return false;
        }
        #endregion
    }
}
