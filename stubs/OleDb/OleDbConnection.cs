// A plain stand-in for System.Data.OleDb.OleDbConnection over the Access (ACE) engine, not the real
// thing: Linux has no Access engine, so the database file named by "Data Source=" in the connection
// string is opened with SQLite (Mono.Data.Sqlite). The rest of the string (provider, user, database
// password) is ignored. Only the members the data parts call are here.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public OleDbConnection(string connectionString)
        {
            string file = "";
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    file = part.Substring(eq + 1).Trim();
            }
            // Like the Access engine, a missing file is an error on Open, not a new empty database.
            Inner = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, FailIfMissing = true }.ToString());
        }

        public ConnectionState State { get { return Inner.State; } }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }

        public OleDbCommand CreateCommand() { return new OleDbCommand { Connection = this }; }

        public void Dispose() { Inner.Dispose(); }
    }
}
