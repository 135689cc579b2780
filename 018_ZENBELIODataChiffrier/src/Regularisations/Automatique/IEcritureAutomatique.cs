/*
 * An IEcriture that also reports its automatic kind, a default description and whether it is
 * empty.
 */
namespace ZENBELIO.Data.Chiffrier.Regularisations.Automatique
{
    public interface IEcritureAutomatique : IEcriture
    {
        string DefaultDescription { get; }
        EcritureAutomatiqueType EcritureAutomatiqueType { get; }
        bool IsEmpty { get; }
    }
}
