/*
 * Declares the IAdresse specialization that AdresseAutre implements, adding no members.
 */
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
    public interface IAdresseAutre : IAdresse
    {
    }
}
