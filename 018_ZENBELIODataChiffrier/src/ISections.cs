/*
 * Read-only collection of ISection looked up by section-number string through an indexer, Contains
 * and TryGetValue.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier
{
    public interface ISections : IEnumerable<ISection>
    {
        ISection this[string numero] { get; }
        bool Contains(string numero);
        bool TryGetValue(string numero, out ISection section);
    }
}
