/*
 * Looks up the IManualValue for a document, a section id, a row id and a cell id.
 */
namespace ZENBELIO.Documents.Etats
{
    public interface IManualValueProvider
    {
        IManualValue GetManualValue(Document document, string sectionId, string rowId, string cellId);
    }
}
