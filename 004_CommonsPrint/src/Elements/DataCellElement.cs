/*
 * Represents one table cell holding a single string in a given font, with an optional fixed width,
 * a horizontal alignment and a set of borders. A null width marks the cell as dynamic: its height
 * is then measured against a width the caller supplies, while Width reports 0. Callers must use
 * the GetHeight(context, width) and Print(printer, rect) overloads, because the IPrintContext-only
 * overrides throw. The cell therefore never lays itself out and is sized and placed by whatever
 * owns its rectangle. Drawing paints the borders first, then the text centred vertically.
 */
using System;
using System.Drawing;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    public class DataCellElement : PrintableElementBase
    {
        #region Fields privés

        private readonly int? _width;
        private readonly string _text;
        private readonly Font _font;
        private readonly StringAlignment _horizontalAlignment;
        private readonly ElementBorders _borders;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Every other constructor chains through this one, so each cell starts with near alignment
        /// and the shared locked no-border set. Text and font stay null here, and GetHeight and
        /// Print treat null text as empty.
        /// </summary>
        public DataCellElement()
        {
            _horizontalAlignment = StringAlignment.Near;
            _borders = ElementBorders.DefaultNoneAllSides;
        }

        public DataCellElement( string text, Font font, int? width )
            : this()
        {
            // The font is checked before any field is set. Text, by contrast, is normalised so
            // that a null becomes empty, and such a cell measures to height 1.
            if ( font == null ) throw new ArgumentNullException( "font" );
            _width = width;
            _text = text ?? string.Empty;
            _font = font;
        }

        public DataCellElement( string text, Font font, int? width, StringAlignment horizontalAlignment )
            : this( text, font, width )
        {
            _horizontalAlignment = horizontalAlignment;
        }

        /// <summary>
        /// A null borders argument falls back to the shared locked no-border set, so _borders is
        /// never null and Print can call it unconditionally.
        /// </summary>
        public DataCellElement( string text, Font font, int? width = null, StringAlignment alignment = StringAlignment.Near, ElementBorders borders = null )
            : this( text, font, width, alignment )
        {
            _borders = borders ?? ElementBorders.DefaultNoneAllSides;
        }

        #endregion

        #region Fields publics

        /// <summary>
        /// Reports 0 for a dynamic-width cell, since GetValueOrDefault on an empty int? gives 0;
        /// check IsDynamicWidth before relying on it.
        /// </summary>
        public int Width
        {
            get { return _width.GetValueOrDefault(); }
        }

        public string Text
        {
            get { return _text; }
        }

        public Font Font
        {
            get { return _font; }
        }

        public StringAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
        }

        public ElementBorders Borders
        {
            get { return _borders; }
        }

        public bool IsDynamicWidth
        {
            get { return ( _width.HasValue == false ); }
        }

        #endregion

        #region Surcharges des methodes

        public override int GetWidth( IPrintContext context )
        {
            return Width;
        }

        public int GetHeight( IPrintContext context, int dynamicWidth )
        {
            // Empty or null text measures as 0. Otherwise the text is measured at dynamicWidth for
            // a dynamic cell, or at the fixed Width, so dynamicWidth is ignored for fixed cells.
            // The extra 1 keeps even an empty cell one unit tall; e.g. a measured 14 returns 15.
            int result = ( IsDynamicWidth ) ? ( ( string.IsNullOrEmpty( _text ) ) ? 0 : MeasureStringHeight( _text, _font, dynamicWidth, context.Printer ) ) : ( ( string.IsNullOrEmpty( _text ) ) ? 0 : MeasureStringHeight( _text, _font, Width, context.Printer ) );
            return result + 1;
        }

        public override int GetHeight( IPrintContext context )
        {
            throw new InvalidOperationException( "Utiliser GetHeight(IPrinter, int)." );
        }

        public void Print( IPrinter printer, Rectangle rect )
        {
            // Borders use the rectangle before the shift below, so only the text is nudged, not
            // the frame.
            _borders.Print( printer, rect );
            if ( string.IsNullOrEmpty( _text ) == false )
            {
                // Near text moves 1 unit right and Far text 1 unit left, away from the border
                // line, while Center is unchanged. Rectangle is a struct passed by value, so the
                // caller's rectangle is untouched.
                switch ( _horizontalAlignment )
                {
                    case StringAlignment.Near:
                        rect.X += 1;
                        break;
                    case StringAlignment.Far:
                        rect.X -= 1;
                        break;
                }

                printer.DrawString( _font, rect, Brushes.Black, _text, _horizontalAlignment, StringAlignment.Center );
            }
        }

        public override void Print( IPrintContext context, IPrinter printer )
        {
            throw new InvalidOperationException( "Utiliser Print(IPrinter, Rectangle)." );
        }

        /// <summary>
        /// Null tells the caller the cell cannot be split, as the Split contract in ElementBase
        /// describes.
        /// </summary>
        public override IElement[] Split( IPrintContext context, int maximumHeight, int pageHeight )
        {
            return null;
        }

        #endregion
    }
}
