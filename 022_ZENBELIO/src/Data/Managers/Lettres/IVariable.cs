/*
 * Contract for text derived from a Document, with a TextChanged event to signal updates.
 */
using System;
using ZENBELIO.Documents;

namespace ZENBELIO.Data.Managers.Lettres
{
    public interface IVariable
    {
        string GetText(Document document);
        event EventHandler TextChanged;
    }
}
