using System;
using System.Windows.Forms;

namespace Commons.FormManagement.Action {
	/// <summary>
	///		FormAction; base class for all FormManagement actions.
	/// </summary>
	public abstract class FormAction<T> where T : EventArgs {
		/// <summary>
		///		Void method; may be used with environment that doesn't
		///		need sender, e
		/// </summary>
		/// <remarks>
		///		Use delegate to connect the event to other objects.
		/// </remarks>
		public delegate void VoidMethod();

		/// <summary>
		///		Owner of the action.
		/// </summary>
		public Form Owner { get; set; }

		/// <summary>
		///		Executes the action.
		/// </summary>
		/// <remarks>
		///		Does nothing if the action is not activated.
		/// </remarks>
		public void Execute(object sender, T e) {
			// Activated is read on every call, so an inactive action is skipped without notice.
			if (Activated)
				ExecuteInternal(sender, e);
		} // Execute(object, T)

		// The both overloads are provided according to the needs.
		protected virtual void ExecuteInternal(object sender, T e) { ExecuteInternal(); }
		/// <summary>
		/// The two-argument path falls back to the parameterless one, so overriding only
		/// ExecuteInternal() serves both; overriding only the two-argument one leaves Execute()
		/// doing nothing.
		/// </summary>
		public void Execute() { if (Activated) ExecuteInternal(); }
		protected virtual void ExecuteInternal() { }

		/// <summary>
		///		True when the action can actually be executed.
		///		Depends on <see cref="Enabled"/> and possibly other conditions.
		/// </summary>
		public virtual bool Activated { get { return Enabled; } }

		/// <summary>
		///		True when the action can be executed.
		///		The actual state may depend on other conditions, see property Activated.
		/// </summary>
		/// <remarks>
		///		Activated property may differ from Enabled, this is the case
		///		for instance when the internal GUI is not displayed.
		/// </remarks>
		public virtual bool Enabled { get { return true; } }

		// Access to action execution
		public static implicit operator EventHandler<T>(FormAction<T> action) {
			// Lets an action be attached straight to an event through its Execute overload.
			return action.Execute;
		} // EventHandler<T>(FormAction<T>)

		/// <summary>
		///		Constructor.
		/// </summary>
		protected FormAction() : base() { }
	} // FormAction<T>

	/// <summary>
	///		Simple argument type.
	/// </summary>
	public abstract class FormAction : FormAction<EventArgs> {
		// Access to action execution
		public static implicit operator EventHandler(FormAction action) {
			// Same for plain EventHandler events, such as button.Click += action.
			return action.Execute;
		} // EventHandler(FormAction)

		/// <summary>
		///		Constructor.
		/// </summary>
		protected FormAction() : base() { }
	} // class FormAction : FormAction<EventArgs>
} // namespace Commons.FormManagement.Action
