/*
 * Contract for document ordering: New, Load, Save and Close, StartLoad and FinishLoad, and
 * per-document number and activation queries.
 */
namespace ZENBELIO.Documents
{
    public interface IDocumentsOrderManager
    {
        OrderedDocuments OrderedNotes { get; }
        void New();
        void Load();
        void Save();
        void Close();
        string GetDocumentNumber(Document document);
        bool IsDocumentActivated(Document document);
        void StartLoad();
        void FinishLoad();
    }
}
