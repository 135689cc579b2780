/*
 * Prints a page header with the logo image at the top-left and, to its right, the constructor's
 * text lines stacked one per bold line. The graphics state is saved before drawing and restored
 * after, around the translations that place the text.
 */
using System.Drawing;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using ZENBELIO.Core.Properties;

namespace ZENBELIO.Core.Print.Formulaires
{
    public class HeaderFadq : PrintableElementBase
    {
        private readonly string[] textLines;
        private readonly Font textFont;

        public HeaderFadq(params string[] textLines)
        {
            textFont = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Bold);
            this.textLines = textLines;
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // Fixed height, whatever the number of text lines passed in.
            return 100;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            System.Drawing.Drawing2D.GraphicsState state = printer.Graphics.Save();
            printer.DrawImage(Resources.FinanciereAgricole, new Rectangle(0, 0, Resources.FinanciereAgricole.Width,
                Resources.FinanciereAgricole.Height));
            // Puts the text origin at the logo's right edge, 40 units above its bottom. For a logo
            // 120 high, the first line starts at y = 80.
            printer.Translate((float)Resources.FinanciereAgricole.Width, Resources.FinanciereAgricole.Height - 40);
            using (Brush brush = new SolidBrush(Color.Black))
            {
                int i = (int)textFont.GetHeight(printer.Graphics);
                // Width is the page width minus the logo width, so each line fits the space right
                // of the logo.
                Rectangle rect = new Rectangle(0, 0, context.Width - Resources.FinanciereAgricole.Width, i);
                foreach (string text in textLines)
                {
                    printer.DrawString(textFont, rect, brush, text, StringAlignment.Near,
                        StringAlignment.Near);
                    // Moves down one font height per string. An empty textLines array prints only
                    // the logo.
                    printer.Translate(0, i);
                }
            }
            printer.Graphics.Restore(state);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
