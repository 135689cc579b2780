/*
 * Three import item states, with Unassigned as the default value 0.
 */
namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
  public enum BVImportItemState
  {
    Unassigned,
    Missing,
    Assigned
  }
}
