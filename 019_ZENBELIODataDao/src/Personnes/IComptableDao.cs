/*
 * Declares data access for IComptable, with settable personne and cabinet DAOs. It loads and saves
 * all accountants as sequences.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Personnes;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Personnes
{
    public interface IComptableDao : IDaoBase<IComptable>
    {
        IPersonneDao PersonneDao { get; set; }
        ICabinetDao CabinetDao { get; set; }

        IEnumerable<IComptable> LoadAll();
        void SaveAll(IEnumerable<IComptable> _items);
    }
}
