/*
 * Displays one Paragraphe as a top-to-bottom stack of part controls, with a sidebar holding a
 * delete marker and an activation checkbox. Two inverse dictionaries link each part control to its
 * part and back. Up/Down events coming from a part are turned into focusing the neighbouring part,
 * or, at the paragraph's edge, raised as SelectPrevious/SelectNext for the parent. Activation is
 * synced both ways between the checkbox and paragraphe.IsActivated under the updating flag. F9
 * toggles a page break, shown as a line above the paragraph.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Documents.Lettres;

namespace ZENBELIO.Controls.Lettres {
	public partial class ParagrapheControl : UserControl {
		private readonly ISignatureProvider signatureProvider;
		private readonly Paragraphe paragraphe;
		/// <summary>
		/// Inverse maps kept in step by the constructor; Dictionary.Add throws if the same part or
		/// control is registered twice.
		/// </summary>
		private readonly Dictionary<Control, ParagraphePart> partControls;
		private readonly Dictionary<ParagraphePart, Control> controlParts;
		/// <summary>
		/// Set while one side of the checkbox/paragraphe activation sync writes the other, so the
		/// change event this causes returns early instead of echoing back.
		/// </summary>
		private bool updating;

		public event EventHandler SelectNext;
		public event EventHandler SelectPrevious;
		public event EventHandler DeleteRequested;

		public ParagrapheControl( ISignatureProvider signatureProvider ) {
			this.signatureProvider = signatureProvider;
			InitializeComponent();

			chkActivated.CheckedChanged += CheckBox1CheckedChanged;
			btnDelete.Click += Label1Click;

			this.updating = false;
		}

		/// <summary>
		/// Builds one part control per part, registers it in both maps and hooks its navigation
		/// events, then wires the sidebar to the paragraph's state.
		/// </summary>
		public ParagrapheControl( Paragraphe paragraphe, ISignatureProvider signatureProvider ) : this( signatureProvider ) {
			this.partControls = new Dictionary<Control, ParagraphePart>();
			this.controlParts = new Dictionary<ParagraphePart, Control>();

			if ( ( this.paragraphe = paragraphe ) == null ) {
				throw new ArgumentNullException( "paragraphe" );
			}

			foreach ( ParagraphePart part in paragraphe.Parts ) {
				ParagraphePartControl dummy = new ParagraphePartControl(part);
				// Signature parts get a SignatureNumeriquePartControl drawn from the provider's
				// signature for the part's TypeSignature; every other part gets an editable text
				// ParagraphePartControl.
				ParagraphePartControlBase partControl = !part.IsSignature ? new ParagraphePartControl( part ) : (ParagraphePartControlBase)new SignatureNumeriquePartControl( part, this.signatureProvider.GetSignature( part.TypeSignature ) );
				partControl.Dock = DockStyle.Top;
				contentPanel.Controls.Add( partControl );
				// Top-docked children are laid out from the highest index down, so putting each
				// new control at index 0 leaves earlier parts higher up.
				contentPanel.Controls.SetChildIndex( partControl, 0 ); //Ensure the contentPanel.Controls.Add and DockStyle.Top combo properly orders the parts.

				// Register controls
				partControls.Add( partControl, part );
				controlParts.Add( part, partControl );

				// Focus mgt
				partControl.SelectNext += PartControlSelectNext;
				partControl.SelectPrevious += PartControlSelectPrevious;
			}

			btnDelete.Visible = paragraphe.IsManual;

			chkActivated.Visible = paragraphe.IsActivable;
			chkActivated.Checked = paragraphe.IsActivated;
			paragraphe.ActivatedChanged += ParagrapheActivatedChanged;
			paragraphe.TextChanged += ParagrapheTextChanged;
			// Called once directly so the checkbox, part colours and page-break line match the
			// current state before any event fires.
			this.ParagrapheActivatedChanged( this, EventArgs.Empty );
		}

		/// <summary>
		/// F9 only acts on key-down messages and only while the paragraph is activated; the base
		/// call still runs, so the key is not swallowed.
		/// </summary>
		protected override bool ProcessCmdKey( ref Message msg, Keys keyData ) {
			if ( msg.Msg == NativeMethods.WM_KEYDOWN || msg.Msg == NativeMethods.WM_SYSKEYDOWN ) {
				if ( keyData == Keys.F9 && paragraphe.IsActivated ) {
					paragraphe.HasPageBreakBefore = !paragraphe.HasPageBreakBefore;
					AdjustPageBreakDisplay();
				}
			}
			return base.ProcessCmdKey( ref msg, keyData );
		}

		/// <summary>
		/// Both conditions are needed: deactivating hides the line but keeps HasPageBreakBefore, so
		/// reactivating shows it again.
		/// </summary>
		private void AdjustPageBreakDisplay() {
			pageBreakLine.Visible = paragraphe.IsActivated && paragraphe.HasPageBreakBefore;
		}

		private void Label1Click( object sender, EventArgs e ) {
			DeleteRequested.Raise( this );
		}

		private void ParagrapheTextChanged( object sender, EventArgs e ) {
			btnDelete.Visible = paragraphe.IsManual;
		}

		private void ParagrapheActivatedChanged( object sender, EventArgs e ) {
			if ( updating ) {
				return;
			}

			updating = true;
			chkActivated.Checked = paragraphe.IsActivated;
			foreach ( var partControl in this.partControls.Keys ) {
				partControl.ForeColor = paragraphe.IsActivated ? Color.Black : Color.DimGray;
			}
			AdjustPageBreakDisplay();
			updating = false;
		}

		/// <summary>
		/// Writing IsActivated can raise ActivatedChanged; the updating flag makes
		/// ParagrapheActivatedChanged return early during this write.
		/// </summary>
		private void CheckBox1CheckedChanged( object sender, EventArgs e ) {
			if ( updating ) {
				return;
			}

			updating = true;
			paragraphe.IsActivated = chkActivated.Checked;
			foreach ( var partControl in this.partControls.Keys ) {
				partControl.ForeColor = paragraphe.IsActivated ? Color.Black : Color.DimGray;
			}
			AdjustPageBreakDisplay();
			updating = false;
		}

		public void FocusLastPart() {
			// The last part must be one registered in the constructor, otherwise the dictionary
			// indexer throws.
			controlParts[paragraphe.LastPart()].Focus();
		}

		public void FocusFirstPart() {
			controlParts[paragraphe.FirstPart()].Focus();
		}

		private void PartControlSelectPrevious( object sender, EventArgs e ) {
			Control c = sender as Control;
			if ( c == null ) {
				return;
			}
			// A null result means the sender holds the first part, so focus leaves this paragraph
			// through SelectPrevious.
			ParagraphePart before = paragraphe.PreviousPart( partControls[c] );
			if ( before == null ) {
				SelectPrevious.Raise( this );
				return;
			}
			controlParts[before].Focus();
		}

		private void PartControlSelectNext( object sender, EventArgs e ) {
			Control c = sender as Control;
			if ( c == null ) {
				return;
			}
			// Despite its name, before holds the following part; null means the sender holds the
			// last part.
			ParagraphePart before = paragraphe.NextPart( partControls[c] );
			if ( before == null ) {
				SelectNext.Raise( this );
				return;
			}
			controlParts[before].Focus();
		}

		protected override void OnEnter( EventArgs e ) {
			base.OnEnter( e );
			borderPanel.BackColor = Color.LightSteelBlue;
		}

		protected override void OnLeave( EventArgs e ) {
			base.OnLeave( e );
			borderPanel.BackColor = Color.Transparent;
		}
	}
}
