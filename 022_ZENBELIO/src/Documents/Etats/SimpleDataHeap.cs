/*
 * Keeps manual cell values in a dictionary keyed by report and cell identifiers, each entry
 * holding a raw value and a converted value side by side. Set, SetConverted, Delete and
 * DeleteConverted all go through Store, which replaces the whole entry, so each of them first
 * reads the other half and passes it back unchanged. An entry whose two halves are both null is
 * removed, so Contains and ContainsConverted report only non-null values. Find, Store and Clear
 * lock the dictionary; Values returns its live value collection without locking.
 */
using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats
{
    /// <summary>
    /// The statements' manual values in memory, keyed by report id and cell id; a key holds a
    /// raw value and a converted value. ReportDao saves and reloads them.
    /// </summary>
    public class SimpleDataHeap : IDataHeap
    {
        /// <summary>
        /// Serves as its own lock object; keys hold both identifiers after they pass through
        /// Commons.StringUtils.Default.
        /// </summary>
        private readonly Dictionary<KeyValuePair<string, string>, HeapElement> _elements = new Dictionary<KeyValuePair<string, string>, HeapElement>();

        private static KeyValuePair<string, string> Key(string reportIdentifier, string cellIdentifier)
        {
            return new KeyValuePair<string, string>(Commons.StringUtils.Default(reportIdentifier), Commons.StringUtils.Default(cellIdentifier));
        }

        private HeapElement Find(string reportIdentifier, string cellIdentifier)
        {
            HeapElement element;
            lock (_elements)
                return _elements.TryGetValue(Key(reportIdentifier, cellIdentifier), out element) ? element : null;
        }

        /// <summary>
        /// Stores the pair; an entry left with neither value is removed.
        /// </summary>
        private void Store(string reportIdentifier, string cellIdentifier, object value, object convertedValue)
        {
            // The key is built from the identifiers after StringUtils.Default, while the stored
            // HeapElement keeps the identifiers exactly as passed in.
            var key = Key(reportIdentifier, cellIdentifier);
            lock (_elements)
            {
                if (value == null && convertedValue == null)
                    _elements.Remove(key);
                else
                    _elements[key] = new HeapElement(reportIdentifier, cellIdentifier, value, convertedValue);
            }
        }

        public void Delete(string reportIdentifier, string cellIdentifier)
        {
            // The current converted value is read and written back, so only the raw half is
            // cleared; if the converted half is null too, Store removes the entry.
            Store(reportIdentifier, cellIdentifier, null, GetConverted(reportIdentifier, cellIdentifier));
        }

        public void DeleteConverted(string reportIdentifier, string cellIdentifier)
        {
            // Mirror of Delete: the raw value is kept, and the entry goes away only when that raw
            // value is null as well.
            Store(reportIdentifier, cellIdentifier, Get(reportIdentifier, cellIdentifier), null);
        }

        public bool Contains(string reportIdentifier, string cellIdentifier)
        {
            // A missing key and a key whose raw value is null both give false, even when a
            // converted value is stored.
            return Get(reportIdentifier, cellIdentifier) != null;
        }

        public bool ContainsConverted(string reportIdentifier, string cellIdentifier)
        {
            return GetConverted(reportIdentifier, cellIdentifier) != null;
        }

        public object Get(string reportIdentifier, string cellIdentifier)
        {
            var element = Find(reportIdentifier, cellIdentifier);
            return element == null ? null : element.Value;
        }

        public T Get<T>(string reportIdentifier, string cellIdentifier)
        {
            var value = Get(reportIdentifier, cellIdentifier);
            // A value of another type, or no value at all, yields default(T); for example,
            // Get<int> on a stored string returns 0.
            return value is T ? (T)value : default(T);
        }

        public object GetConverted(string reportIdentifier, string cellIdentifier)
        {
            var element = Find(reportIdentifier, cellIdentifier);
            return element == null ? null : element.ConvertedValue;
        }

        public T GetConverted<T>(string reportIdentifier, string cellIdentifier)
        {
            var value = GetConverted(reportIdentifier, cellIdentifier);
            return value is T ? (T)value : default(T);
        }

        public void Set(string reportIdentifier, string cellIdentifier, object value)
        {
            // Passing null here works like Delete, because the converted value read above is
            // written back unchanged.
            Store(reportIdentifier, cellIdentifier, value, GetConverted(reportIdentifier, cellIdentifier));
        }

        public void SetConverted(string reportIdentifier, string cellIdentifier, object value)
        {
            Store(reportIdentifier, cellIdentifier, Get(reportIdentifier, cellIdentifier), value);
        }

        /// <summary>
        /// The live collection; lock it while enumerating.
        /// </summary>
        public IEnumerable<HeapElement> Values
        {
            get { return _elements.Values; }
        }

        public void Clear()
        {
            lock (_elements)
                _elements.Clear();
        }
    }
}
