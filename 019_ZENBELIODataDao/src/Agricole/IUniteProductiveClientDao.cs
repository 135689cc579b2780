/*
 * Declares data access for UniteProductiveClient records: it loads all of them against a supplied
 * set of UniteProductive objects and saves a sequence in one call.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Agricole.UnitesProductives;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Agricole
{
    public interface IUniteProductiveClientDao : IDaoBase<UniteProductiveClient>
    {
        IEnumerable<UniteProductiveClient> LoadAll(IEnumerable<UniteProductive> _UnitesProductives);
        void SaveAll(IEnumerable<UniteProductiveClient> _items);
    }
}
