/*
 * Expense kinds used as personal-part keys. The implicit values run from 0 to 11, and None, last
 * at 11, marks no type.
 */
namespace ZENBELIO.Data.Fiscal
{
    public enum PartieType
    {
        AssuranceGenerale,
        AssuranceVie,
        Automobile,
        Camion,
        Consommation,
        Electricite,
        Interets,
        Taxes,
        Telephone,
        VehiculeMoteurLocation,
        Immatriculations,
        None
    }
}
