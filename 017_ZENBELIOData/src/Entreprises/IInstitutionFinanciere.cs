/*
 * Both extends the business contract and exposes a separate Entreprise, plus a get-only collection
 * of advisers.
 */
using System;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Entreprises
{
    public interface IInstitutionFinanciere : ICloneable,
                                               IEntreprise
    {
        IEntreprise Entreprise { get; }
        ConseillerFinancierCollection Conseillers { get; }
    }
}
