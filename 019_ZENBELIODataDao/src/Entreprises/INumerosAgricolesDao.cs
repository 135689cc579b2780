using ZENBELIO.Data.Entreprises.Clients;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Entreprises
{
    /// <summary>
    /// Agricultural registration numbers of one client.
    /// </summary>
    public interface INumerosAgricolesDao : IDaoBase<NumerosAgricoles>
    {
    }
}
