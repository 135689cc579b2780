using System;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    /// <summary>
    /// Takes the rest of the page and places its element in it: position 0 at the top, 1 at the
    /// bottom, 0.2 a fifth of the free space down.
    /// </summary>
    public class VerticalAlignElement : PrintableElementBase
    {
        private readonly IElement element;
        private readonly float position;

        public VerticalAlignElement(IElement element, float position)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
            this.position = position;
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            return Math.Max(context.Height, element.GetHeight(context));
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            int freeSpace = Math.Max(0, context.Height - element.GetHeight(context));
            object state = printer.SaveState();
            printer.Translate(0, (int)(freeSpace * position));
            element.Print(context, printer);
            printer.RestoreState(state);
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
