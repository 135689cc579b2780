using System.Windows.Forms;

namespace Commons.FormManagement.Action {
	// Displays a message to the user.
	class DisplayMessageAction : FormAction {
		public string Message { get; private set; }

		// Constructor.
		public DisplayMessageAction(string message) {
			// The message is fixed at construction.
			Message = StringUtils.Default(message);
		} // DisplayMessageAction(string)

		// Execution.
		protected override void ExecuteInternal() {
			// Modal: blocks until the user closes the box.
			MessageBox.Show(Message);
		} // ExecuteInternal()
	} // class DisplayMessageAction
} // namespace Commons.FormManagement.Action
