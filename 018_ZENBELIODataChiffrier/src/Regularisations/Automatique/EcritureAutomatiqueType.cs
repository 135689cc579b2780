/*
 * Two automatic entry kinds, implicitly numbered 0 and 1, reported by IEcritureAutomatique.
 */
namespace ZENBELIO.Data.Chiffrier.Regularisations.Automatique
{
    public enum EcritureAutomatiqueType
    {
        DotationAmortissement,
        VariationStocks
    }
}
