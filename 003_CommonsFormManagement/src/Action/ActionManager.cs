using System;

namespace Commons.FormManagement.Action {
	/// <summary>
	/// Manages actions. Can provide action factories to manage context.
	/// </summary>
	/// <remarks>
	///		Actions factories provide contextualized factories, but also 
	///		validated actions. During necessary validations, such as business
	///		services or form availability for instance, actions are
	///		disabled and cannot be executed.
	/// </remarks>
	public class ActionManager : IActionManager {
		readonly IFormManager formManager;

		public ActionManager(IFormManager formManager) {
			this.formManager = formManager;
		} // constructor ActionManager(IFormManager)

		public FormAction Quit() {
			// Every action returned here is wrapped, so its execution goes through the wrapper's
			// Activated check.
			return GetValidatingAction(new QuitAction(formManager));
		} // Quit()

		public FormAction DisplayMessage(string message) {
			return GetValidatingAction(new DisplayMessageAction(message));
		} // DisplayMessage(string)

		public FormAction Show<TForm>() {
			return GetValidatingAction(new ShowAction<TForm>(formManager));
		} // Show<TForm>()

		public FormAction PrepareShow<TDisplayer>(Action<TDisplayer> action)
			where TDisplayer : FormDisplayer, new() {
			return GetValidatingAction(new PrepareShowAction<TDisplayer>(formManager, action));
		} // PrepareShow<TDisplayer>(Action<TDisplayer>)

		/// <summary>
		/// A null method or handler throws ArgumentNullException here, on creation, not on
		/// execution.
		/// </summary>
		public FormAction Custom(FormAction<EventArgs>.VoidMethod method) {
			return GetValidatingAction(new SimpleMethodInvokerAction(method));
		} // Custom(FormAction<EventArgs>.VoidMethod)

		public FormAction Custom(EventHandler handler) {
			return GetValidatingAction(new CustomAction(handler));
		} // Custom(EventHandler)

		// Validating decoration
		protected FormAction GetValidatingAction(FormAction action) {
			// The wrapper executes only when the inner action is both Enabled and Activated;
			// inner.Execute then checks its own Activated again.
			return new ValidatingActionWrapper(action, formManager);
		} // GetValidatingAction(FormAction)

		class ValidatingActionWrapper : FormAction {
			readonly FormAction innerAction;
			readonly IFormManager formManager;

			public ValidatingActionWrapper(FormAction innerAction, IFormManager formManager) {
				this.innerAction = innerAction;
				this.formManager = formManager;
			} // ValidatingActionWrapper(FormAction, IFormManager)

			// Delegating execution.
			protected override void ExecuteInternal() {
				innerAction.Execute();
			} // ExecuteInternal()

			protected override void ExecuteInternal(object sender, EventArgs e) {
				// sender and e are passed on, so handler-based actions receive them.
				innerAction.Execute(sender, e);
			} // ExecuteInternal(object, EventArgs)

			// Delegating state.
			public override bool Activated {
				// base.Activated calls the overridden Enabled, so this equals inner.Enabled and
				// inner.Activated together.
				get { return base.Activated && innerAction.Activated; } // get
			} // Activated

			public override bool Enabled {
				get { return base.Enabled && innerAction.Enabled; } // get
			} // Enabled
		} // ValidatingActionWrapper
	} // class ActionManager
} // namespace Commons.FormManagement.Action
