/*
 * Mapping item kinds; Unknown comes last, so the default value is Ligne.
 */
namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
  public enum MappingItemType
  {
    Ligne,
    SousLigne,
    Detail,
    Unknown
  }
}
