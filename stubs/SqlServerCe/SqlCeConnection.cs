// Stands in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact, a native Windows
// engine): a connection to one database file, handed on to SQLite (System.Data.SQLite).
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Text;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private static readonly byte[] SQLiteHeader = Encoding.ASCII.GetBytes("SQLite format 3\0");

        private string connectionString;
        private SQLiteConnection inner;

        static SqlCeConnection()
        {
            SqlCeDialect.RegisterFunctions();
        }

        public SqlCeConnection()
            : this(string.Empty)
        {
        }

        public SqlCeConnection(string connectionString)
        {
            this.connectionString = connectionString ?? string.Empty;
        }

        internal SQLiteConnection Inner
        {
            get
            {
                if (inner == null || inner.State != ConnectionState.Open)
                    throw new InvalidOperationException("The connection is not open.");
                return inner;
            }
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? string.Empty; }
        }

        /// <summary>The database file path named by "Data Source".</summary>
        public override string DataSource
        {
            get { return DataSourceOf(connectionString); }
        }

        public override string Database
        {
            get { return DataSource; }
        }

        public override string ServerVersion
        {
            // While open this gives the version of the SQLite library, not a SQL Server Compact
            // engine version.
            get { return inner != null && inner.State == ConnectionState.Open ? inner.ServerVersion : string.Empty; }
        }

        public override ConnectionState State
        {
            get { return inner == null ? ConnectionState.Closed : inner.State; }
        }

        public override void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");

            string path = DataSource;
            // Only a missing or empty file, or one with the SQLite header, passes this check, so a
            // database file written by SQL Server Compact itself is refused with
            // SqlCeInvalidDatabaseFormatException, whereas SQL Server Compact opens its own files.
            if (!IsCurrentFormat(path))
                throw new SqlCeInvalidDatabaseFormatException(
                    "The database file " + path + " is not in the format of this engine.");

            var builder = new SQLiteConnectionStringBuilder { DataSource = path, FailIfMissing = true };
            if (inner != null)
                inner.Dispose();
            inner = new SQLiteConnection(builder.ConnectionString);
            // Column values come back as the .NET types SQL CE gives for the declared SQL types.
            inner.Flags |= SQLiteConnectionFlags.UseConnectionTypes;
            inner.Open();
            SqlCeDialect.AddTypeMappings(inner);
        }

        public override void Close()
        {
            if (inner != null)
                inner.Close();
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand { Connection = this };
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // The transaction handed back is the SQLite connection's own SQLiteTransaction, not a
            // SqlCeTransaction as SQL Server Compact returns.
            return Inner.BeginTransaction(isolationLevel);
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("A SQL CE connection holds one database file.");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && inner != null)
            {
                inner.Dispose();
                inner = null;
            }
            base.Dispose(disposing);
        }

        internal static string DataSourceOf(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object value;
            if (!builder.TryGetValue("Data Source", out value) || string.IsNullOrEmpty(value as string))
                throw new ArgumentException("The connection string names no Data Source.");
            string path = (string)value;
            // Paths written for Windows ("dir\file.sdf") name the same file here.
            if (Path.DirectorySeparatorChar == '/')
                path = path.Replace('\\', '/');
            return path;
        }

        /// <summary>
        /// A missing or empty file, or one that starts with the SQLite header, is one this engine
        /// opens; any other file is from an older engine.
        /// </summary>
        internal static bool IsCurrentFormat(string path)
        {
            if (!File.Exists(path))
                return true;
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (stream.Length == 0)
                    return true;
                var header = new byte[SQLiteHeader.Length];
                int read = stream.Read(header, 0, header.Length);
                if (read != header.Length)
                    return false;
                for (int i = 0; i < header.Length; i++)
                    if (header[i] != SQLiteHeader[i])
                        return false;
                return true;
            }
        }
    }
}
