using System.Collections.Generic;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Dao.Personnes;

namespace ZENBELIO.Data.Dao.Entreprises
{
    /// <summary>
    /// Declares data access for IInstitutionFinanciere, with settable entreprise and conseiller
    /// DAOs. It loads and saves all institutions as sequences.
    /// </summary>
    public interface IInstitutionFinanciereDao : IDaoBase<IInstitutionFinanciere>
    {
        IEntrepriseDao EntrepriseDao { get; set; }
        IConseillerFinancierDao ConseillerFinancierDao { get; set; }

        IEnumerable<IInstitutionFinanciere> LoadAll();
        void SaveAll(IEnumerable<IInstitutionFinanciere> _items);
    }
}
