/*
 * Four enums naming associate types, declaration forms, exporter targets and revenue types for
 * export.
 */
namespace ZENBELIO.Core.ImportExport.Export.IGRF
{
  public enum AssociesType
  {
    Unique,
    Conjoint,
    Associes
  }

  public enum DeclarationType
  {
    T2125,
    T2042
  }

  public enum IGRFExporterType
  { 
    TaxPrep,
    Profile
  }

  public enum RevenuType
  {
    Entreprise,
    ProfessionLiberale,
    Commission
  }
}
