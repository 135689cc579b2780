using ZENBELIO.Data.Entreprises.Clients.Mandats;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Entreprises
{
    /// <summary>
    /// The engagement's report settings of one client, one row per id.
    /// </summary>
    public interface IMandatDao : IDaoBase<Mandat>
    {
    }
}
