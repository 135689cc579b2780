/*
 * Read-only access to a legal form, for consumers that need nothing else.
 */
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Data.Entreprises
{
    public interface IEntiteJuridiqueProvider
    {
        EntiteJuridique EntiteJuridique { get; }
    }
}
