/*
 * Edits one ParagraphePart in a borderless RichTextBox whose size follows its content, plus a
 * delete marker, shown while the part's text differs from its default, that restores the default
 * text. Text flows both ways: part TextChanged/ResolvedTextChanged rewrite the box, and user edits
 * write Text back only while this control has focus and the part is editable, with _updating
 * stopping each direction from re-triggering the other. Pressing Up on the first line or Down on
 * the last line raises SelectPrevious/SelectNext, then places the caret in the newly focused
 * RichTextBox at the same horizontal position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENBELIO.Documents.Lettres;

namespace ZENBELIO.Controls.Lettres {
	public partial class ParagraphePartControl : ParagraphePartControlBase {
		// Static component used to get the dpi of the screen
		private static readonly Graphics DummyGraphics = Graphics.FromImage( new Bitmap( 1, 1 ) );

		// Ratio based on reference dpi 96
		private static float DpiRatio { get { return 96f / DummyGraphics.DpiY; } }

		private readonly ParagraphePart _part;
		private bool _updating;
		/// <summary>
		/// Set in OnEnter and cleared in OnLeave; while false, text changes in the box are not
		/// copied to the part.
		/// </summary>
		private bool _hasFocus;

		/// <summary>
		/// Routes to the text box so the black/dim-gray colour set by ParagrapheControl shows on
		/// the text itself.
		/// </summary>
		public override Color ForeColor {
			get { return contentText.ForeColor; }
			set { contentText.ForeColor = value; }
		}

		public ParagraphePartControl() {
			this.InitializeComponent();
			_updating = false;
			contentText.ContentsResized += ContentTextContentsResized;
			contentText.KeyDown += ContentTextKeyDown;
			btnDelete.Click += BtnDeleteClick;
		}

		public ParagraphePartControl( ParagraphePart part ) : this() {
			if ( ( _part = part ) == null ) {
				throw new ArgumentNullException( "part" );
			}

			// Part padding is divided by DpiRatio (96/DpiY): at 144 dpi the ratio is about 0.667,
			// so a padding of 10 becomes 15 pixels; at 96 dpi it is unchanged.
			this.Padding =
				new Padding( (int)( part.Padding.Left / DpiRatio ),
										 (int)( part.Padding.Top / DpiRatio ),
										 (int)( part.Padding.Right / DpiRatio ),
										 (int)( part.Padding.Bottom / DpiRatio ) );

			// Filled before ContentTextTextChanged is subscribed, so the initial text is not
			// written back to the part.
			contentText.Text = part.ResolvedText;

			part.TextChanged += PartTextChanged;
			part.ResolvedTextChanged += PartTextChanged;
			contentText.TextChanged += ContentTextTextChanged;

			contentText.ReadOnly = !part.IsEditable;
			contentText.BackColor = Color.White;
			contentText.Font = part.Font;

			// Selecting everything makes the alignment below apply to the whole text; the
			// selection is then collapsed again.
			contentText.SelectAll();
			switch ( part.Alignment ) {
				case ParagrapheAlignment.Left:
					contentText.SelectionAlignment = HorizontalAlignment.Left;
					break;
				case ParagrapheAlignment.Center:
					contentText.SelectionAlignment = HorizontalAlignment.Center;
					break;
				case ParagrapheAlignment.Right:
					contentText.SelectionAlignment = HorizontalAlignment.Right;
					break;
				case ParagrapheAlignment.Justified:
					contentText.SelectionAlignment = HorizontalAlignment.Left; // Justified paragraphs do not exist, apply left
					break;
				default:
					// Any other alignment value throws.
					throw new ArgumentOutOfRangeException();
			}

			contentText.Select( 0, 0 ); // start in the top-left corner

			btnDelete.Visible = _part.IsTextChanged;
		}

		private void BtnDeleteClick( object sender, EventArgs e ) {
			if ( _part != null ) {
				_part.RestoreDefaultText();
			}
		}

		private void ContentTextContentsResized( object sender, ContentsResizedEventArgs e ) {
			// The extra 2 covers borderPanel's 1-pixel padding on each side; with top/bottom
			// padding 5 and content height 40, Height becomes 52.
			this.Height = this.Padding.Top + e.NewRectangle.Height + 2 + this.Padding.Bottom;
			this.Width = this.Padding.Left + e.NewRectangle.Width + 2 + this.Padding.Right;
		}

		private void PartTextChanged( object sender, EventArgs e ) {
			// Invoke needs a window handle, so events before the handle exists are ignored; events
			// raised on another thread are marshalled to the UI thread.
			if ( !IsHandleCreated ) {
				return;
			}
			if ( InvokeRequired ) {
				Invoke( new EventHandler( PartTextChanged ), sender, e );
				return;
			}

			// Skipped when the change came from ContentTextTextChanged writing _part.Text, so the
			// box is not reset while the user types.
			if ( !_updating ) {
				_updating = true;
				contentText.Text = _part.ResolvedText;
				_updating = false;
			}
			btnDelete.Visible = _part.IsTextChanged;
		}

		private void ContentTextTextChanged( object sender, EventArgs e ) {
			if ( !_hasFocus || _updating || !_part.IsEditable ) {
				return;
			}

			_updating = true;
			_part.Text = contentText.Text;
			_updating = false;
		}

		private void ContentTextKeyDown( object sender, KeyEventArgs e ) {
			if ( this.Parent == null ) {
				return;
			}

			// Do not change part if in selecting mode
			var IsAlreadySelecting = ( e.Modifiers & Keys.Shift ) == Keys.Shift;
			if ( IsAlreadySelecting ) {
				return;
			}

			if ( e.KeyCode != Keys.Up && e.KeyCode != Keys.Down ) {
				return;
			}

			// Get current position (get coordinates from start of selection)
			var oldPosition = contentText.GetPositionFromCharIndex( contentText.SelectionStart );
			var oldLineIndex = contentText.GetLineFromCharIndex( contentText.SelectionStart );
			// Index of the last line the caret can reach: the line of the last character, plus one
			// if that character is a newline. "ab\ncd" gives 1, "ab\n" gives 1, empty text gives
			// 0.
			var lineCount = contentText.Text.Length == 0 ? 0 : contentText.GetLineFromCharIndex( contentText.Text.Length - 1 ) + ( "\n".Equals( contentText.Text[contentText.Text.Length - 1].ToString() ) ? 1 : 0 );

			// Used to know if we moved to a previous, or next control
			bool focusChanged = false;
			bool wentUp = false;

			// Try to move, only if we are at first / last line
			if ( e.KeyCode == Keys.Down && oldLineIndex == lineCount ) {
				focusChanged = true;
				wentUp = true;
				OnSelectNext( this );
			}
			else if ( e.KeyCode == Keys.Up && oldLineIndex == 0 ) {
				focusChanged = true;
				OnSelectPrevious( this );
			}

			if ( !focusChanged ) {
				return;
			}

			// Go up to the form
			Form form = FindForm();
			if ( form == null ) {
				return;
			}

			// Loop to find the new active element
			var activeControl = form.ActiveControl;
			// Nested containers each keep their own ActiveControl, so the loop walks down to the
			// innermost focused control.
			while ( activeControl != null && activeControl is ContainerControl ) {
				activeControl = ( (ContainerControl)activeControl ).ActiveControl;
			}

			// Make this operation only on RichTextBox
			var target = activeControl as RichTextBox;
			// Stops when focus did not reach another RichTextBox, for example a signature part or
			// no neighbour at all.
			if ( target == null || target == contentText ) {
				return;
			}

			// Above line
			if ( !wentUp && target.Text.Length > 0 ) {
				// If the last char is a line break, select the end
				if ( "\n".Equals( target.Text[target.Text.Length - 1].ToString() ) ) {
					target.SelectionStart = target.Text.Length;
					return;
				}
			}
			// Keeps the old caret X and takes Y from the target's first line (moving down) or last
			// line (moving up); with X=120 and a target line at Y=40, the caret lands on the
			// character nearest (120, 40).
			Point newPositionRaw = target.GetPositionFromCharIndex( wentUp ? 0 : target.Text.Length - 1 );
			Point newPosition = new Point( oldPosition.X, newPositionRaw.Y );
			target.SelectionStart = target.GetCharIndexFromPosition( newPosition );
		}

		protected override void OnEnter( EventArgs e ) {
			base.OnEnter( e );
			_hasFocus = true;
			smallSidebarPanel.Visible = true;
		}

		protected override void OnLeave( EventArgs e ) {
			base.OnLeave( e );
			_hasFocus = false;
			smallSidebarPanel.Visible = false;
		}
	}
}
