/*
 * Contract for a store of values keyed by a report identifier and a cell identifier, keeping raw
 * and converted values apart, with parallel Get, Set, Contains and Delete members for each. It
 * also offers Values over the stored HeapElement entries and Clear for the whole store.
 */
using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats
{
    public interface IDataHeap
    {
        void Delete(string reportIdentifier, string cellIdentifier);
        void DeleteConverted(string reportIdentifier, string cellIdentifier);
        bool Contains(string reportIdentifier, string cellIdentifier);
        bool ContainsConverted(string reportIdentifier, string cellIdentifier);
        object Get(string reportIdentifier, string cellIdentifier);
        T Get<T>(string reportIdentifier, string cellIdentifier);
        object GetConverted(string reportIdentifier, string cellIdentifier);
        T GetConverted<T>(string reportIdentifier, string cellIdentifier);
        void Set(string reportIdentifier, string cellIdentifier, object value);
        void SetConverted(string reportIdentifier, string cellIdentifier, object value);
        IEnumerable<HeapElement> Values { get; }
        void Clear();
    }
}
