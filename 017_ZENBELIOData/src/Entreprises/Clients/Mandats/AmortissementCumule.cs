/*
 * Chooses Comptable (0) or Fiscal (1) accumulated amortization, which IMandat stores.
 */
namespace ZENBELIO.Data.Entreprises.Clients.Mandats
{
    public enum AmortissementCumule
    {
        Comptable,
        Fiscal
    }
}
