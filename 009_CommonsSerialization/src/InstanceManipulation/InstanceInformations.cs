/*
 * A string-keyed bag of object values that can be read, written and enumerated. A missing key
 * reads as null instead of throwing, and writing an existing key replaces its value. Add enables
 * collection-initializer syntax, e.g. new InstanceInformations { { "Name", n }, { "Age", 3 } }.
 */
using System.Collections.Generic;
using System.Linq;

namespace Commons.Serialization.InstanceManipulation
{
    public class InstanceInformations : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> values;

        public InstanceInformations()
        {
            values = new Dictionary<string, object>();
        }

        /// <summary>
        /// A key stored with null and a missing key both return null, so Get cannot tell them
        /// apart. A null key throws ArgumentNullException from the dictionary.
        /// </summary>
        public object Get(string key)
        {
            object value = null;

            if (!values.TryGetValue(key, out value))
                return null;

            return value;
        }

        public T Get<T>(string key)
        {
            return Get(key).Cast<T>();
        }

        public void Set(
            string key, 
            object value)
        {
            // Never adds a duplicate, so Add and the indexer setter overwrite an existing entry
            // instead of throwing.
            if (values.ContainsKey(key))
            {
                values[key] = value;
                return;
            }

            values.Add(key, value);
        }

        /// <summary>
        /// Lets the DAOs fill an instance with a collection initializer.
        /// </summary>
        public void Add(string key, object value)
        {
            Set(key, value);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Enumerates the live dictionary, so changing values during enumeration throws.
            return values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public object this[string key]
        {
            get
            {
                return Get(key);
            }
            set
            {
                Set(key, value);
            }
        }
    }
}
