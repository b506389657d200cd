// A plain stand-in for System.Data.OleDb.OleDbDataAdapter, not the real thing: Fill runs the select
// command on SQLite (Mono.Data.Sqlite), whose columns take the .NET type of the declared column type
// (BOOLEAN as Boolean, DATETIME as DateTime, CURRENCY as Decimal), as the Access engine gave them.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            using (SqliteCommand cmd = SelectCommand.Build())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
            {
                return adapter.Fill(dataTable);
            }
        }
    }
}
