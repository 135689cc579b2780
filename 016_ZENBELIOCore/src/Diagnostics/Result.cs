/*
 * Three outcome levels, Success, Error and Warning, numbered 0 to 2.
 */
namespace ZENBELIO.Core.Diagnostics
{
  public enum Result
  {
    Success,
    Error,
    Warning
  }
}
