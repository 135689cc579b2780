/*
 * Lays out one table row. GetDynamicWidth works out the width given to each cell that has no fixed
 * width. GetHeight measures every cell at that width, takes the tallest and adds RowSpacing. Print
 * then places the cells left to right in rectangles of that shared height. Cells are drawn and
 * enumerated in the order they were added, and Split always returns null for a row.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    /// <summary>
    /// A table row of cells laid out left to right, CellSpacing apart. Cells without a width
    /// share equally what the fixed-width cells and the spacing leave of the context width. The
    /// row is as high as its tallest cell, plus RowSpacing below it.
    /// </summary>
    public class DataRowElement : PrintableElementBase, IEnumerable<DataCellElement>
    {
        /// <summary>
        /// Cells in display order; both the width sum and Print walk them in this order.
        /// </summary>
        private readonly List<DataCellElement> cells = new List<DataCellElement>();

        public int CellSpacing { get; set; }

        public int RowSpacing { get; set; }

        public void Add(DataCellElement cell)
        {
            cells.Add(cell);
        }

        public void AddRange(IEnumerable<DataCellElement> newCells)
        {
            cells.AddRange(newCells);
        }

        /// <summary>
        /// Same as Add but returns the row, so cells can be chained in one expression.
        /// </summary>
        public DataRowElement Adding(DataCellElement cell)
        {
            Add(cell);
            return this;
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            int dynamicWidth = GetDynamicWidth(context);
            // A row with no cells still takes RowSpacing. Each cell is measured with the same
            // dynamic width that Print gives it, so wrapped text gets the height it will be drawn
            // at.
            return (cells.Count == 0 ? 0 : cells.Max(c => c.GetHeight(context, dynamicWidth))) + RowSpacing;
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            int dynamicWidth = GetDynamicWidth(context);
            // Height without the spacing: every cell is drawn as tall as the tallest one, and
            // RowSpacing stays blank below the row.
            int height = GetHeight(context) - RowSpacing;
            int x = 0;
            foreach (DataCellElement cell in cells)
            {
                // Example: width 500, CellSpacing 10, cells of fixed width 100 then two dynamic
                // ones. The dynamic width is (500 - 100 - 2*10) / 2 = 190, so x runs 0, 110, 310
                // and the last cell ends at 500.
                int width = cell.IsDynamicWidth ? dynamicWidth : cell.Width;
                cell.Print(printer, new Rectangle(x, 0, width, height));
                x += width + CellSpacing;
            }
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }

        private int GetDynamicWidth(IPrintContext context)
        {
            // With no dynamic cells the value is never used, and returning 0 avoids dividing by
            // zero.
            int dynamicCells = cells.Count(c => c.IsDynamicWidth);
            if (dynamicCells == 0)
            {
                return 0;
            }

            int fixedWidth = cells.Where(c => !c.IsDynamicWidth).Sum(c => c.Width);
            // Integer division drops the remainder, so the row can end a few units short of the
            // context width.
            return (context.Width - fixedWidth - CellSpacing * (cells.Count - 1)) / dynamicCells;
        }

        public IEnumerator<DataCellElement> GetEnumerator()
        {
            return cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
