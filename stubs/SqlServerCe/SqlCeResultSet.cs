// Stands in for System.Data.SqlServerCe.SqlCeResultSet (SQL Server Compact): the rows of one table
// (TableDirect, or "SELECT * FROM table ..."), read by ordinal or name, with rows updated in place
// and new rows inserted from a SqlCeUpdatableRecord. Here it holds a snapshot of the rows read from
// SQLite, each with its rowid, and writes changes back with UPDATE/INSERT.
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeResultSet : IDisposable
    {
        private static readonly Regex SelectAllFromTable = new Regex(
            @"^\s*SELECT\s+\*\s+FROM\s+(\[[^\]]+\]|""[^""]+""|\w+)(.*)$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly SqlCeCommand command;
        private readonly ResultSetOptions options;
        private readonly string table;
        private readonly string[] names;
        private readonly List<long> rowIds = new List<long>();
        private readonly List<object[]> rows = new List<object[]>();
        private readonly HashSet<int> changed = new HashSet<int>();
        private int position = -1;
        private bool closed;

        internal SqlCeResultSet(SqlCeCommand command, ResultSetOptions options)
        {
            this.command = command;
            // Only the Updatable flag is ever tested; Scrollable changes nothing here, since this
            // set is moved only forward through Read.
            this.options = options;

            string sql;
            if (command.CommandType == CommandType.TableDirect)
            {
                table = SqlCeDialect.QuoteName(command.CommandText);
                sql = "SELECT rowid, * FROM " + table;
            }
            else
            {
                string translated = SqlCeDialect.Translate(command.CommandText);
                Match match = SelectAllFromTable.Match(translated);
                if (match.Success)
                {
                    table = match.Groups[1].Value;
                    sql = "SELECT rowid, * FROM " + table + match.Groups[2].Value;
                }
                else
                {
                    sql = translated;
                }
            }

            int first = table != null ? 1 : 0;
            // Every row is read here at once into an in-memory snapshot, unlike SQL Server
            // Compact, whose result set is a cursor that fetches rows from the engine as it moves.
            using (var reader = command.Bound(sql).ExecuteReader())
            {
                names = new string[reader.FieldCount - first];
                for (int i = 0; i < names.Length; i++)
                    names[i] = reader.GetName(i + first);

                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    rowIds.Add(first == 1 ? Convert.ToInt64(values[0]) : -1);
                    rows.Add(values.Skip(first).ToArray());
                }
            }
        }

        public int FieldCount
        {
            get { return names.Length; }
        }

        public bool Read()
        {
            if (closed)
                throw new InvalidOperationException("The result set is closed.");
            changed.Clear();
            if (position < rows.Count)
                position++;
            return position < rows.Count;
        }

        public object this[int ordinal]
        {
            get { return Current[ordinal]; }
        }

        public object this[string name]
        {
            get { return Current[GetOrdinal(name)]; }
        }

        public int GetOrdinal(string name)
        {
            for (int i = 0; i < names.Length; i++)
                if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase))
                    return i;
            throw new IndexOutOfRangeException(name);
        }

        /// <summary>Changes a value of the current row; Update writes the changes.</summary>
        public void SetValue(int ordinal, object value)
        {
            CheckUpdatable();
            object[] row = Current;
            if (ordinal < 0 || ordinal >= names.Length)
                throw new IndexOutOfRangeException(ordinal.ToString());
            row[ordinal] = value ?? DBNull.Value;
            changed.Add(ordinal);
        }

        public void Update()
        {
            CheckUpdatable();
            object[] row = Current;
            if (table == null)
                throw new InvalidOperationException("The result set is not over one table.");
            if (changed.Count == 0)
                return;

            var sql = new StringBuilder("UPDATE ").Append(table).Append(" SET ");
            using (SQLiteCommand update = command.CreateSibling(null))
            {
                int n = 0;
                foreach (int ordinal in changed)
                {
                    if (n > 0)
                        sql.Append(", ");
                    sql.Append(SqlCeDialect.QuoteName(names[ordinal])).Append(" = @p").Append(n);
                    update.Parameters.AddWithValue("@p" + n, row[ordinal]);
                    n++;
                }
                sql.Append(" WHERE rowid = @rowid");
                update.Parameters.AddWithValue("@rowid", rowIds[position]);
                update.CommandText = sql.ToString();
                update.ExecuteNonQuery();
            }
            changed.Clear();
        }

        public SqlCeUpdatableRecord CreateRecord()
        {
            return new SqlCeUpdatableRecord(names);
        }

        /// <summary>Inserts a row holding the record's values; columns left to default get theirs.</summary>
        public void Insert(SqlCeUpdatableRecord record)
        {
            CheckUpdatable();
            if (table == null)
                throw new InvalidOperationException("The result set is not over one table.");

            using (SQLiteCommand insert = command.CreateSibling(null))
            {
                var columns = new List<string>();
                var values = new List<string>();
                for (int i = 0; i < names.Length; i++)
                {
                    if (record.IsSetAsDefault(i))
                        continue;
                    columns.Add(SqlCeDialect.QuoteName(names[i]));
                    values.Add("@p" + i);
                    insert.Parameters.AddWithValue("@p" + i, record.GetValue(i));
                }
                insert.CommandText = columns.Count == 0
                    ? "INSERT INTO " + table + " DEFAULT VALUES"
                    : "INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", values) + ")";
                insert.ExecuteNonQuery();
            }
        }

        public void Close()
        {
            closed = true;
        }

        public void Dispose()
        {
            Close();
        }

        private object[] Current
        {
            get
            {
                if (closed)
                    throw new InvalidOperationException("The result set is closed.");
                if (position < 0 || position >= rows.Count)
                    throw new InvalidOperationException("There is no current row.");
                return rows[position];
            }
        }

        private void CheckUpdatable()
        {
            if ((options & ResultSetOptions.Updatable) == 0)
                throw new InvalidOperationException("The result set was not opened Updatable.");
        }
    }
}
