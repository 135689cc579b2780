/*
 * Sets and reports the current ApplicationState, and exposes a StateChanged event.
 */
using System;

namespace ZENBELIO.Core.Managers
{
  public interface IApplicationStateChanger
  {
    void SetApplicationState(ApplicationState state);

    event EventHandler StateChanged;

    ApplicationState CurrentState { get; }
  }
}
