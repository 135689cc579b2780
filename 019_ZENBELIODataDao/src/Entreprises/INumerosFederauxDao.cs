using ZENBELIO.Data.Entreprises.Clients;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Entreprises
{
    /// <summary>
    /// Federal registration numbers of one client.
    /// </summary>
    public interface INumerosFederauxDao : IDaoBase<NumerosFederaux>
    {
    }
}
