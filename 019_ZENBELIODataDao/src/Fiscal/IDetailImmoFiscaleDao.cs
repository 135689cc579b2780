using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Fiscal
{
    /// <summary>
    /// Declares data access that fills or saves a DetailImmoFiscale for a given CeduleFiscaleType.
    /// </summary>
    public interface IDetailImmoFiscaleDao : IDaoBase<DetailImmoFiscale>
    {
        void Fill(DetailImmoFiscale _detail, CeduleFiscaleType _Type);
        void Save(DetailImmoFiscale _detail, CeduleFiscaleType _Type);
    }
}
