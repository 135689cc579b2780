/*
 * Wraps a data command so callers can set its text, type and transaction and then run it. Property
 * reads and writes lock on the wrapper instance, while executions lock on the connection's
 * Database value. Subclasses supply parameter binding and ExecuteResultSet. The base AddParameter
 * binds nothing and only returns the same instance for chaining. Dispose runs Disposing(true),
 * which disposes the command and drops the reference to it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;

namespace Commons.Serialization.Database
{
    public abstract class DbCommandCreator : IDisposable
    {
        /// <summary>
        /// Typed as IDbCommand, so subclasses that need provider-specific members keep their own
        /// reference. It becomes null after disposal, so no member may be used after Dispose.
        /// </summary>
        private IDbCommand command;

        protected DbCommandCreator(DbCommand command)
        {
            this.command = command;
        }

        public string CommandText
        {
            get
            {
                lock (this)
                {
                    return command.CommandText;
                }
            }
            set
            {
                lock (this)
                {
                    command.CommandText = value;
                }
            }
        }

        public CommandType CommandType
        {
            get
            {
                lock (this)
                {
                    return command.CommandType;
                }
            }
            set
            {
                lock (this)
                {
                    command.CommandType = value;
                }
            }
        }

        public IDbTransaction Transaction
        {
            get
            {
                lock (this)
                {
                    return command.Transaction;
                }
            }
            set
            {
                lock (this)
                {
                    command.Transaction = value;
                }
            }
        }

        /// <summary>
        /// The base version ignores both arguments and returns this. Only an override actually adds
        /// a parameter to the command.
        /// </summary>
        public virtual DbCommandCreator AddParameter(string parameterName, object value)
        {
            return this;
        }

        public IDataReader ExecuteReader()
        {
            // Database is a string, so executions run one at a time only among creators whose
            // connections return the same string instance. Property access takes a different lock
            // (this), so it does not wait for a running query.
            lock (command.Connection.Database)
            {
                return command.ExecuteReader();
            }
        }

        public object ExecuteScalar()
        {
            lock (command.Connection.Database)
            {
                return command.ExecuteScalar();
            }
        }

        public int ExecuteNonQuery()
        {
            lock (command.Connection.Database)
            {
                return command.ExecuteNonQuery();
            }
        }

        public abstract ResultSet ExecuteResultSet(ResultSetOptions options);

        #region IDisposable Member

        public void Dispose()
        {
            lock (this)
            {
                // Passing true tells Disposing that managed resources may be released. Suppressing
                // finalization then stops any finalizer a subclass declares from running a second
                // cleanup.
                Disposing(true);
                GC.SuppressFinalize(this);
            }
        }

        #endregion

        protected virtual void Disposing(bool freeManagedResource)
        {
            if (freeManagedResource)
            {
                if (command != null)
                {
                    command.Dispose();
                }
                command = null;
            }
        }
    }
}
