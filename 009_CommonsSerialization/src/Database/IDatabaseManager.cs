using System;
using System.Data;

namespace Commons.Serialization.Database
{
    /// <summary>
    /// IDatabaseManager defines a data query and update manager.
    /// </summary>
    public interface IDatabaseManager
    {
        /// <summary>
        /// Creates a command from the sql stirng contained in resources.
        /// </summary>
        /// <returns></returns>
        DbCommandCreator CreateCommand();

        /// <summary>
        /// Creates a command from the sql stirng contained in resources.
        /// </summary>
        /// <returns></returns>
        DbCommandCreator CreateCommand(string query);

        /// <summary>
        /// Creates a command form the query string contained in resources.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="commandType">Type of the command.</param>
        /// <returns></returns>
        DbCommandCreator CreateCommand(string query, CommandType commandType);

        /// <summary>
        /// Initializes the database.
        /// </summary>
        void InitializeDatabase(string createTablesScript);

        /// <summary>
        /// Resets this instance.
        /// </summary>
        void Reset(bool clearRepository);

        /// <summary>
        /// Opens this instance.
        /// </summary>
        void Open();

        /// <summary>
        /// Closes this instance.
        /// </summary>
        void Close();

        /// <summary>
        /// Begins the transaction.
        /// </summary>
        /// <returns>
        /// An an instance of <see cref="IDbTransaction"/>;
        /// </returns>
        IDbTransaction BeginTransaction();

        /// <summary>
        /// Occurs when [connection reset].
        /// </summary>
        event EventHandler<ConnectionResetEventArgs> ConnectionReset;

        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save();

        /// <summary>
        /// Occurs when [save requested].
        /// </summary>
        event EventHandler SaveRequested;
    }
}
