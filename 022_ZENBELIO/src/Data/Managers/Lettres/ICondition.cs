/*
 * Contract for a boolean test evaluated against a Document, with a ResultChanged notification
 * event.
 */
using System;
using ZENBELIO.Documents;

namespace ZENBELIO.Data.Managers.Lettres
{
    public interface ICondition
    {
        bool GetResult(Document document);
        event EventHandler ResultChanged;
    }
}
