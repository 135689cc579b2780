/*
 * Parsed column kinds; default(ColumnType) is Description, not Unknown.
 */
namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser
{
  public enum ColumnType
  {
    Description,
    LedgeBookCode,
    DebitItem,
    CreditItem,
    DebitCreditItem,
    Unknown
  }
}
