/*
 * Lays out a run of text parts across the context width, wrapping onto a new line when one is
 * full. A part with only Text flows word by word. A part with UnderText is placed as one
 * unbreakable block, with its Text on top and the UnderText centred beneath it in a font 0.75
 * times the size. GetHeight and Print run the same layout over the same parts: one accumulates
 * positions and the other draws at them. Any change to wrapping must therefore be made in both, or
 * the reported height will drift from the printed output.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    public class MultiPartTextElement : PrintableElementBase
    {
        #region Constants

        private const float SmallFontSizeRatio = 0.75f;
        private const int LineSpacing = 5;
        private const int SousLigneSpacing = 2; // Espace entre un texte et le texte de sous la ligne

        #endregion

        #region Structures

        /// <summary>
        /// Setting FontStyle or UnderFontStyle clears the matching Use flag, so that part is drawn
        /// with a new Font derived from the normal or small font in that style. Leaving them unset
        /// keeps the element's shared fonts.
        /// </summary>
        public struct Part
        {
            public string Text { get; private set; }
            public string UnderText { get; private set; }
            private FontStyle _fontStyle;
            public FontStyle FontStyle
            {
                get
                {
                    return _fontStyle;
                }
                set
                {
                    _fontStyle = value;
                    UseNormalFontStyle = false;
                }
            }
            private FontStyle _underFontStyle;
            public FontStyle UnderFontStyle
            {
                get
                {
                    return _underFontStyle;
                }
                set
                {
                    _underFontStyle = value;
                    UseSmallFontStyle = false;
                }
            }
            public bool UseNormalFontStyle { get; private set; } // True uniquement si le Text est imprimé avec _normalFont
            public bool UseSmallFontStyle { get; private set; } // True uniquement si le UnderText est imprimé avec _smallFont

            /// <summary>
            /// The call to this() zero-initialises the struct so the auto-properties can be
            /// assigned inside a struct constructor.
            /// </summary>
            public Part( string text )
                : this()
            {
                Text = text ?? string.Empty;
                UnderText = string.Empty;
                UseNormalFontStyle = true;
                UseSmallFontStyle = true;
            }

            public Part( string text, string underText )
                : this()
            {
                Text = text ?? string.Empty;
                UnderText = underText ?? string.Empty;
                UseNormalFontStyle = true;
                UseSmallFontStyle = true;
            }
        }

        #endregion

        #region Fields

        private readonly List<Part> _parts;
        private readonly Font _normalFont;
        private readonly Font _smallFont;

        #endregion

        #region Constructeurs

        public MultiPartTextElement( Font font, IEnumerable<Part> parts )
        {
            _normalFont = font;
            // The small font keeps the family and style at 0.75 of the size, e.g. 12 pt gives 9
            // pt.
            _smallFont = new Font( _normalFont.FontFamily, _normalFont.Size * SmallFontSizeRatio, _normalFont.Style );
            // Parts are copied into a new list, so later changes to the source sequence do not
            // affect layout. A null sequence means no parts, and GetHeight then returns 0.
            _parts = new List<Part>( parts ?? Enumerable.Empty<Part>() );
        }

        #endregion

        #region Surcharges de méthodes

        public override int GetWidth( IPrintContext context )
        {
            return context.Width;
        }

        public override int GetHeight( IPrintContext context )
        {
            // Layout cursor: headerLineX is the x position on the current line, headerLineY is the
            // top of that line, and headerTotalLineY is the tallest under-text height on it.
            int headerLineY = 0;
            int headerLineX = 0;
            int headerTotalLineY = 0;
            int pageWidth = GetWidth( context );
            // fontHeight carries over from the last part processed and feeds the final height, so
            // the last part's font sets the last line's height.
            int fontHeight = 0;
            foreach ( Part part in _parts )
            {
                bool estUnTitre = ( string.IsNullOrEmpty( part.UnderText ) == false );

                Font textFont = ( part.UseNormalFontStyle ) ? _normalFont : new Font( _normalFont, part.FontStyle );
                // Obtient la taille de police en fonction de l'imprimante (ou non)
                if ( context.Printer != null )
                {
                    fontHeight = (int)textFont.GetHeight( context.Printer.Dpi );
                }
                else
                {
                    fontHeight = (int)textFont.GetHeight();
                }

                int partWidth = MeasureStringWidth( part.Text, textFont, context.Printer );

                if ( estUnTitre )
                {
                    Font smallestFont = ( part.UseSmallFontStyle ) ? _smallFont : new Font( _smallFont, part.UnderFontStyle );
                    int smallestFontHeight = 0;
                    // Obtient la taille de police en fonction de l'imprimante (ou non)
                    if ( context.Printer != null )
                    {
                        smallestFontHeight = (int)smallestFont.GetHeight( context.Printer.Dpi );
                    }
                    else
                    {
                        smallestFontHeight = (int)smallestFont.GetHeight();
                    }
                    int underPartWidth = MeasureStringWidth( part.UnderText, smallestFont, context.Printer );

                    // Block width. When the under text is wider, half its excess hangs left of the
                    // block start, so the block needs the remaining width; e.g. text 40 and under
                    // text 60 give max(40, 60 - 10) = 50. When the under text is narrower, e.g.
                    // 30, 30 - (-5) = 35 loses to 40.
                    int minWidthForTotal = System.Math.Max( partWidth, underPartWidth - ( underPartWidth - partWidth ) / 2 );

                    // Gestion du retour à la ligne
                    if ( minWidthForTotal > pageWidth - headerLineX )
                    {
                        headerLineX = 0;
                        // A wrap moves down by the current part's font height, the finished line's
                        // under-text height and 5 units of spacing; e.g. font 16 with under text
                        // 12 moves down 33.
                        headerLineY += fontHeight + headerTotalLineY + LineSpacing;
                        headerTotalLineY = 0;
                    }

                    // Taken after the wrap, so a block that starts a new line sets that line's
                    // under-text height afresh.
                    headerTotalLineY = System.Math.Max( headerTotalLineY, smallestFontHeight );
                    headerLineX += minWidthForTotal;
                }
                else
                {
                    // Text is split on single spaces and each word is measured with a trailing
                    // space, so the gap counts toward the width. Consecutive spaces yield empty
                    // words, each measured as a single space.
                    foreach ( int partWordWidth in part.Text.Split( ' ' ).Select( text => MeasureStringWidth( text + ' ', textFont, context.Printer ) ) )
                    {
                        // Gestion du retour à la ligne
                        if ( partWordWidth > pageWidth - headerLineX )
                        {
                            headerLineX = 0;
                            headerLineY += fontHeight + headerTotalLineY + LineSpacing;
                            headerTotalLineY = 0;
                        }
                        headerLineX += partWordWidth;
                    }
                }
            }

            // Height is the top of the last line plus its text and under-text heights; e.g. two
            // plain lines in a 16-high font give 21 + 16 + 0 = 37.
            return headerLineY + fontHeight + headerTotalLineY;
        }

        public override void Print( IPrintContext context, IPrinter printer )
        {
            // Follows GetHeight's layout step for step, drawing at each position instead of only
            // accumulating it.
            int headerLineY = 0;
            int headerLineX = 0;
            int headerTotalLineY = 0;
            int pageWidth = GetWidth( context );
            int fontHeight = 0;
            foreach ( Part part in _parts )
            {
                bool estUnTitre = ( string.IsNullOrEmpty( part.UnderText ) == false );
                Font textFont = ( part.UseNormalFontStyle ) ? _normalFont : new Font( _normalFont, part.FontStyle );
                // Obtient la taille de police en fonction de l'imprimante (ou non)
                if ( context.Printer != null )
                {
                    fontHeight = (int)textFont.GetHeight( context.Printer.Dpi );
                }
                else
                {
                    fontHeight = (int)textFont.GetHeight();
                }
                int partWidth = MeasureStringWidth( part.Text, textFont, context.Printer );

                if ( estUnTitre )
                {
                    Font smallestFont = ( part.UseSmallFontStyle ) ? _smallFont : new Font( _smallFont, part.UnderFontStyle );
                    int smallestFontHeight = 0;
                    // Obtient la taille de police en fonction de l'imprimante (ou non)
                    if ( context.Printer != null )
                    {
                        smallestFontHeight = (int)smallestFont.GetHeight( context.Printer.Dpi );
                    }
                    else
                    {
                        smallestFontHeight = (int)smallestFont.GetHeight();
                    }
                    int underPartWidth = MeasureStringWidth( part.UnderText, smallestFont, context.Printer );

                    int minWidthForTotal = System.Math.Max( partWidth, underPartWidth - ( underPartWidth - partWidth ) / 2 );

                    // Gestion du retour à la ligne
                    if ( minWidthForTotal > pageWidth - headerLineX )
                    {
                        headerLineX = 0;
                        headerLineY += fontHeight + headerTotalLineY + LineSpacing;
                        headerTotalLineY = 0;
                    }

                    headerTotalLineY = System.Math.Max( headerTotalLineY, smallestFontHeight );

                    // The text bounds run from the block start to the right edge and are one font
                    // height tall.
                    var boundsLine = new Rectangle( headerLineX, headerLineY, pageWidth - headerLineX, fontHeight );
                    printer.DrawString( textFont, boundsLine, Brushes.Black, part.Text );

                    // The under text starts half the width difference left of the block, which
                    // centres it under Text, and sits 2 units below the text line. E.g. text 40
                    // and under text 60 start it 10 units to the left; under text 30 starts it 5
                    // units to the right.
                    var boundsTotalLine = new Rectangle( headerLineX - ( underPartWidth - partWidth ) / 2, headerLineY + fontHeight + SousLigneSpacing, pageWidth - headerLineX, smallestFontHeight );
                    printer.DrawString( smallestFont, boundsTotalLine, Brushes.Black, part.UnderText );

                    // The cursor advances by the block width from the same formula GetHeight uses,
                    // keeping both passes aligned.
                    headerLineX += minWidthForTotal;
                }
                else
                {
                    foreach ( string partWord in part.Text.Split( ' ' ) )
                    {
                        int wordWidth = MeasureStringWidth( partWord + ' ', textFont, context.Printer );
                        // Gestion du retour à la ligne
                        if ( wordWidth > pageWidth - headerLineX )
                        {
                            headerLineX = 0;
                            headerLineY += fontHeight + headerTotalLineY + LineSpacing;
                            headerTotalLineY = 0;
                        }
                        // Dessin de la partie
                        var boundsLine = new Rectangle( headerLineX, headerLineY, pageWidth - headerLineX, fontHeight );
                        // The word is drawn without its trailing space, but the cursor advances by
                        // the measured width including it.
                        printer.DrawString( textFont, boundsLine, Brushes.Black, partWord );
                        headerLineX += wordWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Always null: this element is never split across pages.
        /// </summary>
        public override IElement[] Split( IPrintContext context, int maximumHeight, int pageHeight )
        {
            return null;
        }

        #endregion
    }
}
