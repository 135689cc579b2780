/*
 * Declares a one-method contract, AskForClient, that returns a bool.
 */
namespace ZENBELIO.Managers
{
  
  public interface IClientFileManager
  {
    bool AskForClient();
    }
}
