using System.Collections.Generic;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Dao.Personnes;

namespace ZENBELIO.Data.Dao.Fournisseurs
{
    /// <summary>
    /// Declares data access for IFournisseur, with settable entreprise and personne DAOs, since a
    /// supplier can be built from either. It loads and saves suppliers as sequences.
    /// </summary>
    public interface IFournisseurDao : IDaoBase<IFournisseur>
    {
        IEntrepriseDao EntrepriseDao { get; set; }
        IPersonneDao PersonneDao { get; set; }

        IEnumerable<IFournisseur> LoadAll();
        void SaveAll(IEnumerable<IFournisseur> _items);
    }
}
