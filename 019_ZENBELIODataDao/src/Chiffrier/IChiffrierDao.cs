/*
 * Declares data access for a chiffrier with a Reset, plus a Load and a Save that both take an
 * IRegulAutoProvider along with the chiffrier.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Regularisations;

namespace ZENBELIO.Data.Dao.Chiffrier
{
    public interface IChiffrierDao
    {
        void Reset();
        void Load(ZENBELIO.Data.Chiffrier.Chiffrier chiffrier, IRegulAutoProvider _RegulProvider);
        void Save(ZENBELIO.Data.Chiffrier.Chiffrier chiffrier, IRegulAutoProvider _RegulProvider);
    }
}
