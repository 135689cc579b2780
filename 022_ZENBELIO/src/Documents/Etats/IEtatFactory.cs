/*
 * Contract building an Etat from a stream, a formulas provider and a Document.
 */
using System.IO;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Documents.Etats
{
    public interface IEtatFactory
    {
        Etat BuildEtat(Stream etatStream, IFormulasProvider formulasProvider, Document etatType);
    }
}
