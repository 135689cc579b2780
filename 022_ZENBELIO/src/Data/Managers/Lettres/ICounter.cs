/*
 * Contract for an integer count computed from a Document, with a CountChanged event.
 */
using System;
using ZENBELIO.Documents;

namespace ZENBELIO.Data.Managers.Lettres
{
    public interface ICounter
    {
        int Count(Document document);
        event EventHandler CountChanged;
    }
}
