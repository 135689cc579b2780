/*
 * Declares data access for contingents that fills or saves a whole ContingentCollection at once.
 */
using ZENBELIO.Data.Agricole.Contingents;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Agricole
{
    public interface IContingentDao : IDaoBase<Contingent>
    {
        void Fill(ContingentCollection _collection);
        void Save(ContingentCollection _collection);
    }
}
