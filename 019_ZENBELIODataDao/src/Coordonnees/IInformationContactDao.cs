/*
 * Declares data access for IInformationsContact, with a settable IAdresseDao for the address part.
 */
using ZENBELIO.Data.Dao.Coordonnees.Adresses;
using ZENBELIO.Data.Coordonnees;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Coordonnees
{
    public interface IInformationContactDao : IDaoBase<IInformationsContact>
    {
        IAdresseDao AdresseDao { get; set; }
    }
}
