/*
 * Keeps one instance per interface type, created in Initialize around a single NpgsqlConnection
 * shared by both DAOs, so GestionClientProvider can fetch them with Lookup. A lock on the
 * dictionary serializes Register, Lookup and Clear. Disposing runs Clear, which disposes every
 * instance and empties the dictionary.
 */
using System;
using System.Collections.Generic;
using Npgsql;
using ZENBELIO.Tools.GClients.Dao;

namespace ZENBELIO.Tools.GClients.Locator
{
    public class DaoServiceLocator : IDisposable
    {
        private NpgsqlConnection connection = null;

        readonly Dictionary<Type, Object> instancesRepository = new Dictionary<Type, object>();

        #region Public methods

        public bool Initialize(string connectionString)
        {
            try
            {
                connection = new NpgsqlConnection(connectionString);
                // Register keeps the first instance for a type, so a second Initialize replaces
                // the connection field but leaves the DAOs built on the first connection.
                Register<IClientDao>(new ClientDao(connection));
                Register<IClientNumerosDao>(new ClientNumerosDao(connection));

                return true;
            }
            catch (NpgsqlException)
            {
                // Only NpgsqlException becomes false; any other exception reaches the caller.
                return false;
            }
        }
        
        protected void Register<T>(object instance)
        {
            lock (instancesRepository)
            {
                if (!instancesRepository.ContainsKey(typeof(T)))
                    instancesRepository.Add(typeof(T), instance);
            }
        }

        public void Clear()
        {
            lock (instancesRepository)
            {
                // Every registered instance must implement IDisposable, or the cast throws.
                foreach (var instance in instancesRepository.Values)
                {
                    ((IDisposable)instance).Dispose();
                }

                instancesRepository.Clear();
            }
        }
        
        public T Lookup<T>()
        {
            lock (instancesRepository)
            {
                // Returns null for an unregistered interface type, which callers test before use.
                if (!instancesRepository.ContainsKey(typeof(T)))
                    return default(T);

                return (T)instancesRepository[typeof(T)];
            }
        }

        #region Pour Sauvegarder

        ~DaoServiceLocator()
        {
            // The finalizer passes false, so it leaves the dictionary and DAOs untouched.
            this.Dispose(false);
        }

        public void Dispose()
        {
            
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Clear();
            }
        }

        #endregion

        #endregion
    }
}
