/*
 * Lays out and prints one row of a worksheet table: the visible columns from the shared Columns
 * table are drawn left to right as bordered, filled cells, with text taken from the Cells that the
 * subclass supplies. GetHeight and Print compute the Description column's width with the same
 * GetDynamicColumnWidth call, so the measured height matches the printed text. Subclasses provide
 * only the background colour, the font and the cell values.
 */
using System.Drawing;
using System.Linq;
using Commons;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace ZENBELIO.Core.Print.FeuillesTravail.Chiffrier {
    public abstract class ContentElementBase : ElementBase {
        private readonly VisibilityOptions _visibilityOptions;

        protected ContentElementBase(VisibilityOptions visibilityOptions) : base(visibilityOptions) {
            _visibilityOptions = visibilityOptions;
        }

        /// <summary>
        /// The row height is the tallest text among the columns, each measured at the width it
        /// prints at, plus 2 pixels.
        /// </summary>
        public sealed override int GetHeight(IPrintContext context) {
            var dynamicColumnWidth = GetDynamicColumnWidth(context);
            var cells = GetCells();
            var font = TextFont;

            return 2 + Columns.Max(c => (int)TextUtils.MeasureString(c.GetValue(cells), font, c.IsDynamicWidth ? dynamicColumnWidth : c.Width, DummyGraphics).Height);
        }

        /// <summary>
        /// Cells are drawn left to right from x = 0, each with a black border over its background
        /// fill, all at the height that GetHeight returns.
        /// </summary>
        public sealed override void Print(IPrintContext context, IPrinter printer) {
            var dynamicColumnWidth = GetDynamicColumnWidth(context);
            var xPos = 0;
            var cells = GetCells();
            var font = TextFont;
            var backgroundBrush = new SolidBrush(BackgroundColor);
            var height = GetHeight(context);

            foreach (var col in Columns.Where(c => c.IsVisible(_visibilityOptions))) {
                var width = col.IsDynamicWidth ? dynamicColumnWidth : col.Width;

                if (!col.IsSpacer) {
                    var value = col.GetValue(cells);
                    var rect = new Rectangle(xPos, 0, width, height);

                    printer.FillRectangle(backgroundBrush, rect);
                    printer.DrawRectangle(Pens.Black, rect);

                    // Near and Far text is moved RowTextSpacing (2) pixels away from the cell
                    // border it is aligned to, so it does not touch the border; centred text keeps
                    // the full rectangle.
                    switch (col.Alignment) {
                        case StringAlignment.Near:
                            rect.X += RowTextSpacing;
                            break;

                        case StringAlignment.Far:
                            rect.X -= RowTextSpacing;
                            break;
                    }

                    printer.DrawString(font, rect, Brushes.Black, value, col.Alignment, StringAlignment.Center);
                }

                // Spacer columns draw nothing but still advance xPos, which leaves a gap between
                // column groups.
                xPos += width;
            }

            // In notes mode the row is only 60 % of the page, so a line is drawn from just past
            // the row to the page edge. For example, with a page width of 1000 the line runs from
            // 603 to 1000 at the bottom of the row.
            if (_visibilityOptions.PourNotes) {
                var actualWidth = GetWidth(context);

                printer.DrawLine(Pens.Black, new Point(actualWidth + SpacerWidth, height), new Point(context.Width, height));
            }
        }

        protected abstract Color BackgroundColor { get; }
        protected abstract Font TextFont { get; }
        protected abstract Cells GetCells();
    }
}
