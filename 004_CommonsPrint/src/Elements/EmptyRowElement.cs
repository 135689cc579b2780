using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    /// <summary>
    /// Blank vertical space of a fixed height. At the bottom of a page it is cut to the room left,
    /// so the space never carries over to the top of the next page.
    /// </summary>
    public class EmptyRowElement : PrintableElementBase
    {
        private readonly int height;

        public EmptyRowElement(int height)
        {
            this.height = height;
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            return height;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return new IElement[] { new EmptyRowElement(maximumHeight), new EmptyRowElement(0) };
        }
    }
}
