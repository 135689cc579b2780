using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.FeuillesMaitresses
{
    /// <summary>
    /// Declares data access that fills a FeuilleMaitresse in place or saves it.
    /// </summary>
    public interface IFeuilleMaitresseDao : IDaoBase<FeuilleMaitresse>
    {
        void Fill(FeuilleMaitresse _Feuille);
        void Save(FeuilleMaitresse _Feuille);
    }
}
