/*
 * Contract for building an EtatModel by reading the contents of a Stream.
 */
using System.IO;

namespace ZENBELIO.Documents.Etats.Modeles.Factories
{
    public interface IEtatModelFactory
    {
        EtatModel GetEtatModel(Stream stream);
    }
}
