/*
 * Kinds of DalteRio. The implicit values run from Standard at 0 to Interimaires at 5.
 */
namespace ZENBELIO.Data.Entreprises.Clients.Mandats
{
    public enum TypeDalteRio
    {
        Standard,
        Consolides,
        NonConsolides,
        Cumules,
        Amendes,
        Interimaires
    }
}
