// Stands in for System.Data.SqlServerCe.SqlCeEngine (SQL Server Compact): creates and upgrades a
// database file, here a SQLite file.
using System.Data.SQLite;
using System.IO;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>Creates the empty database file; an existing file is never overwritten.</summary>
        public void CreateDatabase()
        {
            string path = SqlCeConnection.DataSourceOf(connectionString);
            if (File.Exists(path))
                throw new IOException("The database file already exists: " + path);
            SQLiteConnection.CreateFile(path);
        }

        /// <summary>
        /// A file already in this engine's format needs nothing. Files of the older native engine
        /// cannot be read here, so they are refused.
        /// </summary>
        public void Upgrade()
        {
            string path = SqlCeConnection.DataSourceOf(connectionString);
            if (!SqlCeConnection.IsCurrentFormat(path))
                throw new SqlCeInvalidDatabaseFormatException(
                    "The database file " + path + " is from an engine this one cannot upgrade.");
        }

        public void Dispose()
        {
        }
    }
}
