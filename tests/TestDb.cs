// The database fixture of the tests, for every test class that touches the database or Globals.
//
//   string dir = TestDb.Fresh();
//       Makes a new database file from PaymentConversionTool/schema.sql (with its seed rows) in a
//       new temp folder, named as App.config's DatabaseFile, and sets Globals as the program's start
//       would: DBFile (the full path), DPx and GPGPath as CommonHelper.ReadConfigFile() sets them from
//       the shipped App.config (GPGPath seen from the test output folder, which sits at the same depth
//       as the program's), CompanyName = TestDb.Company as profile.dat gives it, nobody signed in and
//       no AppOptions. Returns the folder. The folder of the previous Fresh() is removed.
//   int n = TestDb.Exec("UPDATE [User] SET RowStatus=? WHERE UserId=?", "P", "user1");
//       Runs SQL on that file, values bound to the '?' markers in order, for rows the code never
//       writes ([SuperUser]) or a state a test needs; returns the rows touched.
//   TestDb.InDir(dir, () => ...);
//       Runs the action with dir as the working directory (profile.dat and the relative DatabaseFile
//       are read from it), then restores the previous one.
//
// The test host reads the shipped App.config (tests csproj: AppConfig), so a test can also run
// CommonHelper.ReadConfigFile() itself inside InDir(TestDb.Fresh(), ...).
// Seed rows: admin / Admin@12345 (Administrator), user1 / User@12345 (User of TestDb.Company, all
// permissions), the company profile TestDb.Company, the AppSettings parameters, six countries.
// Globals are static, so the tests of this assembly do not run in parallel.
using System;
using System.Configuration;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PaymentConversionTool.Tests
{
    public static class TestDb
    {
        public const string Company = "Demo Company Sdn Bhd";
        private static string lastDir;

        public static string Fresh()
        {
            if (lastDir != null)
            {
                try { Directory.Delete(lastDir, true); } catch (IOException) { }
            }
            string dir = Path.Combine(Path.GetTempPath(), "pct-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            lastDir = dir;

            string file = Path.Combine(dir, ConfigurationManager.AppSettings["DatabaseFile"]);
            using (var conn = new SqliteConnection("Data Source=" + file))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(File.ReadAllText(Path.Combine(RepoRoot(), "PaymentConversionTool", "schema.sql")), conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }

            Globals.DBFile = file;
            Globals.DPx = ConfigurationManager.AppSettings["DBPassword"];
            Globals.GPGPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["GPGPath"])) + Path.DirectorySeparatorChar;
            Globals.CompanyName = Company;
            Globals.UserId = "";
            Globals.UserName = "";
            Globals.ActiveUser = null;
            Globals.ActiveCompany = null;
            Globals.IsAdmin = false;
            Globals.IsMasterLogin = false;
            Globals.IsPasswordExpired = false;
            Globals.AppOptions.Clear();
            return dir;
        }

        public static int Exec(string sql, params object[] values)
        {
            using (var conn = new SqliteConnection("Data Source=" + Globals.DBFile))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(sql, conn))
                {
                    foreach (object v in values) cmd.Parameters.Add(new SqliteParameter { Value = v });
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        public static void InDir(string dir, Action action)
        {
            string old = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(dir);
            try { action(); }
            finally { Directory.SetCurrentDirectory(old); }
        }

        private static string RepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "PaymentConversionTool", "schema.sql"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }
}
