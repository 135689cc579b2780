using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Commons.FormManagement.Navigation {
	/// <summary>
	/// Provides an interface to transversal forms.
	/// </summary>
	public class NavigationView : UserControl {
		// Event management
		readonly object requestSentEventLock = new object();

		// Designer support.
		private IContainer components;

		/// <summary>
		/// The request sent by the user.
		/// </summary>
		/// <remarks>
		/// The user might intervene with other controls, for
		/// filtering for instance. But he first has to validate
		/// his request.
		/// </remarks>
		public string Request { get; protected set; }

		/// <summary>
		/// Items displayed in the list.
		/// </summary>
		public virtual IEnumerable<NavigationItem> NavigationItems {
			// The base view holds no items: the getter returns null and the setter ignores the
			// value. Subclasses override both.
			get { return null; }
			set { /* Nothing to do */ }
		} // NavigationItems

		/// <summary>
		/// Initializes the view.
		/// </summary>
		public virtual void Initialize() {
			/* Nothing to do */
		} // Initialize

		/// <summary>
		/// Thrown when a request is sent.
		/// </summary>
		public event EventHandler RequestSent;

		/// <summary>
		/// Constructor.
		/// </summary>
		public NavigationView() : base() {
			// Required for Windows.Forms Class Composition Designer support
			this.InitializeComponent();
		} // NavigationView

		/// <summary>
		/// Fires the thread-protected RequestSent event.
		/// </summary>
		protected void fireRequestSent() {
			// Handlers read Request, so callers set it before firing. The handler is copied under
			// the lock and invoked outside it, so an unsubscribe between the check and the call
			// cannot yield a null delegate.
			if (RequestSent != null) {
				EventHandler handler;
				lock (requestSentEventLock) {
					handler = RequestSent;
				} // thread blocking
				if (handler != null)
					handler(this, EventArgs.Empty);
			} // if
		} // fireRequestSent()

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// components is created in InitializeComponent.
			if (disposing && components != null)
				 components.Dispose();
			base.Dispose(disposing);
		} // Dispose

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		} // InitializeComponent
		#endregion Component Designer generated code
	} // class NavigationView : UserControl
} // namespace Commons.FormManagement.Navigation
