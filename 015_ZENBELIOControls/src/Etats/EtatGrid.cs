/*
 * Shows the Etat reports of a set of ordered documents as one SourceGrid. Each document gets a
 * block of consecutive rows: its Etat rows, then two spacer rows. Setting Etats, or an Etat
 * raising RowsChanged or ColumnsChanged, only raises mustInitializeGrid. The grid is rebuilt
 * later, by InitializeGrid and AdjustVisibility, on the next FocusDocument, RefreshGrid or
 * OnEnter. Grid cells read and write their Etat cells through delegate models, and each model's
 * text is cached in updatedCells until an edit or refresh clears it. Per-row closures decide row
 * visibility, documentRowStart maps each document to its first grid row for Ctrl+PageUp/PageDown
 * and reordering, and F9 toggles page-break rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Commons;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;
using DevAge.ComponentModel;
using DevAge.Drawing;
using ZENBELIO.Controls.Chiffrier;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Styles;

using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;
using Cell=SourceGrid3.Cells.Real.Cell;
using ICell = SourceGrid3.Cells.ICell;
using Style = ZENBELIO.Documents.Etats.Styles.Style;

namespace ZENBELIO.Controls.Etats
{
    /// <summary>
    /// Column layout: column 0 and the last column are centering margins, column 1 holds section
    /// activation check boxes, and columns 2 through 25 are the content columns. Redim therefore
    /// asks for ContentColumns + ReservedColumns = 27 columns.
    /// </summary>
    public class EtatGrid : UserControl
    {
        /// <summary>
        /// Border for cells whose Etat cell Id equals NoNoteId. It is light gray on three sides and
        /// has no border on the remaining side.
        /// </summary>
        private static readonly RectangleBorder NoNoteCellBorder =
            new RectangleBorder(
                new Border(Color.LightGray),
                new Border(Color.LightGray),
                new Border(Color.LightGray),
                Border.NoBorder
                );

        /// <summary>
        /// Border of the "Saut de page" caption cell created by InsertPageBreakRow.
        /// </summary>
        private static readonly RectangleBorder PageBreakBorder =
            new RectangleBorder(
                Border.NoBorder,
                new Border(Color.LightGray));

        /// <summary>
        /// Same font family as the default Etat style, at size 8, for page-break captions.
        /// </summary>
        private static readonly Font PageBreakFont = new Font(Style.Default.Font.FontFamily, 8);

        private const string NoNoteId = "NoNote";
        /// <summary>
        /// Floor for row height. Rows are made taller only when measured text needs more than this.
        /// </summary>
        private const int MinimumRowHeight = 23;
        private const int ContentColumns = 24;
        /// <summary>
        /// Share of ContentWidth given to one content column, so each column is ContentWidth / 24
        /// pixels wide.
        /// </summary>
        private const double ColumnResolution = 1.0 / ContentColumns;
        private const int ActivationCellColumnWidth = 20;
        /// <summary>
        /// Left margin, activation column and right margin, in addition to the content columns.
        /// </summary>
        private const int ReservedColumns = 3;

        /// <summary>
        /// True when any Etat is a note or when a section activation cell was built. It gives
        /// column 1 its width and subtracts that width from ContentWidth.
        /// </summary>
        private bool hasActivationCell;
        private IObjectConvertionManager objectConvertionManager;
        private readonly ViewRepository viewRepository;
        /// <summary>
        /// Editors are shared by every cell with the same value type and word-wrap setting;
        /// GetEditor fills this cache.
        /// </summary>
        private readonly Dictionary<EditorProperties, EditorBase> editors;
        /// <summary>
        /// Wrapped subscriptions of the current rows, disposed when the grid is rebuilt or the
        /// control is disposed.
        /// </summary>
        private readonly List<AnonymousHandlerCleaner> handlers;
        /// <summary>
        /// Read cache for the delegate models. A cell already in the set has computed its value
        /// since the last Clear, so it returns the stored value. Clearing the set makes every cell
        /// re-read its Etat cell on the next paint.
        /// </summary>
        private readonly HashSet<ICell> updatedCells;
        private OrderedDocuments etats;
        /// <summary>
        /// Row heights recorded before rows are hidden. They are written back when all rows are
        /// shown again.
        /// </summary>
        private readonly List<RowHeight> rowHeights;
        /// <summary>
        /// First grid row of each document. The RowInfo itself is kept, so Row.Index stays current
        /// after page-break rows are inserted or rows are moved.
        /// </summary>
        private readonly Dictionary<Document, DocumentRowStart> documentRowStart;
        /// <summary>
        /// The same entries sorted by row index. EtatsDocumentMoved reorders them so navigation
        /// always sees the display order.
        /// </summary>
        private readonly List<DocumentRowStart> orderedDocumentRowStart;
        /// <summary>
        /// Row that FocusDocument could not focus, retried by the next RefreshGrid or OnEnter. -1
        /// means nothing is pending.
        /// </summary>
        private int rowToFocus;
        private bool allRowsVisible;
        private bool mustInitializeGrid;
        /// <summary>
        /// One closure for every Etat row and every spacer row; AdjustVisibility runs them all.
        /// </summary>
        private readonly List<Action> rowVisibilityMethods;
        private readonly EditorKeyEndEditHelper editorKeyEndEditHelper;
        private readonly RowVisibilityManager rowVisibilityManager;

        private System.ComponentModel.IContainer components;
        private Grid grid1;

        /// <summary>
        /// All collections are created before InitializeComponent, because grid1 only exists
        /// afterwards. Once it exists, the grid gets row selection, the Ctrl+PageUp/PageDown
        /// handler, clipboard support and Home/End handling.
        /// </summary>
        public EtatGrid()
        {
            rowVisibilityManager = new RowVisibilityManager();

            allRowsVisible = true;
            rowVisibilityMethods = new List<Action>();

            viewRepository = new ViewRepository();
            documentRowStart = new Dictionary<Document, DocumentRowStart>();
            orderedDocumentRowStart = new List<DocumentRowStart>();

            rowToFocus = -1;

            editors = new Dictionary<EditorProperties, EditorBase>();
            handlers = new List<AnonymousHandlerCleaner>();
            updatedCells = new HashSet<ICell>();

            rowHeights = new List<RowHeight>();

            InitializeComponent();

            editorKeyEndEditHelper =
                new Commons.SourceGridExtensions.EditorKeyEndEditHelper(grid1);
            grid1.Selection.FocusBackColor =
                Color.FromArgb(96, Color.LightSteelBlue);
            grid1.Selection.Border =
                RectangleBorder.RectangleBlack1Width;
            var selectPanel = new Panel{Width = 0, Height = 0};
            Controls.Add(selectPanel);
            Height = 0;

            var keysController = new CustomEvents();
            keysController.KeyDown += KeysControllerKeyDown;

            grid1.Selection.SelectionMode = GridSelectionMode.Row;
            grid1.Selection.EnableMultiSelection = false;
            grid1.SpecialKeys &= ~GridSpecialKeys.Control;
            grid1.Controller.AddController(keysController);
            grid1.Controller.AddController(new ClipboardController());
            grid1.Controller.AddController(GridHomeEndController.Default);
        }

        public int MaximumGridWidth { get; set; }
        public IObjectConvertionManager ObjectConvertionManager
        {
            get { return objectConvertionManager; }
            set { objectConvertionManager = value; }
        }
        /// <summary>
        /// The setter reapplies visibility immediately, using the closures of the grid as it was
        /// last built.
        /// </summary>
        public bool AllRowsVisible
        {
            get { return allRowsVisible; }
            set
            {
                allRowsVisible = value;
                AdjustVisibility();
            }
        }
        /// <summary>
        /// Changing the collection moves the DocumentMoved and Etat event subscriptions from the
        /// old set to the new one, and derives hasActivationCell from IsNote. The grid itself is
        /// only marked for rebuild. Assigning the same instance returns early, so handlers are
        /// never attached twice.
        /// </summary>
        public OrderedDocuments Etats
        {
            get { return etats; }
            set
            {
                if (etats == value)
                    return;
                if (etats != null)
                {
                    etats.DocumentMoved -= EtatsDocumentMoved;
                    foreach (var etat in etats.Select(d => d.Etat).Where(e => e != null))
                        UnregisterEvents(etat);
                }
                etats = value;
                hasActivationCell = false;
                if (etats != null)
                {
                    etats.DocumentMoved += EtatsDocumentMoved;
                    foreach (var etat in etats.Select(d => d.Etat).Where(e => e != null))
                        RegisterEvents(etat);
                    hasActivationCell = etats.Select(e=>e.Etat).Any(e=>e != null && e.IsNote);
                }
                mustInitializeGrid = true;
            }
        }

        /// <summary>
        /// Rebuilds the grid if it is pending, invalidates every Etat, then scrolls to the
        /// document's first grid row. A null document returns at once, and a document not in
        /// documentRowStart scrolls nowhere. When ScrollToRow fails, the row is kept in rowToFocus
        /// and applied by the next RefreshGrid or OnEnter.
        /// </summary>
        public void FocusDocument(Document document)
        {
            if (document == null)
                return;

            if (mustInitializeGrid)
            {
                grid1.SuspendLayout();
                InitializeGrid();
                AdjustVisibility();
                mustInitializeGrid = false;
                grid1.ResumeLayout();
            }

            if (Etats != null)
                Etats.Where(de => de.Etat != null).ToList().ForEach(documentEtat => documentEtat.Etat.Invalidate());

            DocumentRowStart index;
            if (documentRowStart.TryGetValue(document, out index) && !ScrollToRow(index.Row.Index))
                rowToFocus = index.Row.Index;
        }

        /// <summary>
        /// Clears the read cache so every cell reconverts its value on the repaint. The Etat
        /// session handles stay open until that call has been made. Etats must be set before
        /// calling this.
        /// </summary>
        public void UpdateGrid()
        {
            var handles = new List<IDisposable>(Etats.Where(e => e.Etat != null).Select(e => e.Etat.GetCacheSessionHandle()));
            updatedCells.Clear();
            grid1.Invalidate();
            foreach (var handle in handles)
                handle.Dispose();
        }

        /// <summary>
        /// Does the same work as OnEnter. It rebuilds if needed, focuses the grid, makes sure some
        /// row is active, then applies any pending rowToFocus.
        /// </summary>
        public void RefreshGrid()
        {
            if (mustInitializeGrid)
            {
                grid1.SuspendLayout();
                InitializeGrid();
                AdjustVisibility();
                mustInitializeGrid = false;
                grid1.ResumeLayout();
            }

            if (Etats != null)
                Etats.Where(de => de.Etat != null).ToList().ForEach(documentEtat => documentEtat.Etat.Invalidate());

            grid1.Focus();
            // Tries rows from the first non-fixed row downward and stops at the first one FocusRow
            // accepts; hidden or unselectable rows are passed over.
            if (grid1.Selection.ActivePosition == Position.Empty)
                for (var rowIndex = grid1.FixedRows; rowIndex < grid1.Rows.Count && grid1.Selection.ActivePosition == Position.Empty; rowIndex++)
                    grid1.Selection.FocusRow(rowIndex);

            if (rowToFocus != -1)
            {
                ScrollToRow(rowToFocus);
                rowToFocus = -1;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            if (mustInitializeGrid)
            {
                grid1.SuspendLayout();
                InitializeGrid();
                AdjustVisibility();
                mustInitializeGrid = false;
                grid1.ResumeLayout();
            }

            if (Etats != null)
                Etats.Where(de => de.Etat != null).ToList().ForEach(documentEtat => documentEtat.Etat.Invalidate());

            grid1.Focus();
            if (grid1.Selection.ActivePosition == Position.Empty)
                for (var rowIndex = grid1.FixedRows; rowIndex < grid1.Rows.Count && grid1.Selection.ActivePosition == Position.Empty; rowIndex++)
                    grid1.Selection.FocusRow(rowIndex);

            if (rowToFocus != -1)
            {
                ScrollToRow(rowToFocus);
                rowToFocus = -1;
            }
        }

        /// <summary>
        /// Values changed while focus was elsewhere are re-read on the next paint.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            updatedCells.Clear();

            base.OnLeave(e);
        }

        /// <summary>
        /// Column widths depend on DisplayRectangle width through ContentWidth, so every resize
        /// recomputes them.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            ResizeColumns();
        }

        /// <summary>
        /// Ctrl+PageDown jumps to the next visible document start below the active row, and
        /// Ctrl+PageUp to the previous one above it. With no active row, the search starts from row
        /// 0.
        /// </summary>
        private void KeysControllerKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers != Keys.Control)
                return;

            if (e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior)
            {
                e.Handled = true;

                var row = grid1.Selection.ActivePosition.Row;
                if (row == -1)
                {
                    if (grid1.Rows.Count == 0)
                        return;

                    row = 0;
                }

                var enumerator = orderedDocumentRowStart.GetEnumerator();
                if (e.KeyCode == Keys.Next)
                {
                    // The loop has an empty body. It advances the enumerator to the first document
                    // start that is both below the current row and visible. With starts at 0, 12
                    // and 30 and the active row at 14, it stops at 30.
                    do
                    {
                    } while (enumerator.MoveNext() && (enumerator.Current.Row.Index <= row || !rowVisibilityManager.IsRowVisible(enumerator.Current.Row)));

                    // When the enumerator ran past the end, Current is a default DocumentRowStart
                    // with a null Document. The jump then falls back to the last visible document
                    // start, and the FocusDocument(null) call that follows returns without effect.
                    if (enumerator.Current.Document == null)
                    {
                        var document = orderedDocumentRowStart.FindLast(dr => rowVisibilityManager.IsRowVisible(dr.Row)).Document;
                        if (document == null)
                            return;

                        FocusDocument(document);
                    }

                    FocusDocument(enumerator.Current.Document);
                }
                else
                {
                    // The placeholder has a null Document, so FocusDocument does nothing if no
                    // visible document starts above. With starts at 0, 12 and 30 and the active
                    // row at 12, only 0 is strictly above, so that start is chosen.
                    var documentRow = new DocumentRowStart { Row = null };
                    while (enumerator.MoveNext() && enumerator.Current.Row.Index < row)
                        if (rowVisibilityManager.IsRowVisible(enumerator.Current.Row))
                            documentRow = enumerator.Current;
                    FocusDocument(documentRow.Document);
                }
            }
        }

        /// <summary>
        /// Moves the whole grid row block of the moved document into its new place without
        /// rebuilding cells, and keeps orderedDocumentRowStart in the same order.
        /// </summary>
        private void EtatsDocumentMoved(object sender, OrderEventArgs e)
        {
            var currentIndex = documentRowStart[e.MovedDocument.Document].Row.Index;
            // Target row: 0 when the document is moved first, RowsCount when it goes after the
            // last document, otherwise the start row of the document that follows AfterDocument.
            var previousDocumentIndex =
                e.IsMovedFirst
                    ? 0
                    : orderedDocumentRowStart.Last().Document == e.AfterDocument.Document
                          ? grid1.RowsCount
                          : orderedDocumentRowStart.SkipWhile(d => d.Document != e.AfterDocument.Document).Take(2).Last().Row.Index;
            if (previousDocumentIndex > currentIndex)
                --previousDocumentIndex;

            var documentRow = orderedDocumentRowStart.First(d => d.Document == e.MovedDocument.Document);
            var documentIndex = orderedDocumentRowStart.IndexOf(documentRow);
            // The block size covers page-break and spacer rows too, running from the block's start
            // to the next document start or the end of the grid. With starts at 0, 12 and 30 in 40
            // rows, moving the second document gives 30 - 12 = 18.
            var count = (documentIndex == orderedDocumentRowStart.Count - 1 ? grid1.RowsCount : orderedDocumentRowStart[documentIndex + 1].Row.Index) -
                        currentIndex;

            if (e.IsMovedFirst)
            {
                orderedDocumentRowStart.Remove(documentRow);
                orderedDocumentRowStart.Insert(0, documentRow);
            }
            else if (documentIndex == orderedDocumentRowStart.Count)
            {
                orderedDocumentRowStart.Remove(documentRow);
                orderedDocumentRowStart.Add(documentRow);
            }
            else
            {
                var documentRowStart = orderedDocumentRowStart.First(d => d.Document == e.AfterDocument.Document);
                orderedDocumentRowStart.Remove(documentRow);
                orderedDocumentRowStart.Insert(orderedDocumentRowStart.IndexOf(documentRowStart) + 1, documentRow);
            }

            grid1.Rows.SuspendLayout();
            // Rows move one at a time. A downward move always takes the block's first row and an
            // upward move its last row, so the block keeps its internal order. Upward example: a
            // block at 10..12 moved to 2 sends 12, then the former 11, then the former 10 to 2,
            // leaving 10, 11, 12 at rows 2..4.
            if (currentIndex < previousDocumentIndex)
            {
                for (var i = 0; i < count; i++)
                    grid1.Rows.Move(currentIndex, previousDocumentIndex);
            }
            else
            {
                for (var i = 0; i < count; i++)
                    grid1.Rows.Move(currentIndex + count - 1, previousDocumentIndex);
            }
            grid1.Rows.ResumeLayout();
        }

        /// <summary>
        /// Rebuilds every row and cell from the Etats. Old handlers are disposed first, detaching
        /// the key and ValueChanged subscriptions of the discarded rows, and all row maps are
        /// cleared. The Etat session handles are held open for the whole build.
        /// </summary>
        private void InitializeGrid()
        {
            var handles = new List<IDisposable>(Etats.Where(e => e.Etat != null).Select(e => e.Etat.GetCacheSessionHandle()));

            grid1.Rows.SuspendLayout();

            grid1.Controller.AddController(UnfocussableHiddenController.Default);

            foreach (var handler in handlers)
                handler.Dispose();
            handlers.Clear();

            grid1.Rows.Clear();
            grid1.Columns.Clear();
            documentRowStart.Clear();
            rowVisibilityMethods.Clear();
            rowHeights.Clear();

            if (etats.Take(1).Count() > 0)
            {
                // Two extra rows per Etat are for the spacer rows; page-break rows are inserted
                // later on top of this count. Etats with 5 and 3 rows give 7 + 5 = 12 rows.
                var rowsCount = etats.Where(e=>e.Etat!=null).Select(d => d.Etat).Sum(e => 2 + e.Rows.Count());
                grid1.DefaultHeight = MinimumRowHeight;
                grid1.DefaultWidth = (int)(ContentWidth * ColumnResolution);
                grid1.Redim(rowsCount, ContentColumns + ReservedColumns);
                var fixedRowsCount = 0;
                var startFixedRow = 0;
                // FixedRows spans the non-fixed rows that precede the first fixed row, plus every
                // fixed row. The sequence normal, normal, fixed, fixed gives 2 + 2 = 4.
                foreach (var documentEtat in etats.Where(d=>d.Etat!=null))
                    foreach (var row in documentEtat.Etat.Rows)
                    {
                        if (row.IsFixedRow)
                            ++fixedRowsCount;
                        else
                            if (fixedRowsCount == 0)
                                ++startFixedRow;
                    }
                if (fixedRowsCount > 0)
                    grid1.FixedRows = startFixedRow + fixedRowsCount;
                ResizeColumns();
            }

            var gridRowIndex = 0;

            // Counts every document, including those without an Etat. With a single document,
            // activation does not hide rows.
            var multipleEtats = etats.Count() > 1;
            foreach (var documentEtat in etats.Where(d=>d.Etat!=null))
            {
                var etat = documentEtat.Etat;
                var rows = etat.Rows;

                documentRowStart.Add(
                    documentEtat.Document, 
                    new DocumentRowStart { Document = documentEtat.Document, Row = grid1.Rows[gridRowIndex] });
                foreach (var row in rows)
                {
                    #region BaseRow
                    var thisRow = row;
                    var thisEtat = documentEtat.Etat;
                    var gridRow = grid1.Rows[gridRowIndex];
                    var relatedRows = new List<RowInfo>();
                    // Cells are placed right to left, starting at the last content column,
                    // ColumnsCount - 2 (25 of 27).
                    var currentCellIndex = grid1.ColumnsCount - 1 - 1;

                    // Only visible cells that are not the activation cell go into the content
                    // columns; the activation cell is placed in column 1 separately.
                    var cells = row.Cells.Where(c => c.IsColumnVisible(VisibleState.Visible) && !c.IsSectionActivationCell).ToList();
                    var maxHeight = MinimumRowHeight;
                    var pageBreakController = new CustomEvents();

                    var sectionActivationCell = row.Cells.Where(c=>c.IsSectionActivationCell).FirstOrDefault();

                    // A row shows when AllRowsVisible is set. Otherwise it needs its own visible
                    // state and, when more than one document exists, an activated Etat. Page-break
                    // rows listed in relatedRows take the same visibility.
                    rowVisibilityMethods.Add(() => 
                    { 
                        var visible = allRowsVisible || (
                            ((multipleEtats && thisEtat.Activated) || !multipleEtats)
                            && thisRow.IsVisible(VisibleState.Visible));
                        rowVisibilityManager.SetVisible(gridRow, visible);
                        foreach (var relatedRow in relatedRows)
                            rowVisibilityManager.SetVisible(relatedRow, visible);
                    });

                    // F9 on any cell that carries pageBreakController toggles HasPageBreakBefore;
                    // the assignment inside the condition flips the flag and then tests the new
                    // value. When it turns on, a break row is inserted at gridRow's index, above
                    // it, and tracked. When it turns off, the row directly above is removed.
                    handlers.Add(new AnonymousHandlerCleaner<KeyEventHandler>(
                        (sender, e) =>
                        {
                            if (e.KeyCode == Keys.F9)
                            {
                                if (thisRow.HasPageBreakBefore = !thisRow.HasPageBreakBefore)
                                {
                                    var insertionIndex = gridRow.Index;
                                    InsertPageBreakRow(insertionIndex);
                                    relatedRows.Add(grid1.Rows[insertionIndex]);
                                }
                                else
                                {
                                    var removalIndex = gridRow.Index - 1;
                                    relatedRows.Remove(grid1.Rows[removalIndex]);
                                    RemovePageBreakRow(removalIndex);
                                }
                            }
                        },
                        h => pageBreakController.KeyDown += h,
                        h => pageBreakController.KeyDown -= h
                        ));

                    var cellActivationAdded = false;
                    if (sectionActivationCell != null)
                    {
                        var gridCell =
                            (ICell)
                            (grid1[gridRowIndex, 1] = new SourceGrid3.Cells.Real.CheckBox(string.Empty, sectionActivationCell.Value.Cast<bool>()));
                        // Holds the last value read, under the same updatedCells cache scheme as
                        // the other cells.
                        object value = null;
                        gridCell.Model.ValueModel = 
                            new DelegateModel<bool>(
                                () =>
                                    {
                                        if (!updatedCells.Add(gridCell))
                                            return (bool)value;
                                        return (bool)(value = thisRow.Section.IsActivated);
                                    },
                                v =>
                                    {
                                        updatedCells.Clear();
                                        thisRow.Section.IsActivated = v;
                                        // Repaints the first content column from this row down to
                                        // the last grid row once the section's activation changes.
                                        grid1.InvalidateRange(
                                            new Range(new Position(gridCell.Row, gridCell.Column + 1), new Position(grid1.RowsCount - 1, gridCell.Column + 1)));
                                    });
                        gridCell.View = viewRepository.GetView(sectionActivationCell.Style, false, true);
                        gridCell.ColumnSpan = 1;

                        hasActivationCell = true;
                        cellActivationAdded = true;
                    }

                    // Cells are walked from last to first, so each one takes the columns to the
                    // left of the previous one, and the leftmost cell absorbs whatever remains.
                    for (var i = cells.Count - 1; i >= 0; i--)
                    {
                        #region Cell

                        var currentCell = cells[i];

                        // A width below 1 is a fraction of the content width; otherwise it is
                        // pixels, scaled by DpiRatio. 0.25 gives 0.25 * 24 = 6 columns. 100 px at
                        // ratio 1 with a ContentWidth of 480 (20 px per column) gives 5 columns.
                        var width = currentCell.Width(VisibleState.Visible);
                        var columnsUsed = 1;
                        if (width < 1.0)
                            columnsUsed = Math.Max(1, (int)Math.Round(width * ContentColumns, 0, MidpointRounding.AwayFromZero));
                        else
                        {
                            width *= GridsStyle.DpiRatio;
                            columnsUsed = (int)Math.Round(width / (ColumnResolution * ContentWidth));
                        }
                        // The leftmost cell stretches to column 2. With currentCellIndex at 10,
                        // columnsUsed is 9 and the cell covers columns 2..10. Without an
                        // activation cell, column 1 gets a plain steel-blue cell.
                        if (i == 0)
                        {
                            if (!cellActivationAdded)
                                grid1[gridRowIndex, 1] = new Cell {View = new SourceGrid3.Cells.Views.Cell { Border = RectangleBorder.NoBorder, BackColor = Color.LightSteelBlue }};
                            columnsUsed = currentCellIndex - 2 + 1;
                        }
                        // Moves to the leftmost column of this cell's span. The decrement after
                        // placement then steps past it to the next free column.
                        currentCellIndex -= (columnsUsed - 1);
                        // Pixel width used for text measurement, less the indent that
                        // IndentViewWrapper adds (IndentPx * 3).
                        var gridCellWidth = columnsUsed * ColumnResolution * ContentWidth - currentCell.Style.IndentPx * 3;
                        #region EmptyCell

                        // Empty cells get a view and span only: no value model, no editor and no
                        // page-break controller.
                        if (currentCell.IsEmpty)
                        {
                            ICell emptyCell = grid1[gridRowIndex, currentCellIndex] = new Cell();
                            emptyCell.View = viewRepository.GetView(currentCell.Style, currentCell.IsEditable && !currentCell.IsBooleanValue, currentCell.IsBooleanValue);
                            emptyCell.ColumnSpan = columnsUsed;
                            --currentCellIndex;

                            continue;    
                        }

                        #endregion

                        object cellValue = null;

                        #region BooleanCell

                        // The getter reads the Etat value directly, giving false when it is not a
                        // bool. The setter repaints this row and the one below it.
                        if (currentCell.IsBooleanValue)
                        {
                            ICell checkBoxCell = (ICell)(
                                grid1[gridRowIndex, currentCellIndex] =
                                    new SourceGrid3.Cells.Real.CheckBox(currentCell.Caption, currentCell.Value.Cast<bool>())
                                );
                            checkBoxCell.Model.ValueModel = new DelegateModel<bool>(
                                () => currentCell.Value is bool ? (bool)currentCell.Value : false,
                                v =>
                                {
                                    updatedCells.Clear();
                                    currentCell.Value = v;
                                    grid1.InvalidateRange(new Range(gridRow.Index, 0, gridRow.Index + 1, grid1.ColumnsCount - 1));
                                });
                            checkBoxCell.View = viewRepository.GetView(currentCell.Style, currentCell.IsEditable && !currentCell.IsBooleanValue, currentCell.IsBooleanValue);
                            checkBoxCell.ColumnSpan = columnsUsed;
                            checkBoxCell.AddController(pageBreakController);
                            --currentCellIndex;

                            continue;
                        }

                        #endregion

                        #region NormalCell

                        // The converter is chosen from the runtime type of the current value, or
                        // from the declared ValueType when the value is null.
                        ZENBELIO.Documents.ObjectConvertionManager.ToStringConvertion toString =
                            objectConvertionManager.GetConvertToString(
                                currentCell.Value != null ? currentCell.Value.GetType() : currentCell.ValueType);
                        var view = viewRepository.GetView(
                            currentCell.Style, currentCell.IsEditable && !currentCell.IsBooleanValue, currentCell.IsBooleanValue);

                        // The repository view is shared, so it is cloned before recoloring; other
                        // cells keep their look.
                        if (currentCell.Id==NoNoteId)
                        {
                            view = (IView)((ICloneable)view).Clone();
                            view.BackColor = Color.White;
                            view.Border = NoNoteCellBorder;
                        }

                        Font font = view.Font;

                        // The tallest measured text among the row's normal cells becomes the row
                        // height after the loop.
                        int height = (int)TextUtils.MeasureString(toString(currentCell.Value), font, (int)gridCellWidth).Height;
                        if (height > maxHeight)
                            maxHeight = height;

                        ICell gridCell = grid1[gridRowIndex, currentCellIndex] = new Cell();
                        gridCell.Model.ValueModel =
                            new DelegateModel<object>(
                                () => {
                                      // The first read after a Clear converts and stores the text;
                                      // later reads return the stored text without converting
                                      // again.
                                      if (updatedCells.Add(gridCell))
                                          cellValue = toString(currentCell.Value);
                                      return cellValue;
                                      }, 
                                v => { 
                                        // Writing a value clears the whole cache, refits the row
                                        // to the new text and repaints all cells.
                                        updatedCells.Clear(); currentCell.Value = v; ResizeRow(gridRow, toString(v), font, gridCellWidth); grid1.InvalidateCells(); }
                                );
                        // Values that change outside the grid still resize and repaint the row.
                        // The handler is detached with the others when the rows are rebuilt.
                        handlers.Add(new AnonymousHandlerCleaner<EventHandler>(
                            (sender, e) =>
                            {
                                ResizeRow(gridRow, toString(currentCell.Value), font, gridCellWidth);
                                grid1.InvalidateCells();
                            },
                            h => currentCell.ValueChanged += h,
                            h => currentCell.ValueChanged -= h));
                        gridCell.View = new IndentViewWrapper(new ManualViewWrapper(view, () => currentCell.IsManual), currentCell.Style.IndentPx * 3);
                        gridCell.ColumnSpan = columnsUsed;

                        // Editable cells share an editor per value type and word-wrap setting.
                        // Delete clears the value through DeleteValue and refits the row.
                        if (currentCell.IsEditable)
                        {
                            gridCell.Editor = GetEditor(currentCell.ValueType, currentCell.Style.WordWrap);
                            gridCell.AddController(
                                new KeyDownController(
                                    Keys.Delete,
                                    () =>
                                        {
                                            updatedCells.Clear();
                                            currentCell.DeleteValue();
                                            ResizeRow(gridRow, toString(currentCell.Value), font, gridCellWidth);
                                        }));
                        }

                        gridCell.AddController(pageBreakController);
                        --currentCellIndex;

                        #endregion

                        #endregion
                    }
                    if (maxHeight > MinimumRowHeight)
                        gridRow.Height = maxHeight;
                    #endregion

                    // The break row goes in at this row's current index, above it, so the counter
                    // skips both rows.
                    if (row.HasPageBreakBefore)
                        InsertPageBreakRow(gridRowIndex++);
                    ++gridRowIndex;
                }

                #region SpaceRow

                // Two spacer rows close each Etat block. They show only when all rows are visible
                // or the Etat is activated.
                var spacer1 =
                    grid1.Rows[gridRowIndex++];
                rowVisibilityMethods.Add(() =>
                    rowVisibilityManager.SetVisible(spacer1, allRowsVisible || etat.Activated));

                #endregion

                #region SpaceRow
                
                var spacer2 = grid1.Rows[gridRowIndex++];
                rowVisibilityMethods.Add(() =>
                    rowVisibilityManager.SetVisible(spacer2, allRowsVisible || etat.Activated));
                
                #endregion
            }

            // Rebuilt in row order only after every block exists, so the indexes are final.
            orderedDocumentRowStart.Clear();
            orderedDocumentRowStart.AddRange(documentRowStart.Values.OrderBy(d => d.Row.Index));

            grid1.Rows.ResumeLayout();

            foreach (var handle in handles)
                handle.Dispose();
        }

        /// <summary>
        /// Sets the measured height only when it differs from the current height and exceeds
        /// MinimumRowHeight. A 60 px row whose text now measures 40 becomes 40, but one measuring
        /// 15 stays at 60.
        /// </summary>
        private static void ResizeRow(RowInfo rowInfo, string text, Font font, double width)
        {
            var height = (int)TextUtils.MeasureString(text, font, (int)width).Height;
            if (height != rowInfo.Height && height > MinimumRowHeight)
                rowInfo.Height = height;
        }

        /// <summary>
        /// Runs every visibility closure inside Etat session handles, after invalidating the Etats
        /// so each closure sees fresh activation and visible state.
        /// </summary>
        private void AdjustVisibility()
        {
            var handles = Etats != null
                              ? (IEnumerable<IDisposable>)
                                new List<IDisposable>(Etats.Where(e => e.Etat != null).Select(e => e.Etat.GetCacheSessionHandle()))
                              : Enumerable.Empty<IDisposable>();
            if (Etats!=null)
                foreach (var e in Etats.Where(de => de.Etat != null))
                    e.Etat.Invalidate();

            // When rows are about to be hidden, every row's current height is recorded. When all
            // rows are shown again, the heights recorded at the last hide are written back.
            if (!AllRowsVisible)
            {
                rowHeights.Clear();
                rowHeights.AddRange(grid1.Rows.OfType<RowInfo>().Select(r => new RowHeight { Row = r, Height = r.Height }));
            }
            grid1.Rows.SuspendLayout();
            rowVisibilityMethods.ForEach(m => m());
            grid1.Rows.ResumeLayout();
            if (AllRowsVisible)
                foreach (var rowHeight in rowHeights)
                    rowHeight.Row.Height = rowHeight.Height;

            foreach (var handle in handles)
                handle.Dispose();
        }

        /// <summary>
        /// Removing a row above the selection would shift the active row by one, so the focus is
        /// moved up to stay on the same content row.
        /// </summary>
        private void RemovePageBreakRow(int rowIndex)
        {
            grid1.Rows.Remove(rowIndex);
            if (grid1.Selection.ActivePosition != Position.Empty)
                grid1.Selection.Focus(new Position(grid1.Selection.ActivePosition.Row - 1, grid1.Selection.ActivePosition.Column));
        }
        /// <summary>
        /// Adds an unselectable caption row spanning the 24 content columns from column 2. The
        /// active position moves down one so the selection stays on the same content row.
        /// </summary>
        private void InsertPageBreakRow(int insertIndex)
        {
            grid1.Rows.Insert(insertIndex);

            ICell gridCell =
                grid1[insertIndex, 2] = new Cell("Saut de page");
            gridCell.AddController(Unselectable.Default);
            gridCell.View.Border = PageBreakBorder;
            gridCell.View.ForeColor = Color.Black;
            gridCell.View.Font = PageBreakFont;
            gridCell.ColumnSpan = ContentColumns;

            if (grid1.Selection.ActivePosition != Position.Empty)
                grid1.Selection.Focus(new Position(grid1.Selection.ActivePosition.Row + 1, grid1.Selection.ActivePosition.Column));
        }
        /// <summary>
        /// Width available to the content columns. With a display of 800 and a MaximumGridWidth of
        /// 600, it is min(800, 575) = 575, minus 20 when an activation cell exists, so 555.
        /// </summary>
        private int ContentWidth
        {
            get
            {
                return Math.Min(grid1.DisplayRectangle.Width, MaximumGridWidth - 5 - ActivationCellColumnWidth) - (hasActivationCell ? ActivationCellColumnWidth : 0);
            }
        }
        /// <summary>
        /// Content columns each get ContentWidth / 24. Column 1 gets the activation width or 0. Any
        /// display width beyond MaximumGridWidth is split between the two margins: 800 against 600
        /// gives 100 on each side.
        /// </summary>
        private void ResizeColumns()
        {
            grid1.SuspendLayout();

            for (var column = 2; column < grid1.ColumnsCount - 1; column++)
                grid1.Columns[column].Width = (int)Math.Round(ContentWidth * ColumnResolution, 0);

            // Before Redim the grid has no layout columns, so only the content loop (which then
            // does nothing) runs.
            if (grid1.Columns.Count >= 3)
            {
                grid1.Columns[1].Width = hasActivationCell ? ActivationCellColumnWidth : 0;
                if (grid1.DisplayRectangle.Width > MaximumGridWidth)
                {
                    var size = (grid1.DisplayRectangle.Width - MaximumGridWidth) / 2;
                    grid1.Columns[0].Width = size;
                    grid1.Columns[grid1.Columns.Count - 1].Width = size;
                }
                else
                {
                    grid1.Columns[0].Width = 0;
                    grid1.Columns[grid1.Columns.Count - 1].Width = 0;
                }
            }
            grid1.ResumeLayout();
        }

        #region EtatEvents

        /// <summary>
        /// Both events only mark the grid for rebuild; nothing is redrawn until the next
        /// FocusDocument, RefreshGrid or OnEnter.
        /// </summary>
        private void RegisterEvents(Etat etat)
        {
            etat.RowsChanged += EtatRowsChanged;
            etat.ColumnsChanged += EtatColumnsChanged;
        }

        private void UnregisterEvents(Etat etat)
        {
            etat.RowsChanged -= EtatRowsChanged;
            etat.ColumnsChanged -= EtatColumnsChanged;
        }

        private void EtatRowsChanged(object sender, EventArgs e)
        {
            mustInitializeGrid = true;
        }

        private void EtatColumnsChanged(object sender, EventArgs e)
        {
            mustInitializeGrid = true;
        }

        /// <summary>
        /// EditorProperties is a struct, so two lookups with the same type and word-wrap flag
        /// compare equal and get the same cached editor.
        /// </summary>
        private EditorBase GetEditor(Type valueType, bool wordWrap)
        {
            var properties = new EditorProperties { ValueType = valueType, WordWrap = wordWrap };
            EditorBase editor;
            if (!editors.TryGetValue(properties, out editor))
                editors.Add(properties, editor = BuildEditor(properties));
            return editor;
        }
        #endregion

        /// <summary>
        /// Builds a text editor for the value type. Non-string types are registered with
        /// editorKeyEndEditHelper, and the editor's conversions are routed through
        /// objectConvertionManager when it is set.
        /// </summary>
        private EditorBase BuildEditor(EditorProperties properties)
        {
            TextBoxXEditor editor =
                new TextBoxXEditor(properties.ValueType)
                {
                    WordWrap = properties.WordWrap,
                    Multiline = properties.WordWrap,
                    AutoAdjustHeightOnEdit = true
                };
            if (!properties.ValueType.IsAssignableFrom(typeof(string)))
            {
                editorKeyEndEditHelper.Register(editor);
            }

            if (objectConvertionManager != null)
            {
                var fromString = objectConvertionManager.GetConvertFromString(properties.ValueType);
                var toString = objectConvertionManager.GetConvertToString(properties.ValueType);
                editor.ConvertingValueToObject += (sender, e) =>
                                                      {
                                                          // Values already of the destination type pass
                                                          // through unchanged. A failing conversion restores
                                                          // the original value and reports Error instead of
                                                          // throwing.
                                                          if (e.Value.GetType() == e.DestinationType)
                                                              return;

                                                          var previousValue = e.Value;
                                                          try
                                                          {
                                                              e.ConvertingStatus = ConvertingStatus.Converting;
                                                              e.Value = toString(e.Value);
                                                              e.ConvertingStatus = ConvertingStatus.Completed;
                                                          }
                                                          catch (Exception)
                                                          {
                                                              e.Value = previousValue;
                                                              e.ConvertingStatus = ConvertingStatus.Error;
                                                          }
                                                      };
                editor.ConvertingObjectToValue += (sender, e) =>
                                                      {
                                                          if (e.Value.GetType() == e.DestinationType)
                                                              return;

                                                          var previousValue = e.Value;
                                                          try
                                                          {
                                                              e.ConvertingStatus = ConvertingStatus.Converting;
                                                              e.Value = fromString(e.Value as string);
                                                              e.ConvertingStatus = ConvertingStatus.Completed;
                                                          }
                                                          catch (Exception)
                                                          {
                                                              e.Value = previousValue;
                                                              e.ConvertingStatus = ConvertingStatus.Error;
                                                          }
                                                      };
            }
            return editor;
        }

        /// <summary>
        /// Walks up from the second-to-last row until ShowCell succeeds, then shows and focuses the
        /// target row, and does this twice. Only the result of the final FocusRow is returned;
        /// FocusDocument keeps the row for a later retry when it is false.
        /// </summary>
        private bool ScrollToRow(int row)
        {
            var previousRow = grid1.Rows.Count - 2;
            while (previousRow >= row && !grid1.ShowCell(new Position(previousRow, 1)))
                --previousRow;

            grid1.ShowCell(new Position(row, 1));
            grid1.Selection.FocusRow(row);

            while (previousRow >= row && !grid1.ShowCell(new Position(previousRow, 1)))
                --previousRow;

            grid1.ShowCell(new Position(row, 1));
            return grid1.Selection.FocusRow(row);
        }

        /// <summary>
        /// Activates the first non-fixed row that accepts focus; the loop body is empty because
        /// FocusRow does the work.
        /// </summary>
        public void Reset()
        {
            for (var row = grid1.FixedRows; row < grid1.Rows.Count && !grid1.Selection.FocusRow(row); row++)
            {
            }
        }

        /// <summary>
        /// Detaches from the documents and disposes the row handlers before disposing components.
        /// The handlers are disposed whatever the value of disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (etats != null)
            {
                etats.DocumentMoved -= EtatsDocumentMoved;
                foreach (var etat in etats)
                    if (etat.Etat != null)
                        UnregisterEvents(etat.Etat);
            }
            foreach (var handler in handlers)
                handler.Dispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            grid1 = new Grid();
            SuspendLayout();
            grid1.Dock = DockStyle.Fill;
            grid1.Location = new System.Drawing.Point(0, 0);
            grid1.Margin = new Padding(1, 1, 1, 1);
            grid1.Name = "grid1";
            grid1.Selection.SelectionMode = GridSelectionMode.Row;
            grid1.Size = new System.Drawing.Size(200, 185);
            grid1.TabIndex = 0;
            grid1.TabStop = true;
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grid1);
            Margin = new Padding(1);
            Name = "EtatGrid";
            Size = new System.Drawing.Size(200, 185);
            ResumeLayout(false);
        }

        /// <summary>
        /// Key of the editors cache.
        /// </summary>
        struct EditorProperties
        {
            public Type ValueType;
            public bool WordWrap;
        }
        /// <summary>
        /// Links a document to its first grid row.
        /// </summary>
        struct DocumentRowStart
        {
            public Document Document;
            public RowInfo Row;
        }
        /// <summary>
        /// Row height recorded by AdjustVisibility before rows are hidden.
        /// </summary>
        struct RowHeight
        {
            public RowInfo Row;
            public int Height;
        }
    }
}
