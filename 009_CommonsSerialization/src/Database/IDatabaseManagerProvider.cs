using System;

namespace Commons.Serialization.Database
{
    /// <summary>
    /// IDatabaseManagerProvider extends the IDatabaseManager by exposing the DatabaseManager
    /// </summary>
    public interface IDatabaseManagerProvider : IDatabaseManager
    {
        /// <summary>
        /// Determine all required functionality depending on Database type(SqlServerCe, Orable)
        /// </summary>
        IDatabaseManager DatabaseManager { get; }

        /// <summary>
        /// Gets or sets the location of the database.
        /// </summary>
        /// <value>
        /// The location of the database.
        /// </value>
        string Location { get; set; }

        /// <summary>
        /// Occurs when [database manager changed].
        /// </summary>
        event EventHandler DatabaseManagerChanged;
    }
}
