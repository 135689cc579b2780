/*
 * Prints a table of contents, with each entry's description indented by its level and page numbers
 * right-aligned. The description column is 80% of the width, less an indent of 50 plus 15 per
 * level. The same formula drives both height measurement and drawing, so the two stay consistent.
 * When the entries overflow, Split cuts them into a piece that fits and a piece for the next page.
 * A companion element prints the bordered "Table des matières" heading.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using Commons.Print.Documents;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace ZENBELIO.Core.Print.Elements
{
    /// <summary>
    /// Élément contenant des entrées de table des matières
    /// </summary>
    public class TOCElement : PrintableElementBase
    {
        /// <summary>
        /// May be a lazy sequence; it is enumerated again by each call to GetHeight, Print and
        /// Split.
        /// </summary>
        private readonly IEnumerable<TOCEntry> _entries;
        
        /// <summary>
        /// Fraction of the width in which descriptions end; the page numbers use the space to the
        /// right of it.
        /// </summary>
        private const float DescriptionSpace = 0.8f;

        private const int LevelIndent = 15;

        /// <summary>
        /// Shared by every instance; taken once from the default style in the static constructor.
        /// </summary>
        private static readonly Font TextFont;

        #region Initialisation

        static TOCElement()
        {
            TextFont = ZENBELIO.Documents.Etats.Styles.Style.Default.Font;
        }

        /// <summary>
        /// Initialise une nouvelle instance de <see cref="TOCElement"/>.
        /// </summary>
        /// <param name="entries">Entrées de table des matières.</param>
        public TOCElement(IEnumerable<TOCEntry> entries)
        {
            if (entries == null) { throw new ArgumentNullException("entries"); }
            _entries = entries;
        }

        #endregion

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            return _entries.Select(entry => GetEntryHeight(entry, context)).Sum();
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            int y = 0;
            TextFont.GetHeight(printer.Dpi);

            foreach (TOCEntry entry in _entries)
            {
                // Example: level 2 on a 600-wide page gives x = 30 + 50 = 80 and width = 480 − 80
                // = 400.
                int x = (LevelIndent * entry.Level) + 50;
                int width = (int)(context.Width * DescriptionSpace - x);
                int descriptionHeight = MeasureStringHeight(entry.Description, TextFont, width, context.Printer);
                var descriptionRect = new Rectangle(x, y, width, descriptionHeight);
                printer.DrawString(
                    TextFont,
                    descriptionRect,
                    Brushes.Black, 
                    entry.Description);


                // The page-number box ends 50 units before the right edge, and its text is
                // right-aligned within it.
                var pageRect = new Rectangle(0, y, context.Width - 50, descriptionHeight);
                printer.DrawString(
                    TextFont,
                    pageRect,
                    Brushes.Black,
                    GetEntryPageText(entry),
                    StringAlignment.Far,
                    StringAlignment.Near);

                // The 5-unit extra matches GetEntryHeight, so the printed height equals the
                // measured one.
                y += descriptionHeight + (entry.HasEmptyRow ? 5 : 0);
            }
        }

       
        
        /// <summary>
        /// Entries with sub-elements show no page. Otherwise 3 → "3", 3 to 4 → "3 - 4", and 3 to 7
        /// → "3 à 7".
        /// </summary>
        private static string GetEntryPageText(TOCEntry entry)
        {
            if(entry.HasSubElements)
            {
                return string.Empty;
            }

            int start = entry.StartPage;
            int end = entry.EndPage;

            if (start != end)
            {
                return string.Format(start == end-1 ? "{0} - {1}" : "{0} à {1}", start, end);
            }

            return string.Format("{0}", start);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            // On découpe le contenu pour qu'il puisse rentrer dans la hauteur maximale
            // Les entrées restantes sont rajoutées sur une nouvelle page
            int height = 0;
            // The lambda keeps a running total, so entries are taken until the cumulative height
            // first exceeds the limit. With heights 20, 20, 20 and a limit of 50, the first two
            // are kept.
            var printableEntries = _entries.TakeWhile(e => (height += GetEntryHeight(e, context)) <= maximumHeight).ToArray();
            // Except compares entries by equality and yields distinct items. The second element is
            // empty when every entry fits.
            var unprintableEntries = _entries.Except(printableEntries);

            IElement[] elements = {
                new TOCElement(printableEntries),
                new TOCElement(unprintableEntries)
            };

            return elements;
        }

        /// <summary>
        /// Measures the description wrapped to the column width at the entry's indent, plus any
        /// empty-row spacing below it.
        /// </summary>
        private int GetEntryHeight(TOCEntry entry, IPrintContext context)
        {
            int x = (LevelIndent * entry.Level) + 50;

            var width = (int)(context.Width * DescriptionSpace - x);

            return MeasureStringHeight(entry.Description,
                                       TextFont,
                                       width, context.Printer) + (entry.HasEmptyRow ? 5 : 0);
        }
    }

    /// <summary>
    /// Heading for the table of contents, drawn in bold 14-point from the default font family and
    /// centred in a bordered box.
    /// </summary>
    class TOCTitreElement: PrintableElementBase
    {
        private const string Titre = "Table des matières";

        private const int Spacing = 15;

        private static readonly Font TextFont;

        static TOCTitreElement()
        {
            TextFont = new Font(
                ZENBELIO.Documents.Etats.Styles.Style.Default.Font.FontFamily,
                14,
                FontStyle.Bold);
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // Reserves three Spacing units; the printed box uses two, which leaves one Spacing
            // below it.
            return (Spacing * 3) + MeasureStringHeight(Titre, TextFont, context.Width, context.Printer);
        }

        public override void Print(IPrintContext context, IPrinter printer)
        { 
            var rect = new Rectangle(0, 0, context.Width, ((Spacing * 2)) + MeasureStringHeight(Titre, TextFont, context.Width, context.Printer));

            // Double and single borders on two sides, none on the other two.
            var border = new ElementBorders(
                BorderSide.DoubleNormal, BorderSide.SingleNormal, BorderSide.None, BorderSide.None);

            printer.PrintBorder(border, rect);
            printer.DrawString(TextFont, rect, Brushes.Black, Titre, StringAlignment.Center, StringAlignment.Center);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
