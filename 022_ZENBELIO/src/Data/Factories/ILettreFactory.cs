/*
 * Contract for building a Lettre from a stream and a Document, with a caller-supplied activation
 * check.
 */
using System;
using System.IO;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;

namespace ZENBELIO.Data.Factories
{
    public interface ILettreFactory
    {
        Lettre BuildLettre(Stream stream, Document document, Func<bool> activationFormula);
    }
}
