using System;

namespace Commons.FormManagement.ObjectManipulation {
	/// <summary>
	/// Object used to assisted user to manipulate an object.
	/// </summary>
	/// <remarks>
	/// <see cref="ManipulationCompleted" /> must
	/// be correctly implemented for user input validation.
	/// </remarks>
	public class ObjectManipulator : System.Windows.Forms.UserControl , IObjectManipulator {
		/// <summary>
		///  Constructor.
		/// </summary>
		protected ObjectManipulator()
			: base() {
			// Nothing to do
		} // ObjectManipulator


		/// <summary>
		///  Initializes the control.
		/// </summary>
		public virtual void Initialize() {
			// Nothing to do
		} // Initialize


		#region Event management
		/// <summary>
		/// Event throwned when the manipulation is completed.
		/// </summary>
		public event EventHandler ManipulationCompleted;


		/// <summary>
		/// Throws the <see cref="ManipulationCompleted"/> event.
		/// </summary>
		protected virtual void OnManipulationCompleted() {
			// Skips the copy when nobody is subscribed.
			if (ManipulationCompleted != null) {
				EventHandler handler;
				// The handler is copied under a lock on this control and then invoked outside it,
				// so an unsubscribe between the check and the call cannot leave a null delegate to
				// invoke.
				lock (this) {
					handler = ManipulationCompleted;
				} // thread blocking
				// Checked again because the last subscriber may have left after the first check.
				if (handler != null) {
					handler(this, EventArgs.Empty);
				} // if
			} // if
		} // OnManipulationCompleted
		#endregion Event management


		/// <summary>
		/// Required method for Designer support.
		/// Don't modify it.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			//
			// ObjectManipulator.
			//
			this.Name = "ObjectManipulator";
			this.ResumeLayout(false);
		} // InitializeComponent
	} // class ObjectManipulator
} // namespace Commons.FormManagement.ObjectManipulation
