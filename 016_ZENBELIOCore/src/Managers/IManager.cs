/*
 * Four lifecycle calls: New, Load, Save and Close.
 */
namespace ZENBELIO.Core.Managers
{
  public interface IManager
  {
    void New();
    void Load();
    void Save();
    void Close();
  }
}
