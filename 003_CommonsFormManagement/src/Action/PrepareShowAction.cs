using System;

namespace Commons.FormManagement.Action {
	// Action indirectly displaying a displayer.
	class PrepareShowAction<TDisplayer> : FormAction
		where TDisplayer : FormDisplayer , new() {
	
		readonly IFormManager _formManager;
		readonly Action<TDisplayer> _action;

		public PrepareShowAction(IFormManager formManager, Action<TDisplayer> action) {
			// Both arguments are checked here, so a misconfigured action fails on creation.
			if (formManager == null)
				throw new ArgumentNullException("formManager");
			if (action == null)
				throw new ArgumentNullException("action");

			// Execution prepares the displayer, runs the callback on it, then shows it, so the
			// callback configures it before display.
			_formManager = formManager;
			_action = action;
		} // PrepareShowAction(IFormManager, Action<TDisplayer>)

		protected override void ExecuteInternal() {
			// Preparing the output.
			TDisplayer displayer = _formManager.PrepareShow<TDisplayer>();

			// Running the initialization.
			_action(displayer);

			// Display the form.
			displayer.Show();
		} // ExecuteInternal()
	} // PrepareShowAction<TDisplayer>
} // namespace Commons.FormManagement.Action
