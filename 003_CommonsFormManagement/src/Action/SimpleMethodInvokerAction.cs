using System;

namespace Commons.FormManagement.Action {
	/// <summary>
	///		.NET simple argument type.
	/// </summary>
	internal class SimpleMethodInvokerAction : FormAction {
		readonly VoidMethod method;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SimpleMethodInvokerAction(VoidMethod method) {
			if (method == null)
				throw new ArgumentNullException("method");

			this.method = method;
		} // SimpleMethodInvokerAction(VoidMethod)

		// Delegating execution.
		protected override void ExecuteInternal() {
			// Only the parameterless overload is needed: the two-argument Execute falls back to
			// it, dropping sender and e.
			method();
		} // ExecuteInternal()
	} // SimpleMethodInvokerAction
} // namespace Commons.FormManagement.Action
