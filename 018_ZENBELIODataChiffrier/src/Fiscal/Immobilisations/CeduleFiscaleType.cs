/*
 * Two schedule kinds with implicit values Federale = 0 and Provinciale = 1.
 */
namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
    public enum CeduleFiscaleType
    {
        Federale, 
        Provinciale
    }
}
