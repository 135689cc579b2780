using System.Linq;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    /// <summary>
    /// Elements side by side, each in a column whose width is a fraction of the context width. A
    /// column without element leaves its width blank. The row is as high as its tallest column.
    /// </summary>
    public class ColumnsElement : PrintableElementBase
    {
        public class Column
        {
            public Column(float printWidth, IElement element)
            {
                PrintWidth = printWidth;
                Element = element;
            }

            /// <summary>
            /// Share of the row width, for example 0.25 for a quarter.
            /// </summary>
            public float PrintWidth { get; private set; }

            public IElement Element { get; private set; }
        }

        private readonly Column[] columns;

        public ColumnsElement(params Column[] columns)
        {
            this.columns = columns ?? new Column[0];
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            return columns.Where(c => c.Element != null)
                          .Select(c => c.Element.GetHeight(GetColumnContext(context, c)))
                          .DefaultIfEmpty(0)
                          .Max();
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            int x = 0;
            foreach (Column column in columns)
            {
                IPrintContext columnContext = GetColumnContext(context, column);
                if (column.Element != null)
                {
                    object state = printer.SaveState();
                    printer.Translate(x, 0);
                    column.Element.Print(columnContext, printer);
                    printer.RestoreState(state);
                }

                x += columnContext.Width;
            }
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }

        private static IPrintContext GetColumnContext(IPrintContext context, Column column)
        {
            return new PrintContext((int)(context.Width * column.PrintWidth), context.Height, context.TotalPages)
            {
                Printer = context.Printer,
                CurrentPage = context.CurrentPage,
                CurrentPageNumber = context.CurrentPageNumber
            };
        }
    }
}
