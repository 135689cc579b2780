using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.FeuillesMaitresses
{
    /// <summary>
    /// Declares data access that fills a LigneFeuilleMaitresse in place or saves that line.
    /// </summary>
    public interface ILigneFeuilleMaitresseDao : IDaoBase<LigneFeuilleMaitresse>
    {
        void Fill(LigneFeuilleMaitresse _Ligne);
        void Save(LigneFeuilleMaitresse _Ligne);
    }
}
