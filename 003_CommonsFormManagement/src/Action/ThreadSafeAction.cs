/*
 * Runs an event handler on the thread that owns an ISynchronizeInvoke target, in one form for any
 * EventArgs type and one for plain EventArgs. Called from another thread, ExecuteInternal marshals
 * the call back through the public Execute, which checks Activated again and then, on the owning
 * thread, calls the handler directly.
 */
using System;
using System.ComponentModel;

namespace Commons.FormManagement.Action {
	class ThreadSafeAction<T> : FormAction<T> where T : EventArgs {

		delegate void ExecuteHandler(object sender, T e);
		/// <summary>
		/// Bound to the public Execute, so a marshalled call passes the Activated check again
		/// before it reaches ExecuteInternal on the owning thread.
		/// </summary>
		readonly ExecuteHandler ExecuteDelegate;

		readonly ISynchronizeInvoke obj;
		readonly EventHandler<T> handler;

		public ThreadSafeAction(ISynchronizeInvoke obj, EventHandler<T> handler)
			: base() {
			ExecuteDelegate = Execute;

			if (obj == null)
				throw new ArgumentException("obj");
			this.obj = obj;

			if (handler == null)
				throw new ArgumentNullException("handler");
			this.handler = handler;
		} // ThreadSafeAction

		protected override void ExecuteInternal(object sender, T e) {
			// Invoke blocks until the owning thread has run the call, so on both paths the handler
			// has finished when this method returns.
			if (obj.InvokeRequired)
				obj.Invoke(ExecuteDelegate, new object[] { sender, e });
			else
				handler(sender, e);
		} // ExecuteInternal
	} // class ThreadSafeAction

	class ThreadSafeAction : FormAction {

		delegate void ExecuteHandler(object sender, EventArgs e);
		readonly ExecuteHandler ExecuteDelegate;

		readonly ISynchronizeInvoke obj;
		readonly EventHandler handler;

		public ThreadSafeAction(ISynchronizeInvoke obj, EventHandler handler)
			: base() {
			ExecuteDelegate = Execute;

			if (obj == null)
				throw new ArgumentException("obj");
			this.obj = obj;

			if (handler == null)
				throw new ArgumentNullException("handler");
			this.handler = handler;
		} // ThreadSafeAction

		/// <summary>
		/// Same marshalling as the generic form, for handlers that take plain EventArgs.
		/// </summary>
		protected override void ExecuteInternal(object sender, EventArgs e) {
			if (obj.InvokeRequired)
				obj.Invoke(ExecuteDelegate, new object[] { sender, e });
			else
				handler(sender, e);
		} // ExecuteInternal
	} // class ThreadSafeAction
} // namespace Commons.FormManagement.Action
