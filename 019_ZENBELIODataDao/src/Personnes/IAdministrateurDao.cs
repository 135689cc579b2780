/*
 * Declares data access for IAdministrateur, which needs a settable IPersonneDao.
 */
using ZENBELIO.Data.Personnes;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Personnes
{
    public interface IAdministrateurDao : IDaoBase<IAdministrateur>
    {
        IPersonneDao PersonneDao { get; set; }
    }
}
