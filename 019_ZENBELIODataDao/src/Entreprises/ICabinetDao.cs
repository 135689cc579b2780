/*
 * Declares data access for ICabinet, with settable DAOs for the related entreprise, comptables,
 * institutions financières and fournisseurs.
 */
using System;
using ZENBELIO.Data.Entreprises;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Dao.Fournisseurs;
using ZENBELIO.Data.Dao.Personnes;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public interface ICabinetDao : IDaoBase<ICabinet>
    {
        IEntrepriseDao EntrepriseDao { get; set; }
        IComptableDao ComptableDao {get;set;}
        IInstitutionFinanciereDao InstitutionFinanciereDao { get; set; }
        IFournisseurDao FournisseurDao { get; set; }

        /// <summary>
        /// Links a cabinet object to the Guid passed with it.
        /// </summary>
        void RegisterCabinetGuid(ICabinet cabinet, Guid guid);
    }
}
