/*
 * Declares data access for CompteBancaire, with settable DAOs for the institution and the
 * conseiller.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Dao.Personnes;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public interface ICompteBancaireDao : IDaoBase<CompteBancaire>
    {
        IInstitutionFinanciereDao InstitutionFinanciereDao { get; set; }
        IConseillerFinancierDao ConseillerFinancierDao { get; set; }

        /// <summary>
        /// Bank accounts are loaded and saved as whole sequences through these two methods.
        /// </summary>
        IEnumerable<CompteBancaire> LoadAll();
        void SaveAll(IEnumerable<CompteBancaire> items);
    }
}
