/*
 * Declares data access that loads DocumentOrder entries for given documents, saves them, or
 * resets.
 */
using System.Collections.Generic;
using ZENBELIO.Documents;

namespace ZENBELIO.Data.Dao.Report
{
    public interface INotesOrderDao
    {
        void Reset();
        IEnumerable<DocumentOrder> Load(IEnumerable<Document> documents);
        void Save(IEnumerable<DocumentOrder> documents);
    }
}
