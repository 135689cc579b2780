/*
 * Read-only collection of ILigne looked up by line-number string through an indexer, Contains and
 * TryGetValue.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier
{
    public interface ILignes : IEnumerable<ILigne>
    {
        ILigne this[string numero] { get; }
        bool Contains(string numero);   
        bool TryGetValue(string numero, out ILigne ligne);
    }
}
