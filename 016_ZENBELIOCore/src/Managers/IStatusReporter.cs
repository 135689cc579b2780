/*
 * Receives status text, percentage complete and errors, for example during client Open.
 */
namespace ZENBELIO.Core.Managers
{
  public interface IStatusReporter
  {
    void SetStatus(string status);
    void ChangePercentageComplete(double percentage);
    void ReportError(string message);
  }
}
