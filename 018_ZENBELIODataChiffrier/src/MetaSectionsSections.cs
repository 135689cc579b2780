/*
 * Presents the sections of all meta-sections as one section collection, reading the shared list on
 * each call so that later changes to it show through. Lookups by number search the meta-sections
 * in list order and return the first match. Enumeration flattens every meta-section's sections in
 * order. Each member locks on this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Classe servant à simuler la méthode des interfaces anciennement appelé
    /// Sections sauf qu'elle utilise la liste des sections trouvées dans les par la 
    /// MetaSections
    /// </summary>
    internal class MetaSectionsSections : ISections
    {
        private readonly IEnumerable<IMetaSection> _metaSections;

        public MetaSectionsSections(IEnumerable<IMetaSection> metaSections)
        {
            _metaSections = metaSections;
        }

        public ISection this[string numero]
        {
            get
            {
                lock (this)
                {
                    // The first meta-section that contains the number wins. If none contains it,
                    // KeyNotFoundException is thrown.
                    foreach (var metaSection in _metaSections.Where(metaSection => metaSection.Sections.Contains(numero)))
                    {
                        return metaSection.Sections[numero];
                    }
                    throw new KeyNotFoundException();
                }
            }
        }

        public bool Contains(string numero)
        {
            lock (this)
            {
                return _metaSections.Any(metaSection => metaSection.Sections.Contains(numero));
            }
        }

        public bool TryGetValue(string numero, out ISection section)
        {
            lock (this)
            {
                foreach (var metaSection in _metaSections)
                {
                    if (metaSection.Sections.TryGetValue(numero, out section))
                        return true;
                }
                // The out parameter must be assigned before returning false.
                section = null;
                return false;
            }
        }

        public IEnumerator<ISection> GetEnumerator()
        {
            lock (this)
            {
                // SelectMany is deferred, so the lock covers only creating the enumerator and not
                // the enumeration itself.
                return _metaSections.SelectMany(m => m.Sections).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (this)
            {
                return GetEnumerator();
            }
        }
    }
}
