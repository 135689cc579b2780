// Stands in for System.Data.SqlServerCe.ResultSetOptions (SQL Server Compact): how a result set
// may be used.
namespace System.Data.SqlServerCe
{
    [Flags]
    public enum ResultSetOptions
    {
        None = 0,
        Updatable = 1,
        Scrollable = 2
    }
}
