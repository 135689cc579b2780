/*
 * Groups child elements into a titled section. A boxed identification label, with an optional name
 * beside it, forms the title row; below it an optional frame surrounds the children, which are
 * stacked vertically inside a uniform margin. GetHeight and Print both lay the children out
 * against an inner context narrowed by twice the margin, so each child is measured at the width it
 * is printed at. Print saves the printer state, translates once per child, and restores the state
 * afterwards so the offsets do not carry over to later elements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace ZENBELIO.Core.Print.Formulaires.Elements
{
    internal class SectionElement : PrintableElementBase
    {
        private const int IdentificationMargins = 5;
        private readonly Font _titleFont;
        private readonly string _identification;
        private readonly string _name;
        private readonly int _margins;
        private readonly bool withBorders;
        private readonly IEnumerable<IElement> _elements;

        /// <summary>
        /// The shorter constructors default to no name, a zero margin and a drawn frame.
        /// </summary>
        public SectionElement(IEnumerable<IElement> elements, string identification) : this(elements, identification, null) { }
        public SectionElement(IEnumerable<IElement> elements, string identification, string name) : this(elements, identification, name, 0, true) { }
        public SectionElement(IEnumerable<IElement> elements, string identification, string name, int margins) : this(elements, identification, name, margins, true) { }

        public SectionElement(IEnumerable<IElement> elements,string identification, string name, int margins, bool withBorders)
        {
            // The identification must be non-empty and the margin non-negative. A null element
            // list becomes an empty one, and the list is copied, so later changes to the caller's
            // sequence are not seen.
            if (string.IsNullOrEmpty(identification))
            {
                throw new ArgumentException("identification");
            }

            if (margins < 0)
            {
                throw new ArgumentOutOfRangeException("margins");
            }

            _identification = identification;
            _name = name ?? string.Empty;
            _margins = margins;
            this.withBorders = withBorders;
            _elements = new List<IElement>(elements ?? new IElement[] { });

            _titleFont = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold); // 9pt
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // The total is the title height plus the children plus top and bottom margins. For
            // example, a margin of 5, children of 20 and 30 and a 14-unit title give 10 + 50 + 14
            // = 74. The title height uses printer DPI when a printer is attached.
            float identificationHeight = _titleFont.GetHeight();
            if (context.Printer != null)
            {
                identificationHeight = _titleFont.GetHeight(context.Printer.Dpi);
            }

            var innerContext = GetInnerContext(context);
            return (int) (2 * _margins +
                          _elements.Aggregate(0, (m, e) => m + e.GetHeight(innerContext)) +
                          identificationHeight);
        }

        private PrintContext GetInnerContext(IPrintContext context)
        {
            // Keeps the same page height and total pages, reduces the width by both margins, and
            // carries the printer over so children measure at its DPI.
            return new PrintContext(context.Width - 2 * _margins, context.Height, context.TotalPages) { Printer = context.Printer };
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            int identificationHeight = (int) _titleFont.GetHeight();
            if (context.Printer != null)
            {
                identificationHeight = (int) _titleFont.GetHeight(context.Printer.Dpi);
            }
            // The title box is the measured text width plus 10 units of padding; the name starts 5
            // units to its right and fills the rest of the row.
            int identificationWidth = MeasureStringWidth(_identification, _titleFont, context.Printer) + 10;
            var identificationRectangle =
                new Rectangle(0, 0, identificationWidth, identificationHeight);

            printer.DrawRectangle(Pens.Black, identificationRectangle);
            printer.DrawString(_titleFont, identificationRectangle, Brushes.Black, _identification,
                                StringAlignment.Center, StringAlignment.Center);

            int nameStartX = identificationWidth + IdentificationMargins;
            var nameRectangle = new Rectangle(nameStartX, 0, context.Width - nameStartX, identificationHeight);
            printer.DrawString(_titleFont, nameRectangle, Brushes.Black, _name, StringAlignment.Near,
                               StringAlignment.Center);

            // The frame starts below the title row and uses GetHeight, which measures the title at
            // printer DPI, as this row does.
            var outerRectangle = new Rectangle(0, identificationHeight, GetWidth(context), GetHeight(context) - identificationHeight);

            if (withBorders)
            {
                printer.DrawRectangle(Pens.Black, outerRectangle);
            }

            object oldState = printer.SaveState();
            // Children start one margin in from the left and one margin below the title row.
            printer.Translate(_margins, _margins + identificationHeight);

            PrintContext innerContext = GetInnerContext(context);
            foreach (IElement element in _elements)
            {
                int height = element.GetHeight(innerContext);
                // Before each child prints, its height is removed from the inner context's Height,
                // so the child sees the height left after itself and the children before it. The
                // translation then moves the origin down past it.
                innerContext.Height -= height;
                element.Print(innerContext, printer);
                printer.Translate(0, height);
            }

            printer.RestoreState(oldState);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
