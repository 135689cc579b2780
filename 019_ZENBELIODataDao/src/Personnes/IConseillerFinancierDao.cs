/*
 * Declares data access for IConseillerFinancier, with settable institution and personne DAOs.
 */
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Personnes;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Personnes
{
    public interface IConseillerFinancierDao : IDaoBase<IConseillerFinancier>
    {
        IInstitutionFinanciereDao InstitutionFinanciereDao { get; set; }
        IPersonneDao PersonneDao { get; set; }
    }
}
