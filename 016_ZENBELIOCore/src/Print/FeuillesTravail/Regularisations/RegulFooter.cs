/*
 * Prints the page footer: a right-aligned "Page n de N" line with a rule under it, an
 * "Approbation" caption, and two signature blanks. Each blank is a line drawn along the top of its
 * "Initiales" or "Date" label. The footer's height comes from the font, not from the page content,
 * and Split returns null.
 */
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using System.Drawing;

namespace ZENBELIO.Core.Print.FeuillesTravail.Regularisations
{
    public class RegulFooter : PrintableElementBase
    {
        /// <summary>
        /// Only measured, to size the footer; this text is never drawn.
        /// </summary>
        private const string _IMPRESSION = "Imprimé le {0}";
        private const string _PAGES = "Page {0} de {1}";
        private readonly Font _Font;

        public RegulFooter()
        {
            _Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Italic);
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        /// <summary>
        /// Reserves five text lines plus 5 units. With a line height of 12 that gives 65, which
        /// holds the signature row ending at 3×12+5+12 = 53.
        /// </summary>
        public override int GetHeight(IPrintContext context)
        {
            return MeasureStringHeight(_IMPRESSION, _Font, context.Printer) * 5 + 5;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            // CurrentPageNumber is shown plus one, so a CurrentPageNumber of 0 prints as Page 1.
            string test = string.Format(_PAGES, context.CurrentPageNumber + 1, context.TotalPages);
            Rectangle pageNoRect = new Rectangle(0, 0, context.Width, MeasureStringHeight(test, _Font, context.Printer));

            printer.DrawString(_Font, pageNoRect, Brushes.Black, test, StringAlignment.Far, StringAlignment.Near);

            Draw1PxLine(printer, 0, pageNoRect.Height + 2, context.Width, Pens.Black);


            //"Approbation"

            Rectangle epiceApproboationRect = new Rectangle(0, pageNoRect.Height + 5, context.Width, MeasureStringHeight("Approbation", _Font, context.Printer));
            printer.DrawString(_Font, epiceApproboationRect, Brushes.Black, "Approbation", StringAlignment.Near, StringAlignment.Near);

            // The signature row starts at three page-number heights plus 5, leaving one empty line
            // under the caption for signing.
            Rectangle epiceInitiale = new Rectangle(100, pageNoRect.Height * 3 + 5, 100, MeasureStringHeight("Initiales", _Font, context.Printer));
            printer.DrawString(_Font, epiceInitiale, Brushes.Black, "Initiales", StringAlignment.Near, StringAlignment.Near);
            printer.DrawLine(Pens.Black, new Point(epiceInitiale.X, epiceInitiale.Top), new Point(epiceInitiale.Right, epiceInitiale.Top));

            Rectangle epicedate = new Rectangle(250, pageNoRect.Height * 3 + 5, 250, MeasureStringHeight("Date", _Font, context.Printer));
            printer.DrawString(_Font, epicedate, Brushes.Black, "Date", StringAlignment.Near, StringAlignment.Near);
            printer.DrawLine(Pens.Black, new Point(epicedate.X, epicedate.Top), new Point(epicedate.Right, epicedate.Top));
        }

        private void Draw1PxLine(IPrinter _Printer, int _X, int _Y, int _Width, Pen _Pen)
        {
            _Printer.DrawLine(_Pen, new Point(_X, _Y), new Point(_X + _Width, _Y));
        }

        /// <summary>
        /// Returns null instead of pieces.
        /// </summary>
        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
