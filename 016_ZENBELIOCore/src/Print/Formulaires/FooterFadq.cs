/*
 * Prints a 30-unit footer strip across the page width. The first line shows a bold form code on
 * the left and the page number on the right. The organization name sits on the line below.
 */
using System.Drawing;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace ZENBELIO.Core.Print.Formulaires
{
    public class FooterFadq : PrintableElementBase
    {
        private readonly Font xxSmall = new Font(FontFamily.GenericSansSerif, 7.5F);
        private readonly Font xxSmallBold = new Font(FontFamily.GenericSansSerif, 7.5F, FontStyle.Bold);

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            return 30;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            using (Brush brush = new SolidBrush(Color.Black))
            {
                Rectangle rect = new Rectangle(0, 0, context.Width, (int)xxSmallBold.GetHeight(printer.Graphics));
                printer.DrawString(xxSmallBold, rect, brush, "1055 (2010-08)");
                // Reuses the first-line rectangle with far alignment, so the number lands at the
                // right end of the code's line. A CurrentPageNumber of 0 prints as 1.
                printer.DrawString(xxSmall, rect, brush, (context.CurrentPageNumber + 1).ToString(),
                    StringAlignment.Far, StringAlignment.Near);
                // Moves down by the bold font's line height so the name prints beneath the first
                // line.
                rect.Y += (int)xxSmallBold.GetHeight(printer.Graphics);
                printer.DrawString(xxSmall, rect, brush, "La Financière agricole du Québec");
            }
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
