/*
 * Declares data access that fills or saves a whole SuperficieCollection, beside the base
 * Superficie operations.
 */
using ZENBELIO.Data.Agricole.Superficies;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Agricole
{
    public interface ISuperficieDao : IDaoBase<Superficie>
    {
        void Fill(SuperficieCollection _collection);
        void Save(SuperficieCollection _collection);
    }
}
