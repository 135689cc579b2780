/*
 * Printable separator that spans the full print width, drawn Spacing units below the element's top
 * with Spacing units reserved again below it. It draws one horizontal line, or two lines three
 * units apart.
 */
using Commons.Print.Documents;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using System;
using System.Drawing;

namespace ZENBELIO.Core.Print.Documents.Etats
{
    public class EtatSeparator : PrintableElementBase
    {
        private static readonly Color LineColor = Color.Black;
        private const int LineWidth = 1;

        private int spacing = 30;
        private readonly Pen linePen = null;
        private readonly Boolean doubleLine = false;

        public Int32 Spacing
        {
            get { return spacing; }
            set { spacing = value; }
        }

        public EtatSeparator(Boolean doubleLine)
        {
            this.doubleLine = doubleLine;
            this.linePen = new Pen(LineColor, LineWidth);
        }
        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // Height is two spacings plus the lines, capped at the available height, minus one.
            // With Spacing 30, a single line gives min(H, 61) - 1 = 60 and a double line gives 62.
            return Math.Min(context.Height, 2 * Spacing + (doubleLine ? 3 : 1)) - 1;    
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            printer.DrawLine(linePen, new Point(0, Spacing), new Point(context.Width, Spacing));
            if (doubleLine)
            {
                // The second line sits three units under the first, e.g. y = 33 when Spacing is
                // 30, and the 3 in GetHeight makes room for it.
                printer.DrawLine(linePen, new Point(0, Spacing + 2 + 1), new Point(context.Width, Spacing + 2 + 1));
            }
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
