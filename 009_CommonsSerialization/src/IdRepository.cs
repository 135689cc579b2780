using System;
using System.Collections.Generic;
using System.Linq;

namespace Commons.Serialization
{
    /// <summary>
    /// Two-way map between values and Guid ids. Both dictionaries are written together, so each
    /// registered value has exactly one id and each id exactly one value.
    /// </summary>
    public class IdRepository<T>
    {
        private readonly object addLock = new object();
        private readonly Dictionary<Guid, T> values;
        private readonly Dictionary<T, Guid> ids;

        public IdRepository()
            : this(ReferenceEqualityComparer<T>.Default)
        {
        }

        public IdRepository(IEqualityComparer<T> equalityComparer)
        {
            values = new Dictionary<Guid, T>();
            // Only the value-to-id side uses the supplied comparer. Ids always compare as Guids.
            ids = new Dictionary<T, Guid>(equalityComparer);
        }

        /// <summary>
        /// Removes all Objects from the Repository
        /// </summary>
        public void Clear()
        {
            lock (addLock)
            {
                values.Clear();
                ids.Clear();
            }
        }

        /// <summary>
        /// Registers the value for a given id
        /// </summary>
        /// <param name="id">the identification for the given value</param>
        /// <param name="value">the value to be registered</param>
        public void Register(Guid id, T value)
        {
            lock (addLock)
            {
                // Only the id is checked here. A value that already has an id makes ids.Add throw
                // ArgumentException.
                if (!isFree(id))
                    throw new ArgumentException("The specified id is already in use.");

                values.Add(id, value);
                ids.Add(value, id);
            }
        }

        /// <summary>
        /// Adds a Value to the repository and generates an id.
        /// </summary>
        /// <param name="value">the value to be added</param>
        public void Add(T value)
        {
            lock (addLock)
            {
                if (ids.ContainsKey(value))
                    throw new ArgumentException("The specified value is already added.");

                // A fresh random Guid. It is not tested against registered ids; Guid uniqueness is
                // relied on.
                Guid id = getFreeId();

                ids.Add(value, id);
                values.Add(id, value);
            }
        }

        /// <summary>
        /// Gets the value associated with the specified id
        /// </summary>
        /// <param name="id">the id of the object</param>
        /// <returns>the value associated with the specified id</returns>
        public T Get(Guid id)
        {
            // An unknown id yields default(T) rather than an exception.
            lock (addLock)
                return values.FirstOrDefault(
                    value => value.Key == id).Value;
        }

        /// <summary>
        /// Gets the id of the specified value.
        /// </summary>
        /// <param name="value">the value for which the id is needed</param>
        /// <returns>the id of the specified value</returns>
        public Guid Get(T value)
        {
            // Read and add under the lock, so no thread reads the maps while another adds. An
            // unregistered value is given a new id instead of failing.
            lock (addLock)
            {
                if (!ids.ContainsKey(value))
                    Add(value);

                return ids[value];
            }
        }

        /// <summary>
        /// Determines whether the repository contains an object with the 
        /// given id
        /// </summary>
        /// <param name="id">the id</param>
        /// <returns>
        /// <c>true</c> if the id is used in the repository; <c>false</c>
        /// otherwise
        /// </returns>
        public bool Contains(Guid id)
        {
            lock (addLock)
                return values.ContainsKey(id);
        }

        /// <summary>
        /// Determines whether the repository contains an id for the given
        /// value
        /// </summary>
        /// <param name="value">the value</param>
        /// <returns>
        /// <c>true</c> if the value is registered in the repository; <c>false</c>
        /// otherwise
        /// </returns>
        public bool Contains(T value)
        {
            lock (addLock)
                return ids.ContainsKey(value);
        }

        /// <summary>
        /// Gets the id of a value
        /// </summary>
        public Guid this[T value]
        {
            get { return Get(value); }
        }

        /// <summary>
        /// Gets the value by its id
        /// </summary>
        public T this[Guid id]
        {
            get { return Get(id); }
            // Assigning through the indexer registers, so an id already in use throws
            // ArgumentException rather than replacing the value.
            set { Register(id, value); }
        }

        private Guid getFreeId()
        {
            return Guid.NewGuid();
        }

        private bool isFree(Guid id)
        {
            return !Contains(id);
        }
    }
}
