using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace PaymentConversionTool.Tests
{
    /// <summary>
    /// Test helper: the test key pair (uid mygiro_normal), made once by stubs/gpg/make-test-key.sh
    /// in the GNUPGHOME "gnupg" beside the test assembly, and set as GNUPGHOME for this process and
    /// so for the gpg stand-in it runs. Later runs reuse the key and its gpg-agent, so no agent is
    /// left behind per run. Call Ensure() before anything runs gpg.
    /// </summary>
    public static class GpgKey
    {
        static readonly Lazy<string> home = new Lazy<string>(Make);

        public static void Ensure()
        {
            Environment.SetEnvironmentVariable("GNUPGHOME", home.Value);
        }

        /// <summary>
        /// A gpg.exe in dir/gpg that runs the given shell lines, then the gpg stand-in with the
        /// program's arguments and standard input. Returns that folder as GPGPath takes it.
        /// </summary>
        public static string Wrapped(string dir, string lines)
        {
            string gpgDir = Path.Combine(dir, "gpg"), exe = Path.Combine(gpgDir, "gpg.exe");
            string stub = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["GPGPath"], "gpg.exe"));
            Directory.CreateDirectory(gpgDir);
            File.WriteAllText(exe, "#!/bin/sh\n" + lines + "\nexec \"" + stub + "\" \"$@\"\n");
            Process.Start(new ProcessStartInfo("chmod", "+x \"" + exe + "\"") { UseShellExecute = false }).WaitForExit();
            return gpgDir + Path.DirectorySeparatorChar;
        }

        static string Make()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gnupg");
            Directory.CreateDirectory(dir);
            // No passphrase caching, as with the gpg 1.x the program was written for, so a wrong
            // passphrase fails even after a right one.
            File.WriteAllText(Path.Combine(dir, "gpg-agent.conf"), "default-cache-ttl 0\nmax-cache-ttl 0\n");
            Environment.SetEnvironmentVariable("GNUPGHOME", dir);
            string stubDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["GPGPath"]);
            Process p = Process.Start(new ProcessStartInfo("/bin/sh", "\"" + Path.Combine(stubDir, "make-test-key.sh") + "\"") { UseShellExecute = false });
            p.WaitForExit();
            if (p.ExitCode != 0) throw new Exception("make-test-key.sh failed with code " + p.ExitCode);
            return dir;
        }
    }
}
