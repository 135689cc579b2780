/*
 * Declares storage for lists of file strings linked to sub-lines. Load returns them for one
 * chiffrier as a map keyed by ISousLigne.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Chiffrier;

namespace ZENBELIO.Data.Dao.Chiffrier
{
    public interface ILinkedFilesDao
    {
        void Reset();
        Dictionary<ISousLigne, IEnumerable<string>> Load(IChiffrier chiffrier);
        void Save(Dictionary<ISousLigne, IEnumerable<string>> linkedFiles);
    }
}
