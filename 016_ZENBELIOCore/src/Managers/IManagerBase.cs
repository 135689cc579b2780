/*
 * Paired calls marking the start and end of loading.
 */
namespace ZENBELIO.Core.Managers
{
  public interface IManagerBase
  {
    void StartLoad();
    void FinishLoad();
  }
}
