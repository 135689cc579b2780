/*
 * Prints a client-number field at the right edge of the page. A tiny caption sits above a 140-wide
 * box labelled "N° client", and seven tick marks divide the box's bottom edge into cells. The
 * number's characters go into those cells right-aligned, one per cell. The graphics state is saved
 * before the translations and restored at the end.
 */
using System.Drawing;
using Commons.Print.Elements;
using Commons.Print.Printers;
using Commons.Print.PrintEngines;

namespace ZENBELIO.Core.Print.Formulaires
{
    public class ReserveFadq : PrintableElementBase
    {
        private readonly string fadqNumber;
        private readonly Font xxxSmalFont;
        private readonly Font xxSmallFont;
        private readonly Font regular;
        /// <summary>
        /// 7 ticks × 20 apart = 140, so the last tick falls on the box's right border.
        /// </summary>
        private const int RectangleWidth = 140;
        private const int SeparatorCount = 7;
        private const int RectangleHeight = 23;
        private const int SeparatorHeight = 8;
        private const int SeparatorDistance = 20;

        public ReserveFadq(string fadqNumber)
        {
            this.fadqNumber = fadqNumber;
            xxxSmalFont = new Font(FontFamily.GenericSansSerif, 5f, FontStyle.Bold);
            xxSmallFont = new Font(FontFamily.GenericSansSerif, 6f, FontStyle.Bold);
            regular = new Font(FontFamily.GenericSansSerif, 9.5F);
        }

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
            System.Drawing.Drawing2D.GraphicsState state = printer.Graphics.Save();

            // Moves the origin so the 140-wide box ends exactly at the right edge of the context.
            printer.Graphics.TranslateTransform(context.Width - RectangleWidth, 0);
            using (Brush brush = new SolidBrush(Color.Black))
            {


                printer.DrawString(xxxSmalFont, new Point(0, 0), brush, "Réservé FADQ");
                // Drops the box below the caption's measured height plus one unit.
                printer.Translate(0, printer.MeasureString("Réservé FADQ", xxxSmalFont, context.Width, 1).Height + 1);
                var bounds = new Rectangle(0, 0, RectangleWidth, RectangleHeight);
                printer.DrawRectangle(Pens.Black, bounds);
                bounds.X += 2;
                printer.DrawString(xxSmallFont, bounds, brush, "N° client",
                    StringAlignment.Near, StringAlignment.Near);
                int startIndex = 0;
                // The cell for tick i starts at x = 1 + (i-1) × 20 and spans the 20 units left of
                // that tick, 10 units below the box top.
                Rectangle r = new Rectangle(1, 10, SeparatorDistance, (int)regular.GetHeight(printer.Graphics));
                //Lines
                for (int i = 1; i <= SeparatorCount; i++)
                {
                    // Each tick rises 8 units from the box's bottom edge (y 23 to 15).
                    var start = new Point(i * SeparatorDistance, RectangleHeight);
                    var end = new Point(i * SeparatorDistance, RectangleHeight - SeparatorHeight);
                    // Right-aligns the number. For "1234", 7 - 4 = 3, so digits fill the cells for
                    // ticks 4 to 7, starting at x = 61, 81, 101, 121. Longer numbers show only
                    // their first seven characters. fadqNumber must not be null.
                    if (startIndex < fadqNumber.Length && i > (SeparatorCount - fadqNumber.Length))
                    {
                        printer.DrawString(regular, r, brush, fadqNumber[startIndex++].ToString(),
                            StringAlignment.Center,
                            StringAlignment.Near);
                    }
                    r.X += SeparatorDistance;
                    printer.DrawLine(Pens.Black, start, end);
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
