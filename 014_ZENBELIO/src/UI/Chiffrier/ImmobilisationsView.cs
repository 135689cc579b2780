/*
 * Shows the immobilisation lines of the current chiffrier in a SourceGrid3 grid that has two fixed
 * header rows and thirteen columns. Each sous-ligne gets a summary row whose amounts are the sums
 * of its details, followed by one collapsible row per detail. The view follows the manager's
 * ChiffrierChanged event to attach to the current chiffrier, and that chiffrier's
 * LignesRegenerated event to keep its list of LigneImmobilisation lines. Sous-ligne additions and
 * removals only set a flag, and the rows are rebuilt on the next OnEnter or on Reset. Each build
 * registers per-sous-ligne handlers that insert or remove detail rows as details change, and the
 * next rebuild disposes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Commons;
using Commons.FormManagement;
using Commons.Objects;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.Utils;
using ZENBELIO.Controls.Chiffrier;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;
using Image = System.Drawing.Image;
using CustomEvents = SourceGrid3.Cells.Controllers.CustomEvents;

namespace ZENBELIO.UI.Chiffrier
{
    public class ImmobilisationsView : UserControl, IResettable
    {
        /// <summary>
        /// Read each time a date header is evaluated, so the "Coût au" and "Solde au" labels follow
        /// the start and end of the current period. Only the two-argument constructor assigns it.
        /// </summary>
        private readonly IPeriodeProvider _periodeProvider;

        /// <summary>
        /// Data rows start at this index, because rows 0 and 1 hold the two-level header and are
        /// fixed.
        /// </summary>
        private const int HeaderRowsCount = 2;
        /// <summary>
        /// One more than the highest column index, ColumnPerteGain (12).
        /// </summary>
        private const int ColumnsCount = 13;

        /// <summary>
        /// Column spans of the top header cells: Coût covers columns 3 to 6, Amortissement cumulé
        /// covers 7 to 10, and the unlabeled group covers 11 to 12.
        /// </summary>
        private const int ColumnsCout = 4;
        private const int ColumnsAmortissement = 4;
        private const int ColumnsAutre = 2;

        private const int ColumnExpand = 0;
        private const int ColumnItem = 1;
        private const int ColumnTaux = 2;
        private const int ColumnCoutInitial = 3;
        private const int ColumnCoutAcquisition = 4;
        private const int ColumnCoutDisposition = 5;
        private const int ColumnCoutFinal = 6;
        private const int ColumnAmortissementInitial = 7;
        private const int ColumnAmortissementDepense = 8;
        private const int ColumnAmortissementDisposition = 9;
        private const int ColumnAmortissementFinal = 10;
        private const int ColumnDisposition = 11;
        private const int ColumnPerteGain = 12;

        /// <summary>
        /// Height of header row 1, which leaves room for two lines of header text.
        /// </summary>
        private const int DoubleLineHeight = 28;

        /// <summary>
        /// Reusable cell setups applied through Get. The LeftBorder variants use a view with a left
        /// border and are placed at the first column of each group: Taux, Coût, Amortissement and
        /// Disposition.
        /// </summary>
        private Initialize<ICell> _headerCell;
        private Initialize<ICell> _headerCellLeftBorder;
        private Initialize<ICell> _fullHeightHeaderCell;
        private Initialize<ICell> _unmodifiableImmoCell;
        private Initialize<ICell> _unmodifiableImmoCellLeftBorder;
        private Initialize<ICell> _unmodifiableMontantCell;
        private Initialize<ICell> _unmodifiableMontantCellLeftBorder;
        private Initialize<ICell> _unmodifiableDetailCell;
        private Initialize<ICell> _unmodifiableDetailCellLeftBorder;
        private Initialize<ICell> _unmodifiableDetailMontantCell;
        private Initialize<ICell> _unmodifiableDetailMontantCellLeftBorder;

        /// <summary>
        /// True at construction and set again by sous-ligne additions and removals. OnEnter
        /// rebuilds the rows only while it is set, then clears it.
        /// </summary>
        private bool _mustRefresh;
        /// <summary>
        /// The chiffrier whose LignesRegenerated event this view is subscribed to, or null when the
        /// manager has none.
        /// </summary>
        private IChiffrier _currentChiffrier;
        /// <summary>
        /// The LigneImmobilisation lines of _currentChiffrier, each with SousLigneAdded and
        /// SousLigneRemoved subscribed. The list is rebuilt whenever the chiffrier changes or
        /// regenerates its lines.
        /// </summary>
        private readonly List<ILigne> _lignes;

        /// <summary>
        /// Cleaners for the detail event handlers attached by CreateSousLigneRow. InitializeRows
        /// disposes all of them before it removes the rows those handlers update.
        /// </summary>
        private readonly List<AnonymousHandlerCleaner> _handlers;

        /// <summary>
        /// Stays false until InitializeGrid has built the header cells, so ResizeColumns does
        /// nothing if OnSizeChanged fires earlier, such as while InitializeComponent sets the size.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Holds the shown or hidden state of detail rows. FocusVisibleRow queries it to find rows
        /// that can take focus.
        /// </summary>
        private readonly RowVisibilityManager _rowVisibilityManager = new RowVisibilityManager();

        private readonly IChiffrierManager _chiffrierManager;

        /// <summary>
        /// Builds the cell initializers first, then the designer controls, then the header rows,
        /// because InitializeGrid needs both of the earlier steps. This constructor does not
        /// subscribe to any chiffrier; the two-argument constructor does that.
        /// </summary>
        public ImmobilisationsView(IChiffrierManager chiffrierManager)
        {

            _handlers = new List<AnonymousHandlerCleaner>();

            Initialize();
            InitializeComponent();
            InitializeGrid();

            grid1.SpecialKeys &= ~(GridSpecialKeys)64; //Alt + Gauche / Droite utilisé pour naviguer dans l'historique des forms
            grid1.Controller.AddController(new ClipboardController());
            grid1.Controller.AddController(GridHomeEndController.Default);

            // Starting true makes the first OnEnter build the data rows.
            _mustRefresh = true;
            _lignes = new List<ILigne>();
            _chiffrierManager = chiffrierManager;
        }

        /// <summary>
        /// Checks both arguments, then attaches to the manager's current chiffrier by calling the
        /// change handler once directly. This fills _lignes without waiting for the first
        /// ChiffrierChanged event.
        /// </summary>
        public ImmobilisationsView(IPeriodeProvider periodeProvider, IChiffrierManager chiffrierManager)
            : this(chiffrierManager)
        {
            if (periodeProvider == null)
            {
                throw new ArgumentNullException("periodeProvider");
            }
            if (chiffrierManager == null)
            {
                throw new ArgumentNullException("chiffrierManager");
            }

            _periodeProvider = periodeProvider;
            _chiffrierManager = chiffrierManager;
            _currentChiffrier = _chiffrierManager.Chiffrier;
            _chiffrierManager.ChiffrierChanged += ChiffrierManagerChiffrierChanged;
            ChiffrierManagerChiffrierChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Does what Dispose does: detaches from the manager and, when a chiffrier is attached,
        /// from that chiffrier and its lines.
        /// </summary>
        ~ImmobilisationsView()
        {
            _chiffrierManager.ChiffrierChanged -= ChiffrierManagerChiffrierChanged;
            if (_currentChiffrier != null)
            {
                UnregisterEvents();
            }
        }

        /// <summary>
        /// Detaches from the old chiffrier before reading the new one. UnregisterEvents nulls
        /// _currentChiffrier and empties _lignes, so when the manager has no chiffrier the view
        /// ends up with no lines. The assignment inside the condition stores the new chiffrier, and
        /// RegisterEvents runs only when that chiffrier is not null. Grid rows are not touched
        /// here; they change only at the next InitializeRows.
        /// </summary>
        private void ChiffrierManagerChiffrierChanged(object sender, EventArgs e)
        {
            if (_currentChiffrier != null)
            {
                UnregisterEvents();
            }
            if ((_currentChiffrier = _chiffrierManager.Chiffrier) != null)
            {
                RegisterEvents();
            }
        }

        /// <summary>
        /// Subscribes first, then runs the handler once so that _lignes matches the chiffrier's
        /// current lines right away.
        /// </summary>
        private void RegisterEvents()
        {
            _currentChiffrier.LignesRegenerated += CurrentChiffrierLignesRegenerated;
            CurrentChiffrierLignesRegenerated(this, EventArgs.Empty);
        }

        /// <summary>
        /// _currentChiffrier is cleared before the handler runs. The handler then finds no
        /// chiffrier, so it unhooks every line and leaves _lignes empty.
        /// </summary>
        private void UnregisterEvents()
        {
            _currentChiffrier.LignesRegenerated -= CurrentChiffrierLignesRegenerated;
            _currentChiffrier = null;
            CurrentChiffrierLignesRegenerated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unhooks every old line first, so repeated regenerations never leave a line subscribed
        /// twice, then keeps only LigneImmobilisation lines. This updates _lignes but not the grid
        /// rows.
        /// </summary>
        private void CurrentChiffrierLignesRegenerated(object sender, EventArgs e)
        {
            foreach (ILigne ligne in _lignes)
            {
                ligne.SousLigneAdded -= LigneSousLigneChanged;
                ligne.SousLigneRemoved -= LigneSousLigneChanged;
            }

            _lignes.Clear();

            if (_currentChiffrier != null)
            {
                // Lines of other types stay out of _lignes, so their sous-lignes never reach the
                // grid.
                _lignes.AddRange(_currentChiffrier.Lignes.Where(l => l is LigneImmobilisation));
            }

            foreach (ILigne ligne in _lignes)
            {
                ligne.SousLigneAdded += LigneSousLigneChanged;
                ligne.SousLigneRemoved += LigneSousLigneChanged;
            }
        }

        /// <summary>
        /// Marks the grid as stale. The rows are rebuilt on the next OnEnter rather than at each
        /// change.
        /// </summary>
        void LigneSousLigneChanged(object sender, SousLigneEventArgs e)
        {
            _mustRefresh = true;
        }

        /// <summary>
        /// Rebuilding on entry means sous-ligne changes made while the view was not active show up
        /// when the user returns to it.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (_mustRefresh)
            {
                InitializeRows();
                _mustRefresh = false;
            }
        }

        /// <summary>
        /// Builds every cell initializer the grid uses. It touches no controls, so it can run
        /// before InitializeComponent. The two-argument Initialize form is given an existing
        /// initializer plus one extra step, as in the left-border and full-height variants.
        /// </summary>
        private void Initialize()
        {
            _headerCell = new Initialize<ICell>(
                cell =>
                {
                    cell.AddController(Unselectable.Default);

                    cell.View = GridsStyle.HeaderView;
                }
                );

            _headerCellLeftBorder = new Initialize<ICell>(
                _headerCell,
                GridInitializers.View(GridsStyle.HeaderLeftBorderView)
                );

            // Used for Expand and Item, whose header cell spans both header rows instead of having
            // a top label and a bottom label.
            _fullHeightHeaderCell = new Initialize<ICell>(
                _headerCell,
                cell => cell.RowSpan = HeaderRowsCount
                );

            _unmodifiableImmoCell = new Initialize<ICell>(
                cell =>
                {
                    cell.View = GridsStyle.LigneRowView;
                }
                );

            _unmodifiableImmoCellLeftBorder = new Initialize<ICell>(
                _unmodifiableImmoCell,
                GridInitializers.View(GridsStyle.LigneRowLeftBorderView)
                );

            _unmodifiableDetailCell = new Initialize<ICell>(
                cell =>
                {
                    cell.View = GridsStyle.RowView;
                }
                );
            _unmodifiableDetailCellLeftBorder = new Initialize<ICell>(
                _unmodifiableDetailCell,
                cell =>
                {
                    cell.View = GridsStyle.RowLeftBorderView;
                }
                );

            _unmodifiableMontantCell = new Initialize<ICell>(
                cell =>
                {
                    cell.View = GridsStyle.MontantLigneRowView;
                }
                );

            _unmodifiableMontantCellLeftBorder = new Initialize<ICell>(
                _unmodifiableDetailCell,
                GridInitializers.View(GridsStyle.MontantLigneRowLeftBorderView)
                );

            _unmodifiableDetailMontantCell = new Initialize<ICell>(
                cell =>
                {
                    cell.View = GridsStyle.MontantRowView;
                }
                );

            _unmodifiableDetailMontantCellLeftBorder = new Initialize<ICell>(
                cell =>
                {
                    cell.View = GridsStyle.MontantRowLeftBorderView;
                }
                );
        }

        /// <summary>
        /// Keeps the Item column filling whatever width the fixed-width columns leave.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ResizeColumns();
        }
        
        /// <summary>
        /// Builds the two fixed header rows. In row 0, Expand and Item span both rows, Coût spans
        /// columns 3 to 6, Amortissement cumulé spans 7 to 10, and an empty cell spans 11 to 12.
        /// Row 1 carries the label under each column.
        /// </summary>
        private void InitializeGrid()
        {
            GridsStyle.SetupFullRowSelectionWithFocus(grid1);

            // Redim leaves only the header rows; InitializeRows inserts the data rows later.
            grid1.Redim(HeaderRowsCount, ColumnsCount);
            grid1.FixedRows = HeaderRowsCount;

            _fullHeightHeaderCell.Get(grid1[0,ColumnExpand] = new Cell());
            _fullHeightHeaderCell.Get(grid1[0, ColumnItem] = new Cell("Item"));

            _headerCellLeftBorder.Get(grid1[0, ColumnTaux] = new Cell());
            _headerCellLeftBorder.Get(grid1[1, ColumnTaux] = new Cell("Taux"));
            _headerCellLeftBorder.Get(grid1[0, ColumnCoutInitial] = new Cell("Coût"), cell => cell.ColumnSpan = ColumnsCout);
            _headerCellLeftBorder.Get(grid1[0, ColumnAmortissementInitial] = new Cell("Amortissement cumulé"), cell => cell.ColumnSpan = ColumnsAmortissement);
            // The date headers use delegate models that format the period's start or end date each
            // time they are evaluated, instead of fixed text.
            _headerCellLeftBorder.Get(grid1[1, ColumnCoutInitial] = new Cell(), cell => cell.Model.ValueModel = new DelegateModel<string>(() => string.Format("Coût au {0}", _periodeProvider.PeriodeCourante.Debut.ToShortDateString())));
            
            _headerCell.Get(grid1[1, ColumnCoutAcquisition] = new Cell("Acquisition"));
            _headerCell.Get(grid1[1, ColumnCoutDisposition] = new Cell("Disposition"));
            _headerCell.Get(grid1[1, ColumnCoutFinal] = new Cell(), cell => cell.Model.ValueModel = new DelegateModel<string>(() => string.Format("Coût au {0}", _periodeProvider.PeriodeCourante.Fin.ToShortDateString())));

            _headerCellLeftBorder.Get(grid1[1, ColumnAmortissementInitial] = new Cell(), cell => cell.Model.ValueModel = new DelegateModel<string>(() => string.Format("Solde au {0}", _periodeProvider.PeriodeCourante.Debut.ToShortDateString())));
            _headerCell.Get(grid1[1, ColumnAmortissementDepense] = new Cell("Dépense"));
            _headerCell.Get(grid1[1, ColumnAmortissementDisposition] = new Cell("Disposition"));
            _headerCell.Get(grid1[1, ColumnAmortissementFinal] = new Cell(), cell => cell.Model.ValueModel = new DelegateModel<string>(() => string.Format("Solde au {0}", _periodeProvider.PeriodeCourante.Fin.ToShortDateString())));

            _headerCellLeftBorder.Get(grid1[0, ColumnDisposition] = new Cell(), cell => cell.ColumnSpan = ColumnsAutre);
            _headerCellLeftBorder.Get(grid1[1, ColumnDisposition] = new Cell("Disposition"));
            _headerCell.Get(grid1[1, ColumnPerteGain] = new Cell("Perte (gain)"));

            grid1.Rows[1].Height = DoubleLineHeight;

            // Set only after every header cell exists, so the ResizeColumns call below is the
            // first one that does any work.
            _initialized = true;
            
            ResizeColumns();
        }

        /// <summary>
        /// Gives every column except Item a fixed width and leaves the rest of the display width to
        /// Item, never less than DescriptionColumnMinimumWidth. Each line assigns a width and
        /// subtracts it in one expression. Example: with a display width of 1400 and a
        /// MontantColumnWidth of 100, the 11 amount columns plus the 16-pixel expand column take
        /// 1116, which leaves 284 for Item unless the minimum is larger.
        /// </summary>
        private void ResizeColumns()
        {
            if (!_initialized)
                return;

            int width = grid1.DisplayRectangle.Width;

            width -= grid1.Columns[ColumnExpand].Width = 16; //largeur constante pour la colonne qui permet d'expandre..
            width -= grid1.Columns[ColumnTaux].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnCoutInitial].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnCoutAcquisition].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnCoutDisposition].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnCoutFinal].Width = GridsStyle.MontantColumnWidth;

            width -= grid1.Columns[ColumnAmortissementInitial].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnAmortissementDisposition].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnAmortissementDepense].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnAmortissementFinal].Width = GridsStyle.MontantColumnWidth;

            width -= grid1.Columns[ColumnDisposition].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnPerteGain].Width = GridsStyle.MontantColumnWidth;

            grid1.Columns[ColumnItem].Width = Math.Max(width, GridsStyle.DescriptionColumnMinimumWidth);
        }

        /// <summary>
        /// Rebuilds all data rows from _lignes. The old detail handlers are disposed first, so they
        /// can no longer insert into or remove from rows that are about to be deleted.
        /// </summary>
        private void InitializeRows()
        {
            foreach (AnonymousHandlerCleaner handler in _handlers)
            {
                handler.Dispose();
            }
            _handlers.Clear();

            if (grid1.Rows.Count > HeaderRowsCount)
            {
                grid1.Rows.RemoveRange(HeaderRowsCount, grid1.Rows.Count - HeaderRowsCount);
            }

            // A lazy query over the current sous-lignes that skips SousLigneAcImmo. It is
            // enumerated twice, once to count the rows and once to build them.
            IEnumerable<ISousLigne> sousLignes =
                from l in _lignes
                from sl in l.SousLignes
                where !(sl is SousLigneAcImmo)
                select sl;

            // Each sous-ligne needs one row for itself plus one per detail, and one more row
            // follows all of them. For two sous-lignes with 3 and 0 details this gives (1 + 3) +
            // (1 + 0) + 1 = 6 rows, inserted from index 2. Because of the + 1 the total is at
            // least 1, and that extra row means grid1.Rows[index] exists when the last sous-ligne
            // sets its insertion point.
            int totalRows =
                (
                from sl in sousLignes
                select
                    1                               //la sousligne en soi est une ligne..
                    + sl.Details.Count()            //plus le nombre de détails qui s'ajoute à la ligne
                )
                .Sum() + 1;                         //une ligne de total pour la grille..

            if (totalRows > 0)
            {
                int rowIndex = HeaderRowsCount;
                // All rows are inserted in one block before any are filled. CreateSousLigneRow
                // then writes cells into the block and advances rowIndex through it.
                grid1.Rows.InsertRange(rowIndex, totalRows);
                foreach (ISousLigne sousLigne in sousLignes)
                {
                    CreateSousLigneRow(sousLigne, ref rowIndex);
                }
            }

            ResizeColumns();
        }

        /// <summary>
        /// Writes a sous-ligne's summary row at index and one row per DetailImmobilisation after
        /// it, leaving index at the first row past the group. It also registers handlers that keep
        /// the detail rows in step with later DetailAdded, DetailInserted and DetailRemoved events.
        /// The expand/collapse toggle on the summary row drives every detail row of the group.
        /// </summary>
        private void CreateSousLigneRow(ISousLigne sousLigne, ref int index)
        {
            // An object rather than a bool, so the click handler and every visibility closure of
            // this group share one flag. Groups start collapsed, so their detail rows are hidden
            // at first.
            var collapseState = new CollapseState(false);
            var visibilityMethods = new List<Action>();

            // Only DetailsImmo details are handled; any other kind stops the build with an
            // exception.
            DetailsImmo details = sousLigne.Details as DetailsImmo;
            if (details == null)
            {
                throw new NullReferenceException("details");
            }

            // Re-applies each detail row's visibility from collapseState. The list grows and
            // shrinks as details are added and removed.
            Action adjustVisibility = delegate
            {
                visibilityMethods.ForEach(delegate (Action m)
                    {
                        m.Invoke();
                    });
            };

            var adjustVisibilityController = new CustomEvents();
            // A click flips the state, updates every detail row of the group, recomputes the
            // column widths, and moves the selection off a row that has just been hidden.
            adjustVisibilityController.Click += delegate
            {
                collapseState.Expanded = !collapseState.Expanded;
                adjustVisibility.Invoke();
                ResizeColumns();
                FocusVisibleRow();
            };
            _unmodifiableImmoCell.Get(
                grid1[index, ColumnExpand] = new Cell(),
                cell =>
                {
                    // Replaces the Image model with ValueImage so the picture comes from the value
                    // model set just below.
                    cell.Model.RemoveModel(cell.Model.FindModel(typeof(SourceGrid3.Cells.Models.Image)));
                    cell.Model.AddModel(SourceGrid3.Cells.Models.ValueImage.Default);
                    cell.AddController(adjustVisibilityController);

                    cell.Model.ValueModel = new DelegateModel<Image>(
                        () =>
                        {
                            // Shows no image when the sous-ligne has no details. Take(1) tests for
                            // emptiness without counting every detail.
                            if (sousLigne.Details.Take(1).Count() <= 0)
                            {
                                return null;
                            }
                            return
                                collapseState.Expanded
                                ? GridsStyle.ExpandImage
                                : GridsStyle.CollapseImage;

                        }
                    );
                }
            );

            _unmodifiableImmoCell.Get(
                grid1[index, ColumnItem] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => sousLigne.Libelle
                    );
                }
            );

            _unmodifiableImmoCellLeftBorder.Get(
                grid1[index, ColumnTaux] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => details.Taux
                    );
                }
            );

            // Each summary amount is a sum over the group's details, starting from Montant.Zero.
            // For example, details with costs of 1000 and 250 give 1250 in this column, and an
            // empty group shows zero.
            _unmodifiableMontantCellLeftBorder.Get(
                grid1[index, ColumnCoutInitial] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => details.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.CoutAnP)
                    );
                }
            );

            _unmodifiableMontantCell.Get(
                grid1[index, ColumnCoutAcquisition] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => details.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.CoutAcquisition)
                    );
                }
            );

            _unmodifiableMontantCell.Get(
                grid1[index, ColumnCoutDisposition] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => details.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.CoutDisposition)
                    );
                }
            );

            _unmodifiableMontantCell.Get(
                grid1[index, ColumnCoutFinal] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => details.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.CoutAnC)
                    );
                }
            );

            _unmodifiableMontantCellLeftBorder.Get(
                grid1[index, ColumnAmortissementInitial] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => details.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.AmmSoldeAnP)
                    );
                }
            );

            _unmodifiableMontantCell.Get(
                grid1[index, ColumnAmortissementDepense] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => details.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.AmmDepense)
                    );
                }
            );

            _unmodifiableMontantCell.Get(
                grid1[index, ColumnAmortissementDisposition] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => details.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.AmmDisposition)
                    );
                }
            );

            _unmodifiableMontantCell.Get(
                grid1[index, ColumnAmortissementFinal] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => details.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.AmmSoldeAnC)
                    );
                }
            );

            _unmodifiableMontantCellLeftBorder.Get(
                grid1[index, ColumnDisposition] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => details.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.Disposition)
                    );
                }
            );

            _unmodifiableMontantCell.Get(
                grid1[index, ColumnPerteGain] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => details.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.PerteGain)
                    );
                }
            );

            // The summary row is finished; detail rows start on the next row.
            index++;

            RowInfo insertPoint = null; //No insert point because we must build the header rows first.
            // Both maps are keyed by detail so the remove handler can find the row and the
            // visibility action it must drop. A detail that arrives twice makes Dictionary.Add
            // throw.
            var detailRows = new Dictionary<DetailImmobilisation, RowInfo>();
            var detailVisibilityActions = new Dictionary<DetailImmobilisation, Action>();

            // The cleaner receives the handler and lambdas that attach it to, and detach it from,
            // both DetailAdded and DetailInserted, so one handler serves both events.
            _handlers.Add(//Collapsible and visible array management
                new AnonymousHandlerCleaner<EventHandler<DetailEventArgs>>(
                    delegate (object sender, DetailEventArgs e)
                    {
                        // Details of other types are ignored and never get a row.
                        DetailImmobilisation detail = e.Detail as DetailImmobilisation;
                        if (detail == null)
                            return;

                        // Inserts an empty row at insertPoint's current index, which pushes
                        // insertPoint down by one, then fills that row. newRowIndex keeps the new row's
                        // index because CreateDetailRow advances rowIndex. A detail always lands at
                        // the end of its sous-ligne's group, even when it comes from
                        // DetailInserted.
                        if (insertPoint != null)
                        {
                            int rowIndex = insertPoint.Index;
                            int newRowIndex = rowIndex;
                            grid1.Rows.Insert(rowIndex);
                            Action visibilityMethod = CreateDetailRow(detail, ref rowIndex, collapseState);
                            visibilityMethods.Add(visibilityMethod);
                            detailVisibilityActions.Add(detail, visibilityMethod);
                            detailRows.Add(detail, grid1.Rows[newRowIndex]);
                        }
                    },
                    handler => { details.DetailAdded += handler; details.DetailInserted += handler; },
                    handler => { details.DetailAdded -= handler; details.DetailInserted -= handler; }
                )
            );
            _handlers.Add(
                new AnonymousHandlerCleaner<EventHandler<DetailEventArgs>>(
                    delegate (object sender, DetailEventArgs e)
                    {
                        // Only details that received a row through this view are in the maps; for
                        // any other DetailImmobilisation the indexers throw KeyNotFoundException.
                        DetailImmobilisation detail = e.Detail as DetailImmobilisation;
                        if (detail == null)
                            return;
                        RowInfo detailRow = detailRows[detail];
                        Action visibilityMethod = detailVisibilityActions[detail];
                        detailRows.Remove(detail);
                        detailVisibilityActions.Remove(detail);
                        visibilityMethods.Remove(visibilityMethod);
                        // Removal uses the row's current index, read at this moment, since other
                        // rows may have shifted it since it was created.
                        grid1.Rows.Remove(detailRow.Index);
                        // The removed row may have held the selection, so focus is moved to the
                        // nearest visible row above.
                        FocusVisibleRow();
                    },
                    handler => details.DetailRemoved += handler,
                    handler => details.DetailRemoved -= handler
                )
            );

            // Builds rows for the details present now; these rows fill the block that
            // InitializeRows already inserted.
            foreach (IDetail d in details)
            {
                DetailImmobilisation detail = d as DetailImmobilisation;
                if (detail != null)
                {
                    //Le but de la manoeuvre : detailRows[detail]
                    int oldIndex = index;
                    Action visibilityMethod = CreateDetailRow(detail, ref index, collapseState);
                    visibilityMethods.Add(visibilityMethod);
                    detailVisibilityActions.Add(detail, visibilityMethod);
                    detailRows.Add(detail, grid1.Rows[oldIndex]);
                }
            }

            // Set only after the initial rows exist, which is what enables the insert handler. It
            // refers to the first row after this group, either the next sous-ligne's row or the
            // extra row at the end. New details are inserted just above it.
            insertPoint = grid1.Rows[index];
        }

        /// <summary>
        /// Fills one detail row at index with the detail's own values, shows or hides it according
        /// to rowCollapse, and advances index. It returns an action that re-applies visibility from
        /// the same rowCollapse whenever the group is toggled.
        /// </summary>
        private Action CreateDetailRow(DetailImmobilisation detail, ref int index, CollapseState rowCollapse)
        {
            //Unused cell
            _unmodifiableDetailCell.Get(grid1[index, ColumnExpand] = new Cell());

            _unmodifiableDetailCell.Get(
                grid1[index, ColumnItem] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => detail.Description
                    );
                }
            );

            _unmodifiableDetailCellLeftBorder.Get(
                grid1[index, ColumnTaux] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => detail.Taux
                    );
                }
            );

            _unmodifiableDetailMontantCellLeftBorder.Get(
                grid1[index, ColumnCoutInitial] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.CoutAnP
                    );
                }
            );

            _unmodifiableDetailMontantCell.Get(
                grid1[index, ColumnCoutAcquisition] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.CoutAcquisition
                    );
                }
            );

            _unmodifiableDetailMontantCell.Get(
                grid1[index, ColumnCoutDisposition] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.CoutDisposition
                    );
                }
            );

            _unmodifiableDetailMontantCell.Get(
                grid1[index, ColumnCoutFinal] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.CoutAnC
                    );
                }
            );

            _unmodifiableDetailMontantCellLeftBorder.Get(
                grid1[index, ColumnAmortissementInitial] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.AmmSoldeAnP
                    );
                }
            );

            _unmodifiableDetailMontantCell.Get(
                grid1[index, ColumnAmortissementDepense] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.AmmDepense
                    );
                }
            );

            _unmodifiableDetailMontantCell.Get(
                grid1[index, ColumnAmortissementDisposition] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.AmmDisposition
                    );
                }
            );

            _unmodifiableDetailMontantCell.Get(
                grid1[index, ColumnAmortissementFinal] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.AmmSoldeAnC
                    );
                }
            );

            _unmodifiableDetailMontantCellLeftBorder.Get(
                grid1[index, ColumnDisposition] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.Disposition
                    );
                }
            );

            _unmodifiableDetailMontantCell.Get(
                grid1[index, ColumnPerteGain] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.PerteGain
                    );
                }
            );

            // The RowInfo is captured rather than the index, so the returned action keeps
            // targeting this row after rows are inserted or removed above it.
            RowInfo row = grid1.Rows[index];

            // A new detail row follows the group's current state, so it is hidden while the group
            // is collapsed.
            _rowVisibilityManager.SetVisible(row, rowCollapse.Expanded);

            index++;

            return () => _rowVisibilityManager.SetVisible(row, rowCollapse.Expanded);
        }

        //Force focus sur le row visible le plus proche..
        private void FocusVisibleRow()
        {
            // Nothing to do when there is no selection, no active cell (row -1), an active row
            // past the end after removals, or an active row that is still visible.
            if (grid1.Selection == null)
                return;

            int row = grid1.Selection.ActivePosition.Row;
            int column = grid1.Selection.ActivePosition.Column;

            if (row == -1 || row >= grid1.Rows.Count)
                return;

            RowInfo rowInfo = grid1.Rows[row];
            if (rowInfo == null || _rowVisibilityManager.IsRowVisible(rowInfo))
                return;

            // Walks upward from the hidden row until a visible row accepts focus in the same
            // column. This view only hides detail rows, so the group's summary row stops the walk
            // at the latest. If no row accepts, the loop ends at -1 and the selection is left as
            // it was.
            while (row >= 0)
            {
                if (grid1.Rows[row] != null &&
                    _rowVisibilityManager.IsRowVisible(grid1.Rows[row]) &&
                    grid1.Selection.Focus(new Position(row, column)))
                    break;
                row--;
            }

        }

        #region IResettable Members

        /// <summary>
        /// Rebuilds the rows unconditionally; it neither checks nor clears _mustRefresh.
        /// </summary>
        public void Reset()
        {
            InitializeRows();
        }

        #endregion

        /// <summary>
        /// A mutable flag shared by reference among the closures of one sous-ligne group.
        /// </summary>
        private class CollapseState
        {
            public bool Expanded { get; set; }

            public CollapseState(bool expanded)
            {
                Expanded = expanded;
            }
        }

        #region Code généré par le concepteur de composants

        private IContainer components;
        /// <summary>
        /// The only child control, docked to fill the view.
        /// </summary>
        private Grid grid1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Detaches from the manager and the current chiffrier only when disposing is true.
            // Through UnregisterEvents this also unhooks every line in _lignes.
            if (disposing && _chiffrierManager != null)
            {
                _chiffrierManager.ChiffrierChanged -= ChiffrierManagerChiffrierChanged;
                if (_currentChiffrier != null)
                {
                    UnregisterEvents();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.grid1 = new SourceGrid3.Grid();
            this.SuspendLayout();
            // 
            // grid1
            // 
            this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid1.GridToolTipActive = true;
            this.grid1.Location = new System.Drawing.Point(0, 0);
            this.grid1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grid1.Name = "grid1";
            this.grid1.Size = new System.Drawing.Size(225, 231);
            this.grid1.SpecialKeys = ((SourceGrid3.GridSpecialKeys)(2032));
            this.grid1.StyleGrid = null;
            this.grid1.TabIndex = 0;
            // 
            // ImmobilisationsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.grid1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ImmobilisationsView";
            this.Size = new System.Drawing.Size(225, 231);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
