/*
 * Displays a chiffrier as a grid with six fixed header rows of totals per amount group, followed
 * by rows for each meta-section, section, ligne and sous-ligne. Setting Chiffrier hooks its
 * events, drops the cached totals and rebuilds the rows through UpdateGrid. UpdateGrid inserts the
 * counted rows, and each Create…Row method fills its part and returns a visibility action. Those
 * actions are chained into _adjustVisibility, which display-option changes replay to hide or show
 * rows. Cell edits raise the invalidate controller, which clears the cached total cells and
 * repaints, while focus changes and held arrow keys decide when DetailsDisplayRequested fires for
 * the selected sous-ligne.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZENBELIO.Controls.Chiffrier.Controllers;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Chiffrier.Totaux;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;
using Commons;
using Commons.Objects;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Views;
using Position = SourceGrid3.Position;
using Cursors = System.Windows.Forms.Cursors;
using Style = System.Drawing.FontStyle;
using Cell = SourceGrid3.Cells.Real.Cell;
using CellView = SourceGrid3.Cells.Views.Cell;
using SourceGrid3;

namespace ZENBELIO.Controls.Chiffrier
{
    public partial class ChiffrierGrid : UserControl
    {
        /// <summary>
        /// Rows 0 to 5 form the fixed header; data rows start at this index, and UpdateGrid removes
        /// everything after it before rebuilding.
        /// </summary>
        private const int HeaderRowsCount = 6;
        /// <summary>
        /// Columns 0 to 18: five identification columns, the description pair 5–6, then six amount
        /// groups of a debit and a credit column each.
        /// </summary>
        private const int ColumnsCount = 19;
        private const int TypesMontantCount = 2;

        private const int SectionTitleColumn = 1;

        private const int ExpandColumn = 0;
        private const int NoLigneColumn = 1;
        private const int GrandLivreColumn = 2;
        private const int IGRFColumn = 3;
        private const int TEDFColumn = 4;
        /// <summary>
        /// Description starts here and spans DescriptionColumnSpan columns, so its text also covers
        /// OptionalDescriptionColumn, which ResizeColumns widens to take the leftover width.
        /// </summary>
        private const int DescriptionColumn = 5;
        private const int OptionalDescriptionColumn = 6;
        private const int DescriptionColumnSpan = 2;

        /// <summary>
        /// Each amount group's base constant equals its debit column, with credit one column to the
        /// right; the row 0 titles span both, for example Bilan covers 7 and 8.
        /// </summary>
        private const int BilanColumn = 7;
        private const int BilanDebitColumn = 7;
        private const int BilanCreditColumn = 8;
        private const int BalanceColumn = 9;
        private const int BalanceDebitColumn = 9;
        private const int BalanceCreditColumn = 10;
        private const int OperationColumn = 11;
        private const int OperationDebitColumn = 11;
        private const int OperationCreditColumn = 12;
        private const int RegulColumn = 13;
        private const int RegulDebitColumn = 13;
        private const int RegulCreditColumn = 14;
        private const int CourantColumn = 15;
        private const int CourantDebitColumn = 15;
        private const int CourantCreditColumn = 16;
        private const int ComparatifColumn = 17;
        private const int ComparatifDebitColumn = 17;
        private const int ComparatifCreditColumn = 18;

        /// <summary>
        /// Attached as controller to editable cells; the constructor wires its ValueChanged to
        /// invalidate, so any cell edit refreshes the totals.
        /// </summary>
        private readonly CustomEvents _invalidateController = new CustomEvents();
        /// <summary>
        /// Single editor instances shared by every text and amount cell through the initializers
        /// built in InitializeConfigurators.
        /// </summary>
        private readonly TextBoxXEditor _textEditor = new TextBoxXEditor();
        private readonly MontantEditor _montantEditor = new MontantEditor();

        /// <summary>
        /// These maps compare keys by reference, so two items that are equal by value still get
        /// separate rows. This one is read by the optional-row handlers to find the row of a newly
        /// created sous-ligne, and UpdateGrid clears it with the others.
        /// </summary>
        private readonly Dictionary<ISousLigne, RowInfo> _manualLines = new Dictionary<ISousLigne, RowInfo>(ReferenceEqualityComparer<ISousLigne>.Default);
        private readonly Dictionary<ILigneChiffrier, ILigne> _parentLigne = new Dictionary<ILigneChiffrier, ILigne>(ReferenceEqualityComparer<ILigneChiffrier>.Default);
        /// <summary>
        /// Looked up in Selection_FocusRowEntered to find the sous-ligne behind the focused row; a
        /// row with no entry gives a null selection.
        /// </summary>
        private readonly Dictionary<RowInfo, ISousLigne> _sousLigneRows = new Dictionary<RowInfo, ISousLigne>(ReferenceEqualityComparer<RowInfo>.Default);
        /// <summary>
        /// Row of each item for ScrollToLigne(IChiffrierItem); an item missing here makes the
        /// scroll do nothing.
        /// </summary>
        private readonly Dictionary<IChiffrierItem, RowInfo> _ligneRows =
            new Dictionary<IChiffrierItem, RowInfo>(ReferenceEqualityComparer<IChiffrierItem>.Default);
        /// <summary>
        /// Items keyed by their line number and sorted case-insensitively; ScrollToLigne(string)
        /// walks them in this order to find the nearest match.
        /// </summary>
        private readonly SortedList<string, IChiffrierItem> _noLigneItems = new SortedList<string, IChiffrierItem>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Wrappers around the anonymous ValueChanged subscriptions of the optional rows;
        /// UpdateGrid disposes them before the rows are rebuilt.
        /// </summary>
        private readonly List<AnonymousHandlerCleaner> _handlers = new List<AnonymousHandlerCleaner>();
        /// <summary>
        /// Expanded flags that AffichagePanelDisplayOptionChanged sets to the new empty-lines
        /// option.
        /// </summary>
        private readonly List<CollapseState> _sectionCollapseStates = new List<CollapseState>();
        private IChiffrier _chiffrier;
        /// <summary>
        /// Replays every section's visibility action; it is a no-op until UpdateGrid has built rows
        /// for a chiffrier.
        /// </summary>
        private Action<bool> _adjustVisibility;
        private readonly Initialize<ICell> _ligneUnselectableLigneCell = new Initialize<ICell>(
            GridInitializers.Unselectable,
            cell => cell.View = GridsStyle.LigneTotalRowView);

        /// <summary>
        /// Cell configurations built once in InitializeConfigurators and applied to each new cell
        /// through Get; each LeftBorder variant pairs the same settings with a left-border view for
        /// the first column of an amount group.
        /// </summary>
        private Initialize<ICell> _headerCell;
        private Initialize<ICell> _headerCellLeftBorder;
        private Initialize<ICell> _montantHeaderCell;
        private Initialize<ICell> _montantHeaderCellLeftBorder;
        private Initialize<ICell> _montantHeader;
        private Initialize<ICell> _montantHeaderLeftBorder;
        private Initialize<ICell> _fullHeightHeaderCell;
        private Initialize<ICell> _unmodifiableCell;
        private Initialize<ICell> _sectionCell;
        private Initialize<ICell> _sectionCellLeftBorder;
        private Initialize<ICell> _unmodifiableSectionCell;
        private Initialize<ICell> _unmodifiableSectionCellLeftBorder;
        private Initialize<ICell> _textEditableCell;
        private Initialize<ICell> _ligneCell;
        private Initialize<ICell> _unselectableSousLigneCell;
        private Initialize<ICell> _textSousLigneCell;
        private Initialize<ICell> _unselectableOptionalCell;
        private Initialize<ICell> _montantOptionalCell;
        private Initialize<ICell> _montantOptionalCellLeftBorder;
        private Initialize<ICell> _unselectableMontantOptionalCell;
        private Initialize<ICell> _unselectableMontantOptionalCellLeftBorder;
        private Initialize<ICell> _textEditableOptionalCell;
        private Initialize<ICell> _montantEditableOptionalCell;
        private Initialize<ICell> _montantEditableOptionalCellLeftBorder;

        // Cells with a value that doesn't depends on the iteration, to be cached.
        private readonly HashSet<ICell> _updatedCells = new HashSet<ICell>();

        /// <summary>
        /// Created on grid1 after InitializeComponent, since it needs the grid, and the amount
        /// editor is registered with it.
        /// </summary>
        private readonly EditorKeyEndEditHelper _editorKeyEndEditHelper;
        /// <summary>
        /// Row index waiting to be focused when the grid could not take focus in ScrollToLigne; -1
        /// means none, and OnEnter consumes it.
        /// </summary>
        private int _rowToFocus = -1;
        /// <summary>
        /// Last AfficherLignesVides value applied; each option change compares against it, so row
        /// visibility is replayed only when that option flips.
        /// </summary>
        private bool _currentAllVisible = true;
        /// <summary>
        /// Row and column visibility goes through these managers; ResizeColumns also sets the width
        /// of hidden columns to 0.
        /// </summary>
        private readonly RowVisibilityManager _rowVisibilityManager = new RowVisibilityManager();
        private readonly ColumnVisibilityManager _columnVisibilityManager = new ColumnVisibilityManager();
        /// <summary>
        /// Guards the copy of the event delegates in the Fire methods.
        /// </summary>
        private readonly object _eventLock = new object();
        /// <summary>
        /// Separator between the ligne number and the sous-ligne number in ScrollToLigne(string),
        /// as in "12-3".
        /// </summary>
        private static readonly string[] _splitChars = { "-" };
        private IAffichageOptions _affichageOptions;

        public event EventHandler<DetailsEventArgs> DetailsDisplayRequested;
        public event EventHandler<EcritureEventArgs> EcritureDisplayRequested;
        public event EventHandler DisplayDetailsChanged;

        /// <summary>
        /// Mirrors Chiffrier.VisibilityOptions.AfficherDetails; DisplayDetailsChanged fires when an
        /// option change alters it.
        /// </summary>
        public bool DisplayDetails { get; private set; }

        public IAffichageOptions AffichageOptions
        {
            get { return _affichageOptions; }
            // Moves the DisplayOptionChanged subscription from the old options to the new ones;
            // null is replaced by DummyAffichageOptions.Default, so the property never reads null
            // after construction.
            set
            {
                if (_affichageOptions != null)
                {
                    AffichageOptions.DisplayOptionChanged -= AffichagePanelDisplayOptionChanged;
                }

                _affichageOptions = value ?? DummyAffichageOptions.Default;

                AffichageOptions.DisplayOptionChanged += AffichagePanelDisplayOptionChanged;
            }
        }

        public ChiffrierGrid()
        {
            // Set first so the option handler is subscribed early; Chiffrier is still null at this
            // point, so DisplayDetails starts as true.
            AffichageOptions = DummyAffichageOptions.Default;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            DisplayDetails = Chiffrier != null ? Chiffrier.VisibilityOptions.AfficherDetails : true;
            _adjustVisibility = forDisplay => { };
            // InitializeComponent creates grid1, which every later step uses; the configurators
            // must exist before InitializeGrid applies them to the header cells.
            InitializeComponent();
            InitializeConfigurators();
            InitializeGrid();
            // Clears one flag from the special-key set assigned by the designer.
            grid1.SpecialKeys &= ~(GridSpecialKeys)64;
            _editorKeyEndEditHelper = new EditorKeyEndEditHelper(grid1);
            _editorKeyEndEditHelper.Register(_montantEditor);
            // Need to resize columns when resizing grid.
            Resize += ChiffrierGrid_Resize;
            // Need to invalidate the grid when a value changes.
            _invalidateController.ValueChanged += InvalidateController_ValueChanged;
            // Drives the selection and the details request for every row the focus enters.
            grid1.Selection.FocusRowEntered += Selection_FocusRowEntered;

            // Totals start null and are created lazily by their properties against the current
            // chiffrier.
            _bilanTotal = null;
            _bvTotal = null;
            _opTotal = null;
            _regulTotal = null;
            _courantTotal = null;
            _comparatifTotal = null;
            _rowToFocus = -1;

            // Add Copy to clipboard
            grid1.Controller.AddController(new ClipboardController());
            grid1.Controller.AddController(GridHomeEndController.Default);
            // Arrow-key tracking that holds back details requests while Up or Down is held; see
            // grid1_KeyDown.
            grid1.KeyDown += grid1_KeyDown;
            grid1.KeyUp += grid1_KeyUp;
        }

        /// <summary>
        /// Releasing Up or Down resets the repeat counter. If a held key had started a scroll, one
        /// details request is sent for the sous-ligne selected at the end, instead of one per row
        /// passed.
        /// </summary>
        private void grid1_KeyUp(GridVirtual sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                keyDownReceived = 0;
                if (scrollInProgress)
                {
                    scrollInProgress = false;
                    FireDetailsDisplayRequested(selectedSousLigne != null ? selectedSousLigne.Details : null);
                }
            }
        }

        /// <summary>
        /// Set once an arrow key repeats before its KeyUp; while it is set,
        /// Selection_FocusRowEntered fires no details requests.
        /// </summary>
        private bool scrollInProgress;
        /// <summary>
        /// Count of Up/Down KeyDown events since the last KeyUp; auto-repeat of a held key pushes
        /// it past 1.
        /// </summary>
        private int keyDownReceived;
        /// <summary>
        /// The first Up/Down press counts 1 and lets focus changes fire normally. A second press
        /// before KeyUp (key held) marks a scroll and fires once with null. Example: holding Down
        /// across 10 rows gives one null request now and one real request at KeyUp.
        /// </summary>
        private void grid1_KeyDown(GridVirtual sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                keyDownReceived++;
                if (keyDownReceived > 1 && !scrollInProgress)
                {
                    scrollInProgress = true;
                    FireDetailsDisplayRequested(null);
                }
            }
        }

        /// <summary>
        /// On entering the control: refreshes the cached totals, hands focus to the grid, focuses
        /// the first data row that accepts focus if nothing is active, then applies any row scroll
        /// deferred by ScrollToLigne.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // On invalide la grille pour recalculer certaines valeurs...
            invalidate();

            grid1.Focus();

            // Place le focus sur la première case sélectionnable.
            if (grid1.Selection.ActivePosition == Position.Empty)
            {
                // Starts one past the fixed rows, so row 6, the first meta-section title, is
                // skipped; Focus returns false for rows that cannot take focus, and the loop tries
                // the next one.
                for (int i = grid1.FixedRows + 1; i < grid1.Rows.Count; i++)
                {
                    if (grid1.Selection.Focus(new Position(i, DescriptionColumn)))
                        break;
                }
            }

            if (_rowToFocus != -1)
            {
                ScrollToRowId(_rowToFocus);
                _rowToFocus = -1;
            }
        }

        /// <summary>
        /// Clears the cached-cell set so the total cells recompute, then repaints; called from
        /// another thread, it reposts itself with BeginInvoke and returns without waiting.
        /// </summary>
        private void invalidate()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(invalidate));
                return;
            }
            _updatedCells.Clear();
            grid1.InvalidateCells();
            grid1.Invalidate();
        }

        /// <summary>
        /// Builds the shared cell configurations from views, editors and the invalidate controller.
        /// Later configurations reuse earlier ones; for example, _montantHeader is _headerCell plus
        /// a two-column span.
        /// </summary>
        private void InitializeConfigurators()
        {
            var headerRowView = GridInitializers.View(GridsStyle.SectionRowView);
            var headerRowLeftBorderView = GridInitializers.View(GridsStyle.SectionRowLeftBorderView);
            var subHeaderRowView = GridInitializers.View(GridsStyle.HeaderView);
            var subHeaderRowLeftBorderView = GridInitializers.View(GridsStyle.HeaderLeftBorderView);
            var subMontantHeaderRowView = GridInitializers.View(GridsStyle.MontantHeaderView);
            var subMontantHeaderRowLeftBorderView = GridInitializers.View(GridsStyle.MontantHeaderLeftBorderView);
            var ligneViewTotale = GridInitializers.View(GridsStyle.LigneTotalRowView);
            var normalRowView = GridInitializers.View(GridsStyle.RowView);

            var optionalRowView = GridInitializers.View(GridsStyle.OptionalRowView);
            var optionalMontantRowView = GridInitializers.View(GridsStyle.OptionalMontantRowView);
            var optionalRowLeftBorderView = GridInitializers.View(GridsStyle.OptionalRowLeftBorderView);
            var optionalMontantRowLeftBorderView = GridInitializers.View(GridsStyle.OptionalMontantRowLeftBorderView);

            var textEditor = GridInitializers.Editor(_textEditor);
            var montantEditor = GridInitializers.Editor(_montantEditor);

            // Attaches _invalidateController, so cells built from editableCell or
            // _textSousLigneCell refresh the totals after an edit.
            var controllerize = GridInitializers.Controller(_invalidateController);
            var existingCell = new Initialize<ICell>(
                ligneViewTotale);
            var editableCell = new Initialize<ICell>(
                existingCell,
                controllerize);
            var existingRow = new Initialize<ICell>(
                normalRowView);

            // Header cells are unselectable, so keyboard focus skips the header rows.
            _headerCell = new Initialize<ICell>(
                GridInitializers.Unselectable,
                subHeaderRowView);
            _headerCellLeftBorder = new Initialize<ICell>(
                GridInitializers.Unselectable,
                subHeaderRowLeftBorderView);
            _montantHeaderCell = new Initialize<ICell>(_headerCell,
                subMontantHeaderRowView);
            _montantHeaderCellLeftBorder = new Initialize<ICell>(_headerCell,
                subMontantHeaderRowLeftBorderView);
            _montantHeader = new Initialize<ICell>(_headerCell,
                GridInitializers.ColumnSpan(DescriptionColumnSpan));
            _montantHeaderLeftBorder = new Initialize<ICell>(_headerCellLeftBorder,
                GridInitializers.ColumnSpan(DescriptionColumnSpan));
            _fullHeightHeaderCell = new Initialize<ICell>(_headerCell,
                GridInitializers.RowSpan(2));
            _unmodifiableCell = new Initialize<ICell>(
                GridInitializers.Unselectable,
                headerRowView);
            // Section cells use HiddenUnselectable; the _unmodifiable variants add Unselectable on
            // top of them.
            _sectionCell = new Initialize<ICell>(
                GridInitializers.HiddenUnselectable,
                headerRowView);
            _sectionCellLeftBorder = new Initialize<ICell>(
                GridInitializers.HiddenUnselectable,
                headerRowLeftBorderView);
            _unmodifiableSectionCell = new Initialize<ICell>(
                GridInitializers.Unselectable,
                _sectionCell);
            _unmodifiableSectionCellLeftBorder = new Initialize<ICell>(
                GridInitializers.Unselectable,
                _sectionCellLeftBorder);

            // Editable description cell: total-row view, invalidate controller and text editor.
            _textEditableCell = new Initialize<ICell>(
                GridInitializers.HiddenUnselectable,
                editableCell,
                textEditor);
            _ligneCell = new Initialize<ICell>(
                GridInitializers.HiddenUnselectable,
                existingCell);
            _unselectableSousLigneCell = new Initialize<ICell>(
                GridInitializers.Unselectable,
                existingRow);
            _textSousLigneCell = new Initialize<ICell>(
                GridInitializers.HiddenUnselectable,
                existingRow,
                textEditor,
                controllerize);

            // Optional-row configurations: the unselectable ones show fixed values, and the
            // editable ones carry the text or amount editor plus the invalidate controller through
            // editableCell.
            _unselectableOptionalCell = new Initialize<ICell>(
                GridInitializers.Unselectable,
                optionalRowView);
            // Has a view only, with no editor and no selectability initializer.
            _montantOptionalCell = new Initialize<ICell>(
                optionalMontantRowView);
            _montantOptionalCellLeftBorder = new Initialize<ICell>(
                optionalMontantRowLeftBorderView);
            _unselectableMontantOptionalCell = new Initialize<ICell>(
                _unselectableOptionalCell,
                optionalMontantRowView);
            _unselectableMontantOptionalCellLeftBorder = new Initialize<ICell>(
                _unselectableOptionalCell,
                optionalMontantRowLeftBorderView);
            _textEditableOptionalCell = new Initialize<ICell>(
                GridInitializers.HiddenUnselectable,
                editableCell,
                optionalRowView,
                textEditor);
            _montantEditableOptionalCell = new Initialize<ICell>(
                GridInitializers.HiddenUnselectable,
                editableCell,
                optionalMontantRowView,
                montantEditor);
            _montantEditableOptionalCellLeftBorder = new Initialize<ICell>(
                GridInitializers.HiddenUnselectable,
                editableCell,
                optionalMontantRowLeftBorderView,
                montantEditor);
        }

        /// <summary>
        /// Ligne of the currently selected sous-ligne, or null when the focused row has none.
        /// </summary>
        public ILigne SelectedLigne
        {
            get
            {
                if (selectedSousLigne != null)
                    return selectedSousLigne.Ligne;
                return null;
            }
        }

        public ISousLigne SelectedSousLigne
        {
            get { return selectedSousLigne; }
        }

        private ISousLigne selectedSousLigne;
        /// <summary>
        /// Runs on the UI thread and re-invokes itself synchronously otherwise. Row -1 is ignored.
        /// The sous-ligne behind the row is stored even while an arrow key is held, so KeyUp can
        /// report it, but the details request fires only when no scroll is in progress.
        /// </summary>
        void Selection_FocusRowEntered(object sender, RowEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => Selection_FocusRowEntered(sender, e)));
                return;
            }

            if (e.Row == -1)
                return;

            _sousLigneRows.TryGetValue(grid1.Rows[e.Row], out selectedSousLigne);

            if (scrollInProgress)
                return;

            FireDetailsDisplayRequested(selectedSousLigne != null ? selectedSousLigne.Details : null);
        }

        /// <summary>
        /// Fires DisplayDetailsChanged when the details flag flips, replays row visibility only
        /// when the empty-lines flag flips, and always recomputes column widths. It reads the
        /// options from Chiffrier, so a chiffrier must be set.
        /// </summary>
        void AffichagePanelDisplayOptionChanged(object sender, EventArgs e)
        {
            if (Chiffrier.VisibilityOptions.AfficherDetails != DisplayDetails)
            {
                DisplayDetails = Chiffrier.VisibilityOptions.AfficherDetails;
                FireDisplayDetailsChanged();
            }

            // The left operand is read before the assignment, so the branch runs only when
            // AfficherLignesVides changed, and the field already holds the new value inside it.
            if (_currentAllVisible != (_currentAllVisible = Chiffrier.VisibilityOptions.AfficherLignesVides))
            {
                // Expands every section when empty lines are shown and collapses them otherwise,
                // before the visibility actions run.
                foreach (var collapseState in _sectionCollapseStates)
                {
                    collapseState.Expanded = _currentAllVisible;
                }
                grid1.Rows.SuspendLayout();
                _adjustVisibility(_currentAllVisible);
                grid1.Rows.ResumeLayout();
            }

            ResizeColumns();

            Size = Size; // Force recalculation of the scrollbars.
        }

        #region TOTAL
        /// <summary>
        /// Each total is created on first read against the current _chiffrier and kept until the
        /// Chiffrier setter or the constructor resets it to null, so a new chiffrier gets new
        /// totals.
        /// </summary>
        private BilanTotal _bilanTotal;
        private BilanTotal BilanTotal
        {
            get
            {
                return _bilanTotal ?? (_bilanTotal = new BilanTotal(_chiffrier));
            }
        }

        private OPTotal _opTotal;
        private OPTotal OpTotal
        {
            get
            {
                return _opTotal ?? (_opTotal = new OPTotal(_chiffrier));
            }
        }

        private BVTotal _bvTotal;
        private BVTotal BvTotal
        {
            get
            {
                return _bvTotal ?? (_bvTotal = new BVTotal(_chiffrier));
            }
        }

        private RegulTotal _regulTotal;
        private RegulTotal RegulTotal
        {
            get
            {
                return _regulTotal ?? (_regulTotal = new RegulTotal(_chiffrier));
            }
        }

        private CourantTotal _courantTotal;
        private CourantTotal CourantTotal
        {
            get
            {
                return _courantTotal ?? (_courantTotal = new CourantTotal(_chiffrier));
            }
        }

        private ComparatifTotal _comparatifTotal;
        private ComparatifTotal ComparatifTotal
        {
            get
            {
                return _comparatifTotal ?? (_comparatifTotal = new ComparatifTotal(_chiffrier));
            }
        }
        #endregion TOTAL

        /// <summary>
        /// Builds the six fixed header rows: group titles, Débit/Crédit labels, then four rows of
        /// totals, prélèvements, differences and results, each bound to a lazily created total.
        /// </summary>
        private void InitializeGrid()
        {
            grid1.Rows.SuspendLayout();
            GridsStyle.SetupFullRowSelectionWithFocus(grid1);
            // Starts with only the header rows; UpdateGrid later inserts the data rows after them.
            grid1.Redim(HeaderRowsCount, ColumnsCount);
            // Matches HeaderRowsCount, which keeps the header in place while scrolling.
            grid1.FixedRows = 6;

            #region Header
            // Views for the difference amounts.
            IView diffHeaderView = new CellView(GridsStyle.HeaderView)
            {
                ForeColor = Color.Maroon,
                Font = new Font(FontFamily.GenericSansSerif, 9f),
            };
            // Differences are drawn in maroon with a 9-point sans-serif font, on both the plain
            // and the left-border header views.
            var diffHeaderLeftBorderView = new CellView(GridsStyle.HeaderLeftBorderView)
            {
                ForeColor = Color.Maroon,
                Font = new Font(FontFamily.GenericSansSerif, 9f),
            };
            var diffHeader = GridInitializers.View(diffHeaderView);
            var diffHeaderLeftBorder = GridInitializers.View(diffHeaderLeftBorderView);

            // Identification headers sit on row 4 and span rows 4 and 5 through
            // _fullHeightHeaderCell; TEDF also takes the amount-header view.
            _fullHeightHeaderCell.Get(grid1[4, 0] = new Cell());
            _fullHeightHeaderCell.Get(grid1[4, 1] = new Cell("Ligne"));
            _fullHeightHeaderCell.Get(grid1[4, 2] = new Cell("G-L"));
            _fullHeightHeaderCell.Get(grid1[4, 3] = new Cell("IGRF"));
            _fullHeightHeaderCell.Get(grid1[4, 4] = new Cell("TEDF"), _montantHeaderCell);

            // Group titles on row 0, each spanning the debit and credit columns of its group.
            _montantHeaderLeftBorder.Get(grid1[0, 7] = new Cell("Bilan"));
            _montantHeaderLeftBorder.Get(grid1[0, 9] = new Cell("Balance de vérification"));
            _montantHeaderLeftBorder.Get(grid1[0, 11] = new Cell("Opération"));
            _montantHeaderLeftBorder.Get(grid1[0, 13] = new Cell("Régularisation"));
            _montantHeaderLeftBorder.Get(grid1[0, 15] = new Cell("Courant"));
            _montantHeaderLeftBorder.Get(grid1[0, 17] = new Cell("Comparatif"));
            _montantHeaderLeftBorder.Get(grid1[0, 17] = new Cell("Comparatif"));

            // Row 1 labels each group's debit and credit columns; the debit cells take the
            // left-border view that opens a group.
            _headerCellLeftBorder.Get(grid1[1, 7] = new Cell("Débit"));
            _headerCell.Get(grid1[1, 8] = new Cell("Crédit"));
            _headerCellLeftBorder.Get(grid1[1, 9] = new Cell("Débit"));
            _headerCell.Get(grid1[1, BalanceCreditColumn] = new Cell("Crédit"));
            _headerCellLeftBorder.Get(grid1[1, 11] = new Cell("Débit"));
            _headerCell.Get(grid1[1, OperationCreditColumn] = new Cell("Crédit"));
            _headerCellLeftBorder.Get(grid1[1, 13] = new Cell("Débit"));
            _headerCell.Get(grid1[1, RegulCreditColumn] = new Cell("Crédit"));
            _headerCellLeftBorder.Get(grid1[1, 15] = new Cell("Débit"));
            _headerCell.Get(grid1[1, 16] = new Cell("Crédit"));
            _headerCellLeftBorder.Get(grid1[1, 17] = new Cell("Débit"));
            _headerCell.Get(grid1[1, ComparatifCreditColumn] = new Cell("Crédit"));

            // Section Title
            _fullHeightHeaderCell.Get(grid1[4, 5] = new Cell("Description"), GridInitializers.ColumnSpan(DescriptionColumnSpan));
            // Blank block over columns 0 to 6 (a span of BilanDebitColumn = 7) and rows 0 to 3,
            // above the identification headers.
            _headerCell.Get(grid1[0, 0] = new Cell(), GridInitializers.ColumnSpan(BilanDebitColumn), GridInitializers.RowSpan(4));

            // Montant
            _montantHeaderCellLeftBorder.Get(grid1[2, 7] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => BilanTotal.TotalDebit));
            _montantHeaderCell.Get(grid1[2, 8] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => BilanTotal.TotalCredit));
            _montantHeaderCellLeftBorder.Get(grid1[2, 9] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => BvTotal.TotalSansPrelevementsDebit));
            _montantHeaderCell.Get(grid1[2, BalanceCreditColumn] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => BvTotal.TotalSansPrelevementsCredit));
            _montantHeaderCellLeftBorder.Get(grid1[2, 11] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => OpTotal.TotalSansPrelevementsDebit));
            _montantHeaderCell.Get(grid1[2, OperationCreditColumn] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => OpTotal.TotalSansPrelevementsCredit));
            _montantHeaderCellLeftBorder.Get(grid1[2, 13] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => RegulTotal.TotalDebit));
            _montantHeaderCell.Get(grid1[2, RegulCreditColumn] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => RegulTotal.TotalCredit));
            _montantHeaderCellLeftBorder.Get(grid1[2, 15] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => CourantTotal.BilanDebit));
            _montantHeaderCell.Get(grid1[2, 16] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => CourantTotal.BilanCredit));
            _montantHeaderCellLeftBorder.Get(grid1[2, 17] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => ComparatifTotal.BilanDebit));
            _montantHeaderCell.Get(grid1[2, ComparatifCreditColumn] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => ComparatifTotal.BilanCredit));

            // Row 3: prélèvements for Balance and Opération, blank cells for Bilan and
            // Régularisation, and debit/credit differences for Courant and Comparatif, using the
            // maroon views and a conditional model given Montant.Zero.
            _montantHeaderCellLeftBorder.Get(grid1[3, 7] = new Cell());
            _montantHeaderCell.Get(grid1[3, 8] = new Cell());
            _montantHeaderCellLeftBorder.Get(grid1[3, 9] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => BvTotal.PrelevementsDebit));
            _montantHeaderCell.Get(grid1[3, BalanceCreditColumn] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => BvTotal.PrelevementsCredit));
            _montantHeaderCellLeftBorder.Get(grid1[3, 11] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => OpTotal.PrelevementsDebit));
            _montantHeaderCell.Get(grid1[3, OperationCreditColumn] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => OpTotal.PrelevementsCredit));
            _montantHeaderCellLeftBorder.Get(grid1[3, 13] = new Cell());
            _montantHeaderCell.Get(grid1[3, RegulCreditColumn] = new Cell());
            _montantHeaderCellLeftBorder.Get(grid1[3, 15] = new Cell(), diffHeaderLeftBorder, GridInitializers.CachedConditionalValueModel<Montant>(_updatedCells, Montant.Zero, () => CourantTotal.BilanDebitDiff));
            _montantHeaderCell.Get(grid1[3, 16] = new Cell(), diffHeader, GridInitializers.CachedConditionalValueModel<Montant>(_updatedCells, Montant.Zero, () => CourantTotal.BilanCreditDiff));
            _montantHeaderCellLeftBorder.Get(grid1[3, 17] = new Cell(), diffHeaderLeftBorder, GridInitializers.CachedConditionalValueModel<Montant>(_updatedCells, Montant.Zero, () => ComparatifTotal.BilanDebitDiff));
            _montantHeaderCell.Get(grid1[3, ComparatifCreditColumn] = new Cell(), diffHeader, GridInitializers.CachedConditionalValueModel<Montant>(_updatedCells, Montant.Zero, () => ComparatifTotal.BilanCreditDiff));
            // Row 4: full totals for Balance and Opération, and result titles over Courant and
            // Comparatif.
            _montantHeaderCellLeftBorder.Get(grid1[4, 7] = new Cell());
            _montantHeaderCell.Get(grid1[4, 8] = new Cell());
            _montantHeaderCellLeftBorder.Get(grid1[4, 9] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => BvTotal.TotalDebit));
            _montantHeaderCell.Get(grid1[4, BalanceCreditColumn] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => BvTotal.TotalCredit));
            _montantHeaderCellLeftBorder.Get(grid1[4, 11] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => OpTotal.TotalDebit));
            _montantHeaderCell.Get(grid1[4, OperationCreditColumn] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => OpTotal.TotalCredit));
            _montantHeaderCellLeftBorder.Get(grid1[4, RegulColumn] = new Cell());
            _montantHeaderCell.Get(grid1[4, RegulCreditColumn] = new Cell());
            // Spans CourantCreditColumn - CourantDebitColumn + 1 = 16 - 15 + 1 = 2 columns.
            _headerCellLeftBorder.Get(grid1[4, 15] = new Cell("Résultat"), GridInitializers.ColumnSpan(CourantCreditColumn - CourantDebitColumn + 1));
            _headerCellLeftBorder.Get(grid1[4, 17] = new Cell("Résultat comparatif"), GridInitializers.ColumnSpan(ComparatifCreditColumn - ComparatifDebitColumn + 1));
            // Row 5: differences for Balance and Opération, and results for Courant and
            // Comparatif.
            _montantHeaderCellLeftBorder.Get(grid1[5, 7] = new Cell());
            _headerCell.Get(grid1[5, 8] = new Cell());
            _montantHeaderCellLeftBorder.Get(grid1[5, 9] = new Cell(), diffHeaderLeftBorder, GridInitializers.CachedConditionalValueModel<Montant>(_updatedCells, Montant.Zero, () => BvTotal.TotalDebitDiff));
            _montantHeaderCell.Get(grid1[5, BalanceCreditColumn] = new Cell(), diffHeader, GridInitializers.CachedConditionalValueModel<Montant>(_updatedCells, Montant.Zero, () => BvTotal.TotalCreditDiff));
            _montantHeaderCellLeftBorder.Get(grid1[5, 11] = new Cell(), diffHeaderLeftBorder, GridInitializers.CachedConditionalValueModel<Montant>(_updatedCells, Montant.Zero, () => OpTotal.TotalDebitDiff));
            _montantHeaderCell.Get(grid1[5, OperationCreditColumn] = new Cell(), diffHeader, GridInitializers.CachedConditionalValueModel<Montant>(_updatedCells, Montant.Zero, () => OpTotal.TotalCreditDiff));
            _montantHeaderCellLeftBorder.Get(grid1[5, 13] = new Cell());
            _montantHeaderCell.Get(grid1[5, RegulCreditColumn] = new Cell());
            _montantHeaderCellLeftBorder.Get(grid1[5, 15] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => CourantTotal.ResultatDebit));
            _montantHeaderCell.Get(grid1[5, 16] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => CourantTotal.ResultatCredit));
            _montantHeaderCellLeftBorder.Get(grid1[5, 17] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => ComparatifTotal.ResultatDebit));
            _montantHeaderCell.Get(grid1[5, ComparatifCreditColumn] = new Cell(), GridInitializers.CachedValueModel<Montant>(_updatedCells, () => ComparatifTotal.ResultatCredit));
            #endregion Header
            // With no chiffrier yet, this shows GL, IGRF, TEDF and Comparatif and hides the Bilan,
            // Balance and Opération groups.
            ResizeColumns();
            grid1.Rows.ResumeLayout();
        }

        public IChiffrier Chiffrier
        {
            get { return _chiffrier; }
            // Moves the event subscriptions from the old chiffrier to the new one and drops the
            // cached totals so they rebind. It then rebuilds the rows on the UI thread, waiting
            // through Invoke when called from another thread. Setting null leaves only the header
            // rows.
            set
            {
                if (_chiffrier != null)
                {
                    UnregisterEvents();
                }

                if ((_chiffrier = value) != null)
                {
                    RegisterEvents();
                }

                _bilanTotal = null;
                _bvTotal = null;
                _opTotal = null;
                _regulTotal = null;
                _courantTotal = null;
                _comparatifTotal = null;

                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(UpdateGrid));
                }
                else
                {
                    UpdateGrid();
                }
            }
        }


        /// <summary>
        /// These read the chiffrier's visibility options and need Chiffrier to be set.
        /// </summary>
        public bool AfficherCodeGL
        {
            get { return this.Chiffrier.VisibilityOptions.AfficheCodeGL; }
        }

        public bool AfficherComparatif
        {
            get { return this.Chiffrier.VisibilityOptions.AfficherComparatif; }
        }

        public bool AfficherIGRF
        {
            get { return this.Chiffrier.VisibilityOptions.AfficheIGRF; }
        }

        public bool AfficherTEDF
        {
            get { return this.Chiffrier.VisibilityOptions.AfficheTEDF; }
        }

        #region Helpers
        /// <summary>
        /// Subscribed in the Chiffrier setter; UnregisterEvents removes the same two handlers
        /// before the chiffrier is replaced.
        /// </summary>
        private void RegisterEvents()
        {
            _chiffrier.TypeComptabiliteChanged += ChiffrierTypeComptabiliteChanged;
            _chiffrier.LignesRegenerated += _chiffrier_LignesRegenerated;
        }

        /// <summary>
        /// Regenerated lignes replace every data row, so the whole grid is rebuilt on the UI
        /// thread.
        /// </summary>
        void _chiffrier_LignesRegenerated(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateGrid));
            }
            else
            {
                UpdateGrid();
            }
        }

        private void UnregisterEvents()
        {
            _chiffrier.TypeComptabiliteChanged -= ChiffrierTypeComptabiliteChanged;
            _chiffrier.LignesRegenerated -= _chiffrier_LignesRegenerated;
        }

        /// <summary>
        /// The accounting type decides which amount groups are visible, so only the column widths
        /// are recomputed.
        /// </summary>
        private void ChiffrierTypeComptabiliteChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => ChiffrierTypeComptabiliteChanged(sender, e)));
                return;
            }

            ResizeColumns();
        }

        /// <summary>
        /// Rebuilds all data rows. It clears every row map, drops the optional-row handlers and
        /// removes the rows past the header. When a chiffrier is set, it then inserts the counted
        /// rows and lets each meta-section fill its part.
        /// </summary>
        private void UpdateGrid()
        {
            _manualLines.Clear();
            _parentLigne.Clear();
            _sousLigneRows.Clear();
            _ligneRows.Clear();
            _noLigneItems.Clear();
            _sectionCollapseStates.Clear();
            // Each cleaner was given the add and remove lambdas of its handler; they are disposed
            // and the list emptied before the rows they serve are removed.
            foreach (var handler in _handlers)
            {
                handler.Dispose();
            }
            _handlers.Clear();
            // Reset to a no-op so an option change while no chiffrier is set touches none of the
            // removed rows.
            _adjustVisibility = visibility => { };
            if (grid1.Rows.Count > HeaderRowsCount)
                grid1.Rows.RemoveRange(HeaderRowsCount, grid1.Rows.Count - HeaderRowsCount);

            if (_chiffrier == null)
                return;

            // The inserted range must equal the number of rows the Create…Row methods fill, since
            // they write into the pre-inserted rows by index; a change to one side must be
            // mirrored in the other.
            var rowCounts = GetRowsCount();

            var sectionsVisibility = new List<Action<bool>>();
            // Reads sectionsVisibility when called, so actions added after this assignment are
            // included.
            _adjustVisibility = forDisplay =>
            {
                grid1.SuspendLayout();
                sectionsVisibility.ForEach(f => f(forDisplay));
                grid1.ResumeLayout();
            };
            if (rowCounts > 0)
            {
                var currentRowIndex = HeaderRowsCount;
                // Inserts all data rows at once after the header; CreateMetaSectionRow then
                // advances currentRowIndex through them in order.
                grid1.Rows.InsertRange(currentRowIndex, rowCounts);
                sectionsVisibility.AddRange(
                    _chiffrier.MetaSections.Select(
                    section => CreateMetaSectionRow(section, ref currentRowIndex)));
            }
            // Applies the initial visibility from AfficherLignesVides once all rows exist.
            _adjustVisibility(Chiffrier.VisibilityOptions.AfficherLignesVides);
        }

        /// <summary>
        /// Counts data rows: one per meta-section and one per section. Each ligne takes one row,
        /// plus its items (none when it has a single item and no dynamic rows), plus one entry row
        /// when AllowDynamic is set. Example: one fixed item takes 1 row; 3 items with AllowDynamic
        /// take 1 + 3 + 1 = 5.
        /// </summary>
        private int GetRowsCount()
        {
            return
                _chiffrier.MetaSections.Sum(
                    metaSection => 1 + metaSection.Sum(
                        section => 1 + section.Sum(
                            row =>
                            {
                                int rowCount = row.Count();
                                return 1 + (rowCount == 1 && !row.AllowDynamic ? 0 : rowCount) +
                                       (row.AllowDynamic ? 1 : 0); // Nouvelle sous-ligne
                            })));
        }

        /// <summary>
        /// Gives each column its fixed width, or 0 when hidden, marks its visibility and subtracts
        /// it from the display width. OptionalDescriptionColumn receives the rest, never less than
        /// DescriptionColumnMinimumWidth. Example: with 1200 pixels available and 900 used, it gets
        /// 300 unless the minimum is larger.
        /// </summary>
        private void ResizeColumns()
        {
            grid1.Rows.SuspendLayout();
            // Applies visibility and width to one column and returns the width it takes, 0 when
            // hidden.
            Func<int, bool, int, int> mrc = (columnIndex, visible, width) =>
            {
                var column = grid1.Columns[columnIndex];
                _columnVisibilityManager.SetVisible(column, visible);
                column.Width = visible ? width : 0;
                return visible ? width : 0;
            };

            int totalWidth = grid1.DisplayRectangle.Width;
            totalWidth -= mrc(ExpandColumn, true, 16);
            totalWidth -= mrc(NoLigneColumn, true, GridsStyle.NoLigneColumnWidth);
            totalWidth -= mrc(GrandLivreColumn, Chiffrier == null || this.Chiffrier.VisibilityOptions.AfficheCodeGL, GridsStyle.GrandLivreColumnWidth);
            totalWidth -= mrc(IGRFColumn, Chiffrier == null || this.Chiffrier.VisibilityOptions.AfficheIGRF, GridsStyle.IGRFColumnWidth);
            totalWidth -= mrc(TEDFColumn, Chiffrier == null || this.Chiffrier.VisibilityOptions.AfficheTEDF, GridsStyle.TEDFColumnWidth);

            // Bilan and Opération columns show only for TypeComptabilite.Operation, and Balance
            // columns only for Balance_Verification. With no chiffrier, all three groups are
            // hidden.
            totalWidth -= mrc(BilanDebitColumn, _chiffrier != null && _chiffrier.TypeComptabilite == TypeComptabilite.Operation, GridsStyle.MontantColumnWidth);
            totalWidth -= mrc(BilanCreditColumn, _chiffrier != null && _chiffrier.TypeComptabilite == TypeComptabilite.Operation, GridsStyle.MontantColumnWidth);

            totalWidth -= mrc(BalanceDebitColumn, _chiffrier != null && _chiffrier.TypeComptabilite == TypeComptabilite.Balance_Verification, GridsStyle.MontantColumnWidth);
            totalWidth -= mrc(BalanceCreditColumn, _chiffrier != null && _chiffrier.TypeComptabilite == TypeComptabilite.Balance_Verification, GridsStyle.MontantColumnWidth);

            totalWidth -= mrc(OperationDebitColumn, _chiffrier != null && _chiffrier.TypeComptabilite == TypeComptabilite.Operation, GridsStyle.MontantColumnWidth);
            totalWidth -= mrc(OperationCreditColumn, _chiffrier != null && _chiffrier.TypeComptabilite == TypeComptabilite.Operation, GridsStyle.MontantColumnWidth);
            totalWidth -= mrc(RegulDebitColumn, true, GridsStyle.MontantColumnWidth);
            totalWidth -= mrc(RegulCreditColumn, true, GridsStyle.MontantColumnWidth);
            totalWidth -= mrc(CourantDebitColumn, true, GridsStyle.MontantColumnWidth);
            totalWidth -= mrc(CourantCreditColumn, true, GridsStyle.MontantColumnWidth);

            totalWidth -= mrc(ComparatifDebitColumn, Chiffrier == null || Chiffrier.VisibilityOptions.AfficherComparatif, GridsStyle.MontantColumnWidth);
            totalWidth -= mrc(ComparatifCreditColumn, Chiffrier == null || Chiffrier.VisibilityOptions.AfficherComparatif, GridsStyle.MontantColumnWidth);
            // DescriptionColumn takes a fixed width; the description's remaining space comes from
            // its span into OptionalDescriptionColumn.
            totalWidth -= mrc(DescriptionColumn, true, GridsStyle.NoSousLigneColumnWidth);

            grid1.Columns[OptionalDescriptionColumn].Width = Math.Max(GridsStyle.DescriptionColumnMinimumWidth, totalWidth);
            grid1.Rows.ResumeLayout();
        }

        /// <summary>
        /// Fills the meta-section title row at index, creates its sections after it and leaves
        /// index on the next free row. The returned action shows or hides the title row and passes
        /// the call down to the sections.
        /// </summary>
        private Action<bool> CreateMetaSectionRow(IMetaSection metaSection, ref int index)
        {
            // All the header cell
            _unmodifiableCell.Get(grid1[index, 0] = new Cell());
            _unmodifiableCell.Get(grid1[index, 5] = new Cell(),
                GridInitializers.View(GridsStyle.SectionRowView),
                GridInitializers.ColumnSpan(DescriptionColumnSpan),
                GridInitializers.Model<string>(() => metaSection.Titre));
            // Group-start cells take the left-border view; the loop below fills every column still
            // empty with a plain unmodifiable cell.
            _unmodifiableSectionCellLeftBorder.Get(grid1[index, 7] = new Cell());
            _unmodifiableSectionCellLeftBorder.Get(grid1[index, 11] = new Cell());
            _unmodifiableSectionCellLeftBorder.Get(grid1[index, 9] = new Cell());
            _unmodifiableSectionCellLeftBorder.Get(grid1[index, 13] = new Cell());
            _unmodifiableSectionCellLeftBorder.Get(grid1[index, 15] = new Cell());
            _unmodifiableSectionCellLeftBorder.Get(grid1[index, 17] = new Cell());
            for (int i = 0; i < ColumnsCount; i++)
            {
                if (grid1[index, i] == null)
                {
                    _unmodifiableCell.Get(grid1[index, i] = new Cell());
                }
            }

            // Captured before index moves, so the visibility action targets the title row.
            var row = grid1.Rows[index];

            var currentIndex = ++index;

            // ToList runs CreateSectionRow immediately; left lazy, index would be copied back
            // before any section had advanced currentIndex.
            var sectionVisibilityActions = metaSection.Select(
                section => CreateSectionRow(section, ref currentIndex)).ToList();
            index = currentIndex;
            
            return forDisplay =>
            {
                grid1.Rows.SuspendLayout();

                // Evaluated on each call, so emptiness and the section count reflect the data at
                // the time the options change.
                var metaSectionEmpty = metaSection.IsEmpty();
                var metaSectionSingle = metaSection.Sections.Count() == 1;
                
                // The title row is hidden when the meta-section has a single section, and also
                // when it is empty while empty lines are hidden.
                _rowVisibilityManager.SetVisible(row, !metaSectionSingle && (Chiffrier.VisibilityOptions.AfficherLignesVides || !metaSectionEmpty));
                // Sections are visited last to first when forDisplay is true, and first to last
                // otherwise.
                var actions = forDisplay ? sectionVisibilityActions.AsEnumerable().Reverse() : sectionVisibilityActions;
                
                foreach (var action in actions)
                {
                    action(forDisplay, metaSectionEmpty);
                }

                grid1.Rows.ResumeLayout();
            };
        }

        /// <summary>
        /// Builds the entry row under a dynamic ligne. Its cells show the ligne's values or zero
        /// amounts; editing one creates a real sous-ligne on the ligne, copies the typed value into
        /// it and moves focus to that sous-ligne's row in the same column. Advances index by one.
        /// </summary>
        private Action<bool, bool, bool, bool> CreateOptionalSousLigneRow(ILigne ligne, ref int index)
        {
            // Placeholders for columns 0–4 and 7–18, replaced below wherever a cell is editable or
            // bound to a model.
            for (int i = 0; i < 5; i++)
            {
                _unselectableOptionalCell.Get(grid1[index, i] = new Cell());
            }
            for (int i = BilanColumn; i < ColumnsCount; i++)
            {
                _unselectableOptionalCell.Get(grid1[index, i] = new Cell());
            }

            // The text models read the ligne live; the amount models always read zero, so any
            // non-zero entry counts as new input.
            var libelleModel = new DelegateModel<string>(() => ligne.LibelleOriginal);
            var igrfModel = new DelegateModel<string>(() => ligne.NoIGRF);
            var tedfModel = new DelegateModel<string>(() => ligne.NoTEDF);
            DelegateModel<Montant>.GetDelegate zero = () => Montant.Zero;
            var balanceDebitModel = new DelegateModel<Montant>(zero);
            var balanceCreditModel = new DelegateModel<Montant>(zero);
            var operationDebitModel = new DelegateModel<Montant>(zero);
            var operationCreditModel = new DelegateModel<Montant>(zero);
            var comparatifDebitModel = new DelegateModel<Montant>(zero);
            var comparatifCreditModel = new DelegateModel<Montant>(zero);

            // Empty text, or text equal to the ligne's Libelle, creates nothing; other text
            // becomes the libellé of a new sous-ligne. Its row is then looked up in _manualLines,
            // so that map must hold the sous-ligne once CreateSousLigne returns.
            _handlers.Add(new AnonymousHandlerCleaner<EventHandler<DelegateModel<string>.ValueChangedEventArgs>>((sender, e) =>
            {
                if (!string.IsNullOrEmpty(e.Value) && !ligne.Libelle.Equals(e.Value))
                {
                    var originalSousLigne = ligne.CreateSousLigne(e.Value);
                    grid1.Selection.Focus(new Position(_manualLines[originalSousLigne].Index, OptionalDescriptionColumn));
                }
            }, h => libelleModel.ValueChanged += h, h => libelleModel.ValueChanged -= h));
            // IGRF and TEDF edits create a sous-ligne with the ligne's Libelle and set the changed
            // code on it.
            _handlers.Add(new AnonymousHandlerCleaner<EventHandler<DelegateModel<string>.ValueChangedEventArgs>>((sender, e) =>
            {
                if (!ligne.NoIGRF.Equals(e.Value))
                {
                    var originalSousLigne = ligne.CreateSousLigne(ligne.Libelle);
                    originalSousLigne.NoIGRF = e.Value;
                    grid1.Selection.Focus(new Position(_manualLines[originalSousLigne].Index, IGRFColumn));
                }
            }, h => igrfModel.ValueChanged += h, h => igrfModel.ValueChanged -= h));
            _handlers.Add(new AnonymousHandlerCleaner<EventHandler<DelegateModel<string>.ValueChangedEventArgs>>((sender, e) =>
            {
                if (!ligne.NoTEDF.Equals(e.Value))
                {
                    var originalSousLigne = ligne.CreateSousLigne(ligne.Libelle);
                    originalSousLigne.NoTEDF = e.Value;
                    grid1.Selection.Focus(new Position(_manualLines[originalSousLigne].Index, TEDFColumn));
                }
            }, h => tedfModel.ValueChanged += h, h => tedfModel.ValueChanged -= h));

            // Each amount handler ignores zero, so clearing a cell creates nothing. Example:
            // typing 150 in the Balance credit cell creates a sous-ligne whose
            // BalanceVerificationCredit is 150 and focuses BalanceCreditColumn on its row.
            _handlers.Add(new AnonymousHandlerCleaner<EventHandler<DelegateModel<Montant>.ValueChangedEventArgs>>((sender, e) =>
            {
                if (!Montant.Zero.Equals(e.Value))
                {
                    var originalSousLigne = ligne.CreateSousLigne(ligne.Libelle);
                    originalSousLigne.BalanceVerificationCredit = e.Value;
                    grid1.Selection.Focus(new Position(_manualLines[originalSousLigne].Index, BalanceCreditColumn));
                }
            }, h => balanceCreditModel.ValueChanged += h, h => balanceCreditModel.ValueChanged -= h));
            _handlers.Add(new AnonymousHandlerCleaner<EventHandler<DelegateModel<Montant>.ValueChangedEventArgs>>((sender, e) =>
            {
                if (!Montant.Zero.Equals(e.Value))
                {
                    var originalSousLigne = ligne.CreateSousLigne(ligne.Libelle);
                    originalSousLigne.BalanceVerificationDebit = e.Value;
                    grid1.Selection.Focus(new Position(_manualLines[originalSousLigne].Index, BalanceDebitColumn));
                }
            }, h => balanceDebitModel.ValueChanged += h, h => balanceDebitModel.ValueChanged -= h));
            _handlers.Add(new AnonymousHandlerCleaner<EventHandler<DelegateModel<Montant>.ValueChangedEventArgs>>((sender, e) =>
            {
                if (!Montant.Zero.Equals(e.Value))
                {
                    var originalSousLigne = ligne.CreateSousLigne(ligne.Libelle);
                    originalSousLigne.OperationCredit = e.Value;
                    grid1.Selection.Focus(new Position(_manualLines[originalSousLigne].Index, OperationCreditColumn));
                }
            }, h => operationCreditModel.ValueChanged += h, h => operationCreditModel.ValueChanged -= h));
            _handlers.Add(new AnonymousHandlerCleaner<EventHandler<DelegateModel<Montant>.ValueChangedEventArgs>>((sender, e) =>
            {
                if (!Montant.Zero.Equals(e.Value))
                {
                    var originalSousLigne = ligne.CreateSousLigne(ligne.Libelle);
                    originalSousLigne.OperationDebit = e.Value;
                    grid1.Selection.Focus(new Position(_manualLines[originalSousLigne].Index, OperationDebitColumn));
                }
            }, h => operationDebitModel.ValueChanged += h, h => operationDebitModel.ValueChanged -= h));
            _handlers.Add(new AnonymousHandlerCleaner<EventHandler<DelegateModel<Montant>.ValueChangedEventArgs>>((sender, e) =>
            {
                if (!Montant.Zero.Equals(e.Value))
                {
                    var originalSousLigne = ligne.CreateSousLigne(ligne.Libelle);
                    originalSousLigne.ComparatifManuelCredit = e.Value;
                    grid1.Selection.Focus(new Position(_manualLines[originalSousLigne].Index, ComparatifCreditColumn));
                }
            }, h => comparatifCreditModel.ValueChanged += h, h => comparatifCreditModel.ValueChanged -= h));
            _handlers.Add(new AnonymousHandlerCleaner<EventHandler<DelegateModel<Montant>.ValueChangedEventArgs>>((sender, e) =>
            {
                if (!Montant.Zero.Equals(e.Value))
                {
                    var originalSousLigne = ligne.CreateSousLigne(ligne.Libelle);
                    originalSousLigne.ComparatifManuelDebit = e.Value;
                    grid1.Selection.Focus(new Position(_manualLines[originalSousLigne].Index, ComparatifDebitColumn));
                }
            }, h => comparatifDebitModel.ValueChanged += h, h => comparatifDebitModel.ValueChanged -= h));

            // The description spans columns 5 and 6 and is editable; the line number in column 1
            // is read-only.
            _textEditableOptionalCell.Get(grid1[index, 5] = new Cell(), GridInitializers.ColumnSpan(2), GridInitializers.Model(libelleModel));
            _unselectableOptionalCell.Get(grid1[index, 1] = new Cell(), GridInitializers.Model<string>(() => ligne.NoLigne));
            _textEditableOptionalCell.Get(grid1[index, 4] = new Cell(), GridInitializers.Model(tedfModel));
            _textEditableOptionalCell.Get(grid1[index, 3] = new Cell(), GridInitializers.Model(igrfModel));

            // Bilan columns 7 and 8 show the balance models read-only, so they display zero.
            _unselectableMontantOptionalCell.Get(grid1[index, 8] = new Cell(), GridInitializers.Model(balanceCreditModel));
            _unselectableMontantOptionalCellLeftBorder.Get(grid1[index, 7] = new Cell(), GridInitializers.Model(balanceDebitModel));

            _montantEditableOptionalCell.Get(grid1[index, BalanceCreditColumn] = new Cell(), GridInitializers.Model(balanceCreditModel));
            _montantEditableOptionalCellLeftBorder.Get(grid1[index, 9] = new Cell(), GridInitializers.Model(balanceDebitModel));

            // Régularisation and Courant hold a fixed zero and cannot be edited here.
            _montantOptionalCellLeftBorder.Get(grid1[index, 13] = new Cell(Montant.Zero));
            _montantOptionalCell.Get(grid1[index, RegulCreditColumn] = new Cell(Montant.Zero));

            _montantEditableOptionalCell.Get(grid1[index, OperationCreditColumn] = new Cell(), GridInitializers.Model(operationCreditModel));
            _montantEditableOptionalCellLeftBorder.Get(grid1[index, 11] = new Cell(), GridInitializers.Model(operationDebitModel));

            _unselectableMontantOptionalCell.Get(grid1[index, 16] = new Cell(Montant.Zero));
            _unselectableMontantOptionalCellLeftBorder.Get(grid1[index, 15] = new Cell(Montant.Zero));

            _montantEditableOptionalCell.Get(grid1[index, ComparatifCreditColumn] = new Cell(), GridInitializers.Model(comparatifCreditModel));
            _montantEditableOptionalCellLeftBorder.Get(grid1[index, 17] = new Cell(), GridInitializers.Model(comparatifDebitModel));


            // Captured before index advances; the four-argument action uses only the section and
            // ligne expansion flags.
            var row = grid1.Rows[index++];
            return (forDisplay, sectionExpanded, rowExpanded, ligneEmpty) => _rowVisibilityManager.SetVisible(row, sectionExpanded && rowExpanded);
        }

        /// <summary>
        /// If the active row has become hidden, walks upward from it to the nearest visible row
        /// that accepts focus, keeping the same column.
        /// </summary>
        private void FocusVisibleRow()
        {
            if (grid1.Selection == null)
                return;

            // Moves the selected row to the previous exisitng visible row if the current row is not visible anymore.
            var firstRow = grid1.Selection.ActivePosition.Row;
            var firstColumn = grid1.Selection.ActivePosition.Column;
            // With no active position, or an index past the last row, the selection is left as it
            // is.
            if (firstRow == -1 || firstRow >= grid1.Rows.Count) return;
            var row = grid1.Rows[firstRow];
            if (row == null || _rowVisibilityManager.IsRowVisible(row)) return;
            for (; firstRow >= 0; firstRow--)
                if (grid1.Rows[firstRow] != null && _rowVisibilityManager.IsRowVisible(grid1.Rows[firstRow]) && grid1.Selection.Focus(new Position(firstRow, firstColumn)))
                    return;
        }


        #region EVENTS
        /// <summary>
        /// Copies the delegate under _eventLock, then raises it outside the lock; null is passed
        /// when the row has no sous-ligne or when a held-key scroll starts.
        /// </summary>
        private void FireDetailsDisplayRequested(IDetails details)
        {
            if (DetailsDisplayRequested != null)
            {
                EventHandler<DetailsEventArgs> call;
                lock (_eventLock)
                {
                    call = DetailsDisplayRequested;
                }
                if (call != null) call(this, new DetailsEventArgs(details));
            }
        }

        private void FireDisplayDetailsChanged()
        {
            if (DisplayDetailsChanged != null)
            {
                EventHandler call;
                lock (_eventLock)
                {
                    call = DisplayDetailsChanged;
                }
                if (call != null) call(this, EventArgs.Empty);
            }
        }
        #endregion
        #endregion Helpers

        /// <summary>
        /// If the grid cannot take focus now, the row index is kept in _rowToFocus and OnEnter
        /// scrolls to it later; items with no row are ignored.
        /// </summary>
        public void ScrollToLigne(IChiffrierItem item)
        {
            if (item == null)
                return;

            RowInfo row;
            if (_ligneRows.TryGetValue(item, out row))
            {
                if (!grid1.Focus())
                {
                    _rowToFocus = row.Index;
                }
                else
                {
                    ScrollToRowId(row.Index);
                }
            }
        }

        /// <summary>
        /// Accepts "ligne" or "ligne-sous". Picks the first item in sorted order whose NoLigne is
        /// not before the first part, or the last item when none is. With a numeric second part, it
        /// then takes the sous-ligne at that 1-based position if it exists. Example: "120-2" finds
        /// the first ligne at or after "120" and takes its second sous-ligne.
        /// </summary>
        public void ScrollToLigne(string noLigne)
        {
            if (string.IsNullOrEmpty(noLigne))
                return;

            string[] subs = noLigne.Split(_splitChars, StringSplitOptions.RemoveEmptyEntries);
            if (subs.Length == 0)
                return;

            IChiffrierItem ligneItem = null;

            // Get closest ligne item or sections
            var values = _noLigneItems.ToList();
            // Stops right after taking an item whose NoLigne compares not less than subs[0]; an
            // empty list leaves ligneItem null, and the final call then returns at once.
            for (var i = 0; (ligneItem == null || String.Compare(ligneItem.NoLigne, subs[0]) < 0) && i < values.Count; i++)
            {
                ligneItem = values[i].Value;
            }

            // Only exactly two parts select a sous-ligne; a third part is ignored, and a
            // non-numeric or out-of-range number keeps the ligne.
            if (ligneItem != null && subs.Length == 2)
            {
                int sousLigneNo = -1;
                if (Int32.TryParse(subs[1], out sousLigneNo))
                {
                    var ligne = ligneItem as ILigne;
                    if (ligne != null)
                    {
                        // The number is 1-based, so "-1" takes the first sous-ligne; 0 gives index
                        // -1, for which ElementAtOrDefault returns null.
                        var t = ligne.SousLignes.ElementAtOrDefault(sousLigneNo - 1);
                        if (t != null)
                            ligneItem = t;
                    }
                }
            }

            ScrollToLigne(ligneItem);
        }

        /// <summary>
        /// Moves forward to the first visible row at or after rowId, clamped to the last row.
        /// Focusing the last row first scrolls to the end, so focusing the target afterwards
        /// scrolls back up to it.
        /// </summary>
        private void ScrollToRowId(int rowId)
        {
            while (rowId < grid1.RowsCount)
            {
                if (_rowVisibilityManager.IsRowVisible(grid1.Rows[rowId]))
                    break;

                rowId++;
            }
            grid1[grid1.RowsCount - 1, DescriptionColumn].Focus();
            grid1[Math.Min(rowId, grid1.RowsCount - 1), DescriptionColumn].Focus();
        }

        /// <summary>
        /// Set the focus in the grid to the first sous ligne.
        /// </summary>
        public void Reset()
        {
            // Same search as in OnEnter: the first focusable row from FixedRows + 1, in the
            // description column.
            for (int i = grid1.FixedRows + 1; i < grid1.Rows.Count; i++)
            {
                if (grid1.Selection.Focus(new Position(i, DescriptionColumn)))
                    break;
            }
        }

        /// <summary>
        /// Always returns true; no check is made.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        #region Nested

        /// <summary>
        /// Holds one section's expanded flag; the option handler sets every flag at once.
        /// </summary>
        private class CollapseState
        {
            public bool Expanded { get; set; }

            public CollapseState(bool expanded)
            {
                Expanded = expanded;
            }
        }


        /// <summary>
        /// The leftover width goes to OptionalDescriptionColumn, so it must be recomputed on every
        /// resize.
        /// </summary>
        private void ChiffrierGrid_Resize(object sender, EventArgs e)
        {
            ResizeColumns();
        }

        /// <summary>
        /// Raised by cells carrying _invalidateController after their value changes.
        /// </summary>
        private void InvalidateController_ValueChanged(object cellContext, EventArgs e)
        {
            invalidate();
        }

        /// <summary>
        /// Fallback options used before any are set or when null is assigned; every option reads
        /// true.
        /// </summary>
        public class DummyAffichageOptions : IAffichageOptions
        {
            public static readonly DummyAffichageOptions Default = new DummyAffichageOptions();

            #region IAffichageOptions

            public bool AfficherLignesVides { get { return true; } }
            public bool AfficherCodesGrandLivre { get { return true; } }
            public bool AfficherIGRF { get { return true; } }
            public bool AfficherTEDF { get { return true; } }
            public bool AfficherDetails { get { return true; } }
            public bool AfficherComparatif { get { return true; } }

            public event EventHandler DisplayOptionChanged;

            #endregion
        }

        #endregion


    }
}
