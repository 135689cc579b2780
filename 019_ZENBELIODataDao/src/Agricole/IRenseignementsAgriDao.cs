/*
 * Declares data access that fills a given RenseignementsAgri object in place and saves all of it
 * through SaveAll.
 */
using ZENBELIO.Data.Agricole;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Agricole
{
    public interface IRenseignementsAgriDao : IDaoBase<RenseignementsAgri>
    {
        void Fill(RenseignementsAgri _RenseignementsAgri);
        void SaveAll(RenseignementsAgri _RenseignementsAgri);
    }
}
