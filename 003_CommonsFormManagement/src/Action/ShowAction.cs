namespace Commons.FormManagement.Action {
	/// <summary>
	/// Action display a form with its default displayer.
	/// </summary>
	/// <typeparam name="TForm">
	///  Form to display.
	/// </typeparam>
	internal class ShowAction<TForm> : FormAction {
		readonly IFormManager formManager;

		public ShowAction(IFormManager formManager) {
			this.formManager = formManager;
		} // ShowAction

		protected override void ExecuteInternal() {
			// The type argument fixes the form; which instance and displayer appear is up to the
			// manager.
			formManager.Show<TForm>();
		} // ExecuteInternal()
	} // class ShowAction
} // namespace Commons.FormManagement.Action
