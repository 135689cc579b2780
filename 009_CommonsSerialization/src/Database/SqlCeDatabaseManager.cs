/*
 * Manages one SQL Server Compact database file. It opens and closes a single shared connection on
 * demand and hands out command wrappers bound to it. It can also rebuild the schema by dropping
 * every existing table and running a creation script split at "GO;" markers. Nested wrappers adapt
 * the SQL Server Compact command, result set and updatable record types to the library's abstract
 * DbCommandCreator, ResultSet and UpdatableRecord, each call passing straight through. A private
 * state flag records whether the shared connection is open, and CreateCommand and
 * InitializeDatabase guard it together with the connection under stateChangeLock. Reset and Save
 * do no database work; they only notify subscribers.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Data.SqlTypes;
using System.IO;

using Commons.Serialization.Database;

// ReSharper disable once CheckNamespace
namespace Commons.Serialization.Database
{
    // ReSharper disable once RedundantExtendsListEntry
    public class SqlCeDatabaseManager : IDatabaseManager
    {
        #region embedded types

        /// <summary>
        /// Tracks whether the connection field holds an open connection. Besides the constructor,
        /// only OpenConnection and CloseConnection change it.
        /// </summary>
        private enum ConnectionState
        {
            Closed,
            Opened
        }

        /// <summary>
        /// Keeps its own SqlCeCommand reference, because parameter binding and ExecuteResultSet
        /// need members that the base class's private IDbCommand field does not expose.
        /// </summary>
        private class SqlCeDbCommandCreator : DbCommandCreator
        {
            private readonly SqlCeCommand command;

            internal SqlCeDbCommandCreator(
                SqlCeCommand command)
                 : base(command)
            {
                this.command = command;
            }

            #region Overrides of DbCommandCreator

            public override DbCommandCreator AddParameter(
                string parameterName,
                object value)
            {
                lock (this)
                {
                    // Adds a parameter carrying the value. Returning this lets calls chain, e.g.
                    // CreateCommand(q).AddParameter("@a", 1).AddParameter("@b", 2).
                    command.Parameters.Add(parameterName, value);
                    return this;
                }
            }

            public override ResultSet ExecuteResultSet(
                ResultSetOptions options)
            {
                lock (this)
                {
                    // Each call wraps a new SqlCeResultSet. Disposing the returned wrapper closes
                    // and disposes the native result set. If the wrapper is never disposed, its
                    // finalizer calls Close instead.
                    return new SqlCeResultSetWrapper(
                        command.ExecuteResultSet(options));
                }
            }

            #endregion
        }

        private class SqlCeResultSetWrapper : ResultSet
        {
            private readonly SqlCeResultSet resultSet;

            public SqlCeResultSetWrapper(
                SqlCeResultSet resultSet)
            {
                this.resultSet = resultSet;
            }

            /// <summary>
            /// Covers a wrapper collected without Dispose. An explicit Dispose suppresses this
            /// finalizer through the base class, so the finalizer's Close does not repeat it.
            /// </summary>
            ~SqlCeResultSetWrapper()
            {
                Close();
            } 

            #region Implementation of ResultSet

            public override UpdatableRecord CreateRecord()
            {
                return new SqlCeUpdatableRecordWrapper(
                    resultSet.CreateRecord());
            }

            public override void Insert(UpdatableRecord record)
            {
                // Only this wrapper type carries the native record that SqlCeResultSet.Insert
                // needs. Since it is private and built only in CreateRecord, records must come
                // from CreateRecord. Any other UpdatableRecord subclass, or null, gives a null
                // cast and an ArgumentException.
                SqlCeUpdatableRecordWrapper wrapper = record
                        as SqlCeUpdatableRecordWrapper;

                if (wrapper == null)
                    throw new ArgumentException(
                        "Unsupported record type.");

                resultSet.Insert(wrapper.Record);
            }

            public override void Close()
            {
                // Closing comes before disposal, and this is the path that both ResultSet.Dispose
                // and the finalizer reach.
                resultSet.Close();
                resultSet.Dispose();
            }

            public override bool Read()
            {
                return resultSet.Read();
            }

            public override object this[int index]
            {
                get
                {
                    return resultSet[index];
                }
                set
                {
                    // Writes into the current row only. The change reaches the table when Update
                    // is called on this result set.
                    resultSet.SetValue(index, value);
                }
            }

            public override object this[string name]
            {
                get
                {
                    return resultSet[name];
                }
                set
                {
                    // SetValue accepts only a column position, so the name is turned into an
                    // ordinal first. An unknown name fails in GetOrdinal before anything is
                    // written.
                    resultSet.SetValue(
                        resultSet.GetOrdinal(name),
                        value);
                }
            }

            #endregion

            public override void Update()
            {
                resultSet.Update();
            }
        }

        /// <summary>
        /// Record exposes the wrapped native record so Insert can unwrap it. Every Is and Set
        /// member forwards the same ordinal and value unchanged.
        /// </summary>
        private class SqlCeUpdatableRecordWrapper : UpdatableRecord
        {
            private readonly SqlCeUpdatableRecord record;
            public SqlCeUpdatableRecord Record { get { return record; } }

            public SqlCeUpdatableRecordWrapper(SqlCeUpdatableRecord record)
            {
                this.record = record;
            }

            #region Overrides of UpdatableRecord

            public override bool IsDBNull(int ordinal)
            {
                return record.IsDBNull(ordinal);
            }

            public override bool IsSetAsDefault(int ordinal)
            {
                return record.IsSetAsDefault(ordinal);
            }

            public override void SetBoolean(int ordinal, bool value)
            {
                record.SetBoolean(ordinal, value);
            }

            public override void SetByte(int ordinal, byte value)
            {
                record.SetByte(ordinal, value);
            }

            public override void SetBytes(
                int ordinal, 
                long dataIndex, 
                Byte[] buffer, 
                int bufferIndex, 
                int length)
            {
                record.SetBytes(
                    ordinal, dataIndex, buffer, bufferIndex, length);
            }

            public override void SetChar(
                int ordinal, 
                Char value)
            {
                record.SetChar(ordinal, value);
            }

            public override void SetChars(
                int ordinal, 
                long dataIndex, 
                Char[] buffer, 
                int bufferIndex, 
                int length)
            {
                record.SetChars(
                    ordinal, dataIndex, buffer, bufferIndex, length);
            }

            public override void SetDateTime(
                int ordinal, 
                DateTime value)
            {
                record.SetDateTime(ordinal, value);
            }

            public override void SetDecimal(
                int ordinal, 
                Decimal value)
            {
                record.SetDecimal(ordinal, value);
            }

            public override void SetDefault(int ordinal)
            {
                record.SetDefault(ordinal);
            }

            public override void SetDouble(
                int ordinal, 
                Double value)
            {
                record.SetDouble(ordinal, value);
            }

            public override void SetFloat(
                int ordinal, 
                Single value)
            {
                record.SetFloat(ordinal, value);
            }

            public override void SetGuid(
                int ordinal, 
                Guid value)
            {
                record.SetGuid(ordinal, value);
            }

            public override void SetInt16(
                int ordinal, 
                Int16 value)
            {
                record.SetInt16(ordinal, value);
            }

            public override void SetInt32(
                int ordinal, 
                Int32 value)
            {
                record.SetInt32(ordinal, value);
            }

            public override void SetInt64(
                int ordinal, 
                Int64 value)
            {
                record.SetInt64(ordinal, value);
            }

            public override void SetObjectRef(
                int ordinal, 
                object value)
            {
                record.SetObjectRef(ordinal, value);
            }

            public override void SetSqlBinary(
                int ordinal, 
                SqlBinary value)
            {
                record.SetSqlBinary(ordinal, value);
            }

            public override void SetSqlBoolean(
                int ordinal, 
                SqlBoolean value)
            {
                record.SetSqlBoolean(ordinal, value);
            }

            public override void SetSqlByte(
                int ordinal, 
                SqlByte value)
            {
                record.SetSqlByte(ordinal, value);
            }

            public override void SetSqlDateTime(
                int ordinal, 
                SqlDateTime value)
            {
                record.SetSqlDateTime(ordinal, value);
            }

            public override void SetSqlDecimal(
                int ordinal, 
                SqlDecimal value)
            {
                record.SetSqlDecimal(ordinal, value);
            }

            public override void SetSqlDouble(
                int ordinal, 
                SqlDouble value)
            {
                record.SetSqlDouble(ordinal, value);
            }

            public override void SetSqlGuid(
                int ordinal, 
                SqlGuid value)
            {
                record.SetSqlGuid(ordinal, value);
            }

            public override void SetSqlInt16(
                int ordinal, 
                SqlInt16 value)
            {
                record.SetSqlInt16(ordinal, value);
            }

            public override void SetSqlInt32(
                int ordinal, 
                SqlInt32 value)
            {
                record.SetSqlInt32(ordinal, value);
            }

            public override void SetSqlInt64(
                int ordinal, 
                SqlInt64 value)
            {
                record.SetSqlInt64(ordinal, value);
            }

            public override void SetSqlMoney(
                int ordinal, 
                SqlMoney value)
            {
                record.SetSqlMoney(ordinal, value);
            }

            public override void SetSqlSingle(
                int ordinal, 
                SqlSingle value)
            {
                record.SetSqlSingle(ordinal, value);
            }

            public override void SetSqlString(
                int ordinal, 
                SqlString value)
            {
                record.SetSqlString(ordinal, value);
            }

            public override void SetString(
                int ordinal, 
                string value)
            {
                record.SetString(ordinal, value);
            }

            public override void SetValue(
                int ordinal,
                object value)
            {
                record.SetValue(ordinal, value);
            }

            #region Overrides of UpdatableRecord

            public override int SetValues(
                object[] values)
            {
                // Returns whatever count the native SetValues reports for the array it was given.
                return record.SetValues(values);
            }

            #endregion

            #endregion
        }

        #endregion

        #region Constants

        /// <summary>
        /// Lists the name of every table in the database. InitializeDatabase uses it to find the
        /// tables it drops.
        /// </summary>
        private const string SelectAllTables =
            @"
            SELECT TABLE_NAME
            FROM INFORMATION_SCHEMA.TABLES
        ";

        /// <summary>
        /// {0} receives the bracket-quoted name built by DropTableString, never a raw table name.
        /// </summary>
        private const string DropTable =
            @"
            DROP TABLE {0}
        ";

        #endregion

        private readonly string filename;
        private readonly string connectionString;
        private readonly object stateChangeLock = new object();
        private readonly object eventLock = new object();
        /// <summary>
        /// Null while the state is Closed. It is created anew on each OpenConnection and thrown
        /// away on each CloseConnection.
        /// </summary>
        private SqlCeConnection connection;
        private ConnectionState connectionState;

        /// <summary>
        /// Nothing is opened here. The first CreateCommand or Open builds and opens the connection
        /// from connectionString.
        /// </summary>
        public SqlCeDatabaseManager(string filename)
        {
            this.filename = StringUtils.Default(filename);
            this.connectionString = string.Format(
                "Data Source={0};Persist Security Info=False",
                this.filename);

            this.connectionState = ConnectionState.Closed;
        }

        ~SqlCeDatabaseManager()
        {
            // Dispose(false) skips CloseConnection, so this finalizer itself closes nothing.
            Dispose(false);
        }

        #region IDatabaseManager Member

        public event EventHandler<ConnectionResetEventArgs> ConnectionReset;

        public event EventHandler SaveRequested;

        /// <summary>
        /// Every command shares the one connection. Holding stateChangeLock keeps the
        /// open-and-create step from interleaving with InitializeDatabase closing or rebuilding the
        /// database.
        /// </summary>
        public DbCommandCreator CreateCommand()
        {
            lock (stateChangeLock)
            {
                OpenConnection();

                return new SqlCeDbCommandCreator(
                    this.connection.CreateCommand());
            }
        }

        public DbCommandCreator CreateCommand(string query)
        {
            // Each overload builds on the parameterless one, so all of them open the connection as
            // a side effect.
            DbCommandCreator command = CreateCommand();
            command.CommandText = query;
            return command;
        }

        public DbCommandCreator CreateCommand(string query, CommandType commandType)
        {
            DbCommandCreator command = CreateCommand();
            command.CommandText = query;
            command.CommandType = commandType;
            return command;
        }

        /// <summary>
        /// Rebuilds the database in place. Existence is checked, the shared connection is closed,
        /// and a missing file is created along with its folder. Then, on a separate short-lived
        /// connection, every existing table is dropped and the script's statements run in order.
        /// Afterwards the shared connection stays closed until the next CreateCommand or Open
        /// reopens it.
        /// </summary>
        public void InitializeDatabase(string createTablesScript)
        {
            createTablesScript = StringUtils.Default(createTablesScript);

            lock (stateChangeLock)
            {
                // Taken before anything is created, so only a file that was already there goes
                // through the table-dropping step. A newly created file starts empty.
                bool exists = File.Exists(filename);

                CloseConnection();

                if (!exists)
                {
                    // For a bare name GetDirectoryName returns an empty string, and no directory
                    // is created.
                    string directory = Path.GetDirectoryName(filename);
                    if (!string.IsNullOrEmpty(directory))
                        Directory.CreateDirectory(directory);

                    using (SqlCeEngine engine = new SqlCeEngine(connectionString))
                    {
                        // Creates the database file named by the connection string's data source.
                        engine.CreateDatabase();
                    }
                }

                using (SqlCeConnection connection = new SqlCeConnection(connectionString))
                {
                    connection.Open();

                    #region cleaning

                    // Each DROP runs through its own command on the same connection while the
                    // reader over the table list is still open.
                    if (exists)
                    {
                        using (DbCommand selectCommand = connection.CreateCommand())
                        {
                            selectCommand.CommandText = SelectAllTables;

                            using (DbDataReader reader = selectCommand.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    using (DbCommand dropCommand = connection.CreateCommand())
                                    {
                                        // DropTableString quotes the name read from the first
                                        // column, so names with spaces or brackets still form a
                                        // single identifier.
                                        dropCommand.CommandText = DropTableString(
                                            reader[0].Cast<string>());

                                        dropCommand.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    // An empty script skips creation, so a database that existed before ends up
                    // with no tables at all.
                    if (!string.Empty.Equals(createTablesScript))
                    {
                        // The split matches "GO;" exactly and is case-sensitive, and empty pieces
                        // are discarded. E.g. "CREATE TABLE A (x int)GO;GO;CREATE TABLE B (y int)"
                        // yields two statements.
                        string[] queries = createTablesScript.Split(
                            new[] { "GO;" },
                            StringSplitOptions.RemoveEmptyEntries);

                        // Statements run one after another with no transaction. If one throws, the
                        // rest are skipped, while the earlier ones are already applied.
                        foreach (string query in queries)
                        {
                            using (SqlCeCommand command = connection.CreateCommand())
                            {
                                command.CommandText = query;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
        }

        public void Reset(bool clearRepository)
        {
            // Hands the flag to ConnectionReset subscribers through the Raise helper. The
            // connection itself is not touched here.
            ConnectionReset.Raise(this, new ConnectionResetEventArgs(clearRepository));
        }

        public void Open()
        {
            // Unlike CreateCommand, this calls OpenConnection without taking stateChangeLock.
            OpenConnection();
        }

        public void Close()
        {
            CloseConnection();
        }

        public IDbTransaction BeginTransaction()
        {
            // The connection field is null until the first Open or CreateCommand and again after
            // Close or InitializeDatabase, so one of those must come first. Commands meant to run
            // inside the transaction need their Transaction property set to the returned object.
            return this.connection.BeginTransaction(IsolationLevel.Serializable);
        }

        public void Save()
        {
            // Takes a snapshot of SaveRequested under eventLock and invokes it once with empty
            // arguments. With no subscribers nothing happens, and no data is written to the
            // database here.
            if (SaveRequested != null)
            {
                EventHandler handler;

                lock (eventLock)
                {
                    handler = SaveRequested;
                }

                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region IDisposable Member

        public void Dispose()
        {
            lock (this)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        #endregion

        public void Dispose(bool releaseManagedRessource)
        {
            // Only the managed path closes the connection. Called from the finalizer with false,
            // it does nothing.
            if (releaseManagedRessource)
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Does nothing when the connection is already open. Otherwise it creates a connection and
        /// opens it. If the file's format is rejected with SqlCeInvalidDatabaseFormatException,
        /// SqlCeEngine.Upgrade converts the file in place and the same connection object is opened
        /// again. The state becomes Opened only after an open succeeds, so a failed open leaves it
        /// Closed.
        /// </summary>
        private void OpenConnection()
        {
            if (connectionState != ConnectionState.Opened)
            {
                // try to upgrade to ce 3.5 format if necessary
                try
                {
                    this.connection = new SqlCeConnection(
                        this.connectionString);
                    this.connection.Open();
                }
                catch (SqlCeInvalidDatabaseFormatException)
                {
                    using (SqlCeEngine engine = new SqlCeEngine(connectionString))
                        engine.Upgrade();

                    this.connection.Open();
                }

                connectionState = ConnectionState.Opened;
            }
        }

        /// <summary>
        /// Does nothing when already closed. Otherwise it closes, disposes and discards the
        /// connection, so the next OpenConnection starts from a new one.
        /// </summary>
        private void CloseConnection()
        {
            if (connectionState != ConnectionState.Closed)
            {
                this.connection.Close();
                this.connection.Dispose();
                this.connection = null;

                connectionState = ConnectionState.Closed;
            }
        }

        /// <summary>
        /// Wraps the name in square brackets and doubles any closing bracket inside it. For
        /// example, a]b becomes [a]]b], giving "DROP TABLE [a]]b]", and null becomes [].
        /// </summary>
        private static string DropTableString(string table)
        {
            return string.Format(
                DropTable,
                "[" + (table ?? string.Empty).Replace("]", "]]") + "]");
        }
    }
}
