/*
 * Lettre lookup by Document type, plus New, Load, Save and Close.
 */
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;

namespace ZENBELIO.Core.Managers
{
  public interface ILettresManager : IManagerBase
  {
    void Close();
    Lettre GetLettre(Document type);
    void New();
    void Load();
    void Save();
  }
}
