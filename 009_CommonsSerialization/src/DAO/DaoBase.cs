using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Commons.Serialization.Database;
using Commons.Serialization.InstanceManipulation;

namespace Commons.Serialization.DAO
{
    /// <summary>
    /// Base for data-access objects of one record type: keeps each loaded record once per
    /// identifier and writes each record at most once until the next reset.
    /// </summary>
    public abstract class DaoBase<T> : IDaoBase<T> where T : class
    {
        #region Constants

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        #endregion

        #region Fields

        private readonly IDatabaseManagerProvider databaseManagerProvider;
        private readonly IdRepository<T> repository;
        private readonly HashSet<T> savedInstances;
        private bool resetting;

        #endregion

        #region Events

        /// <summary>
        /// Handles the ConnectionReset event of the DatabaseManagerProvider.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ConnectionResetEventArgs"/> instance containing the event data.</param>
        private void OnDatabaseManagerProviderOnConnectionReset(object sender, ConnectionResetEventArgs e)
        {
            this.Reset(e.ClearRepository);
        }

        /// <summary>
        /// Handles the SaveRequested event of the DatabaseManagerProvider.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnDatabaseManagerProviderSaveRequested(object sender, EventArgs e)
        {
            this.ExecuteSave();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DaoBase{T}"/> class.
        /// </summary>
        /// <param name="databaseManagerProvider">The database manager provider.</param>
        protected DaoBase(IDatabaseManagerProvider databaseManagerProvider) : this(databaseManagerProvider, ReferenceEqualityComparer<T>.Default)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaoBase{T}"/> class.
        /// </summary>
        /// <param name="databaseManagerProvider">The database manager provider.</param>
        /// <param name="equalityComparer">The <see cref="IEqualityComparer{T}"/>.</param>
        protected DaoBase(IDatabaseManagerProvider databaseManagerProvider, IEqualityComparer<T> equalityComparer)
        {
            this.databaseManagerProvider = databaseManagerProvider;
            this.repository = new IdRepository<T>();
            // The comparer decides what counts as already saved; the default compares by
            // reference, so two equal but distinct objects are each written.
            this.savedInstances = new HashSet<T>(equalityComparer);

            // These subscriptions keep this DAO reachable from the provider for as long as the
            // provider lives.
            this.databaseManagerProvider.ConnectionReset += this.OnDatabaseManagerProviderOnConnectionReset;
            this.databaseManagerProvider.SaveRequested += this.OnDatabaseManagerProviderSaveRequested;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DaoBase{T}"/> class.
        /// </summary>
        ~DaoBase()
        {
            // Runs only once the object is collectable, which the subscriptions above can prevent
            // while the provider is alive.
            this.databaseManagerProvider.ConnectionReset -= this.OnDatabaseManagerProviderOnConnectionReset;
            this.databaseManagerProvider.SaveRequested -= this.OnDatabaseManagerProviderSaveRequested;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets this instance.
        /// </summary>
        /// <param name="clearRepository">if set to <c>true</c> clear the repository, false for keeping it.</param>
        protected virtual void Reset(bool clearRepository)
        {
            // Guards against a reset nested inside another reset on the same instance, for example
            // from an overriding Reset raising the event again.
            if (this.resetting)
            {
                throw new Exception("Le DAO est déjà en Reset");
            }

            this.resetting = true;

            if (clearRepository)
            {
                lock (this.repository)
                {
                    this.repository.Clear();
                }

                // Clearing the repository without clearing this flag would skip PreLoad on the
                // next Get and leave the cache empty.
                this.Loaded = false;
            }

            // The saved set is cleared on every reset, even when the repository is kept, so each
            // record can be written once again after a connection reset.
            lock (this.savedInstances)
            {
                this.savedInstances.Clear();
            }

            this.resetting = false;
        }

        /// <summary>
        /// Gets the instance of type <see cref="T"/> for the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>An instance of type <see cref="T"/> and null for Guid.Empty.</returns>
        public T Get(Guid id)
        {
            // Guid.Empty is the identifier for null, so it maps back to null without touching the
            // cache.
            if (id == Guid.Empty)
            {
                return null;
            }

            // Locks on the provider so PreLoad and Load cannot run twice at once for the same DAO.
            lock (this.databaseManagerProvider)
            {
                this.EnsurePreLoad();

                // Load is expected to register the new instance, for example through
                // PrepareInstance(id), so later calls find it in the repository.
                lock (this.repository)
                {
                    if (this.repository.Contains(id))
                    {
                        return this.repository[id];
                    }
                }

                return this.Load(id);
            }
        }

        /// <summary>
        /// Loads the specified value.
        /// </summary>
        /// <param name="id">The guid.</param>
        protected abstract T Load(Guid id);

        /// <summary>
        /// Saves the specified value to the repository.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The identifier representing the saved instance.
        /// </returns>
        public Guid Save(T value)
        {
            if (value == null)
            {
                return Guid.Empty;
            }

            // True when Add inserts the value, meaning this value has not been written since the
            // last reset.
            bool isNotSaved;

            lock (this.savedInstances)
            {
                // The value is marked before it is written, so a save that leads back to the same
                // value, as in a cycle, returns its identifier instead of looping.
                isNotSaved = this.savedInstances.Add(value);
            }

            if (isNotSaved)
            {
                // Writes are serialized on the underlying manager, which is a different lock
                // object from the one Get uses.
                lock (this.databaseManagerProvider.DatabaseManager)
                {
                    this.Save(value, this.GetId(value));
                }
            }

            // The identifier is read again after the write, which may have registered the value.
            return this.GetId(value);
        }

        /// <summary>
        /// Gets the identifier for the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The identifier of the specifed value, Guid.Empty for null.</returns>
        public Guid GetId(T value)
        {
            if (value == null)
            {
                return Guid.Empty;
            }

            lock (this.repository)
            {
                return this.repository[value];
            }
        }

        /// <summary>
        /// Determines whether the specified identifier represents an existing value.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>
        /// <c>true</c> if the specified identifier represents an existing value; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool Exists(Guid id);

        /// <summary>
        /// Saves the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="id">The identifier.</param>
        protected abstract void Save(T value, Guid id);

        /// <summary>
        /// Performes pre-loading operations.
        /// </summary>
        protected virtual void PreLoad()
        {
        }

        /// <summary>
        /// Executes the save.
        /// </summary>
        protected virtual void ExecuteSave()
        {
        }

        /// <summary>
        /// Ensures the pre load.
        /// </summary>
        private void EnsurePreLoad()
        {
            if (this.Loaded)
            {
                return;
            }

            // The flag is set before PreLoad, so a Get made from inside PreLoad does not start
            // PreLoad again.
            this.Loaded = true;
            this.PreLoad();
        }

        /// <summary>
        /// Creates a command from the sql stirng contained in resources.
        /// </summary>
        /// <returns></returns>
        protected DbCommandCreator CreateCommand()
        {
            return this.databaseManagerProvider.CreateCommand();
        }

        /// <summary>
        /// Creates a command from the sql stirng contained in resources.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>The command generated from the specified query.</returns>
        protected DbCommandCreator CreateCommand(string query)
        {
            return this.databaseManagerProvider.CreateCommand(query);
        }

        /// <summary>
        /// Creates a command form the query string contained in resources.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="commandType">Type of the command.</param>
        /// <returns></returns>
        protected DbCommandCreator CreateCommand(string query, System.Data.CommandType commandType)
        {
            return this.databaseManagerProvider.CreateCommand(query, commandType);
        }

        /// <summary>
        /// Applies the instances informations.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="informations">The informations.</param>
        protected void ApplyInstanceInformations(object obj, InstanceInformations informations)
        {
            // Only methods marked with exactly one ObjectLoaderAttribute are run; each must take
            // one InstanceInformations argument, in the order reflection returns them.
            IEnumerable<MethodInfo> methods = obj.GetType().GetMethods(Flags).Where(methodInfo => methodInfo.GetCustomAttributes(typeof(ObjectLoaderAttribute), true).Length == 1);

            foreach (MethodInfo method in methods)
            {
                method.Invoke(obj, new object[] { informations });
            }
        }

        /// <summary>
        /// Gets the instance informations.
        /// </summary>
        /// <param name="obj">The object.</param>
        protected InstanceInformations GetInstanceInformations(object obj)
        {
            InstanceInformations informations = new InstanceInformations();

            // Same rule as loading: each method marked once with ObjectSaverAttribute receives the
            // shared InstanceInformations and fills its part.
            IEnumerable<MethodInfo> methods = obj.GetType().GetMethods(Flags).Where(methodInfo => methodInfo.GetCustomAttributes(typeof(ObjectSaverAttribute), true).Length == 1);

            foreach (MethodInfo method in methods)
            {
                method.Invoke(obj, new object[] { informations });
            }

            return informations;
        }

        /// <summary>
        /// Gets a flag indicating the the DAO has been loaded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if loaded; otherwise, <c>false</c>.</value>
        protected bool Loaded { get; set; }

        /// <summary>
        /// Prepares the instance of type <see cref="T"/>.
        /// </summary>
        /// <param name="id">The identifier.</param>
        protected T PrepareInstance(Guid id)
        {
            T instance = PrepareInstance();

            // The instance is cached before its fields are filled, so records that refer back to
            // it while loading get this same object.
            lock (this.repository)
            {
                this.repository[id] = instance;
            }

            return instance;
        }

        /// <summary>
        /// Prepares the instance of type <see cref="TU"/>.
        /// </summary>
        /// <typeparam name="TU">Type <see cref="TU"/></typeparam>
        /// <param name="id">The identifier.</param>
        /// <returns>
        /// An instance of type <see cref="TU"/>.
        /// </returns>
        protected TU PrepareInstance<TU>(Guid id) where TU : T
        {
            TU instance = this.PrepareInstance<TU>();

            lock (this.repository)
            {
                this.repository[id] = instance;
            }

            return instance;
        }

        /// <summary>
        /// Prepares the instance of type <see cref="T"/>.
        /// </summary>
        protected T PrepareInstance()
        {
            // Creates the object without running any constructor, so every field starts at its
            // default until the loader methods set it.
            return (T)FormatterServices.GetUninitializedObject(typeof(T));
        }

        /// <summary>
        /// Prepares the instance of type <see cref="TU"/>.
        /// </summary>
        /// <typeparam name="TU">Type <see cref="TU"/></typeparam>
        /// <returns>
        /// An instance of type <see cref="TU"/>.
        /// </returns>
        protected TU PrepareInstance<TU>()
        {
            return (TU)FormatterServices.GetUninitializedObject(typeof(TU));
        }

        /// <summary>
        /// Registers the specified instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="id">The id.</param>
        protected void RegisterInstance(T instance, Guid id)
        {
            // Unlike PrepareInstance, this attaches an object that already exists.
            lock (this.repository)
            {
                this.repository.Register(id, instance);
            }
        }

        #endregion
    }
}
