/*
 * Prints two horizontal signature lines at the left and right of the page. "Signature du client"
 * is centred under the left line and "Date" under the right one. The reserved height is three text
 * lines.
 */
using System.Drawing;
using Commons.Print.Elements;
using Commons.Print.Printers;
using Commons.Print.PrintEngines;

namespace ZENBELIO.Core.Print.Formulaires
{
    public class SignatureFaqdElement : PrintableElementBase
    {

        private readonly Font textFont = new Font(FontFamily.GenericSansSerif, 9.5F);

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // Measures with DummyGraphics because GetHeight receives no printer.
            return (int)textFont.GetHeight(DummyGraphics) * 3;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            using (Brush brush = new SolidBrush(Color.Black))
            {
                printer.DrawLine(Pens.Black, new Point(2, 0), new Point(250, 0));
                // Mirrors the left line: a roughly 250-unit span ending 5 units short of the right
                // edge.
                printer.DrawLine(Pens.Black, new Point(context.Width - 252, 0), new Point(context.Width - 5, 0));
                // Moves down one text line, and the rectangles add 3 more, so the captions sit
                // just under the lines.
                printer.Translate(0, (int)textFont.GetHeight(printer.Graphics));
                Rectangle rect = new Rectangle(0, 3, 250, (int)textFont.GetHeight(printer.Graphics));
                Rectangle rect2 = new Rectangle(context.Width - 252, 3, 250, (int)textFont.GetHeight(printer.Graphics));
                printer.DrawString(textFont, rect, brush, "Signature du client", StringAlignment.Center, StringAlignment.Near);
                printer.DrawString(textFont, rect2, brush, "Date", StringAlignment.Center, StringAlignment.Near);
            }
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
