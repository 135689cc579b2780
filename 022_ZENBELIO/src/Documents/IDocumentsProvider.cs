/*
 * Contract exposing every document and three subsets: etats, notes and lettres documents.
 */
using System.Collections.Generic;

namespace ZENBELIO.Documents
{
    public interface IDocumentsProvider
    {
        IEnumerable<Document> AllDocuments { get; }
        IEnumerable<Document> EtatsDocuments { get; }
        IEnumerable<Document> NotesDocuments { get; }
        IEnumerable<Document> LettresDocuments { get; }
    }
}
