/*
 * Shows a fiscal schedule of assets as an editable SourceGrid: three fixed header rows with column
 * titles and live totals, then for each asset a main row, optional detail rows, a PNA row and its
 * own detail rows. Cell templates are built once in Initialize, InitializeGrid lays out the
 * header, and InitializeRows throws away and rebuilds every data row whenever the schedule is set
 * or raises an added, removed or regenerated event. Cells read and write the asset objects through
 * delegate models, so the grid shows current values without copying them. Row visibility comes
 * from closures that track each block's collapse state and HasPNA. Event subscriptions made for
 * rows are kept in _handlers and released on each rebuild.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using Commons;
using Commons.Controls;
using Commons.Objects;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Views;
using ZENBELIO.Data;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Controls.Chiffrier;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Documents;

namespace ZENBELIO.Controls.Fiscal
{
    /// <summary>
    /// The control owns a single grid, docked to fill it. Callers configure it through Cedule,
    /// CategoriesAmortissementProvider, ObjectConvertionManager, the static PeriodeProvider and
    /// ShowFnacc, and listen to DisplayCategoriesRequested.
    /// </summary>
    public class CeduleGrid : UserControl
    {
        /// <summary>
        /// A one-pixel bitmap's Graphics is shared by all instances and used only to measure header
        /// text when sizing the second header row.
        /// </summary>
        private static readonly Graphics DummyGraphics = Graphics.FromImage(new Bitmap(1, 1));

        /// <summary>
        /// Also serves as FixedRows and as the index of the first data row; InitializeRows removes
        /// every row from this index onward.
        /// </summary>
        const int HeaderRowsCount = 3;
        /// <summary>
        /// Column indices 0 to 14 below must stay within this count and agree with the two header
        /// spans.
        /// </summary>
        const int ColumnsCount = 15;

        /// <summary>
        /// Width of the "Coût" header span, covering columns 4 to 8.
        /// </summary>
        const int ColumnsCout = 5;
        /// <summary>
        /// Width of the "Amortissement" header span, covering columns 10 to 13. The start-of-period
        /// tax-value column, 9, sits between the two groups.
        /// </summary>
        const int ColumnsAmortissement = 4;

        const int ColumnExpand = 0;
        const int ColumnItem = 1;
        const int ColumnTaux = 2;
        const int ColumnCategorie = 3;
        const int ColumnCoutInitial = 4;
        const int ColumnCoutAcquisition = 5;
        const int ColumnCoutAjustement = 6;
        const int ColumnCoutDisposition = 7;
        const int ColumnCoutFinal = 8;
        const int ColumnFnaccDebut = 9;
        const int ColumnAmortissementInitial = 10;
        const int ColumnAmortissementDpa = 11;
        const int ColumnAmortissementAjustement = 12;
        const int ColumnAmortissementFinal = 13;
        const int ColumnFnaccFin = 14;

        const int DoubleLineHeight = 28;

        #region Cell Models

        /// <summary>
        /// Header templates. The LeftBorder variants use a view with a left border, which marks the
        /// start of a column group.
        /// </summary>
        Initialize<ICell> _headerCell;
        Initialize<ICell> _headerCellLeftBorder;
        Initialize<ICell> _fullHeightHeaderCell;
        
        /// <summary>
        /// Templates for asset and PNA rows. The "editable" ones carry the shared controller that
        /// refreshes the grid after an edit ends. The "montant" ones use amount views.
        /// </summary>
        Initialize<ICell> _immoCell;
        Initialize<ICell> _unmodifiableImmoCell;
        Initialize<ICell> _unmodifiableImmoCellLeftBorder;
        Initialize<ICell> _defaultImmoCell;
        Initialize<ICell> _editableImmoCell;
        Initialize<ICell> _montantImmoCell;
        Initialize<ICell> _montantImmoCellLeftBorder;
        Initialize<ICell> _montantEditableImmoCell;
        Initialize<ICell> _montantEditableImmoCellLeftBorder;

        /// <summary>
        /// Templates for detail rows, which use the plain row views instead of the asset-row views.
        /// </summary>
        Initialize<ICell> _unmodifiableDetailCell;
        Initialize<ICell> _unmodifiableDetailCellLeftBorder;
        Initialize<ICell> _defaultDetailCell;
        Initialize<ICell> _defaultDetailCellLeftBorder;
        Initialize<ICell> _editableDetailCell;
        Initialize<ICell> _montantEditableDetailCell;
        Initialize<ICell> _montantEditableDetailCellLeftBorder;
        /// <summary>
        /// Built by InitializeRows to run every block's visibility action. It is null until rows
        /// have been built once, and invalidate calls it after each edit.
        /// </summary>
        Action _adjustVisibility;

        #endregion Cell Models

        #region Members

        /// <summary>
        /// The schedule on display. Its three collection events are subscribed while it is
        /// assigned.
        /// </summary>
        CeduleFiscale _cedule;
        ICategoriesAmortissementProvider _categorieAmortissementProvider;
        /// <summary>
        /// One amount editor and one category editor are shared by every cell that edits those
        /// kinds of values. The constructor registers each with the end-edit key helper only once.
        /// </summary>
        readonly MontantEditor _montantEditor = new MontantEditor();
        /// <summary>
        /// The choices come from CategoriesAmortissementProvider, which InitializeCategorieEditor
        /// copies in.
        /// </summary>
        readonly SourceGrid3.Cells.Editors.ComboBox _categorieEditor = new SourceGrid3.Cells.Editors.ComboBox(typeof(CategorieAmortissement));
        /// <summary>
        /// Holds every subscription made while building rows. Each cleaner receives a handler
        /// together with its attach and detach steps. InitializeRows disposes and clears them, so
        /// the subscriptions of removed rows stop reacting.
        /// </summary>
        readonly List<AnonymousHandlerCleaner> _handlers = new List<AnonymousHandlerCleaner>();

        /// <summary>
        /// Keeps ResizeColumns from running until InitializeGrid has set up the columns. Size
        /// changes can occur earlier, while the designer code runs.
        /// </summary>
        bool _initialized;
        /// <summary>
        /// Must be set before any rows are built, because both row builders call GetConvertToString
        /// on it.
        /// </summary>
        IObjectConvertionManager _objectConvertionManager;

        private readonly EditorKeyEndEditHelper _editorKeyEndEditHelper;
        /// <summary>
        /// Every show and hide of data rows goes through this manager. FocusVisibleRow asks it
        /// which rows are visible.
        /// </summary>
        private readonly RowVisibilityManager _rowVisibilityManager;

        private System.ComponentModel.IContainer components = null;
        private SourceGrid3.Grid grid1;

        #endregion Members
        #region Accessors
        /// <summary>
        /// Static, so one provider is shared by every grid. The header date labels read
        /// PeriodeCourante each time they are drawn, so it has to be set before the header first
        /// paints.
        /// </summary>
        public static IPeriodeProvider PeriodeProvider
        {
            get;
            set;
        }
        public IObjectConvertionManager ObjectConvertionManager
        {
            get { return _objectConvertionManager; }
            set { _objectConvertionManager = value; }
        }

        #endregion

        /// <summary>
        /// The templates are built before the designer code runs. InitializeComponent creates
        /// grid1, which the editor helper and InitializeGrid both need. Rows_RowsAdded is hooked
        /// only after the header rows exist.
        /// </summary>
        public CeduleGrid()
        {
            _rowVisibilityManager = new RowVisibilityManager();
            Initialize();
            this.InitializeComponent();

            _editorKeyEndEditHelper = new EditorKeyEndEditHelper(grid1);
            _editorKeyEndEditHelper.Register(_montantEditor);
            _editorKeyEndEditHelper.Register(_categorieEditor);

            InitializeGrid();
            grid1.Rows.RowsAdded += Rows_RowsAdded;
            // These two controllers apply to the whole grid, not to single cells.
            grid1.Controller.AddController(new ClipboardController());
            grid1.Controller.AddController(GridHomeEndController.Default);
        }

        /// <summary>
        /// Setting the schedule moves the event subscriptions from the old instance to the new one
        /// and rebuilds the rows.
        /// </summary>
        public CeduleFiscale Cedule
        {
            get { return _cedule; }
            set
            {
                // Assigning the same instance again does nothing, so no rebuild happens.
                if (_cedule == value)
                    return;

                if (_cedule != null)
                    UnregisterEvents();

                // Assignment and null test share one expression. InitializeRows still runs for
                // null, and then only the header rows remain.
                if ((_cedule = value) != null)
                    RegisterEvents();

                InitializeRows();
            }
        }

        /// <summary>
        /// When the control gains focus and no cell is active, the category column of the first row
        /// that accepts focus becomes active.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            if (grid1.Selection.ActivePosition == Position.Empty)
            {
                // The work is done in the loop condition, and the body is empty. Starting at the
                // first data row, it keeps going while Focus fails or leaves no active position,
                // and stops at the first row that takes focus. With no data rows, nothing is
                // focused.
                for (int i = grid1.FixedRows; i < grid1.Rows.Count && (!grid1.Selection.Focus(new Position(i, ColumnCategorie)) || grid1.Selection.ActivePosition == Position.Empty); i++)
                {
                }
            }
        }

        /// <summary>
        /// Setting a new provider reloads the category editor's choices.
        /// </summary>
        public ICategoriesAmortissementProvider CategoriesAmortissementProvider
        {
            get { return _categorieAmortissementProvider; }
            set
            {
                // The left operand is read before the assignment runs. Equality therefore means
                // the same provider was given again, and the editor is left as it is.
                if (_categorieAmortissementProvider == (_categorieAmortissementProvider = value))
                    return;

                InitializeCategorieEditor();
            }
        }

        private void InitializeCategorieEditor()
        {
            _categorieEditor.StandardValuesExclusive = true;
            // The categories are copied into a new list when this runs. Later changes to the
            // provider's collection reach the editor only when a provider is set again. Exclusive
            // standard values limit the combo box to these entries.
            _categorieEditor.StandardValues = new List<CategorieAmortissement>(CategoriesAmortissementProvider.CategoriesAmortissement);
        }

        private void RegisterEvents()
        {
            _cedule.ImmobilisationRemoved += CeduleImmobilisationRemoved;
            _cedule.ImmobilisationAdded += CeduleImmobilisationAdded;
            _cedule.ImmobilisationsRegenerated += CeduleImmobilisationsRegenerated;
        }

        /// <summary>
        /// Must remove exactly the three handlers that RegisterEvents attached, or the old schedule
        /// would keep calling into this grid.
        /// </summary>
        private void UnregisterEvents()
        {
            _cedule.ImmobilisationAdded -= CeduleImmobilisationAdded;
            _cedule.ImmobilisationRemoved -= CeduleImmobilisationRemoved;
            _cedule.ImmobilisationsRegenerated -= CeduleImmobilisationsRegenerated;
        }

        /// <summary>
        /// Rows can be added from another thread. The handler then calls itself again on the grid's
        /// thread through Invoke, and only that call does the resize. New rows lead to the column
        /// widths being worked out again against the current display width.
        /// </summary>
        void Rows_RowsAdded(object sender, SourceGrid3.IndexRangeEventArgs e)
        {
            if (grid1.InvokeRequired)
            {
                grid1.Invoke(new EventHandler<IndexRangeEventArgs>(Rows_RowsAdded), sender, e);
                return;
            }
            ResizeColumns();
        }

        /// <summary>
        /// Like the other schedule handlers, it moves to the grid's thread first. Any change to the
        /// asset list rebuilds all data rows rather than patching them.
        /// </summary>
        void CeduleImmobilisationAdded(object sender, ImmoFiscaleEventArgs e)
        {
            if (grid1.InvokeRequired)
            {
                grid1.Invoke(new EventHandler<ImmoFiscaleEventArgs>(CeduleImmobilisationAdded), sender, e);
                return;
            }

            InitializeRows();
        }

        void CeduleImmobilisationRemoved(object sender, ImmoFiscaleEventArgs e)
        {
            if (grid1.InvokeRequired)
            {
                grid1.Invoke(new EventHandler<ImmoFiscaleEventArgs>(CeduleImmobilisationRemoved), sender, e);
                return;
            }
            InitializeRows();
        }

        private void CeduleImmobilisationsRegenerated(object sender, EventArgs e)
        {
            if (grid1.InvokeRequired)
            {
                grid1.Invoke(new EventHandler(CeduleImmobilisationsRegenerated), sender, e);
                return;
            }

            InitializeRows();
        }

        /// <summary>
        /// Builds the cell templates. Some are made from another template plus an extra step, so
        /// shared settings are written in one place.
        /// </summary>
        void Initialize()
        {
            // One controller is shared by all editable asset and detail cells. When any edit ends
            // it calls invalidate, which reapplies row visibility and repaints, so derived cells
            // and header totals show the new values.
            CustomEvents invalidateController = new CustomEvents();
            invalidateController.EditEnded += (sender, e) => invalidate();

            _headerCell = new Initialize<ICell>(
                (cell) =>
                {
                    // Header cells cannot be selected, so keyboard and mouse navigation skip them.
                    cell.AddController(SourceGrid3.Cells.Controllers.Unselectable.Default);
                    cell.View = GridsStyle.HeaderView;
                });

            _headerCellLeftBorder = new Initialize<ICell>(_headerCell, GridInitializers.View(GridsStyle.HeaderLeftBorderView));
            // A row span of 3 matches HeaderRowsCount, so these cells cover the whole header
            // height.
            _fullHeightHeaderCell = new Initialize<ICell>(_headerCell,
                cell => cell.RowSpan = 3);

            // Used only for the expand column of asset and PNA rows. It gets no edit-end
            // controller.
            _immoCell = new Initialize<ICell>(
                cell => cell.View = GridsStyle.LigneRowView);

            _unmodifiableImmoCell = new Initialize<ICell>(
                cell =>
                {
                    cell.View = GridsStyle.LigneRowView;
                    cell.AddController(SourceGrid3.Cells.Controllers.Unselectable.Default);
                });
            _unmodifiableImmoCellLeftBorder = new Initialize<ICell>(
                _unmodifiableImmoCell,
                GridInitializers.View(GridsStyle.LigneRowLeftBorderView));

            _defaultImmoCell = new Initialize<ICell>(
                cell => cell.View = GridsStyle.LigneRowView);

            // Adds the invalidate controller on top of the default asset-row view.
            _editableImmoCell = new Initialize<ICell>(
                _defaultImmoCell,
                cell =>
                {
                    cell.AddController(invalidateController);
                });

            // Montant templates without an editor. The left-border one is used for the two
            // tax-value columns, which show computed values only.
            _montantImmoCell = new Initialize<ICell>(
                _editableImmoCell,
                cell => cell.View = GridsStyle.MontantLigneRowView);
            _montantImmoCellLeftBorder = new Initialize<ICell>(
                _editableImmoCell,
                cell => cell.View = GridsStyle.MontantLigneRowLeftBorderView);

            _montantEditableImmoCell = new Initialize<ICell>(
                _editableImmoCell,
                cell =>
                {
                    cell.Editor = _montantEditor;
                    cell.View = GridsStyle.MontantLigneRowView;
                });
            // Builds on the editable amount template and replaces its view. CreateImmoRow then
            // sets its own view on each cell it creates.
            _montantEditableImmoCellLeftBorder = new Initialize<ICell>(
                _montantEditableImmoCell,
                GridInitializers.View(GridsStyle.RowLeftBorderView));

            _defaultDetailCell = new Initialize<ICell>(
                cell => cell.View = GridsStyle.RowView);

            _defaultDetailCellLeftBorder = new Initialize<ICell>(
                cell => cell.View = GridsStyle.RowLeftBorderView);

            _editableDetailCell = new Initialize<ICell>(
                _defaultDetailCell, 
                cell =>
                {
                    cell.AddController(invalidateController);
                });

            _montantEditableDetailCell = new Initialize<ICell>(
                _editableDetailCell,
                cell =>
                {
                    cell.Editor = _montantEditor;
                    cell.View = GridsStyle.MontantRowView;
                });

            // Built from _editableDetailCell, not from the amount template, so it sets the editor
            // and view itself.
            _montantEditableDetailCellLeftBorder = new Initialize<ICell>(
                _editableDetailCell,
                cell =>
                {
                    cell.Editor = _montantEditor;
                    cell.View = GridsStyle.MontantRowLeftBorderView;
                });

            // Non-selectable detail cells for the expand, item and rate columns.
            _unmodifiableDetailCell = new Initialize<ICell>(
                _defaultDetailCell,
                GridInitializers.Unselectable);

            _unmodifiableDetailCellLeftBorder = new Initialize<ICell>(
                _defaultDetailCellLeftBorder,
                GridInitializers.Unselectable);
        }

        /// <summary>
        /// Visibility is reapplied before the repaint, so rows that just became hidden or shown are
        /// drawn correctly. Both the edit-end controller and every Delete-key action call this.
        /// </summary>
        private void invalidate()
        {
            if (_adjustVisibility != null)
                _adjustVisibility();

            grid1.Invalidate();
        }

        /// <summary>
        /// Widths depend on the display width, so every size change lays the columns out again.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ResizeColumns();
        }
        /// <summary>
        /// Row 0 holds the group titles, row 1 the column titles and row 2 the totals. The total
        /// cells sum over _cedule.Items each time they are drawn.
        /// </summary>
        private void InitializeGrid()
        {
            GridsStyle.SetupFullRowSelectionWithFocus(grid1);

            // Sizes the grid to the header rows only. InitializeRows inserts data rows below them.
            grid1.Redim(HeaderRowsCount, ColumnsCount);
            grid1.FixedRows = HeaderRowsCount;

            // These two cells span all three header rows, so rows 1 and 2 get no cells of their
            // own in these columns.
            _fullHeightHeaderCell.Get(grid1[0, ColumnExpand] = new Cell());
            _fullHeightHeaderCell.Get(grid1[0, ColumnItem] = new Cell("Item"));

            // Rate and category have empty cells in rows 0 and 2, with their titles in row 1.
            _headerCellLeftBorder.Get(grid1[0, ColumnTaux] = new Cell());
            _headerCell.Get(grid1[0, ColumnCategorie] = new Cell());
            _headerCellLeftBorder.Get(grid1[1, ColumnTaux] = new Cell("Taux") );
            _headerCell.Get(grid1[1, ColumnCategorie] = new Cell("Catégorie") );

            _headerCellLeftBorder.Get(grid1[2, ColumnTaux] = new Cell());
            _headerCell.Get(grid1[2, ColumnCategorie] = new Cell());

            // The group titles span their columns, 4 to 8 for cost and 10 to 13 for amortization.
            _headerCellLeftBorder.Get(grid1[0, ColumnCoutInitial] = new Cell("Coût"),
                cell => cell.ColumnSpan = ColumnsCout);
            _headerCellLeftBorder.Get(grid1[0, ColumnAmortissementInitial] = new Cell("Amortissement"),
                cell => cell.ColumnSpan = ColumnsAmortissement);

            // The title holds the current period's start date on a second line. It is computed
            // when drawn, so it follows period changes.
            _headerCellLeftBorder.Get(grid1[1, ColumnCoutInitial] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<string>(() => string.Format("Coût au\r\n{0}", PeriodeProvider.PeriodeCourante.Debut.ToShortDateString())));
            // Header totals add the asset and PNA amounts of every asset. They are computed when
            // drawn, so edits show without a rebuild, and they read zero while no schedule is assigned.
            _headerCellLeftBorder.Get(grid1[2, ColumnCoutInitial] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + b.CoutAnP + b.CoutAnPPNA)));

            _headerCell.Get(grid1[1, ColumnCoutAcquisition] = new Cell("Acquisition"));
            _headerCell.Get(grid1[2, ColumnCoutAcquisition] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + b.CoutAcquisition + b.CoutAcquisitionPNA)));

            _headerCell.Get(grid1[1, ColumnCoutAjustement] = new Cell("Ajustement"));
            _headerCell.Get(grid1[2, ColumnCoutAjustement] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + b.CoutAjustement + b.CoutAjustementPNA)));

            _headerCell.Get(grid1[1, ColumnCoutDisposition] = new Cell("Disposition"));
            _headerCell.Get(grid1[2, ColumnCoutDisposition] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + b.CoutDisposition + b.CoutDispositionPNA)));

             _headerCell.Get(grid1[1, ColumnCoutFinal] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<string>(() => string.Format("Coût au\r\n{0}", PeriodeProvider.PeriodeCourante.Fin.ToShortDateString())));
             _headerCell.Get(grid1[2, ColumnCoutFinal] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + b.CoutAnC + b.CoutAnCPNA)));

            // The start-of-period tax value, taken over all assets, is cost plus PNA cost minus
            // amortization balance and PNA balance. For example, one asset with 1000, 200, 300 and
            // 50 adds 1000 + 200 - 300 - 50 = 850.
            _headerCellLeftBorder.Get(grid1[0, ColumnFnaccDebut] = new Cell());
            _headerCellLeftBorder.Get(grid1[1, ColumnFnaccDebut] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<string>(() => "Valeur fiscale de début"));
            _headerCellLeftBorder.Get(grid1[2, ColumnFnaccDebut] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() => _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + (b.CoutAnP + b.CoutAnPPNA) - b.AmmSoldeAnP - b.AmmSoldeAnPPNA)));

            _headerCellLeftBorder.Get(grid1[1, ColumnAmortissementInitial] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<string>(() => string.Format("Solde au\r\n{0}", PeriodeProvider.PeriodeCourante.Debut.ToShortDateString())));
            _headerCellLeftBorder.Get(grid1[2, ColumnAmortissementInitial] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + b.AmmSoldeAnP + b.AmmSoldeAnPPNA)));

            _headerCell.Get(grid1[1, ColumnAmortissementDpa] = new Cell("D.P.A. de l'année"));
            _headerCell.Get(grid1[2, ColumnAmortissementDpa] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + b.AmmDepense + b.AmmDepensePNA)));

            _headerCell.Get(grid1[1, ColumnAmortissementAjustement] = new Cell("Ajustement"));
            _headerCell.Get(grid1[2, ColumnAmortissementAjustement] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + b.AmmAjustement + b.AmmAjustementPNA)));

            _headerCell.Get(grid1[1, ColumnAmortissementFinal] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<string>(() => string.Format("Solde au\r\n{0}", PeriodeProvider.PeriodeCourante.Fin.ToShortDateString())));
            _headerCell.Get(grid1[2, ColumnAmortissementFinal] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + b.AmmSoldeAnC + b.AmmSoldeAnCPNA)));

            // The end-of-period tax value uses the same formula with end-of-period cost and
            // balance.
            _headerCellLeftBorder.Get(grid1[0, ColumnFnaccFin] = new Cell());
            _headerCellLeftBorder.Get(grid1[1, ColumnFnaccFin] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<string>(() => "Valeur fiscale de Fin"));
            _headerCellLeftBorder.Get(grid1[2, ColumnFnaccFin] = new Cell(),
                cell => cell.Model.ValueModel = new DelegateModel<Montant>(() => _cedule == null ? Montant.Zero : _cedule.Items.Aggregate(Montant.Zero, (a, b) => a + (b.CoutAnC + b.CoutAnCPNA) - b.AmmSoldeAnC - b.AmmSoldeAnCPNA)));

            // The second header row is made tall enough for two lines, since its titles hold
            // "\r\n". The measured height is cut to an int before it is doubled. A height of 14.6
            // becomes 14, then 28.
            grid1.Rows[1].Height = (int)DummyGraphics.MeasureString(" 12345678901234567890 ", GridsStyle.Font).Height * 2;

            // Added to the whole grid, so every cell goes through it in addition to its own
            // controllers.
            grid1.Controller.AddController(UnfocussableHiddenController.Default);

            // Set before the first call below, otherwise the guard in ResizeColumns would skip it.
            _initialized = true;

            ResizeColumns();
        }

        /// <summary>
        /// Each chained assignment sets a fixed column width and takes it off the space left over.
        /// The item column then gets whatever is left. For example, with a display width of 1200, a
        /// rate width of 50, an amount width of 80 and ShowFnacc off, 16 + 50 + 10 × 80 = 866 is
        /// used and the item column gets 334.
        /// </summary>
        private void ResizeColumns()
        {
            if (!_initialized) 
                return;

            int toDistribute = grid1.DisplayRectangle.Width;
            toDistribute -= grid1.Columns[ColumnExpand].Width = 16;
            toDistribute -= grid1.Columns[ColumnTaux].Width = GridsStyle.TauxColumnWidth;
            toDistribute -= grid1.Columns[ColumnCategorie].Width = GridsStyle.MontantColumnWidth;
            toDistribute -= grid1.Columns[ColumnCoutInitial].Width = GridsStyle.MontantColumnWidth;
            toDistribute -= grid1.Columns[ColumnCoutAcquisition].Width = GridsStyle.MontantColumnWidth;
            toDistribute -= grid1.Columns[ColumnCoutAjustement].Width = GridsStyle.MontantColumnWidth;
            toDistribute -= grid1.Columns[ColumnCoutDisposition].Width = GridsStyle.MontantColumnWidth;
            toDistribute -= grid1.Columns[ColumnCoutFinal].Width = GridsStyle.MontantColumnWidth;
            // With ShowFnacc off, both tax-value columns get width 0 and add nothing to the fixed
            // total.
            toDistribute -= grid1.Columns[ColumnFnaccDebut].Width = ShowFnacc ? GridsStyle.MontantColumnWidth : 0;
            toDistribute -= grid1.Columns[ColumnAmortissementInitial].Width = GridsStyle.MontantColumnWidth;
            toDistribute -= grid1.Columns[ColumnAmortissementDpa].Width = GridsStyle.MontantColumnWidth;
            toDistribute -= grid1.Columns[ColumnAmortissementAjustement].Width = GridsStyle.MontantColumnWidth;
            toDistribute -= grid1.Columns[ColumnAmortissementFinal].Width = GridsStyle.MontantColumnWidth;

            toDistribute -= grid1.Columns[ColumnFnaccFin].Width = ShowFnacc ? GridsStyle.MontantColumnWidth : 0;

            // If the space left is below the minimum, the item column keeps its minimum, and the
            // columns together become wider than the display.
            grid1.Columns[ColumnItem].Width = Math.Max(toDistribute, GridsStyle.DescriptionColumnMinimumWidth);
        }

        /// <summary>
        /// Rebuilds all data rows from the current schedule. It first drops the old subscriptions
        /// and rows, then inserts every row at once and fills them block by block.
        /// </summary>
        private void InitializeRows()
        {
            // Must run before the rows are removed, so handlers of the old blocks stop updating
            // RowInfo objects that are about to go.
            foreach (AnonymousHandlerCleaner h in _handlers)
                h.Dispose();
            _handlers.Clear();

            // Removes everything below the header, keeping the three fixed rows.
            if (grid1.Rows.Count > HeaderRowsCount)
            {
                grid1.Rows.RemoveRange(HeaderRowsCount, grid1.Rows.Count - HeaderRowsCount);
            }

            if (_cedule == null)
                return;

            // Each asset needs one row plus one per detail when ShowDetail is set. The total is
            // doubled for the PNA copy of each block, plus one spare row. For example, assets with
            // 3 details shown and 0 details give ((1+3) + (1+0)) × 2 + 1 = 11. The spare row gives
            // the last PNA block a row to use as its insertion point.
            int neededSpace = _cedule.Items.Sum(i => 1 + (i.ShowDetail ? i.Items.Count() : 0)) * 2 + 1;
            List<Action> visibilityActions = new List<Action>();
            // The closure reads the list by reference, so the actions added below are included
            // when it runs later.
            _adjustVisibility = () =>
            {
                visibilityActions.ForEach(a => a());
            };
            if (neededSpace > 0)
            {
                int start = HeaderRowsCount;
                // All rows are inserted empty up front. CreateImmoRow fills them and moves start
                // past each block it writes.
                grid1.Rows.InsertRange(start, neededSpace);

                foreach (ImmoFiscale immo in _cedule.Items)
                {
                    // Each call returns one action that covers both the asset's block and its PNA
                    // block.
                    visibilityActions.Add(CreateImmoRow(immo, ref start, false));
                }
            }
        }

        /// <summary>
        /// Fills the asset or PNA row at index, then its detail rows. For a non-PNA row it then
        /// calls itself to build the PNA block right below. Index ends just past everything
        /// written. The returned action reapplies visibility for the rows built.
        /// </summary>
        private Action CreateImmoRow(ImmoFiscale immo, ref int index, bool isPNA)
        {
            // Each block starts collapsed. The PNA block gets its own state from its own call, so
            // the two expand separately. The detail rows of a block share this instance.
            CollapseState collapseState = new CollapseState(false);
            // Holds the visibility actions of this block's details. The DetailAdded and
            // DetailRemoved handlers below change it, so adjustVisibility always covers the
            // current details.
            List<Action> visibilityMethods = new List<Action>();

            Action adjustVisibility = () =>
            {
                visibilityMethods.ForEach(m => m());
            };

            // A double-click on the rate cell raises DisplayCategoriesRequested. The subscription
            // goes into _handlers so that a rebuild releases it.
            CustomEvents tauxController = new CustomEvents();
            _handlers.Add(
                new AnonymousHandlerCleaner<EventHandler>(
                    OnDisplayCategoryRequested,
                    h => tauxController.DoubleClick += h,
                    h => tauxController.DoubleClick -= h));

            CustomEvents adjustVisibilityController = new CustomEvents();
            // A click toggles only this block, reapplies its details' visibility, then moves the
            // active cell off a row that may now be hidden.
            adjustVisibilityController.Click += (sender, e) =>
            {
                collapseState.Expanded = !collapseState.Expanded;
                adjustVisibility();
                FocusVisibleRow();
            };

            _immoCell.Get(grid1[index, ColumnExpand] = new Cell(),
                cell =>
                {
                    // Replaces the cell's Image model with ValueImage.Default, so the value model
                    // set below supplies the image shown.
                    cell.Model.RemoveModel(cell.Model.FindModel(typeof(SourceGrid3.Cells.Models.Image)));
                    cell.Model.AddModel(ValueImage.Default);

                    cell.AddController(adjustVisibilityController);
                    // Without ShowDetail, no value model is set and no icon shows, though the
                    // click controller is still attached.
                    if (immo.ShowDetail)
                    {
                        if (isPNA)
                        {
                            cell.Model.ValueModel = new DelegateModel<System.Drawing.Image>(() =>
                            {
                                // The PNA row shows an icon only if at least one detail has a PNA
                                // part, since its other details never show.
                                if (!immo.Items.Any(i => i.HasPNA))
                                    return null;

                                if (!collapseState.Expanded)
                                {
                                    return GridsStyle.CollapseImage;
                                }
                                else
                                {
                                    return GridsStyle.ExpandImage;
                                }
                            });
                        }
                        else
                        {
                            cell.Model.ValueModel = new DelegateModel<System.Drawing.Image>(() =>
                            {
                                // Take(1) tests for an empty detail list without counting every
                                // detail. With no details there is no icon.
                                if (immo.Items.Take(1).Count() <= 0)
                                    return null;

                                return collapseState.Expanded ? GridsStyle.ExpandImage : GridsStyle.CollapseImage;
                            });
                        }
                    }
                });

            // The PNA row shows the asset's PNA label, and the main row its normal label.
            _unmodifiableImmoCell.Get(grid1[index, ColumnItem] = new Cell(),
                cell => cell.Model.ValueModel = isPNA ? new DelegateModel<string>(() => immo.LibellePNA) : new DelegateModel<string>(() => immo.Libelle));

            _unmodifiableImmoCellLeftBorder.Get(grid1[index, ColumnTaux] = new Cell(),
                cell =>
                {
                    // The PNA row reads TauxPNA from CategoriePNA, and the main row reads Taux
                    // from Categorie.
                    cell.Model.ValueModel = isPNA ? new DelegateModel<string>(() => immo.CategoriePNA.TauxPNA) : new DelegateModel<string>(() => immo.Categorie.Taux);
                    cell.AddController(tauxController);
                });

            // Both rows read and write immo.Categorie, but only the main row gets the combo
            // editor. The setter repaints all cells, so the rate and other cells that depend on
            // the category show the change.
            _defaultImmoCell.Get(grid1[index, ColumnCategorie] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<CategorieAmortissement>(
                        () => immo.Categorie,
                        (v) =>
                        {
                            immo.Categorie = v;
                            grid1.InvalidateCells();
                        });
                    if (!isPNA)
                    {
                        cell.Editor = _categorieEditor;
                    }
                });

            // The amount-to-text converter is fetched once per row and used by every amount getter
            // below. Setters write the edited value straight back to the asset.
            ZENBELIO.Documents.ObjectConvertionManager.ToStringConvertion toString = _objectConvertionManager.GetConvertToString(typeof(Montant));
            // Every editable amount cell follows this pattern. The view wrapper receives the
            // matching IsXxxManual flag, the model reads and writes the property, and Delete calls
            // the matching Clear method and refreshes the grid. The PNA row binds the PNA version
            // of each property.
            _montantEditableImmoCellLeftBorder.Get(grid1[index, ColumnCoutInitial] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowLeftBorderView, () => immo.IsCoutAnPPNAManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.CoutAnPPNA),
                        (v) => immo.CoutAnPPNA = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearCoutAnPPNA();
                        invalidate();
                    }));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowLeftBorderView, () => immo.IsCoutAnPManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.CoutAnP),
                        (v) => immo.CoutAnP = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearCoutAnP();
                        invalidate();
                    }));
                }
            });
            _montantEditableImmoCell.Get(grid1[index, ColumnCoutAcquisition] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsCoutAcquisitionPNAManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.CoutAcquisitionPNA),
                        (v) => immo.CoutAcquisitionPNA = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearCoutAcquisitionPNA();
                        invalidate();
                    }));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsCoutAcquisitionManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.CoutAcquisition),
                        (v) => immo.CoutAcquisition = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearCoutAcquisition();
                        invalidate();
                    }));
                }
            });
            _montantEditableImmoCell.Get(grid1[index, ColumnCoutAjustement] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsCoutAjustementPNAManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.CoutAjustementPNA),
                        (v) => immo.CoutAjustementPNA = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearCoutAjustementPNA();
                        invalidate();
                    }));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsCoutAjustementManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.CoutAjustement),
                        (v) => immo.CoutAjustement = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearCoutAjustement();
                        invalidate();
                    }));
                }
            });
            _montantEditableImmoCell.Get(grid1[index, ColumnCoutDisposition] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsCoutDispositionPNAManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.CoutDispositionPNA),
                        (v) => immo.CoutDispositionPNA = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearCoutDispositionPNA();
                        invalidate();
                    }));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsCoutDispositionManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.CoutDisposition),
                        (v) => immo.CoutDisposition = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearCoutDisposition();
                        invalidate();
                    }));
                }
            });
            _montantEditableImmoCell.Get(grid1[index, ColumnCoutFinal] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsCoutAnCPNAManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.CoutAnCPNA),
                        (v) => immo.CoutAnCPNA = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearCoutAnCPNA();
                        invalidate();
                    }));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsCoutAnCManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.CoutAnC),
                        (v) => immo.CoutAnC = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearCoutAnC();
                        invalidate();
                    }));
                }
            });

            // On the main row, the start tax value is CoutAnP minus AmmSoldeAnP, without the PNA
            // parts, and shows only while ShowFnacc is on. For example, 1000 - 300 = 700. The PNA
            // row always shows zero.
            _montantImmoCellLeftBorder.Get(grid1[index, ColumnFnaccDebut] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(Montant.Zero));
                }
                else
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => ShowFnacc ? toString(immo.CoutAnP - immo.AmmSoldeAnP) : toString(Montant.Zero));
                }
            });

            // Amortization cells on the PNA row show zero and have no setter or Delete handler, so
            // only the main row's amortization can be edited.
            _montantEditableImmoCellLeftBorder.Get(grid1[index, ColumnAmortissementInitial] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(Montant.Zero));
                    cell.View = GridsStyle.MontantLigneRowLeftBorderView;
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowLeftBorderView, () => immo.IsAmmSoldeAnPManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.AmmSoldeAnP),
                        (v) => immo.AmmSoldeAnP = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearAmmSoldeAnP();
                        invalidate();
                    }));
                }
            });
            _montantEditableImmoCell.Get(grid1[index, ColumnAmortissementDpa] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(Montant.Zero));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsAmmDepenseManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.AmmDepense),
                        (v) => immo.AmmDepense = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearAmmDepense();
                        invalidate();
                    }));
                }
            });
            _montantEditableImmoCell.Get(grid1[index, ColumnAmortissementAjustement] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(Montant.Zero));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsAmmAjustementManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.AmmAjustement),
                        (v) => immo.AmmAjustement = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearAmmAjustement();
                        invalidate();
                    }));
                }
            });
            _montantEditableImmoCell.Get(grid1[index, ColumnAmortissementFinal] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(Montant.Zero));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantLigneRowView, () => immo.IsAmmSoldeAnCManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(immo.AmmSoldeAnC),
                        (v) => immo.AmmSoldeAnC = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        immo.ClearAmmSoldeAnC();
                        invalidate();
                    }));
                }
            });

            // The end tax value works like the start one but uses CoutAnC and AmmSoldeAnC.
            _montantImmoCellLeftBorder.Get(grid1[index, ColumnFnaccFin] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(Montant.Zero));
                }
                else
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => ShowFnacc ? toString(immo.CoutAnC - immo.AmmSoldeAnC) : toString(Montant.Zero));
                }
            });

            // A RowInfo is kept, not the index. Later inserts and removals shift indexes, while
            // the visibility handlers need to find this same row.
            var row = grid1.Rows[index];
            index++;

            // Details are built only when ShowDetail is set, which matches how InitializeRows
            // counted rows.
            if (immo.ShowDetail)
            {
                // Left null until the existing details are built. It then points at the row just
                // after the last detail, where new details are added.
                RowInfo insertPoint = null;
                Dictionary<DetailImmoFiscale, RowInfo> detailRows = new Dictionary<DetailImmoFiscale, RowInfo>();
                Dictionary<DetailImmoFiscale, Action> detailVisibilityActions = new Dictionary<DetailImmoFiscale, Action>();

                _handlers.Add(
                    new AnonymousHandlerCleaner<EventHandler<DetailFiscalEventArgs>>(
                        (sender, e) =>
                        {
                            if (insertPoint == null)
                                return;

                            int start = insertPoint.Index;
                            int item = start;
                            // Inserting at the insertion point pushes that row down by one, so the
                            // next added detail lands after this one. The new row at the old index
                            // is filled by CreateDetailRow.
                            grid1.Rows.Insert(start);

                            // A new detail joins this block's visibility actions, so it follows
                            // the same collapse state as the others.
                            var visibilityAction = CreateDetailRow(immo, e.Detail, ref start, isPNA, collapseState);
                            visibilityMethods.Add(visibilityAction);
                            detailVisibilityActions.Add(e.Detail, visibilityAction);

                            detailRows.Add(e.Detail, grid1.Rows[item]);
                        },
                        h => immo.DetailAdded += h,
                        h => immo.DetailAdded -= h));

                _handlers.Add(
                    new AnonymousHandlerCleaner<EventHandler<DetailFiscalEventArgs>>(
                        (sender, e) =>
                        {
                            // Only details recorded by this block can be removed here. An unknown
                            // detail makes the dictionary lookup throw KeyNotFoundException.
                            var rowInfo = detailRows[e.Detail];
                            var visibilityAction = detailVisibilityActions[e.Detail];
                            
                            detailRows.Remove(e.Detail);
                            detailVisibilityActions.Remove(e.Detail);
                            visibilityMethods.Remove(visibilityAction);
                            
                            // The grid row is removed by its current index, which may have shifted
                            // since it was built. Focus then moves up if the active row is now
                            // hidden.
                            grid1.Rows.Remove(rowInfo.Index);

                            FocusVisibleRow();
                        },
                        h => immo.DetailRemoved += h,
                        h => immo.DetailRemoved -= h));

                foreach (DetailImmoFiscale detail in immo.Items)
                {
                    // Remembers the detail's row index before CreateDetailRow moves index forward.
                    int i = index;
                    var visibilityAction = CreateDetailRow(immo, detail, ref index, isPNA, collapseState);
                    visibilityMethods.Add(visibilityAction);
                    detailVisibilityActions.Add(detail, visibilityAction);

                    detailRows.Add(detail, grid1.Rows[i]);
                }


                // For a main block this is the first row of the PNA block. For a PNA block it is
                // the next asset's row, or for the last asset the spare row added by
                // InitializeRows.
                insertPoint = grid1.Rows[index];
            }

            // Only main rows go on to build the PNA block. The action returned covers both blocks.
            if (!isPNA)
            {
                var visibilityPNA = CreateImmoRow(immo, ref index, true);
                return () =>
                {
                    adjustVisibility();
                    visibilityPNA();
                };
            }

            // Only PNA rows reach here. The row shows while the asset has a PNA part, and is
            // updated whenever HasPNAChanged fires.
            _rowVisibilityManager.SetVisible(row, immo.HasPNA);
            _handlers.Add(
                new AnonymousHandlerCleaner<EventHandler>(
                    (sender, e) => _rowVisibilityManager.SetVisible(row, immo.HasPNA),
                    h => immo.HasPNAChanged += h,
                    h => immo.HasPNAChanged -= h));

            return adjustVisibility;
        }

        /// <summary>
        /// Fills the detail row at index, moves index on by one and returns the action that sets
        /// the row's visibility. Unlike the asset rows, both normal and PNA detail rows get the
        /// category editor.
        /// </summary>
        private Action CreateDetailRow(ImmoFiscale immo, DetailImmoFiscale detail, ref int index, bool isPNA, CollapseState rowCollapse)
        {
            CustomEvents tauxController = new CustomEvents();
            _handlers.Add(
                new AnonymousHandlerCleaner<EventHandler>(
                    OnDisplayCategoryRequested,
                    h => tauxController.DoubleClick += h,
                    h => tauxController.DoubleClick -= h));

            // The expand column of a detail row is an empty cell that cannot be selected.
            _unmodifiableDetailCell.Get(grid1[index, ColumnExpand] = new Cell());

            _unmodifiableDetailCell.Get(grid1[index, ColumnItem] = new Cell(),
                cell => cell.Model.ValueModel = isPNA ? new DelegateModel<string>(() => detail.DescriptionPNA) : new DelegateModel<string>(() => detail.Description));
            _unmodifiableDetailCellLeftBorder.Get(grid1[index, ColumnTaux] = new Cell(),
                cell =>
                {
                    // On PNA detail rows the rate is read from Taux of the detail's CategoriePNA.
                    cell.Model.ValueModel = isPNA ? new DelegateModel<string>(() => detail.CategoriePNA.Taux) : new DelegateModel<string>(() => detail.Categorie.Taux);
                    cell.AddController(tauxController);
                });

            // The PNA detail row edits CategoriePNA, and the normal detail row edits Categorie.
            _defaultDetailCell.Get(grid1[index, ColumnCategorie] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<CategorieAmortissement>(
                        () => detail.CategoriePNA,
                        (v) => detail.CategoriePNA = v);
                }
                else
                {
                    cell.Model.ValueModel = new DelegateModel<CategorieAmortissement>(
                        () => detail.Categorie,
                        (v) => detail.Categorie = v);
                }
                cell.Editor = _categorieEditor;
            });

            ZENBELIO.Documents.ObjectConvertionManager.ToStringConvertion toString = _objectConvertionManager.GetConvertToString(typeof(Montant));
            _montantEditableDetailCellLeftBorder.Get(grid1[index, ColumnCoutInitial] = new Cell(), (cell) =>
            {
                if (isPNA)
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowLeftBorderView, () => detail.IsCoutAnPPNAManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.CoutAnPPNA),
                        (v) => detail.CoutAnPPNA = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearCoutAnPPNA();
                        invalidate();
                    }));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowLeftBorderView, () => detail.IsCoutAnPManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.CoutAnP),
                        (v) => detail.CoutAnP = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearCoutAnP();
                        invalidate();
                    }));
                }
            });
            _montantEditableDetailCell.Get(grid1[index, ColumnCoutAcquisition] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsCoutAcquisitionPNAManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.CoutAcquisitionPNA),
                        (v) => detail.CoutAcquisitionPNA = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearCoutAcquisitionPNA();
                        invalidate();
                    }));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsCoutAcquisitionManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.CoutAcquisition),
                        (v) => detail.CoutAcquisition = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearCoutAcquisition();
                        invalidate();
                    }));
                }
            });
            _montantEditableDetailCell.Get(grid1[index, ColumnCoutAjustement] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsCoutAjustementPNAManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.CoutAjustementPNA),
                        (v) => detail.CoutAjustementPNA = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearCoutAjustementPNA();
                        invalidate();
                    }));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsCoutAjustementManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.CoutAjustement),
                        (v) => detail.CoutAjustement = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearCoutAjustement();
                        invalidate();
                    }));
                }
            });
            _montantEditableDetailCell.Get(grid1[index, ColumnCoutDisposition] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsCoutDispositionPNAManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.CoutDispositionPNA),
                        (v) => detail.CoutDispositionPNA = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearCoutDispositionPNA();
                        invalidate();
                    }));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsCoutDispositionManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.CoutDisposition),
                        (v) => detail.CoutDisposition = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearCoutDisposition();
                        invalidate();
                    }));
                }
            });
            _montantEditableDetailCell.Get(grid1[index, ColumnCoutFinal] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsCoutAnCPNAManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.CoutAnCPNA),
                        (v) => detail.CoutAnCPNA = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearCoutAnCPNA();
                        invalidate();
                    }));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsCoutAnCManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.CoutAnC),
                        (v) => detail.CoutAnC = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearCoutAnC();
                        invalidate();
                    }));
                }
            });

            // As on the asset rows, amortization cells on PNA detail rows show zero and cannot be
            // edited.
            _montantEditableDetailCellLeftBorder.Get(grid1[index, ColumnAmortissementInitial] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(Montant.Zero));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowLeftBorderView, () => detail.IsAmmSoldeAnPManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.AmmSoldeAnP),
                        (v) => detail.AmmSoldeAnP = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearAmmSoldeAnP();
                        invalidate();
                    }));
                }
            });
            _montantEditableDetailCell.Get(grid1[index, ColumnAmortissementDpa] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(Montant.Zero));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsAmmDepenseManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.AmmDepense),
                        (v) => detail.AmmDepense = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearAmmDepense();
                        invalidate();
                    }));
                }
            });
            _montantEditableDetailCell.Get(grid1[index, ColumnAmortissementAjustement] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(Montant.Zero));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsAmmAjustementManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.AmmAjustement),
                        (v) => detail.AmmAjustement = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearAmmAjustement();
                        invalidate();
                    }));
                }
            });
            _montantEditableDetailCell.Get(grid1[index, ColumnAmortissementFinal] = new Cell(), cell =>
            {
                if (isPNA)
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(Montant.Zero));
                }
                else
                {
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsAmmSoldeAnCManual);
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => toString(detail.AmmSoldeAnC),
                        (v) => detail.AmmSoldeAnC = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () =>
                    {
                        detail.ClearAmmSoldeAnC();
                        invalidate();
                    }));
                }
            });

            // Detail rows create no cells in the two tax-value columns.
            var row = grid1.Rows[index];

            // A PNA detail row is shown only while its block is expanded and the detail has a PNA
            // part. It is rechecked when either the detail's or the asset's HasPNAChanged fires,
            // and both events share one handler.
            if (isPNA)
            {
                _handlers.Add(
                    new AnonymousHandlerCleaner<EventHandler>(
                        (s, e) => _rowVisibilityManager.SetVisible(row, rowCollapse.Expanded && detail.HasPNA),
                        (h) => { detail.HasPNAChanged += h; immo.HasPNAChanged += h; },
                        (h) => { detail.HasPNAChanged -= h; immo.HasPNAChanged -= h; }));
            }
            // This first setting uses only the collapse state. For PNA rows, HasPNA is applied the
            // next time the returned action or the handler runs.
            _rowVisibilityManager.SetVisible(row, rowCollapse.Expanded);

            ++index;

            // The returned action repeats the rule above, so the refresh after an edit reapplies
            // the same condition.
            if (isPNA)
                return () => _rowVisibilityManager.SetVisible(row, rowCollapse.Expanded && detail.HasPNA);

            return () => _rowVisibilityManager.SetVisible(row, rowCollapse.Expanded);
        }

        /// <summary>
        /// If the active cell is on a hidden row, focus moves to the same column on the nearest
        /// visible row above. If no row above accepts focus, the selection stays where it is.
        /// </summary>
        private void FocusVisibleRow()
        {
            if (grid1.Selection == null)
                return;

            int fromRow = grid1.Selection.ActivePosition.Row;
            int column = grid1.Selection.ActivePosition.Column;

            // Row -1 means there is no active cell, and an index past the end can remain after
            // rows were removed.
            if (fromRow == -1 || fromRow >= grid1.Rows.Count)
                return;

            var row = grid1.Rows[fromRow];
            if(row == null || _rowVisibilityManager.IsRowVisible(row))
                return;

            // The loop runs from the active row itself down to row 0, skipping hidden rows and
            // stopping at the first one that accepts focus.
            for (int i = row.Index; i >= 0; --i)
            {
                if (grid1.Rows[i] == null || !_rowVisibilityManager.IsRowVisible(grid1.Rows[i]))
                    continue;

                if (grid1.Selection.Focus(new Position(i, column)))
                    return;
            }
        }

        #region Class CollapseState
        /// <summary>
        /// A class rather than a bool, because it is passed to CreateDetailRow. The expand click
        /// and every detail's visibility closure then see the same mutable flag.
        /// </summary>
        class CollapseState
        {
            public bool Expanded { get; set; }

            public CollapseState(bool expanded)
            {
                Expanded = expanded;
            }
        }
        #endregion Class CollapseState

        #region Events

        public event EventHandler DisplayCategoriesRequested;
        readonly object _eventLock = new object();

        /// <summary>
        /// Raised by a double-click on any rate cell, with that click's sender and arguments passed
        /// on. The delegate is copied under the lock and called outside it, so handlers run without
        /// holding the lock.
        /// </summary>
        private void OnDisplayCategoryRequested(object sender, EventArgs e)
        {
            if (DisplayCategoriesRequested != null)
            {
                EventHandler handler;
                lock (_eventLock)
                {
                    handler = DisplayCategoriesRequested;
                }

                if (handler != null)
                    handler(sender, e);
            }
        }

        #endregion Events

        /// <summary>
        /// Runs the same first-row focus search as OnEnter, but whether or not a cell is already
        /// active.
        /// </summary>
        public void Reset()
        {
            for (int i = grid1.FixedRows; i < grid1.Rows.Count && (!grid1.Selection.Focus(new Position(i, ColumnCategorie)) || grid1.Selection.ActivePosition == Position.Empty); i++)
            {
            }
        }

        /// <summary>
        /// False by default, so the tax-value columns start with zero width and the row cells show
        /// zero.
        /// </summary>
        bool showFnacc;
        public bool ShowFnacc 
        {
            get { return showFnacc; }
            // Only the widths are reapplied here. Row and header cells read ShowFnacc or the
            // schedule when they are next drawn.
            set { showFnacc = value; ResizeColumns(); }
        }

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base class dispose the
        /// grid and the other child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: the grid is docked to fill the control, so the fixed size given here is
        /// replaced by the control's size.
        /// </summary>
        private void InitializeComponent()
        {
            this.grid1 = new SourceGrid3.Grid();
            this.SuspendLayout();
            // 
            // grid1
            // 
            this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid1.Location = new System.Drawing.Point(0, 0);
            this.grid1.Name = "grid1";
            this.grid1.Size = new System.Drawing.Size(150, 150);
            this.grid1.TabIndex = 0;
            this.grid1.TabStop = true;
            // 
            // CeduleGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid1);
            this.Name = "CeduleGrid";
            this.ResumeLayout(false);
        }
    }
}
