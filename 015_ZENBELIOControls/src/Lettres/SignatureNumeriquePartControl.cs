/*
 * Draws a signature from an ISignature in place of text inside a paragraph, with its height
 * measured from the signature and its top offset taken from the part's top padding. Up and Down
 * keys raise SelectPrevious/SelectNext so navigation passes across it like a text part. Dispose
 * releases the signature when it is disposable.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Documents.Signatures;

namespace ZENBELIO.Controls.Lettres {
	public class SignatureNumeriquePartControl : ParagraphePartControlBase {
		private ISignature signature;
		private ParagraphePart part;
		private IContainer components;

		public SignatureNumeriquePartControl( ParagraphePart part, ISignature signature ) {
			this.InitializeComponent();
			this.signature = signature;
			// TopOffset must be set before measuring, since the measured height is meant to
			// include the part's top padding; OnPaint sets it again on every repaint.
			Signature signatureControl = this.signature.GetSignature();
			this.part = part;
			signatureControl.TopOffset = part.Padding.Top;
			// The Graphics is only needed to measure the signature and is disposed straight after.
			using ( var graphics = this.CreateGraphics() ) {
				this.Height = signatureControl.GetHeight( graphics );
			}
		}

		protected override void OnKeyDown( KeyEventArgs e ) {
			base.OnKeyDown( e );
			switch ( e.KeyCode ) {
				case Keys.Up:
					OnSelectPrevious( this );
					break;
				case Keys.Down:
					OnSelectNext( this );
					break;
			}
		}

		protected override void OnPaint( PaintEventArgs e ) {
			base.OnPaint( e );
			Signature signatureControl = signature.GetSignature();
			signatureControl.TopOffset = part.Padding.Top;
			signatureControl.Draw( e.Graphics, this.ClientRectangle );
		}

		/// <summary>
		/// The signature is owned by this control: it is disposed here when it implements
		/// IDisposable.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				components?.Dispose();
				if ( signature is IDisposable ) {
					( (IDisposable)signature ).Dispose();
				}
			}
			
			signature = null;
			components = null;
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// SignatureNumeriquePartControl
			// 
			this.DoubleBuffered = true;
			this.Name = "SignatureNumeriquePartControl";
			this.Size = new System.Drawing.Size( 476, 65 );
			this.ResumeLayout( false );
		}
	}
}
