/*
 * Base class for the controls stacked inside a paragraph. It gives them the
 * SelectPrevious/SelectNext events that ParagrapheControl listens to for Up/Down navigation across
 * parts.
 */
using System;
using System.Windows.Forms;

namespace ZENBELIO.Controls.Lettres {
	public class ParagraphePartControlBase : UserControl {
		private readonly object _eventLock = new object();

		public event EventHandler SelectPrevious;
		public event EventHandler SelectNext;

		protected virtual void OnSelectPrevious( Object sender, EventArgs e )
		{
			// The handler is copied under a lock and checked again, so an unsubscribe between the
			// check and the call cannot leave a null delegate to invoke.
			if ( SelectPrevious != null ) {
				EventHandler handlerCopy;
				lock ( _eventLock ) {
					handlerCopy = SelectPrevious;
				}
				if ( handlerCopy != null ) {
					handlerCopy( sender, e );
				}
			}
		}

		protected virtual void OnSelectPrevious( Object sender ) {
			OnSelectPrevious( sender, EventArgs.Empty );
		}

		protected virtual void OnSelectNext( Object sender, EventArgs e ) {
			if ( SelectNext != null ) {
				EventHandler handlerCopy;
				lock ( _eventLock ) {
					handlerCopy = SelectNext;
				}
				if ( handlerCopy != null ) {
					handlerCopy( sender, e );
				}
			}
		}

		protected virtual void OnSelectNext( Object sender ) {
			OnSelectNext( sender, EventArgs.Empty );
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// ParagraphePartControlBase
			// 
			this.Name = "ParagraphePartControlBase";
			this.ResumeLayout( false ); 
		}
	}
}
