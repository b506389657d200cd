// A plain stand-in for System.Data.OleDb.OleDbCommand and OleDbParameterCollection over the Access
// (ACE) engine, not the real thing: the SQL runs on SQLite (Mono.Data.Sqlite), after doing what the
// Access engine did for this code:
// - the Access dialect used here: SELECT TOP n (as LIMIT n), LCASE, Year(...), Date(),
//   Select @@Identity, and the ALTER COLUMN ID number / AUTOINCREMENT pair that resets the counter;
// - markers "?" and "@name" bind by position, never by name. Extra parameters are ignored; with fewer
//   parameters than markers, each distinct @name takes one parameter in order of first appearance;
// - a value bound to a column (INSERT column list, or "[Col]=marker") is converted to the column's
//   declared type: DATETIME from culture date text or DateTime, BOOLEAN from bool, CURRENCY from
//   culture decimal text, INTEGER from integer text;
// - ExecuteScalar gives counts and ids as Int32, ExecuteNonQuery the number of rows touched.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbParameterCollection
    {
        internal readonly List<KeyValuePair<string, object>> Items = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// AddWithValue returns nothing in this stub, unlike OleDbParameterCollection.AddWithValue,
        /// which returns the new OleDbParameter.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            Items.Add(new KeyValuePair<string, object>(parameterName, value));
        }
    }

    internal class OleDbCommand
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly Regex AlterId = new Regex(@"^\s*ALTER\s+TABLE\s+\[?(\w+)\]?\s+ALTER\s+COLUMN\s+ID\s+(\w+)\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Year = new Regex(@"\bYear\s*\(((?:[^()]|\([^()]*\))*)\)", RegexOptions.IgnoreCase);
        private static readonly Regex Insert = new Regex(@"^\s*INSERT\s+INTO\s+\S+\s*\(([^)]*)\)", RegexOptions.IgnoreCase);
        private static readonly Regex Table = new Regex(@"\b(?:INTO|UPDATE|FROM)\s+\[?(\w+)\]?", RegexOptions.IgnoreCase);
        private static readonly Regex ColumnEquals = new Regex(@"\[?(\w+)\]?\s*=\s*$", RegexOptions.RightToLeft);

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public int ExecuteNonQuery()
        {
            Match alter = AlterId.Match(CommandText);
            // Here an ALTER COLUMN ID to any type other than AUTOINCREMENT runs nothing and
            // returns 0, whereas Access changes the column's type.
            if (alter.Success)
            {
                // "number" drops the AutoNumber and "AUTOINCREMENT" brings it back from 1.
                if (!alter.Groups[2].Value.Equals("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase)) return 0;
                using (SqliteCommand reset = new SqliteCommand("DELETE FROM sqlite_sequence WHERE name=@t", Connection.Inner))
                {
                    reset.Parameters.AddWithValue("@t", alter.Groups[1].Value);
                    return reset.ExecuteNonQuery();
                }
            }
            using (SqliteCommand cmd = Build())
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand cmd = Build())
            {
                object value = cmd.ExecuteScalar();
                return value is long ? (object)Convert.ToInt32(value) : value;
            }
        }

        internal SqliteCommand Build()
        {
            string sql = CommandText;
            Match top = Top.Match(sql);
            if (top.Success) sql = "SELECT " + top.Groups[2].Value.TrimEnd() + " LIMIT " + top.Groups[1].Value;
            sql = Regex.Replace(sql, @"\bLCASE\s*\(", "lower(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bDate\(\)", "date('now','localtime')", RegexOptions.IgnoreCase);
            sql = Year.Replace(sql, "CAST(strftime('%Y',$1) AS INTEGER)");
            sql = Regex.Replace(sql, "@@Identity", "last_insert_rowid()", RegexOptions.IgnoreCase);

            // Markers, skipping [names] and 'text'.
            var starts = new List<int>();
            var names = new List<string>();
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '[' || c == '\'')
                {
                    int end = sql.IndexOf(c == '[' ? ']' : '\'', i + 1);
                    i = end < 0 ? sql.Length : end;
                }
                else if (c == '?')
                {
                    starts.Add(i);
                    names.Add("?");
                }
                else if (c == '@' && i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_'))
                {
                    int j = i + 1;
                    while (j < sql.Length && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_')) j++;
                    starts.Add(i);
                    names.Add(sql.Substring(i, j - i));
                    i = j - 1;
                }
            }

            List<KeyValuePair<string, object>> given = Parameters.Items;
            var values = new object[starts.Count];
            if (given.Count >= starts.Count)
            {
                for (int k = 0; k < starts.Count; k++) values[k] = given[k].Value;
            }
            else
            {
                var distinct = new List<string>();
                foreach (string n in names)
                    if (!distinct.Contains(n)) distinct.Add(n);
                if (names.Contains("?") || distinct.Count != given.Count)
                    throw new InvalidOperationException("No value given for one or more required parameters.");
                for (int k = 0; k < starts.Count; k++) values[k] = given[distinct.IndexOf(names[k])].Value;
            }

            // The column each marker fills, for the conversion to its declared type.
            var columns = new string[starts.Count];
            Match insert = Insert.Match(sql);
            string[] insertColumns = insert.Success ? insert.Groups[1].Value.Split(',') : new string[0];
            for (int k = 0; k < starts.Count; k++)
            {
                if (insert.Success && starts[k] > insert.Index + insert.Length)
                {
                    if (k < insertColumns.Length) columns[k] = insertColumns[k].Trim().Trim('[', ']');
                }
                else
                {
                    Match col = ColumnEquals.Match(sql.Substring(0, starts[k]));
                    if (col.Success) columns[k] = col.Groups[1].Value;
                }
            }
            Dictionary<string, string> types = Array.Exists(columns, c => c != null) ? ColumnTypes(sql) : new Dictionary<string, string>();

            var text = new StringBuilder(sql);
            var cmd = new SqliteCommand(Connection.Inner);
            for (int k = starts.Count - 1; k >= 0; k--)
            {
                text.Remove(starts[k], names[k].Length).Insert(starts[k], "@p" + k);
                string type;
                if (columns[k] == null || !types.TryGetValue(columns[k], out type)) type = "";
                cmd.Parameters.AddWithValue("@p" + k, ToColumnType(values[k], type));
            }
            cmd.CommandText = text.ToString();
            return cmd;
        }

        private Dictionary<string, string> ColumnTypes(string sql)
        {
            var types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Match table = Table.Match(sql);
            if (!table.Success) return types;
            using (SqliteCommand cmd = new SqliteCommand("SELECT name, type FROM pragma_table_info(@t)", Connection.Inner))
            {
                cmd.Parameters.AddWithValue("@t", table.Groups[1].Value);
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read()) types[reader.GetString(0)] = reader.GetString(1).ToUpperInvariant();
                }
            }
            return types;
        }

        private static object ToColumnType(object value, string type)
        {
            if (value == null || value is DBNull) return DBNull.Value;
            string s = value as string;
            switch (type)
            {
                case "DATETIME":
                    DateTime d = s != null ? DateTime.Parse(s, CultureInfo.CurrentCulture) : Convert.ToDateTime(value);
                    return d.ToString(DateFormat, CultureInfo.InvariantCulture);
                case "BOOLEAN":
                    return (s != null ? bool.Parse(s) : Convert.ToBoolean(value)) ? 1 : 0;
                case "CURRENCY":
                    return s != null ? decimal.Parse(s, CultureInfo.CurrentCulture) : Convert.ToDecimal(value);
                case "INTEGER":
                    return s != null ? long.Parse(s, CultureInfo.CurrentCulture) : value;
            }
            if (value is bool) return (bool)value ? 1 : 0;
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            return value;
        }
    }
}
