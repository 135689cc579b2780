// Stands in for System.Data.SqlServerCe.SqlCeCommand (SQL Server Compact): runs SQL CE text, or
// opens a whole table (CommandType.TableDirect), on SQLite.
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SQLiteCommand inner = new SQLiteCommand();
        private readonly SqlCeParameterCollection parameters;
        private SqlCeConnection connection;
        private CommandType commandType = CommandType.Text;

        public SqlCeCommand()
        {
            parameters = new SqlCeParameterCollection(inner.Parameters);
        }

        /// <summary>SQL CE text, or a table name when CommandType is TableDirect.</summary>
        public override string CommandText { get; set; }

        public override CommandType CommandType
        {
            get { return commandType; }
            set
            {
                if (value == CommandType.StoredProcedure)
                    throw new ArgumentException("SQL CE has no stored procedures.");
                commandType = value;
            }
        }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlCeConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SqlCeConnection)value; }
        }

        public new SqlCeParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (SQLiteTransaction)value; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            return Bound(null).ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return Bound(null).ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SQLiteCommand command = Bound(null);
            if (!SqlCeDialect.ReadsSchema(CommandText))
                return command.ExecuteReader(behavior);

            // SQLite refuses to drop a table while a statement is reading the table list, so that
            // list is read whole first (DROP TABLE for each listed table is what callers do).
            var table = new DataTable();
            using (DbDataReader reader = command.ExecuteReader(behavior))
                table.Load(reader);
            return table.CreateDataReader();
        }

        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            return new SqlCeResultSet(this, options);
        }

        /// <summary>
        /// The SQLite command bound to the open connection with the SQLite form of CommandText, or
        /// with the given SQLite text.
        /// </summary>
        internal SQLiteCommand Bound(string sqliteText)
        {
            if (connection == null)
                throw new InvalidOperationException("The command has no connection.");
            if (string.IsNullOrEmpty(CommandText) && sqliteText == null)
                throw new InvalidOperationException("The command text is not set.");
            string text = sqliteText ?? (commandType == CommandType.TableDirect
                ? "SELECT * FROM " + SqlCeDialect.QuoteName(CommandText)
                : SqlCeDialect.Translate(CommandText));
            // SQLite refuses to change either while a reader of this command is open.
            if (inner.Connection != connection.Inner)
                inner.Connection = connection.Inner;
            if (inner.CommandText != text)
                inner.CommandText = text;
            // SQL CE matches parameter names regardless of case or of a missing '@'; SQLite does not.
            var placeholders = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(text, @"@\w+"))
                placeholders[m.Value.Substring(1)] = m.Value;
            foreach (SQLiteParameter parameter in inner.Parameters)
            {
                string name;
                if (parameter.ParameterName != null && placeholders.TryGetValue(parameter.ParameterName.TrimStart('@'), out name))
                    parameter.ParameterName = name;
            }
            return inner;
        }

        /// <summary>Another SQLite command on the same connection and transaction.</summary>
        internal SQLiteCommand CreateSibling(string sqliteText)
        {
            return new SQLiteCommand(sqliteText, connection.Inner, inner.Transaction);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The parameters of a SqlCeCommand, kept by its SQLite command.</summary>
    public sealed class SqlCeParameterCollection
    {
        private readonly SQLiteParameterCollection inner;

        internal SqlCeParameterCollection(SQLiteParameterCollection inner)
        {
            this.inner = inner;
        }

        public DbParameter Add(string parameterName, object value)
        {
            return inner.AddWithValue(parameterName, value);
        }
    }
}
