/*
 * Two declaration kinds: Nouveau (0) and Modification (1).
 */
namespace ZENBELIO.Core.ImportExport.Export.TEDF
{
  public enum TEDFDeclarationType
  {
    Nouveau, 
    Modification
  }
}
