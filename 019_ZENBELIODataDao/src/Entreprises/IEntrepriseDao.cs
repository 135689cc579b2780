/*
 * Declares data access for IEntreprise, with a settable contact-information DAO and registration
 * of an entreprise's Guid.
 */
using System;
using ZENBELIO.Data.Entreprises;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Dao.Coordonnees;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public interface IEntrepriseDao : IDaoBase<IEntreprise>
    {
        IInformationContactDao InformationContactDao { get; set; }

        void RegisterEntrepriseGuid(IEntreprise entreprise, Guid guid);
    }
}
