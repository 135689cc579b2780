using ZENBELIO.Data.Coordonnees.Adresses;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Coordonnees.Adresses
{
    /// <summary>
    /// Postal addresses, read and inserted by id.
    /// </summary>
    public interface IAdresseDao : IDaoBase<IAdresse>
    {
    }
}
