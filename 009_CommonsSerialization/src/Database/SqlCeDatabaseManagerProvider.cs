/*
 * Behaves as an IDatabaseManager that forwards calls to an inner manager built from Location.
 * Holders of this object keep one reference while the file behind it changes. A non-empty Location
 * builds a new SqlCeDatabaseManager, and a null or empty one leaves no inner manager. On each swap
 * the ConnectionReset and SaveRequested handlers move from the old manager to the new one, and
 * DatabaseManagerChanged is raised. The inner manager's events are re-raised as this object's own,
 * keeping the original sender.
 */
using System;
using System.Data;

namespace Commons.Serialization.Database
{
    public class SqlCeDatabaseManagerProvider : IDatabaseManagerProvider, IDatabaseManager
    {
        private string _location;
        private IDatabaseManager _databaseManager;

        public SqlCeDatabaseManagerProvider()
        {
            _location = string.Empty;
            _databaseManager = null;
        }

        public IDatabaseManager DatabaseManager
        {
            get { return _databaseManager; }
            // The old manager is unsubscribed before it is replaced, so its events stop reaching
            // this object's subscribers. DatabaseManagerChanged fires on every assignment,
            // including null replacing null.
            private set
            {
                if (_databaseManager != null)
                {
                    UnregisterEvents();
                }

                _databaseManager = value;

                if (_databaseManager != null)
                {
                    RegisterEvents();    
                }

                DatabaseManagerChanged.Raise(this, EventArgs.Empty);
            }
        }

        private void RegisterEvents()
        {
            DatabaseManager.ConnectionReset += DatabaseManager_ConnectionReset;
            DatabaseManager.SaveRequested += DatabaseManager_SaveRequested;
        }

        private void UnregisterEvents()
        {
            DatabaseManager.ConnectionReset -= DatabaseManager_ConnectionReset;
            _databaseManager.SaveRequested -= DatabaseManager_SaveRequested;
        }

        private void DatabaseManager_SaveRequested(object sender, EventArgs e)
        {
            // The sender passed on is the inner manager, not this provider.
            SaveRequested.Raise(sender, e);
        }

        private void DatabaseManager_ConnectionReset(object sender, ConnectionResetEventArgs e)
        {
            ConnectionReset.Raise(sender, e);
        }

        public string Location
        {
            get { return _location; }
            set
            {
                _location = value;

                // Each assignment creates a fresh manager, even when the path is unchanged.
                DatabaseManager = string.IsNullOrEmpty(_location) ? null : new SqlCeDatabaseManager(_location);
            }
        }

        public event EventHandler DatabaseManagerChanged;

        public DbCommandCreator CreateCommand()
        {
            // CreateCommand, InitializeDatabase, BeginTransaction and Save forward with no null
            // check, so they need a non-empty Location first. Reset, Open and Close do nothing
            // when there is no manager.
            return DatabaseManager.CreateCommand();
        }

        public DbCommandCreator CreateCommand(string query)
        {
            return DatabaseManager.CreateCommand(query);
        }

        public DbCommandCreator CreateCommand(string query, CommandType commandType)
        {
            return DatabaseManager.CreateCommand(query, commandType);
        }

        public void InitializeDatabase(string createTablesScript)
        {
            DatabaseManager.InitializeDatabase(createTablesScript);
        }

        public void Reset(bool clearRepository)
        {
            if (DatabaseManager != null)
            {
                DatabaseManager.Reset(clearRepository);
            }
        }

        public void Open()
        {
            if (DatabaseManager != null)
            {
                DatabaseManager.Open();
            }
        }

        public void Close()
        {
            if (DatabaseManager != null)
            {
                DatabaseManager.Close();
            }
        }

        public IDbTransaction BeginTransaction()
        {
            return _databaseManager.BeginTransaction();
        }

        public void Save()
        {
            DatabaseManager.Save();
        }

        public event EventHandler<ConnectionResetEventArgs> ConnectionReset;
        public event EventHandler SaveRequested;
    }
}
