/*
 * Declares a single read-only flag telling consumers whether DemieAnnuite is enabled.
 */
namespace ZENBELIO.Data.Chiffrier.Details
{
    public interface IDemieAnnuiteProvider
    {
        bool DemieAnnuiteEnabled { get; }
    }
}
