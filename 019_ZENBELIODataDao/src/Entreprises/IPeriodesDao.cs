using ZENBELIO.Data.Entreprises.Clients;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Entreprises
{
    /// <summary>
    /// Current and previous fiscal periods of one client.
    /// </summary>
    public interface IPeriodesDao : IDaoBase<Periodes>
    {
    }
}
