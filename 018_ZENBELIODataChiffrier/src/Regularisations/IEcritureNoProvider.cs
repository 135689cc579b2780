/*
 * Supplies the number assigned to a given IEcriture.
 */
namespace ZENBELIO.Data.Chiffrier.Regularisations
{
    public interface IEcritureNoProvider
    {
        int GetNoEcriture(IEcriture ecriture);
    }
}
