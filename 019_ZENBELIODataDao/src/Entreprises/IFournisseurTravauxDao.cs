using System.Collections.Generic;
using ZENBELIO.Data.Fournisseurs;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Dao.Fournisseurs;

namespace ZENBELIO.Data.Dao.Entreprises
{
    /// <summary>
    /// Declares data access for IFournisseurTravail, with a settable IFournisseurDao. Load and save
    /// work on whole sequences.
    /// </summary>
    public interface IFournisseurTravauxDao : IDaoBase<IFournisseurTravail>
    {
        IFournisseurDao FournisseurDao { get; set; }

        IEnumerable<IFournisseurTravail> LoadAll();
        void SaveAll(IEnumerable<IFournisseurTravail> _items);
    }
}
