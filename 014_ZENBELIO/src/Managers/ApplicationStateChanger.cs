/*
 * Holds the current application state and passes every requested state to the form manager as an
 * int. It raises StateChanged only when the stored value actually differs.
 */
using System;
using Commons.FormManagement;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Managers
{
	public class ApplicationStateChanger : IApplicationStateChanger
	{
		private ApplicationState _currentState;
		private readonly IFormManager _formManager;
		private readonly Object _eventLock = new object();

		public ApplicationStateChanger(IFormManager formManager)
		{
			_formManager = formManager;
		}

		public void SetApplicationState(ApplicationState state)
		{
			CurrentState = state;
			_formManager.SetApplicationState((int)state);
		}

		public ApplicationState CurrentState
		{
			get { return _currentState; }
			private set
			{
				// The assignment returns the new value while the left side still reads the old
				// one, so setting an equal state raises no event.
				if (_currentState != (_currentState = value))
				{
					OnStateChanged();
				}
			}
		}

		public event EventHandler StateChanged;

		private void OnStateChanged()
		{
			if (StateChanged != null)
			{
				EventHandler handler;

				lock (_eventLock)
				{
					handler = StateChanged;
				}

				if (handler != null) handler(this, EventArgs.Empty);
			}
		}
	}
}
