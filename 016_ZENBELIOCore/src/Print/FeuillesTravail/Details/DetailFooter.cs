/*
 * Draws one footer line at the top of its area, in an 8-point italic face of the default style
 * font and across the full context width. The print date and time go on the left and the page
 * count goes on the right.
 */
namespace ZENBELIO.Core.Print.FeuillesTravail.Details
{
    using System;
    using System.Drawing;

    using ZENBELIO.Documents.Etats.Styles;

    using Commons.Print;
    using Commons.Print.Elements;
    using Commons.Print.PrintEngines;
    using Commons.Print.Printers;

    public class DetailFooter : PrintableElementBase
    {
        private const string Impression = "Imprimé le {0} à {1}";

        private const string Pages = "Page {0} de {1}";

        private readonly Font font;

        public DetailFooter()
        {
            font = new Font(ZENBELIO.Documents.Etats.Styles.Style.Default.Font.FontFamily, 8, FontStyle.Italic);
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // Measures the unformatted template, placeholders included, rather than the printed
            // text, then adds 2 for spacing. Both strings use the same font, so this one height
            // covers the whole line.
            return MeasureStringHeight(Impression, this.font, context.Printer) + 2;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            // The date comes from the custom LDO format of LongDateStringFormatter and the time
            // from the HH:mm pattern, both read from the clock at print time.
            var printableString = String.Format(Impression, string.Format(new Commons.LongDateStringFormatter(), "{0:LDO}", DateTime.Now), DateTime.Now.ToString("HH:mm"));
            var region = new Rectangle(0, 0, context.Width, PrintableElementBase.MeasureStringHeight(printableString, this.font, context.Printer));

            printer.DrawString(this.font, region, Brushes.Black, printableString, StringAlignment.Near, StringAlignment.Near);

            // CurrentPageNumber is shown plus one, so a value of 0 prints as page 1 of TotalPages.
            printableString = string.Format(Pages, context.CurrentPageNumber + 1, context.TotalPages);
            region = new Rectangle(0, 0, context.Width, PrintableElementBase.MeasureStringHeight(printableString, this.font, context.Printer));

            // This region has the same origin as the date text, so Far alignment places the page
            // count at the right end of the same line.
            printer.DrawString(this.font, region, Brushes.Black, printableString, StringAlignment.Far, StringAlignment.Near);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            // Returns null instead of split pieces.
            return null;
        }
    }
}
