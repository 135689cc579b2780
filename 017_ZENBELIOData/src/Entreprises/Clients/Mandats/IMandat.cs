/*
 * Read-write settings of a mandate: report type, accounting method and type, accumulated
 * amortization basis, TypeDalteRio and three boolean flags. Unlike the client members, none of
 * these raise change events.
 */
namespace ZENBELIO.Data.Entreprises.Clients.Mandats
{
    public interface IMandat
    {
        TypeRapport TypeRapport { get; set; }
        MethodeComptabilite MethodeComptabilite { get; set; }
        TypeComptabilite TypeComptabilite { get; set; }
        AmortissementCumule AmortissementCumule { get; set; }
        TypeDalteRio TypeDalteRio { get; set; }
        bool CoutMarchandisesVendues { get; set; }
        bool TransformationFabrication { get; set; }
        bool ComptableUnique { get; set; }
    }
}
