using ZENBELIO.Data.Entreprises.Clients;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Entreprises
{
    /// <summary>
    /// Provincial registration numbers of one client.
    /// </summary>
    public interface INumerosProvinciauxDao : IDaoBase<NumerosProvinciaux>
    {
    }
}
