namespace ZENBELIO.Core.Managers
{
  public interface IManager
  {
    void Load();
    void Save();
    void Close();
  }
}
