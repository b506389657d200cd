/*
 * Runs gpg.exe as a hidden child process to encrypt a file, decrypt a file or import a key file,
 * filling fixed argument templates with values escaped by EscapeArgument and QuoteArgument. Each
 * public method redirects stderr and stdout, reads stderr to its end and then stdout, and joins
 * the lines without separators. It then waits for exit and returns a one-entry dictionary that
 * maps the exit code to that text. Decryption also writes the passphrase to standard input and
 * closes it before any output is read.
 */
using System.Diagnostics;
using System.Text;

namespace PaymentConversionTool
{
	public class GPGHelper
	{
		/// <summary>
		/// The executable path is built by plain concatenation, so this must end with a backslash.
		/// </summary>
		private const string GPGPath = "D:\\GNUPGHome\\";
		private const string GPGExe = "gpg.exe";
		/// <summary>
		/// The template already puts quotes around {1} and {2}, so those values only pass through
		/// EscapeArgument, while {0} receives a value that QuoteArgument has already quoted.
		/// </summary>
		private const string GPGEncryptCmd = "--recipient {0} --always-trust --armor --yes --output \"{1}\" --encrypt \"{2}\"";
		/// <summary>
		/// --passphrase-fd 0 makes gpg read the passphrase from descriptor 0, which is standard
		/// input; that is why the decrypt method redirects input.
		/// </summary>
		private const string GPGDecryptCmd = "--recipient {0} --passphrase-fd 0 --always-trust --armor --yes --output \"{1}\" --decrypt \"{2}\"";
		/// <summary>
		/// No quotes appear here because QuoteArgument adds them around the file name.
		/// </summary>
		private const string GPGImportCmd = "--import {0}";
		/// <summary>
		/// Encrypts TmpFileName to the key named by enckey and writes ASCII-armored output to
		/// exportFilename.
		/// </summary>
		public static System.Collections.Generic.Dictionary<int, string> GPGEncryptFile(string TmpFileName, string exportFilename, string enckey)
		{
			System.Collections.Generic.Dictionary<int, string> dictionary = new System.Collections.Generic.Dictionary<int, string>();
			string messages = "";
            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
			processStartInfo.RedirectStandardError = true;
			processStartInfo.UseShellExecute = false;
			processStartInfo.RedirectStandardOutput = true;
			processStartInfo.CreateNoWindow = true;
			processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			processStartInfo.FileName = GPGPath + GPGExe;
			processStartInfo.Arguments = string.Format(GPGEncryptCmd, QuoteArgument(enckey), EscapeArgument(exportFilename), EscapeArgument(TmpFileName));
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(processStartInfo);
			// Stderr is drained completely before stdout is read, and each line is appended with
			// no newline between lines.
			while (!process.StandardError.EndOfStream)
			{
				string errorLine = process.StandardError.ReadLine();
				System.Diagnostics.Debug.WriteLine(errorLine);
				messages += errorLine;
			}
			while (!process.StandardOutput.EndOfStream)
			{
				string outputLine = process.StandardOutput.ReadLine();
				System.Diagnostics.Debug.WriteLine(outputLine);
				messages += outputLine;
			}
			process.WaitForExit();
			// The dictionary only ever holds this one entry, so a caller reads the exit code from
			// its single key; gpg returns 0 on success.
			dictionary[process.ExitCode] = messages;
			process.Dispose();
			return dictionary;
		}
		/// <summary>
		/// Decrypts TmpFileName into exportFilename. The passphrase is written to gpg's standard
		/// input, not the command line. The result has the same single-entry shape as the encrypt method.
		/// </summary>
		public static System.Collections.Generic.Dictionary<int, string> GPGDecryptFile(string TmpFileName, string exportFilename, string enckey, string passwd)
		{
			System.Collections.Generic.Dictionary<int, string> dictionary = new System.Collections.Generic.Dictionary<int, string>();
			string messages = "";
            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
			processStartInfo.RedirectStandardError = true;
			processStartInfo.UseShellExecute = false;
			processStartInfo.RedirectStandardOutput = true;
			processStartInfo.CreateNoWindow = true;
			processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			processStartInfo.FileName = GPGPath + GPGExe;
			processStartInfo.RedirectStandardInput = true;
			processStartInfo.Arguments = string.Format(GPGDecryptCmd, QuoteArgument(enckey), EscapeArgument(exportFilename), EscapeArgument(TmpFileName));
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(processStartInfo);
			process.StandardInput.WriteLine(passwd);
			// Closing the stream signals end of input, so gpg does not wait for more passphrase
			// data.
			process.StandardInput.Close();
			while (!process.StandardError.EndOfStream)
			{
				string errorLine = process.StandardError.ReadLine();
				System.Diagnostics.Debug.WriteLine(errorLine);
				messages += errorLine;
			}
			while (!process.StandardOutput.EndOfStream)
			{
				string outputLine = process.StandardOutput.ReadLine();
				System.Diagnostics.Debug.WriteLine(outputLine);
				messages += outputLine;
			}
			process.WaitForExit();
			dictionary[process.ExitCode] = messages;
			process.Dispose();
			return dictionary;
		}
		/// <summary>
		/// Imports keys from the given file into gpg's keyring, with the same result shape as
		/// encryption.
		/// </summary>
		public static System.Collections.Generic.Dictionary<int, string> GPGImportKeyRing(string keyringFileName)
		{
			System.Collections.Generic.Dictionary<int, string> dictionary = new System.Collections.Generic.Dictionary<int, string>();
			string messages = "";
            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
			processStartInfo.RedirectStandardError = true;
			processStartInfo.UseShellExecute = false;
			processStartInfo.RedirectStandardOutput = true;
			processStartInfo.CreateNoWindow = true;
			processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			processStartInfo.FileName = GPGPath + GPGExe;
			processStartInfo.Arguments = string.Format(GPGImportCmd, QuoteArgument(keyringFileName));
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(processStartInfo);
			while (!process.StandardError.EndOfStream)
			{
				string errorLine = process.StandardError.ReadLine();
				System.Diagnostics.Debug.WriteLine(errorLine);
				messages += errorLine;
			}
			while (!process.StandardOutput.EndOfStream)
			{
				string outputLine = process.StandardOutput.ReadLine();
				System.Diagnostics.Debug.WriteLine(outputLine);
				messages += outputLine;
			}
			process.WaitForExit();
			dictionary[process.ExitCode] = messages;
			process.Dispose();
			return dictionary;
		}
		private static string QuoteArgument(string value)
		{
			// A null value concatenates as empty, so null or "" becomes a pair of quotes.
			return "\"" + EscapeArgument(value) + "\"";
		}
		/// <summary>
		/// Escapes a value for use inside double quotes under Windows argument rules, where
		/// backslashes are literal unless they come before a quote. For example, a\"b becomes
		/// a\\\"b, and C:\dir\ becomes C:\dir\\ so that the closing quote stays unescaped.
		/// </summary>
		private static string EscapeArgument(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			StringBuilder builder = new StringBuilder();
			int backslashes = 0;
			foreach (char c in value)
			{
				if (c == '\\')
				{
					backslashes++;
					continue;
				}
				if (c == '"')
				{
					// The pending backslashes are doubled so each stays literal, and one more is
					// added to escape the quote itself.
					builder.Append('\\', backslashes * 2 + 1);
					builder.Append('"');
				}
				else
				{
					builder.Append('\\', backslashes);
					builder.Append(c);
				}
				backslashes = 0;
			}
			// Trailing backslashes are doubled because the caller's closing quote comes right
			// after them.
			builder.Append('\\', backslashes * 2);
			return builder.ToString();
		}
	}
}
