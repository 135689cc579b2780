/*
 * Read-only collection of ISousLigne looked up by sub-line-number string through an indexer,
 * Contains and TryGetValue.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier
{
    public interface ISousLignes : IEnumerable<ISousLigne>
    {
        ISousLigne this[string numero] { get; }
        bool Contains(string numero);
        bool TryGetValue(string numero, out ISousLigne sousLigne);
    }
}
