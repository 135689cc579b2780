/*
 * Holds the look of the ledger grids in one static place: column widths, colors, icons, a font,
 * and a set of prebuilt SourceGrid cell views that grids fetch through read-only properties. The
 * static constructor reads the screen DPI from the Graphics of a 1×1 bitmap, keeps the 8 pt
 * default font and calls Configure. Configure measures sample strings to size the columns, then
 * builds every cell view from a few base views. SetDpiSettings changes the font size later and
 * rebuilds all widths and views, so it must run before grids fetch the views they keep. The two
 * Setup methods give a grid the shared selection colors.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Commons;
using DevAge.Drawing;
using DevAge.Drawing.VisualElements;
using Commons.SourceGridExtensions.Cells.Views;
using SourceGrid3;
using Cell = SourceGrid3.Cells.Views.Cell;

namespace ZENBELIO.Controls.Chiffrier
{
    public static class GridsStyle
    {
        /// <summary>
        /// This offscreen Graphics is only used to read DpiX and to measure text. It is declared
        /// first, so its initializer runs before every other static member and before the static
        /// constructor that depends on it.
        /// </summary>
        private static readonly Graphics DummyGraphics = Graphics.FromImage(new Bitmap(1, 1));

        // Software DPI is the DPI at which the GridView class was designed
        private const int DefaultDpi = 96;

        // Scaling factor based on the DPI change in screen resolution.
        public static float DpiRatio { get; set; }

        // Font size for the tables
        public static float FontSize { get; set; }

        // Width of special columns
        public const int ExpandColumnWidth  = 16;
        /// <summary>
        /// The expand and delete column widths are fixed pixel constants; neither DpiRatio nor the
        /// font scales them.
        /// </summary>
        public const int DeleteColumnWidth  = 16;

        // Widths of the other columns
        public static int NoLigneColumnWidth           = (int)(40  * DpiRatio);
        /// <summary>
        /// These initializers, and the one for NoLigneColumnWidth above, only give starting values.
        /// Configure runs from the static constructor and from SetDpiSettings, and it overwrites
        /// all eight widths with measured text widths.
        /// </summary>
        public static int GrandLivreColumnWidth        = (int)(55  * DpiRatio);
        public static int IGRFColumnWidth              = (int)(41  * DpiRatio);
        public static int TEDFColumnWidth              = (int)(41  * DpiRatio);
        public static int MontantColumnWidth           = (int)(75  * DpiRatio);
        public static int DescriptionColumnMinimumWidth = (int)(40  * DpiRatio);
        public static int NoSousLigneColumnWidth       = (int)(30  * DpiRatio);
        public static       int     TauxColumnWidth             = (int)(60  * DpiRatio);

        // Grid line colors
        public static readonly Color LineLightColor = Color.LightGray;
        public static readonly Color LineDarkColor = Color.LightBlue;
        /// <summary>
        /// Configure uses this color for the one-pixel left border it adds to every
        /// *LeftBorderView.
        /// </summary>
        public static readonly Color ColumnGroupLineColor = Color.DarkSlateBlue;

        // Grid row expand/collapse icons
        public static readonly Image CollapseImage = Properties.Resources.Collapse_large;
        /// <summary>
        /// The images are loaded from the assembly resources once, at class initialization, and
        /// every caller shares these Image instances.
        /// </summary>
        public static readonly Image ExpandImage = Properties.Resources.Expand_large;
        public static readonly Image DeleteImage = Properties.Resources.Delete;

        // Text and backgrounds colors
        public static readonly Color HeaderColor = Color.FromArgb(192, Color.SteelBlue).ToOpaque();
        /// <summary>
        /// HeaderDarkColor is the same value as HeaderColor. The light header, section and total
        /// colors reuse HeaderColor at alpha 128, 128 and 64, and each result goes through
        /// ToOpaque.
        /// </summary>
        public static readonly Color HeaderDarkColor = HeaderColor;
        public static readonly Color HeaderLightColor = Color.FromArgb(128, HeaderColor).ToOpaque();
        public static readonly Color HeaderTextColor = Color.White;
        public static readonly Color TextColor = Color.Black;
        public static readonly Color TotalColor = Color.FromArgb(64, HeaderColor).ToOpaque();
        public static readonly Color SectionColor = Color.FromArgb(128, HeaderColor).ToOpaque();
        public static readonly Color SectionTextColor = Color.RoyalBlue;
        public static readonly Color LigneColor = Color.LightSteelBlue;
        public static readonly Color LigneTotalColor = Color.ForestGreen;
        /// <summary>
        /// The selection colors stay translucent. SelectionFocusColor is green at alpha 96, and
        /// SelectionColor keeps the same RGB with the alpha replaced by 48.
        /// </summary>
        public static readonly Color SelectionFocusColor = Color.FromArgb(96, Color.Green);
        public static readonly Color SelectionColor = Color.FromArgb(48, SelectionFocusColor);

        public static readonly Color OptionalTextColor = Color.SlateGray;
        /// <summary>
        /// Configure uses this as the foreground of UnbalancedTotalRowView.
        /// </summary>
        public static readonly Color UnbalancedTextColor = Color.Red;
        public static readonly Color LinkColor = Color.Blue;

        // Builds the style for fonts and cells
        public static Font Font = new Font("Tahoma", 8f);
        public static readonly Color DetailCellBackground = Color.FromArgb(255, 217, 234, 255);

        /// <summary>
        /// This border is built once, at class initialization, from LineLightColor, and Configure
        /// does not rebuild it.
        /// </summary>
        public static readonly RectangleBorder LigntRectangleBorder = new RectangleBorder(new Border(LineLightColor, 1));

        /// <summary>
        /// Each run of Configure assigns new Cell objects to these fields. A grid that kept a view
        /// from an earlier run keeps its old font.
        /// </summary>
        private static Cell _cellViewNoBorder;
        private static Cell _cellViewNoBorderBold;
        private static Cell _headerView;
        private static Cell _montantHeaderView;
        private static Cell _rowView;
        private static Cell _rowLeftBorderView;
        private static Cell _rowViewNoBorder;
        private static Cell _sectionRowView;
        private static Cell _sectionRowLeftBorderView;
        private static Cell _ligneRowView;
        private static Cell _ligneRowLeftBorderView;
        private static Cell _optionalRowView;
        private static Cell _optionalRowLeftBorderView;
        private static Cell _optionalMontantRowView;
        private static Cell _optionalMontantRowLeftBorderView;
        private static Cell _optionalLigneRowView;
        private static Cell _montantRowView;
        private static Cell _montantRowLeftBorderView;
        private static Cell _montantBoldRowView;
        private static Cell _montantBoldRowLeftBorderView;
        private static Cell _montantLigneRowView;
        private static Cell _montantLigneRowLeftBorderView;
        private static Cell _totalRowView;
        private static Cell _unbalancedTotalRowView;
        private static Cell _ligneTotalRowView;
        private static Cell _montantLigneTotalRowView;
        private static Cell _ligneTotalRowLeftBorderView;
        private static Cell _montantLigneTotalRowLeftBorderView;
        private static Cell _headerLeftBorderView;
        private static Cell _montantHeaderLeftBorderView;

        /// <summary>
        /// None of these read-only properties returns null once the class is initialized, because
        /// the static constructor calls Configure before any member can be read.
        /// </summary>
        public static Cell CellViewNoBorderBold
        {
            get { return _cellViewNoBorderBold; }
        }

        public static Cell CellViewNoBorder
        {
            get { return _cellViewNoBorder; }
        }

        public static Cell HeaderView
        {
            get { return _headerView; }
        }

        public static Cell MontantHeaderView
        {
            get { return _montantHeaderView; }
        }

        public static Cell RowView
        {
            get { return _rowView; }
        }

        public static Cell RowLeftBorderView
        {
            get { return _rowLeftBorderView; }
        }

        public static Cell RowViewNoBorder
        {
            get { return _rowViewNoBorder; }
        }

        public static Cell SectionRowView
        {
            get { return _sectionRowView; }
        }

        public static Cell SectionRowLeftBorderView
        {
            get { return _sectionRowLeftBorderView; }
        }

        public static Cell LigneRowView
        {
            get { return _ligneRowView; }
        }

        public static Cell LigneRowLeftBorderView
        {
            get { return _ligneRowLeftBorderView; }
        }

        public static Cell OptionalRowView
        {
            get { return _optionalRowView; }
        }

        public static Cell OptionalRowLeftBorderView
        {
            get { return _optionalRowLeftBorderView; }
        }

        public static Cell OptionalMontantRowView
        {
            get { return _optionalMontantRowView; }
        }

        public static Cell OptionalMontantRowLeftBorderView
        {
            get { return _optionalMontantRowLeftBorderView; }
        }

        public static Cell OptionalLigneRowView
        {
            get { return _optionalLigneRowView; }
        }

        public static Cell MontantRowView
        {
            get { return _montantRowView; }
        }

        public static Cell MontantRowLeftBorderView
        {
            get { return _montantRowLeftBorderView; }
        }

        public static Cell MontantBoldRowView
        {
            get { return _montantBoldRowView; }
        }

        public static Cell MontantBoldRowLeftBorderView
        {
            get { return _montantBoldRowLeftBorderView; }
        }

        public static Cell MontantLigneRowView
        {
            get { return _montantLigneRowView; }
        }

        public static Cell MontantLigneRowLeftBorderView
        {
            get { return _montantLigneRowLeftBorderView; }
        }

        public static Cell TotalRowView
        {
            get { return _totalRowView; }
        }

        public static Cell UnbalancedTotalRowView
        {
            get { return _unbalancedTotalRowView; }
        }

        public static Cell LigneTotalRowView
        {
            get { return _ligneTotalRowView; }
        }

        public static Cell MontantLigneTotalRowView
        {
            get { return _montantLigneTotalRowView; }
        }
        
        public static Cell LigneTotalRowLeftBorderView
        {
            get { return _ligneTotalRowLeftBorderView; }
        }

        public static Cell MontantLigneTotalRowLeftBorderView
        {
            get { return _montantLigneTotalRowLeftBorderView; }
        }

        public static Cell HeaderLeftBorderView
        {
            get { return _headerLeftBorderView; }
        }

        public static Cell MontantHeaderLeftBorderView
        {
            get { return _montantHeaderLeftBorderView; }
        }

        /// <summary>
        /// Sets single-row selection with no multi-select. The borderless look and the focus colors
        /// are applied only when grid.Selection is the concrete Selection type; otherwise only the
        /// mode and the multi-select flag change.
        /// </summary>
        public static void SetupFullRowSelectionWithFocus(Grid grid)
        {
            grid.Selection.SelectionMode = GridSelectionMode.Row;
            grid.Selection.EnableMultiSelection = false;
            if (grid.Selection is Selection)
            {
                Selection selection = (Selection)grid.Selection;
                selection.Border = RectangleBorder.NoBorder;
                selection.FocusBackColor = SelectionFocusColor;
                selection.BackColor = SelectionColor;
            }
        }

        /// <summary>
        /// Applies the same coloring as SetupFullRowSelectionWithFocus but leaves SelectionMode
        /// untouched, so the grid keeps whatever mode it already has.
        /// </summary>
        public static void SetupSingleCellSelectionWithFocus(Grid grid)
        {
            grid.Selection.EnableMultiSelection = false;
            if (grid.Selection is Selection)
            {
                Selection selection = (Selection)grid.Selection;
                selection.Border = RectangleBorder.NoBorder;
                selection.FocusBackColor = SelectionFocusColor;
                selection.BackColor = SelectionColor;
            }
        }

        /// <summary>
        /// Each case reads the DPI again and picks 8, 10 or 11 points. For example, 120 DPI gives
        /// DpiRatio = 120 / 96 = 1.25. For any other enum value no case matches: DpiRatio and
        /// FontSize keep their previous values, and the font and views are still rebuilt from them.
        /// </summary>
        public static void SetDpiSettings(ZENBELIO.Core.Config.FontSize fontSize)
        {
            switch (fontSize)
            {
                case Core.Config.FontSize.Normal:
                    DpiRatio = DummyGraphics.DpiX / DefaultDpi;
                    FontSize = 8;
                    break;
                case Core.Config.FontSize.Large:
                    DpiRatio = DummyGraphics.DpiX / DefaultDpi;
                    FontSize = 10;
                    break;
                case Core.Config.FontSize.XLarge:
                    DpiRatio = DummyGraphics.DpiX / DefaultDpi;
                    FontSize = 11;
                    break;
            }

            // Font has to be replaced before Configure runs, because Configure reads the static
            // Font for every measurement and every view.
            Font = new Font("Tahoma", FontSize);
            Configure();
        }

        /// <summary>
        /// The defaults match the Normal size: 8 pt and the current screen DPI.
        /// </summary>
        static GridsStyle()
        {
            // The static field initializers have already run by this point, including
            // DummyGraphics and the 8 pt Tahoma Font, so this first Configure measures with that
            // default font.
            DpiRatio = DummyGraphics.DpiX / DefaultDpi;
            FontSize = 8;

            Configure();
        }

        /// <summary>
        /// Configure expects Font to be set already. It first sizes the columns, then builds the
        /// base views (no border, row, header) and derives the rest from them with new Cell(base).
        /// A derived view starts from the base's settings at that moment, so each base must be
        /// complete before anything is derived from it. Last, it adds the column-group border to
        /// twelve views.
        /// </summary>
        private static void Configure()
        {
            // Measure text widths in the current display after applying the current scaling 
            NoLigneColumnWidth = (int)DummyGraphics.MeasureString(" 123456", Font).Width;
            // Each width is the pixel width of a sample string in the current Font, truncated to
            // int. The leading space adds padding, and the sample sets the widest value the column
            // fits.
            GrandLivreColumnWidth = (int)DummyGraphics.MeasureString(" 123456", Font).Width;
            IGRFColumnWidth = (int)DummyGraphics.MeasureString(" 12345", Font).Width;
            TEDFColumnWidth = (int)DummyGraphics.MeasureString(" 999999", Font).Width;
            // Amount columns fit a figure with eight integer digits, thousands separators and two
            // decimals.
            MontantColumnWidth = (int)DummyGraphics.MeasureString(" 12,340,000.00", Font).Width;
            DescriptionColumnMinimumWidth =
                (int)DummyGraphics.MeasureString(" 12345678", Font).Width;
            NoSousLigneColumnWidth = (int)DummyGraphics.MeasureString(" 12", Font).Width;
            // The rate sample includes the space and the percent sign, so a value such as 10.0 %
            // fits.
            TauxColumnWidth = (int)DummyGraphics.MeasureString(" 10.0 %", Font).Width;

            // This bold variant of the current Font is shared by the bold no-border view and the
            // section view.
            var fontBold = new Font(Font, FontStyle.Bold);
            var lightGridLine = new Border(LineLightColor, 1);
            var darkGridLine = new Border(LineLightColor, 1);
            // Only the left side is drawn, since DevAge's constructor order is top, bottom, left,
            // right. AddBorder applies this border to make the LeftBorder views.
            var columnBorder = new RectangleBorder(Border.NoBorder, Border.NoBorder,
                new Border(ColumnGroupLineColor, 1), Border.NoBorder);

            _cellViewNoBorder = new Cell
            {
                Border = RectangleBorder.NoBorder,
                Font = Font
            };
            _cellViewNoBorderBold = new Cell
            {
                Border = RectangleBorder.NoBorder,
                Font = fontBold
            };

            // This is the base of most row views. Its own border is set only after
            // _rowViewNoBorder has been cloned from it.
            _rowView = new Cell
            {
                Font = Font
            };

            // _rowViewNoBorder is cloned before _rowView gets a border, and then both borders are
            // set explicitly. _rowView gets bottom and right lines; _rowViewNoBorder gets only the
            // bottom line.
            _rowViewNoBorder = new Cell(_rowView);
            _rowView.Border = new RectangleBorder(Border.NoBorder, darkGridLine, Border.NoBorder, lightGridLine);
            _rowViewNoBorder.Border = new RectangleBorder(Border.NoBorder, darkGridLine, Border.NoBorder,
                Border.NoBorder);
            // Every view derived from _rowView from here on starts with its bottom and right
            // lines. The section view then clears them and uses bold text on SectionColor.
            _sectionRowView = new Cell(_rowView)
            {
                Font = fontBold,
                ForeColor = SectionTextColor,
                BackColor = SectionColor,
                Border = RectangleBorder.NoBorder
            };
            _ligneRowView = new Cell(_rowView)
            {
                BackColor = LigneColor
            };
            _optionalRowView = new Cell(_rowView)
            {
                ForeColor = OptionalTextColor,
            };
            // Optional amounts are built on the optional view rather than on _rowView, so they are
            // both gray and right-aligned.
            _optionalMontantRowView = new Cell(_optionalRowView)
            {
                TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight
            };
            // Derived from the ligne view, this keeps the LigneColor background and only grays the
            // text.
            _optionalLigneRowView = new Cell(_ligneRowView)
            {
                ForeColor = OptionalTextColor,
            };
            _montantLigneRowView = new Cell(_ligneRowView)
            {
                TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight
            };
            _montantRowView = new Cell(_rowView)
            {
                TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight
            };
            // This view is built from _rowView rather than from _montantRowView, so the right
            // alignment is set again. The next line turns its inherited font bold.
            _montantBoldRowView = new Cell(_rowView)
            {
                TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight
            };
            _montantBoldRowView.Font = new Font(_montantBoldRowView.Font, FontStyle.Bold);
            // This is the header base: colored, borderless, centered and wrapping. The amount
            // header, total and unbalanced total views derive from it.
            _headerView = new Cell
            {
                Font = Font,
                BackColor = HeaderDarkColor,
                ForeColor = HeaderTextColor,
                Border = RectangleBorder.NoBorder,
                TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter,
                WordWrap = true
            };
            _montantHeaderView = new Cell(_headerView)
            {
                Font = Font
            };
            // Totals keep the header's word wrap and missing border, but use right alignment, the
            // paler TotalColor and black text.
            _totalRowView = new Cell(_headerView)
            {
                TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight,
                BackColor = TotalColor,
                ForeColor = TextColor
            };
            // This view differs from TotalRowView only by its red text.
            _unbalancedTotalRowView = new Cell(_totalRowView)
            {
                ForeColor = UnbalancedTextColor
            };
            // Ligne totals keep the ligne background and borders and only switch the text to
            // LigneTotalColor.
            _ligneTotalRowView = new Cell(_ligneRowView)
            {
                ForeColor = LigneTotalColor
            };
            _montantLigneTotalRowView = new Cell(_montantLigneRowView)
            {
                ForeColor = LigneTotalColor
            };

            // All twelve AddBorder calls run after every base view is complete. Each result is
            // cast back to Cell, so the extension must return a Cell or the cast throws
            // InvalidCastException.
            _headerLeftBorderView = (Cell)_headerView.AddBorder(columnBorder);
            _montantHeaderLeftBorderView = (Cell)_montantHeaderView.AddBorder(columnBorder);
            _ligneTotalRowLeftBorderView = (Cell)_ligneTotalRowView.AddBorder(columnBorder);
            _montantLigneTotalRowLeftBorderView = (Cell)_montantLigneTotalRowView.AddBorder(columnBorder);

            _rowLeftBorderView = (Cell)_rowView.AddBorder(columnBorder);
            _montantRowLeftBorderView = (Cell)_montantRowView.AddBorder(columnBorder);
            _optionalMontantRowLeftBorderView = (Cell)_optionalMontantRowView.AddBorder(columnBorder);
            _optionalRowLeftBorderView = (Cell)_optionalRowView.AddBorder(columnBorder);
            _sectionRowLeftBorderView = (Cell)_sectionRowView.AddBorder(columnBorder);
            _montantBoldRowLeftBorderView = (Cell)_montantBoldRowView.AddBorder(columnBorder);

            _ligneRowLeftBorderView = (Cell)_ligneRowView.AddBorder(columnBorder);
            _montantLigneRowLeftBorderView = (Cell)_montantLigneRowView.AddBorder(columnBorder);
        }
    }

}
