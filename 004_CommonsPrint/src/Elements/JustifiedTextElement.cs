/*
 * Prints text fully justified, with a configurable line spacing that defaults to 1. It overrides
 * the base measuring and drawing hooks so that both use a rectangle 4 units narrower than the one
 * supplied. This keeps the measured height in step with the lines actually drawn.
 */
using System.Drawing;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    public class JustifiedTextElement : TextElement
    {
        #region Fields privés

        /// <summary>
        /// Passed unchanged to both measuring and drawing; the three-argument constructor replaces
        /// the initializer value.
        /// </summary>
        private readonly float lineSpacing = 1f;

        #endregion

        #region Constructeurs

        public JustifiedTextElement( string text, Font font )
            : base( text, font )
        {
        }

        public JustifiedTextElement( string text, Font font, float lineSpacing )
            : base( text, font )
        {
            this.lineSpacing = lineSpacing;
        }

        #endregion

        #region Surcharge des méthodes

        protected override int MeasureTextHeight( IPrintContext context, int width )
        {
            // Measured as drawn below: justified lines, 4 narrower.
            return MeasureJustifiedStringHeight( Text, Font, width - 4, lineSpacing, context.Printer );
        }

        protected override void DrawString( IPrinter printer, Rectangle rectangle )
        {
            // The height is kept as given; only the right edge moves in by 4, matching the width -
            // 4 in MeasureTextHeight.
            var newRectangle = new Rectangle( rectangle.X, rectangle.Y, rectangle.Width - 4, rectangle.Height );
            printer.DrawJustifiedString( Font, newRectangle, Brushes.Black, Text, lineSpacing );
        }

        #endregion
    }
}
