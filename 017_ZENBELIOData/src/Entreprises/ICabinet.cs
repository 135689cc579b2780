/*
 * A firm that extends the business contract and exposes get-only collections of accountants,
 * suppliers and financial institutions. Callers fill these collections in place.
 */
using System;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Entreprises
{
    public interface ICabinet : ICloneable,
                                 IEntreprise
    {
        ComptableCollection Comptables { get; }
        FournisseurCollection Fournisseurs { get; }
        InstitutionFinanciereCollection InstitutionsFinancieres { get; }
    }
}
