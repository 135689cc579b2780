using System;

namespace Commons.FormManagement.Action {
	/// <summary>
	///		Template for all arguments types.
	/// </summary>
	class CustomAction<T> : FormAction<T> where T : EventArgs {
		readonly EventHandler<T> handler;

		/// <summary>
		///		Constructor.
		/// </summary>
		public CustomAction(EventHandler<T> handler)
			: base() {
			// Rejected at construction, so execution never invokes a null delegate.
			if (handler == null)
				throw new ArgumentNullException("handler");

			this.handler = handler;
		} // CustomAction(EventHandler<T>)

		// Delegating execution.
		protected override void ExecuteInternal(object sender, T e) {
			handler(sender, e);
		} // ExecuteInternal(object, T)
	} // class CustomAction<T>

	/// <summary>
	///		.NET simple argument type.
	/// </summary>
	public class CustomAction : FormAction {
		readonly EventHandler handler;

		/// <summary>
		/// Constructor.
		/// </summary>
		public CustomAction(EventHandler handler) {
			if (handler == null)
				throw new ArgumentNullException("handler");

			this.handler = handler;
		} // CustomAction(EventHandler)

		// Delegating execution.
		protected override void ExecuteInternal(object sender, EventArgs e) {
			// Only the two-argument overload is overridden; the parameterless Execute runs the
			// empty base ExecuteInternal and never reaches the handler.
			handler(sender, e);
		} // ExecuteInternal(object, EventArgs)
	} // class CustomAction : FormAction
} // namespace Commons.FormManagement.Action
