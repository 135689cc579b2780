using Commons.Serialization.DAO;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;

namespace ZENBELIO.Data.Dao.Fiscal
{
    /// <summary>
    /// Declares data access that fills or saves an ImmoFiscale under the CeduleFiscaleType passed
    /// with it.
    /// </summary>
    public interface IImmoFiscaleDao : IDaoBase<ImmoFiscale>
    {
        void Fill(ImmoFiscale immofisc, CeduleFiscaleType type);
        void Save(ImmoFiscale immofisc, CeduleFiscaleType type);
    }
}
