/*
 * Lays out and prints one report row as a strip of cells on a print context. The first time the
 * row is measured or printed, and again whenever the context or its width changes, CacheValues
 * fills three parallel arrays indexed by visible-cell order: the cell texts, the pixel widths and
 * the measured heights. GetHeight reports the tallest cell, and Print draws either each cell in
 * its own bordered rectangle or, for a row led by a section-activation checkbox with append
 * enabled, all the texts as one string. Clone yields a copy flagged so that cell texts carry their
 * model's Append suffix.
 */
namespace ZENBELIO.Core.Print.Documents.Etats
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Text;

    using Commons;
    using Commons.Print.Elements;
    using Commons.Print.PrintEngines;
    using Commons.Print.Printers;

    using ZENBELIO.Data.Types;
    using ZENBELIO.Documents;
    using ZENBELIO.Documents.Etats;
    using ZENBELIO.Documents.Etats.Formules;
    using ZENBELIO.Documents.Etats.Modeles;
    using ZENBELIO.Documents.Etats.Styles;

    using CellElement = ZENBELIO.Documents.Etats.CellElement;

    public class EtatRowElement : PrintableElementBase
    {
        /// <summary>
        /// Set only through the private constructor called by Clone; when true, GetCellValue adds
        /// the model's Append text and Clone returns this same instance.
        /// </summary>
        private readonly bool copy;
        private const int RowSpacing = 0;
        private const float JustifiedLineSpacing = 1.1f;
        private const float NormalLineSpacing = 1f;

        /// <summary>
        /// Shared black brush used by PrintCellsAsString; per-cell drawing builds brushes from each
        /// cell's style colour instead.
        /// </summary>
        private static readonly Brush Brush;
        private readonly IObjectConvertionManager objectConvertionManager;

        private readonly ZENBELIO.Documents.Etats.Row row;
        /// <summary>
        /// Number of cells visible to the printer; it sizes the three cache arrays and never
        /// changes after construction.
        /// </summary>
        private readonly int cellsCount;

        /// <summary>
        /// Cache keys checked by GetHeight and Print; -1 and valuesCached false force the first
        /// call to run CacheValues.
        /// </summary>
        private int knownContextWidth;
        private IPrintContext knowPrintContext;
        private bool valuesCached;

        /// <summary>
        /// All three arrays are indexed by position among printer-visible cells, not by position in
        /// row.Cells.
        /// </summary>
        private readonly int[] cellHeights;
        private readonly int[] cellWidths;
        private readonly string[] cellValues;

        private int cellSpacing = 4;

        static EtatRowElement()
        {
            Brush = Brushes.Black;
        }

        public EtatRowElement(ZENBELIO.Documents.Etats.Row row, IObjectConvertionManager objectConvertionManager)
            : this(row, objectConvertionManager, false)
        {
        }

        /// <summary>
        /// Throws ArgumentNullException for a null row or converter; the visible-cell count is
        /// fixed here, so later visibility changes are not reflected in the array sizes.
        /// </summary>
        private EtatRowElement(ZENBELIO.Documents.Etats.Row row, IObjectConvertionManager objectConvertionManager, bool copy)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            if (objectConvertionManager == null)
            {
                throw new ArgumentNullException("objectConvertionManager");
            }

            this.row = row;
            this.objectConvertionManager = objectConvertionManager;

            this.copy = copy;

            this.knownContextWidth = -1;
            this.valuesCached = false;
            this.cellsCount = row.Cells.Where(c => c.IsColumnVisible(VisibleState.Printer)).Count();

            this.cellHeights = new int[this.cellsCount];
            this.cellWidths = new int[this.cellsCount];
            this.cellValues = new string[this.cellsCount];
        }

        public float LeftPadding { get; set; }

        public int CellSpacing
        {
            get { return this.cellSpacing; }
            set { this.cellSpacing = value; }
        }

        #region implemented abstract members of PrintableElement

        /// <summary>
        /// Available width is the context width minus the left indent, truncated to int; for
        /// example 500 minus 12.5 gives 487.
        /// </summary>
        public override int GetWidth(IPrintContext context)
        {
            return (int)(context.Width - this.LeftPadding);
        }

        public override int GetHeight(IPrintContext context)
        {
            // Recomputes the cache before measuring, so GetHeight can be called before Print.
            if ((!this.valuesCached) || (GetWidth(context) != this.knownContextWidth) || (context != this.knowPrintContext))
            {
                this.CacheValues(context);
            }

            ZENBELIO.Documents.Etats.Cell firstCell = this.row.Cells.FirstOrDefault();
            // Only the first cell of the whole row is tested; a checkbox-led row whose remaining
            // texts are blank or whitespace takes no vertical space.
            if ((firstCell != null) && firstCell.IsBooleanValue && string.IsNullOrEmpty(this.GetCheckboxRowValue().Trim()))
            {
                return 0;
            }

            // With no printer-visible cells the row still takes the fixed height from its style.
            if (this.cellsCount <= 0)
            {
                return (int)this.row.Style.Height;
            }

            return this.cellHeights.Max();
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            if ((!this.valuesCached) || (this.GetWidth(context) != this.knownContextWidth) || (context != this.knowPrintContext))
            {
                this.CacheValues(context);
            }

            // Without visible cells there is nothing to lay out, and the cache arrays are empty.
            if (cellsCount == 0)
            {
                return;
            }

            ZENBELIO.Documents.Etats.Cell firstCell = this.row.Cells.FirstOrDefault();
            // Merged printing applies only when the leading checkbox is a section-activation cell
            // and the row's model enables appending; every other row goes cell by cell.
            if ((firstCell != null) && firstCell.IsBooleanValue && firstCell.IsSectionActivationCell && this.row.Model.AppendEnabled)
            {
                this.PrintCellsAsString(context, printer, firstCell);
            }
            else
            {
                this.PrintCells(context, printer);
            }
        }

        private void PrintCells(IPrintContext context, IPrinter printer)
        {
            float x = this.LeftPadding;
            // Holds the row height from GetHeight and becomes the height of every cell rectangle,
            // so all cells in the row share the tallest cell's height.
            int width = this.GetHeight(context);
            int i = -1;

            int visibleCellIndex = 0;
            int visibleCellsCount = 0;
            int visibleCellsWidth = 0;
            float visibleCellX = this.LeftPadding;
            int visibleCellY = 0;

            foreach (ZENBELIO.Documents.Etats.Cell cell in this.row.Cells.Where(c => c.IsColumnVisible(VisibleState.Printer)))
            {
                visibleCellsWidth += this.cellWidths[visibleCellIndex++];
                visibleCellsCount++;
            }

            // Any difference between the available width and the cached widths is handed to the
            // first non-checkbox cell below, so the row fills the full width.
            int widthPadding = this.GetTotalCellWidths(context) - visibleCellsWidth;
            foreach (ZENBELIO.Documents.Etats.Cell cell in this.row.Cells.Where(c => c.IsColumnVisible(VisibleState.Printer)))
            {
                i++;

                // Section-activation checkboxes have zero cached width and are not drawn; their
                // width was already lent to the following cell.
                if (cell.IsBooleanValue && cell.IsSectionActivationCell)
                {
                    continue;
                }

                string cellValue = string.Empty;
                // Values that are null, empty or whitespace are drawn as an empty string.
                if (!string.IsNullOrEmpty(this.cellValues[i]) && (!string.IsNullOrEmpty(this.cellValues[i].Trim())))
                {
                    cellValue = this.cellValues[i];
                }

                int cellWidth = this.cellWidths[i];
                if (!cell.IsBooleanValue)
                {
                   cellWidth += widthPadding;
                   widthPadding = 0;
                }
                
                // The rectangle starts after the style indent and is narrowed by the same amount,
                // so the cell's right edge stays put.
                Rectangle rectangle = new Rectangle((int)(visibleCellX + cell.Style.IndentPx), visibleCellY, cellWidth - cell.Style.IndentPx, width);
                visibleCellX += cellWidth + this.CellSpacing;

                Rectangle printerRectangle = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
                StringAlignment horizontalAlignment = GetHorizontalAlignement(cell.Style);

                printer.PrintBorder(GetBorders(cell.Style), printerRectangle);
                if (cell.IsBooleanValue)
                {
                    // A checkbox cell is drawn as a single Wingdings 2 glyph, one character for
                    // true and another for false, centred both ways; it gets a border but no back
                    // colour fill.
                    string checkBoxValue = (bool)cell.Value ? "R" : "£";
                    printer.DrawString(new Font("Wingdings 2", cell.Style.FontSize), rectangle, new SolidBrush(cell.Style.Color), checkBoxValue, StringAlignment.Center, StringAlignment.Center);

                    continue;
                }

                // Plain drawing is used unless the style asks for Justify, or the row has exactly
                // one cell aligned left, in which case justified drawing is used instead;
                // CacheValues uses the same test so measured heights match.
                if ((cell.Style.Alignement != Alignement.Justify) && ((horizontalAlignment != StringAlignment.Near) || (cellsCount != 1)))
                {
                    if (cell.Style.BackColor != Color.Empty)
                    {
                        using (SolidBrush backcolorBrush = new SolidBrush(cell.Style.BackColor))
                        {
                            printer.FillRectangle(backcolorBrush, printerRectangle);
                        }
                    }

                    using (SolidBrush cellBrush = new SolidBrush(cell.Style.Color))
                    {
                        printer.DrawString(cell.Style.Font, rectangle, cellBrush, cellValue, horizontalAlignment, GetVerticalAlignment(cell.Style));
                    }
                }
                else
                {
                    if (cell.Style.BackColor != Color.Empty)
                    {
                        using (SolidBrush backcolorBrush = new SolidBrush(cell.Style.BackColor))
                        {
                            printer.FillRectangle(backcolorBrush, printerRectangle);
                        }
                    }

                    using (SolidBrush cellBrush = new SolidBrush(cell.Style.Color))
                    {
                        printer.DrawJustifiedString(cell.Style.Font, rectangle, cellBrush, cellValue, NormalLineSpacing);
                    }
                }

                x += cellWidth + this.CellSpacing;
            }
        }

        /// <summary>
        /// Draws the checkbox row as one piece of text taken from the cells after the checkbox,
        /// using the checkbox cell's style.
        /// </summary>
        private void PrintCellsAsString(IPrintContext context, IPrinter printer, CellElement checkBoxCell)
        {
            string value = this.GetCheckboxRowValue();
            float x = this.LeftPadding;
            // Splits off a leading number such as "1." at the first ". ". For "1. Texte", IndexOf
            // gives 1, so the split index is 2; length 8 exceeds 5, numbering becomes "1." and the
            // paragraph becomes "Texte", skipping the space.
            int positionOfdot = value.IndexOf(". ") + 1;
            int indexToSplite = positionOfdot;
            if (positionOfdot != 0 && value.Length > indexToSplite + 3)
            {
                string numberingValue = value.Substring(0, indexToSplite);
                string paragraphValue = value.Substring(indexToSplite + 1, value.Length - (indexToSplite + 1));
                // The number is drawn from x 0 across the full context width, while the paragraph
                // is shifted right by LeftPadding, so the number sits in the indent.
                Rectangle numberingRectangle = new Rectangle(0, 0, context.Width, this.GetHeight(context));
                Rectangle paragraphRectangle = new Rectangle((int)(this.LeftPadding), 0, this.GetWidth(context), numberingRectangle.Height);

                printer.DrawString(checkBoxCell.Style.Font, numberingRectangle, Brush, numberingValue, GetHorizontalAlignement(checkBoxCell.Style), GetVerticalAlignment(checkBoxCell.Style));
                printer.DrawString(checkBoxCell.Style.Font, paragraphRectangle, Brush, paragraphValue, GetHorizontalAlignement(checkBoxCell.Style), GetVerticalAlignment(checkBoxCell.Style));
            }
            else
            {
                // Without a number prefix, or when too little text follows it, the whole string is
                // drawn in one bordered rectangle.
                Rectangle rectangle = new Rectangle((int)(this.LeftPadding), 0, this.GetWidth(context), this.GetHeight(context));
                printer.PrintBorder(GetBorders(checkBoxCell.Style), rectangle);
                printer.DrawString(checkBoxCell.Style.Font, rectangle, Brush, value, GetHorizontalAlignement(checkBoxCell.Style), GetVerticalAlignment(checkBoxCell.Style));
            }
        }

        /// <summary>
        /// Joins cached values from index 1 onward with single spaces, skipping index 0, which in
        /// this use is the checkbox; with one or no cells it returns an empty string.
        /// </summary>
        private string GetCheckboxRowValue()
        {
            StringBuilder value = new StringBuilder();
            for (int i = 1; i < this.cellsCount; i++)
            {
                value.Append(this.cellValues[i]);
                if (i < this.cellsCount - 1)
                {
                    value.Append(" ");
                }
            }

            return value.ToString();
        }

        /// <summary>
        /// Converts the value with the converter registered for its runtime type, so cell.Value
        /// must not be null; the converted text then goes through
        /// StringUtils.InsertInsecableSpaces.
        /// </summary>
        private string GetCellValue(ZENBELIO.Documents.Etats.Cell cell)
        {
            string value = string.Format("{0}{1}",
                Commons.StringUtils.InsertInsecableSpaces(this.objectConvertionManager.GetConvertToString(cell.Value.GetType())(cell.Value)),
                this.copy && cell.Model is ContentCellModel && !string.IsNullOrEmpty((cell.Model as ContentCellModel).Append) ? " " + (cell.Model as ContentCellModel).Append : string.Empty);

            Montant m;
            // For this one model identifier, a value that parses as Montant is reformatted with
            // the Montant converter instead, keeping the same copy-only suffix rule.
            if (cell.Model.FullID != null && cell.Model.FullID.Contains("main.Capital-actions.Note.Ncecf") &&  Montant.TryParse(cell.Value.ToString(), out m))
            {
                return string.Format(@"{0}{1}",
                Commons.StringUtils.InsertInsecableSpaces(this.objectConvertionManager.GetConvertToString(typeof(Montant))(m)),
                this.copy && cell.Model is ContentCellModel && !string.IsNullOrEmpty((cell.Model as ContentCellModel).Append) ? " " + (cell.Model as ContentCellModel).Append : string.Empty);
            }

            return value;
        }

        /// <summary>
        /// Width left for cells after removing one spacing gap between neighbours; it counts all
        /// non-section-activation cells, visible or not. For width 492, spacing 4 and three such
        /// cells, it returns 484.
        /// </summary>
        private int GetTotalCellWidths(IPrintContext context)
        {
            int visibleCells = this.row.Cells.Where(c => !c.IsSectionActivationCell).Count();
            return this.GetWidth(context) - this.CellSpacing * (visibleCells - 1);
        }

    #endregion

        #region PrintableElement Calcul

        /// <summary>
        /// Maps each of the four style border lines to the printer's border model in top, bottom,
        /// left, right order.
        /// </summary>
        private static ElementBorders GetBorders(ZENBELIO.Documents.Etats.Styles.Style style)
        {
            return new ElementBorders(
                        BuildBorderSide(style.TopBorder),
                        BuildBorderSide(style.BottomBorder),
                        BuildBorderSide(style.LeftBorder),
                        BuildBorderSide(style.RightBorder));
        }

        private static BorderSide BuildBorderSide(ZENBELIO.Documents.Etats.Styles.BorderLineStyle style)
        {
            // A width of zero or less means no border; a positive width is Double when DoubleDash
            // is set, otherwise Single. Weight is Thin below 1, Normal below 2, else Bold, so 1.5
            // gives a Single Normal line.
            return new BorderSide(
                    style.Width > 0 ?  style.DoubleDash ? BorderStyle.Double : BorderStyle.Single : BorderStyle.None,
                    style.Color,
                    style.Width < 1f ? BorderWeight.Thin : style.Width < 2 ? BorderWeight.Normal : BorderWeight.Bold);
        }

        private static StringAlignment GetVerticalAlignment(ZENBELIO.Documents.Etats.Styles.Style style)
        {
            switch (style.VerticalAlignement)
            {
                case VerticalAlignement.Haut:
                    return StringAlignment.Near;

                case VerticalAlignement.Centre:
                    return StringAlignment.Center;

                case VerticalAlignement.Bas:
                    return StringAlignment.Far;
            }

            // Any alignment value outside the three handled cases throws
            // ArgumentOutOfRangeException.
            throw new ArgumentOutOfRangeException();
        }

        private static StringAlignment GetHorizontalAlignement(ZENBELIO.Documents.Etats.Styles.Style style)
        {
            switch (style.HorizontalAlignement)
            {
                case HorizontalAlignement.Gauche:
                    return StringAlignment.Near;

                case HorizontalAlignement.Droite:
                    return StringAlignment.Far;

                case HorizontalAlignement.Centre:
                    return StringAlignment.Center;

                // Bord is drawn like Gauche, left aligned.
                case HorizontalAlignement.Bord:
                    return StringAlignment.Near;
            }

            throw new ArgumentOutOfRangeException();
        }

        #endregion

        #region Cache Calcul

        /// <summary>
        /// Returns null, so the row is not broken across pages here.
        /// </summary>
        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }

        public override Commons.Print.Elements.IElement Clone()
        {
            if (this.copy)
            {
                return this;
            }

            // The copy shares the same row and converter and keeps LeftPadding; CellSpacing is not
            // carried over and falls back to 4.
            return new EtatRowElement(this.row, this.objectConvertionManager, true)
            {
                LeftPadding = this.LeftPadding
            };
        }

        /// <summary>
        /// The cache keys are stored before any measuring, so the GetWidth and GetHeight calls
        /// below do not start another CacheValues.
        /// </summary>
        private void CacheValues(IPrintContext context)
        {
            this.knowPrintContext = context;
            this.knownContextWidth = context.Width;

            this.valuesCached = true;

            int totalCellWidths = this.GetTotalCellWidths(context);

            int accumulatedWidth = 0;
            int cellNumber = 0;

            int previousCellWidth = 0;

            foreach (ZENBELIO.Documents.Etats.Cell cell in this.row.Cells.Where(c => c.IsColumnVisible(VisibleState.Printer)))
            {
                this.cellValues[cellNumber] = GetCellValue(cell);
                double cellWidth = cell.Width(VisibleState.Printer);
                // Widths of 1 or less are fractions of the available width: 0.5 of 484 gives
                // floor(242) = 242 pixels; larger values are taken as pixels.
                if (cellWidth <= 1)
                {
                    cellWidth = Math.Floor(cell.Width(VisibleState.Printer) * totalCellWidths);
                }

                // A section-activation checkbox gets no width of its own and passes it on: a
                // 20-pixel checkbox followed by a 100-pixel cell stores 0 and 120.
                if (cell.IsBooleanValue && cell.IsSectionActivationCell)
                {
                    this.cellWidths[cellNumber] = 0;
                    previousCellWidth = (int)cellWidth;
                    cellNumber++;
                }
                else
                {
                    this.cellWidths[cellNumber] = ((int)cellWidth) + previousCellWidth;
                    previousCellWidth = 0;
                    cellNumber++;
                }
            }
            
            // Relative cells are counted over all cells, including hidden ones; cells without a
            // style count as relative.
            int relativeCellCount = this.row.Cells.Where(c => c.Style == null || c.Style.WidthType == SizeType.Relative).Count();
            int absoluteCellsWidth = this.cellWidths.Where(w => w > 0).Sum();
            int cellWidthsSum = 0;
            for (int i = 0; i < this.cellWidths.Length; i++)
            {
                cellWidthsSum += this.cellWidths[i];
            }

            // The difference between the available width and the summed widths, which may be
            // negative, is added to the first non-checkbox cell so the row exactly fills the
            // width.
            int widthPadding = this.GetTotalCellWidths(context) - cellWidthsSum;
            cellNumber = 0;
            foreach (ZENBELIO.Documents.Etats.Cell cell in this.row.Cells.Where(c => c.IsColumnVisible(VisibleState.Printer)))
            {
                if (!cell.IsBooleanValue)
                {
                   this.cellWidths[cellNumber] += widthPadding;
                   widthPadding = 0;
                }

                cellNumber++;
            }

            for (int i = 0; i < this.cellWidths.Length; i++)
            {
                // A cell still negative after the padding step receives an equal share of the
                // width not used by positive cells, or 0 when no cell is relative.
                if (this.cellWidths[i] < 0)
                {
                    this.cellWidths[i] = relativeCellCount > 0 ? (this.GetTotalCellWidths(context) - absoluteCellsWidth) / relativeCellCount : 0;
                }
            }

            cellNumber = 0;

            foreach (ZENBELIO.Documents.Etats.Cell cell in this.row.Cells.Where(c =>  c.IsColumnVisible(VisibleState.Printer)))
            {
                this.cellValues[cellNumber] = GetCellValue(cell);

                // Hidden section-activation checkboxes add no height.
                if (cell.IsBooleanValue && cell.IsSectionActivationCell)
                {
                    this.cellHeights[cellNumber] = 0;
                    cellNumber++;
                }
                else
                {
                    if (cell.IsBooleanValue)
                    {
                        // A checkbox cell is as tall as one Wingdings 2 glyph at the style font
                        // size.
                        this.cellHeights[cellNumber] = PrintableElementBase.MeasureStringHeight("R", new Font("Wingdings 2", cell.Style.FontSize), NormalLineSpacing, context.Printer);
                    }
                    else
                    {
                        int cellHeight = 0;
                        if ((cell.Style.Alignement != Alignement.Justify) && ((GetHorizontalAlignement(cell.Style) != StringAlignment.Near) || (this.cellsCount != 1)))
                        {
                            // No justification needed
                            cellHeight = MeasureStringHeight(this.cellValues[cellNumber], cell.Style.Font, this.cellWidths[cellNumber] - cell.Style.IndentPx, NormalLineSpacing, context.Printer);
                        }
                        else
                        {
                            // The justified measure uses the width minus the indent and 4 more
                            // pixels.
                            this.MeasureJustifiedStringHeight(this.cellValues[cellNumber], cell.Style.Font, this.cellWidths[cellNumber] - cell.Style.IndentPx - 4, NormalLineSpacing, context.Printer);
                            cellHeight = this.MeasureJustifiedStringHeight(this.cellValues[cellNumber], cell.Style.Font, this.cellWidths[cellNumber] - cell.Style.IndentPx - 4, NormalLineSpacing, context.Printer);
                        }

                        // The style height acts as a minimum, so short text never makes the cell
                        // shorter than the style asks.
                        this.cellHeights[cellNumber] = (int)Math.Max(cellHeight, cell.Style.Height);
                    }

                    cellNumber++;
                }
            }
        }
        #endregion
    }
}
