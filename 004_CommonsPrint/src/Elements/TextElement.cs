/*
 * Measures and draws a block of text. GetHeight adds the top and bottom padding to the text height
 * measured at the width left inside the left and right padding. Print fills the background and
 * draws the borders around the whole element, then draws the text inside the padding. Subclasses
 * can change measuring and drawing through MeasureTextHeight and DrawString. Split finds the
 * longest run of leading words whose copy still fits the given height and returns that copy and a
 * copy holding the remaining words.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    /// <summary>
    /// Text wrapped to the context width, inside optional padding, borders and background. When it
    /// does not fit in the room left on a page it splits between words.
    /// </summary>
    public class TextElement : PrintableElementBase
    {
        public TextElement(string text, Font font)
        {
            // Null text becomes empty, so measuring and Split never see null. The defaults are
            // top-left alignment, no padding, no borders and no background.
            Text = text ?? string.Empty;
            Font = font;
            HorizontalAlignement = StringAlignment.Near;
            VerticalAlignement = StringAlignment.Near;
            Padding = new Margins(0, 0, 0, 0);
            Borders = ElementBorders.DefaultNoneAllSides;
            BackColor = Color.Empty;
        }

        public string Text { get; private set; }

        public Font Font { get; private set; }

        public StringAlignment HorizontalAlignement { get; set; }

        public StringAlignment VerticalAlignement { get; set; }

        public Margins Padding { get; set; }

        public ElementBorders Borders { get; set; }

        public Color BackColor { get; set; }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // Example: padding of 5 at the top and 5 at the bottom, with text measuring 40 at the
            // inner width, gives 50.
            return Padding.Top + Padding.Bottom + MeasureTextHeight(context, TextWidth(context));
        }

        /// <summary>
        /// Height of the text alone at the given width.
        /// </summary>
        protected virtual int MeasureTextHeight(IPrintContext context, int width)
        {
            return MeasureStringHeight(Text, Font, width, context.Printer);
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            var rectangle = new Rectangle(0, 0, GetWidth(context), GetHeight(context));
            // Color.Empty stands for no background, so nothing is filled.
            if (BackColor != Color.Empty)
            {
                using (var brush = new SolidBrush(BackColor))
                {
                    printer.FillRectangle(brush, rectangle);
                }
            }

            if (Borders != null)
            {
                Borders.Print(printer, rectangle);
            }

            // The text rectangle is the element rectangle shrunk by the padding. Its height comes
            // from GetHeight, so it matches the height that was measured.
            DrawString(printer, new Rectangle(
                Padding.Left,
                Padding.Top,
                TextWidth(context),
                rectangle.Height - Padding.Top - Padding.Bottom));
        }

        protected virtual void DrawString(IPrinter printer, Rectangle rectangle)
        {
            printer.DrawString(Font, rectangle, Brushes.Black, Text, HorizontalAlignement, VerticalAlignement);
        }

        /// <summary>
        /// Keeps as many leading words as fit in maximumHeight; the rest goes to the second part.
        /// Returns null when not even the first word fits.
        /// </summary>
        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            // Splitting on single spaces keeps empty words from repeated spaces, so joining them
            // back with spaces restores the original spacing.
            string[] words = Text.Split(' ');
            int low = 0;
            int high = words.Length - 1;
            // Binary search for the largest word count whose prefix fits, which assumes height
            // grows with the word count. Middle rounds up so low always moves and the loop ends.
            // high starts at one less than the word count, so the second part always keeps at
            // least one word. Example: 10 words gives low 0 and high 9, so middle is 5; if 5 words
            // fit, low becomes 5, otherwise high becomes 4.
            while (low < high)
            {
                int middle = (low + high + 1) / 2;
                if (WithText(string.Join(" ", words.Take(middle))).GetHeight(context) <= maximumHeight)
                {
                    low = middle;
                }
                else
                {
                    high = middle - 1;
                }
            }

            // No leading word fits, so there is no first part to return.
            if (low == 0)
            {
                return null;
            }

            return new IElement[]
            {
                WithText(string.Join(" ", words.Take(low))),
                WithText(string.Join(" ", words.Skip(low)))
            };
        }

        private TextElement WithText(string text)
        {
            // A memberwise copy keeps the font, alignment, padding, borders and back colour,
            // sharing the same objects, and changes only the text.
            var copy = (TextElement)MemberwiseClone();
            copy.Text = text;
            return copy;
        }

        private int TextWidth(IPrintContext context)
        {
            // Width left for the text inside the left and right padding; it can be negative if the
            // padding is wider than the context.
            return GetWidth(context) - Padding.Left - Padding.Right;
        }
    }
}
