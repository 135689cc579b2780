/*
 * Contract that turns a text and a Document into an IAppliedVariableResolver carrying the resolved
 * result.
 */
using ZENBELIO.Documents;

namespace ZENBELIO.Data.Managers.Lettres
{
    public interface ILettreVariableResolver
    {
        IAppliedVariableResolver Resolve(string text, Document document);
    }
}
