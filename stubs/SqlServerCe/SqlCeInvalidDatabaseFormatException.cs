// Stands in for System.Data.SqlServerCe.SqlCeInvalidDatabaseFormatException (SQL Server Compact):
// thrown when a database file is not in the format the engine opens.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public class SqlCeInvalidDatabaseFormatException : DbException
    {
        public SqlCeInvalidDatabaseFormatException(string message)
            : base(message)
        {
        }
    }
}
