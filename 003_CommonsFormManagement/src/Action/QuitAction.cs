namespace Commons.FormManagement.Action {
	// Exits the application.
	class QuitAction : FormAction {
		readonly IFormManager formManager;

		// Constructor.
		public QuitAction(IFormManager formManager) {
			// Quitting happens only when the action runs and is activated.
			this.formManager = formManager;
		} // QuitAction(IFormManager)

		// Execution.
		protected override void ExecuteInternal() {
			// Stop the application.
			formManager.Quit();
		} // ExecuteInternal()
	} // class QuitAction
} // namespace Commons.FormManagement.Action
