/*
 * Five application states, from no client opened to crash closing.
 */
namespace ZENBELIO.Core.Managers
{
  public enum ApplicationState
  {
    NoClientOpened,
    ClientOpened,
    ReadOnlyClientOpened,
    Opening,
    CrashClosing
  }
}
