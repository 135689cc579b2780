/*
 * Shows the long-term debt details of the chiffrier manager's current chiffrier in an editable
 * grid (grid1), with a fixed five-row totals grid (grid2) docked beneath it. The view follows the
 * manager's ChiffrierChanged event, keeps the lines of type DetteLongTerme in _lignes, and sets
 * _mustRefresh whenever those lines or their sous-lignes change. It does not rebuild at once:
 * detail rows are rebuilt only when the control is entered with the flag set, or when Reset is
 * called. Each shown detail gets six rows whose cells read and write the detail through delegate
 * models, while every footer cell sums all shown details again each time it is read. The cell
 * templates must be built before the designer controls and the footer grid, and the constructor
 * calls them in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Commons;
using Commons.FormManagement;
using Commons.Objects;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using ZENBELIO.Controls.Chiffrier;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Views;

namespace ZENBELIO.UI.Chiffrier
{
    /// <summary>
    /// Keeps two event chains: manager to current chiffrier, and chiffrier to each tracked line. On
    /// every change along them the view only raises _mustRefresh.
    /// </summary>
    public class DettesView : UserControl, IResettable
    {
        /// <summary>
        /// grid1 has no fixed header rows. Every row it holds comes from CreateDetailRows.
        /// </summary>
        private const int HeaderRowsCount = 0;
        private const int ColumnsCount = 6;
        /// <summary>
        /// Each detail produces exactly this many rows. CreateDetailRows advances index six times,
        /// and InitializeRows sizes grid1 from this value, so the two must stay in step.
        /// </summary>
        private const int DetailRows = 6;
        /// <summary>
        /// Row count of grid2. InitializeFooter fills rows 0 to 4, and InitializeGrid sets grid2's
        /// height from these rows.
        /// </summary>
        private const int FooterRowsCount = 5;
        /// <summary>
        /// Column indexes shared by both grids. The footer lines up with the detail rows because
        /// both grids use the same indexes and the same widths from ResizeColumns.
        /// </summary>
        private const int ColumnLabelsTitre = 0;
        private const int ColumnValuesTitre = 1;
        private const int ColumnLabelsMontants = 2;
        private const int ColumnValuesMontants = 3;
        private const int ColumnLabelsAnnees = 4;
        private const int ColumnValuesAnnees = 5;
        readonly IPeriodeProvider _periodeProvider;
        /// <summary>
        /// A single editor instance is shared by every text cell, and _montantEditor by every
        /// amount cell, instead of one editor per cell.
        /// </summary>
        readonly TextBoxXEditor _textEditor = new TextBoxXEditor();
        readonly MontantEditor _montantEditor = new MontantEditor();
        readonly IChiffrierManager _chiffrierManager;
        /// <summary>
        /// Set by any line, sous-ligne or regeneration event, and cleared only after OnEnter
        /// rebuilds the rows.
        /// </summary>
        private bool _mustRefresh;
        private IChiffrier _currentChiffrier;
        /// <summary>
        /// The current chiffrier's DetteLongTerme lines. This view's LigneChanged handler is
        /// attached to each of them until the list is replaced.
        /// </summary>
        List<ILigne> _lignes;
        List<AnonymousHandlerCleaner> _handlers;
        /// <summary>
        /// Cell templates built in Initialize and applied through Get. The derived templates start
        /// from _headerCell or _montantUneditableCell and then change them.
        /// </summary>
        private Initialize<ICell> _headerCell;
        private Initialize<ICell> _headerRightAlignCell;
        private Initialize<ICell> _headerBoldCell;
        private Initialize<ICell> _textCell;
        private Initialize<ICell> _montantCell;
        private Initialize<ICell> _montantUneditableCell;
        /// <summary>
        /// Stays false until InitializeGrid has sized both grids, so ResizeColumns ignores earlier
        /// size changes.
        /// </summary>
        private bool _initialized;
        private System.ComponentModel.IContainer components;
        private Grid grid1;
        private Grid grid2;

        /// <summary>
        /// Initialize must run before InitializeGrid, because InitializeFooter applies the
        /// templates it creates. This constructor does not set _periodeProvider or
        /// _chiffrierManager; the overload below does.
        /// </summary>
        public DettesView()
        {
            _handlers = new List<AnonymousHandlerCleaner>();
            _lignes = new List<ILigne>();
            _mustRefresh = true;
            Initialize();
            InitializeComponent();
            InitializeGrid();
            // The designer gives both grids Tab among their SpecialKeys. Clearing that flag here
            // stops the grids from handling Tab themselves.
            grid1.SpecialKeys &= ~GridSpecialKeys.Tab;
            grid2.SpecialKeys &= ~GridSpecialKeys.Tab;
            grid1.Controller.AddController(new ClipboardController());
            grid1.Controller.AddController(GridHomeEndController.Default);
            grid2.Controller.AddController(new ClipboardController());
            grid2.Controller.AddController(GridHomeEndController.Default);
            // Leaving a grid clears its selection, so a highlighted cell does not remain in a grid
            // that no longer has focus.
            grid1.Leave += Grid1Leave;
            grid2.Leave += Grid2Leave;
        }

        void Grid2Leave(object sender, EventArgs e)
        {
            grid2.Selection.Clear();
            grid2.Selection.Reset();
        }

        void Grid1Leave(object sender, EventArgs e)
        {
            grid1.Selection.Clear();
            grid1.Selection.Reset();
        }

        /// <summary>
        /// Both dependencies are required. The footer's period labels and the row rebuild both read
        /// them later.
        /// </summary>
        public DettesView(IPeriodeProvider periodeProvider, IChiffrierManager chiffrierManager)
            : this()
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
            // _currentChiffrier is set before the handler runs, so the first call passes through
            // UnregisterEvents and then RegisterEvents. That path fills _lignes and raises
            // _mustRefresh.
            _currentChiffrier = chiffrierManager.Chiffrier;

            _chiffrierManager.ChiffrierChanged += ChiffrierManagerChiffrierChanged;
            ChiffrierManagerChiffrierChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The finalizer detaches from the manager. If a chiffrier is still current, it also runs
        /// UnregisterEvents, which sets _currentChiffrier to null and detaches and clears the
        /// tracked lines.
        /// </summary>
        ~DettesView()
        {
            if (_chiffrierManager != null)
            {
                _chiffrierManager.ChiffrierChanged -= ChiffrierManagerChiffrierChanged;
            }
            if (_currentChiffrier != null)
            {
                UnregisterEvents();
            }
        }

        /// <summary>
        /// The order matters. The old chiffrier is detached before the field is replaced, and
        /// RegisterEvents runs only when the manager now returns a chiffrier. With a null
        /// chiffrier, _lignes stays empty after UnregisterEvents.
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

        private void RegisterEvents()
        {
            _currentChiffrier.LignesRegenerated += CurrentChiffrierLignesRegenerated;
            CurrentChiffrierLignesRegenerated(this, EventArgs.Empty);
        }

        /// <summary>
        /// _currentChiffrier is set to null before the regeneration handler runs, so the handler
        /// clears _lignes without filling it again.
        /// </summary>
        private void UnregisterEvents()
        {
            _currentChiffrier.LignesRegenerated -= CurrentChiffrierLignesRegenerated;
            _currentChiffrier = null;
            CurrentChiffrierLignesRegenerated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Detaches from the previous lines before clearing the list, so lines that are no longer
        /// tracked stop marking this view dirty. It then picks the DetteLongTerme lines of the
        /// current chiffrier, if there is one, and attaches to them. It does not rebuild; it only
        /// sets the refresh flag.
        /// </summary>
        private void CurrentChiffrierLignesRegenerated(object sender, EventArgs e)
        {
            foreach (ILigne ligne in _lignes)
            {
                // LigneChanged handles sous-ligne additions, sous-ligne removals and line changes
                // alike, so the three subscriptions must be added and removed together.
                ligne.SousLigneAdded -= LigneChanged;
                ligne.SousLigneRemoved -= LigneChanged;
                ligne.LigneChanged -= LigneChanged;
            }
            _lignes.Clear();
            if (_currentChiffrier != null)
            {
                _lignes.AddRange(_currentChiffrier.Lignes.Where(l => l.Model.LigneType == LigneType.DetteLongTerme));
            }
            foreach (ILigne ligne in _lignes)
            {
                ligne.SousLigneAdded += LigneChanged;
                ligne.SousLigneRemoved += LigneChanged;
                ligne.LigneChanged += LigneChanged;
            }
            _mustRefresh = true;
        }

        /// <summary>
        /// Adding or removing a sous-ligne changes how many details exist. For that reason the
        /// whole row set is marked for rebuild, not just a single row.
        /// </summary>
        private void LigneChanged(object sender, EventArgs e)
        {
            _mustRefresh = true;
        }

        /// <summary>
        /// Rebuilds are put off until the user enters the control. Many line events in a row then
        /// cost one rebuild.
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
        /// Keeps the description column filling the width that the fixed columns leave.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ResizeColumns();
        }

        /// <summary>
        /// Builds the cell templates before any cell exists. It also sets the control's background
        /// to the row style color, so the space around the grids matches the header cells.
        /// </summary>
        private void Initialize()
        {
            this.BackColor = GridsStyle.LigneRowView.BackColor;
            _headerCell = new Initialize<ICell>(
                cell =>
                    {
                        // Header cells use a small sans-serif font, wrapped text and no border.
                        // The Unselectable controller is added to each of them.
                        cell.View = new Cell(GridsStyle.LigneRowView)
                                        {
                                            Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7),
                                            TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft,
                                            Border = DevAge.Drawing.RectangleBorder.NoBorder,
                                            WordWrap = true
                                        };
                        cell.AddController(Unselectable.Default);
                    });
            // Builds on _headerCell. The lambda copies the view already on the cell and changes
            // only the alignment, so the base template's view must be in place first.
            _headerRightAlignCell = new Initialize<ICell>(
                _headerCell,
                cell => cell.View = new Cell(cell.View as Cell)
                                        {
                                            TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight
                                        });
            // Builds on _headerCell in the same way as above, using a bold version of the
            // inherited view's font.
            _headerBoldCell = new Initialize<ICell>(
                _headerCell,
                cell => cell.View = new Cell(cell.View as Cell)
                                        {
                                            Font = new System.Drawing.Font(cell.View.Font, System.Drawing.FontStyle.Bold),
                                        });
            // Text cells align to the top left and wrap. This suits the Description cell, which
            // spans four rows.
            _textCell = new Initialize<ICell>(
                cell =>
                    {
                        cell.View = new Cell(GridsStyle.RowView)
                                        {
                                            TextAlignment = DevAge.Drawing.ContentAlignment.TopLeft,
                                            WordWrap = true,
                                        };
                        cell.Editor = _textEditor;
                    });
            // Read-only amount cells use the amount row style and have no editor. _montantCell
            // adds the shared amount editor on top of this.
            _montantUneditableCell = new Initialize<ICell>(
                cell => cell.View = GridsStyle.MontantRowView
            );
            _montantCell = new Initialize<ICell>(
                _montantUneditableCell,
                cell => cell.Editor = _montantEditor
            );
        }

        /// <summary>
        /// Sets up single-cell selection on both grids and gives them their sizes. grid1 starts
        /// with zero rows, and grid2 gets its five footer rows filled at once.
        /// </summary>
        private void InitializeGrid()
        {
            GridsStyle.SetupSingleCellSelectionWithFocus(grid1);
            GridsStyle.SetupSingleCellSelectionWithFocus(grid2);
            grid1.Redim(HeaderRowsCount, ColumnsCount);
            grid2.Redim(FooterRowsCount, ColumnsCount);

            InitializeFooter();
            // Set before the first ResizeColumns call, so that call and any later ones actually
            // size the columns.
            _initialized = true;

            // Sets grid2's height to the sum of its row heights, so the bottom-docked footer shows
            // all five rows with no scrolling.
            grid2.Height = grid2.Rows.OfType<RowInfo>().Aggregate(0, (h, r) => h + r.Height);
            ResizeColumns();
        }

        /// <summary>
        /// Builds the footer once. Each value cell uses a delegate model that runs GetDetails again
        /// on every read, so the totals follow edits and line changes without rebuilding grid2.
        /// </summary>
        private void InitializeFooter()
        {
            // Rows 0 and 1 of column 0 are one merged label. Row 2 of that column shows the count.
            _headerCell.Get(
                grid2[0, ColumnLabelsTitre] = new SourceGrid3.Cells.Real.Cell("Nbre de dettes"),
                cell => cell.RowSpan = 2
            );
            _headerCell.Get(
                grid2[2, ColumnLabelsTitre] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    // Counts only the details that GetDetails keeps, meaning those with a nonzero
                    // amount.
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => GetDetails().Count());
                }
            );
            // Footer labels in the title-value column span two columns, covering the amount-label
            // column as well, because the footer has no separate label for each amount.
            Initialize<ICell> footerLabelCell = new Initialize<ICell>(
                _headerRightAlignCell,
                cell => cell.ColumnSpan = 2
            );
            footerLabelCell.Get(
                grid2[0, ColumnValuesTitre] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => string.Format("Solde au {0}", _periodeProvider.PeriodeCourante.Debut.ToShortDateString()));
                }
            );
            footerLabelCell.Get(
                grid2[1, ColumnValuesTitre] = new SourceGrid3.Cells.Real.Cell("Nouveaux emprunts")
            );
            footerLabelCell.Get(
                grid2[2, ColumnValuesTitre] = new SourceGrid3.Cells.Real.Cell("Capital remboursé")
            );
            footerLabelCell.Get(
                grid2[3, ColumnValuesTitre] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => string.Format("Solde au {0}", _periodeProvider.PeriodeCourante.Fin.ToShortDateString()));
                }
            );
            footerLabelCell.Get(
                grid2[4, ColumnValuesTitre] = new SourceGrid3.Cells.Real.Cell("Renégociable au cours du prochain exercice")
            );
            _montantUneditableCell.Get(
                grid2[0, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    // Each total adds up one field across the details GetDetails keeps, starting
                    // from Montant.Zero. With no details, each total is Montant.Zero.
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.SoldeAnP));
                }
            );
            _montantUneditableCell.Get(
                grid2[1, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.NewEmprunt));
                }
            );
            _montantUneditableCell.Get(
                grid2[2, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.CapitalRembourse));
                }
            );
            _montantUneditableCell.Get(
                grid2[3, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.SoldeAnC));
                }
            );
            _montantUneditableCell.Get(
                grid2[4, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.Renegociable));
                }
            );
            _headerCell.Get(
                grid2[0, ColumnLabelsAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => _periodeProvider.PeriodeCourante.Fin.Year + 1);
                }
            );
            _headerCell.Get(
                grid2[1, ColumnLabelsAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => _periodeProvider.PeriodeCourante.Fin.Year + 2);
                }
            );
            _headerCell.Get(
                grid2[2, ColumnLabelsAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => _periodeProvider.PeriodeCourante.Fin.Year + 3);
                }
            );
            _headerCell.Get(
                grid2[3, ColumnLabelsAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => _periodeProvider.PeriodeCourante.Fin.Year + 4);
                }
            );
            _headerCell.Get(
                grid2[4, ColumnLabelsAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => _periodeProvider.PeriodeCourante.Fin.Year + 5);
                }
            );
            _montantUneditableCell.Get(
                grid2[0, ColumnValuesAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    // Yearly short-term capital totals. Row n adds up CapitalPortionCT(n+1) across
                    // all details.
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.CapitalPortionCT1));
                }
            );
            _montantUneditableCell.Get(
                grid2[1, ColumnValuesAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.CapitalPortionCT2));
                }
            );
            _montantUneditableCell.Get(
                grid2[2, ColumnValuesAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.CapitalPortionCT3));
                }
            );
            _montantUneditableCell.Get(
                grid2[3, ColumnValuesAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.CapitalPortionCT4));
                }
            );
            _montantUneditableCell.Get(
                grid2[4, ColumnValuesAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.CapitalPortionCT5));
                }
            );
        }

        /// <summary>
        /// Sizes both grids with the same widths so footer columns line up with detail columns. It
        /// does nothing until InitializeGrid has finished.
        /// </summary>
        private void ResizeColumns()
        {
            if (!_initialized)
            {
                return;
            }

            ResizeColumns(grid1);
            ResizeColumns(grid2);
        }

        private void ResizeColumns(Grid grid)
        {
            // Both grids are measured against grid1's display width, not their own, so both get
            // the same column widths.
            int remainingWidth = grid1.DisplayRectangle.Width;
            // Each fixed column is given a multiple of MontantColumnWidth, and that width is taken
            // away from what remains. The multiples are 1, 1.5, 1, 0.5 and 1, with the 1.5 and 0.5
            // cases cut to whole numbers. For example, with MontantColumnWidth 100 and a width of
            // 800, the fixed columns take 500 and the title-value column gets 300.
            remainingWidth -= grid.Columns[ColumnLabelsTitre].Width = GridsStyle.MontantColumnWidth;
            remainingWidth -= grid.Columns[ColumnLabelsMontants].Width = (int)(GridsStyle.MontantColumnWidth * 1.5);
            remainingWidth -= grid.Columns[ColumnValuesMontants].Width = GridsStyle.MontantColumnWidth;
            remainingWidth -= grid.Columns[ColumnLabelsAnnees].Width = (int)(GridsStyle.MontantColumnWidth * 0.5);
            remainingWidth -= grid.Columns[ColumnValuesAnnees].Width = GridsStyle.MontantColumnWidth;
            // The title-value column gets what is left but never less than
            // DescriptionColumnMinimumWidth. On a narrow grid the total width can therefore be
            // larger than the display width.
            grid.Columns[ColumnValuesTitre].Width = Math.Max(remainingWidth, GridsStyle.DescriptionColumnMinimumWidth);
        }

        /// <summary>
        /// Rebuilds every detail row from scratch. It disposes and empties the _handlers cleaners,
        /// removes all rows of grid1, inserts the rows needed for the details found now, and fills
        /// them six at a time.
        /// </summary>
        private void InitializeRows()
        {
            foreach (AnonymousHandlerCleaner cleaner in _handlers)
            {
                cleaner.Dispose();
            }
            _handlers.Clear();
            if (grid1.Rows.Count > 0)
            {
                // RemoveRange is only called when grid1 has rows.
                grid1.Rows.RemoveRange(0, grid1.Rows.Count);
            }
            // GetDetails is lazy. The query runs once for Count and again in the foreach, so both
            // passes see the lines as they are now.
            var details = GetDetails();
            // Six rows per detail. Three details, for example, need 18 rows, inserted in one call
            // before any cell is set.
            int rowCount = details.Count() * DetailRows;
            if (rowCount > 0)
            {
                int index = 0;
                grid1.Rows.InsertRange(index, rowCount);
                foreach (DetailDetteLongTerme detail in details)
                {
                    CreateDetailRows(detail, ref index);
                }
            }
            ResizeColumns();
        }

        /// <summary>
        /// Flattens the sous-lignes of every tracked line. For each one it takes the first entry of
        /// its details when those details are IDetails&lt;DetailDetteLongTerme&gt;, and skips any
        /// other kind or an empty set. A detail is kept only if one or more of its bilan, operation
        /// or comparatif debits or credits differ from Montant.Zero, so an all-zero detail shows
        /// neither rows nor totals.
        /// </summary>
        private IEnumerable<DetailDetteLongTerme> GetDetails()
        {
            return _lignes
                .SelectMany(l => l.SousLignes)
                .Select(sl => sl.Details as IDetails<DetailDetteLongTerme>)
                .Where(d => d != null)
                .Select(d => d.FirstOrDefault())
                .Where(
            d => d != null && (
                d.BilanCredit != Montant.Zero ||
                d.BilanDebit != Montant.Zero ||
                d.OperationCredit != Montant.Zero ||
                d.OperationDebit != Montant.Zero ||
                d.ComparatifCredit != Montant.Zero ||
                d.ComparatifDebit != Montant.Zero));
        }

        /// <summary>
        /// Writes six rows for one detail, starting at index, and leaves index just past them. The
        /// editable amount cells read and write the detail's fields directly, and Delete resets a
        /// field to zero, or to an empty string for the description.
        /// </summary>
        private void CreateDetailRows(DetailDetteLongTerme detail, ref int index)
        {
            _headerBoldCell.Get(grid1[index, ColumnLabelsTitre] = new SourceGrid3.Cells.Real.Cell());
            _headerBoldCell.Get(
                grid1[index, ColumnValuesTitre] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    // The title row shows the sous-ligne's NoLigne in bold. Column 0 and column 2
                    // hold empty bold cells.
                    cell.Model.ValueModel = new DelegateModel<string>(() => detail.Parent.SousLigne.NoLigne);
                });
            _headerBoldCell.Get(grid1[index, ColumnLabelsMontants] = new SourceGrid3.Cells.Real.Cell());
            _headerCell.Get(
                grid1[index, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell("Portion court terme"),
                cell =>
                {
                    // "Portion court terme" spans the amount-value column and the two year
                    // columns, to head the yearly breakdown below it.
                    cell.ColumnSpan = 3;
                    cell.View = new Cell(cell.View as Cell)
                                    {
                                        TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight,
                                    };
                });
            index++;
            _headerCell.Get(grid1[index, ColumnLabelsTitre] = new SourceGrid3.Cells.Real.Cell("Nom"));
            _headerBoldCell.Get(
                grid1[index, ColumnValuesTitre] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(() => detail.Parent.SousLigne.Libelle);
                });
            _headerCell.Get(
                grid1[index, ColumnLabelsMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => string.Format("Solde au {0}", _periodeProvider.PeriodeCourante.Debut.ToShortDateString()));
                }
            );
            // Editable opening balance. The setter writes straight into the detail, and the footer
            // total in the same column picks it up the next time it is read.
            _montantCell.Get(
                grid1[index, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.SoldeAnP,
                        v => detail.SoldeAnP = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () => detail.SoldeAnP = Montant.Zero));
                }
            );
            _headerCell.Get(
                grid1[index, ColumnLabelsAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(() => _periodeProvider.PeriodeCourante.Fin.Year + 1);
                }
            );
            _montantCell.Get(
                grid1[index, ColumnValuesAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.CapitalPortionCT1,
                        v => detail.CapitalPortionCT1 = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () => detail.CapitalPortionCT1 = Montant.Zero));
                }
            );
            index++;
            _headerCell.Get(grid1[index, ColumnLabelsTitre] = new SourceGrid3.Cells.Real.Cell("Description"));
            _textCell.Get(
                grid1[index, ColumnValuesTitre] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    // The description cell spans rows 2 to 5 of this detail in the title-value
                    // column. The rows below therefore leave that column unset.
                    cell.RowSpan = 4;
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => detail.Description,
                        v => detail.Description = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () => detail.Description = string.Empty));
                }
            );
            _headerCell.Get(grid1[index, ColumnLabelsMontants] = new SourceGrid3.Cells.Real.Cell("Nouveaux emprunts"));
            _montantCell.Get(
                grid1[index, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.NewEmprunt,
                        v => detail.NewEmprunt = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () => detail.NewEmprunt = Montant.Zero));
                }
            );
            _headerCell.Get(
                grid1[index, ColumnLabelsAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(() => _periodeProvider.PeriodeCourante.Fin.Year + 2);
                }
            );
            _montantCell.Get(
                grid1[index, ColumnValuesAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.CapitalPortionCT2,
                        v => detail.CapitalPortionCT2 = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () => detail.CapitalPortionCT2 = Montant.Zero));
                }
            );
            index++;
            // The span above covers this row's title-value column, so only the label and amount
            // columns are set here.
            _headerCell.Get(grid1[index, ColumnLabelsTitre] = new SourceGrid3.Cells.Real.Cell());
            _headerCell.Get(grid1[index, ColumnLabelsMontants] = new SourceGrid3.Cells.Real.Cell("Capital remboursé"));
            _montantCell.Get(
                grid1[index, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.CapitalRembourse,
                        v => detail.CapitalRembourse = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () => detail.CapitalRembourse = Montant.Zero));
                }
            );
            _headerCell.Get(
                grid1[index, ColumnLabelsAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(() => _periodeProvider.PeriodeCourante.Fin.Year + 3);
                }
            );
            _montantCell.Get(
                grid1[index, ColumnValuesAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.CapitalPortionCT3,
                        v => detail.CapitalPortionCT3 = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () => detail.CapitalPortionCT3 = Montant.Zero));
                }
            );
            index++;
            _headerCell.Get(grid1[index, ColumnLabelsTitre] = new SourceGrid3.Cells.Real.Cell());
            _headerCell.Get(
                grid1[index, ColumnLabelsMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(
                        () => string.Format("Solde au {0}", _periodeProvider.PeriodeCourante.Fin.ToShortDateString()));
                }
            );
            // The closing balance is read-only: it has a getter, no setter, no editor and no
            // Delete controller.
            _montantUneditableCell.Get(
                grid1[index, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.SoldeAnC);
                }
            );
            _headerCell.Get(
                grid1[index, ColumnLabelsAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<string>(() => _periodeProvider.PeriodeCourante.Fin.Year + 4);
                }
            );
            _montantCell.Get(
                grid1[index, ColumnValuesAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.CapitalPortionCT4,
                        v => detail.CapitalPortionCT4 = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () => detail.CapitalPortionCT4 = Montant.Zero));
                }
            );
            index++;
            _headerCell.Get(grid1[index, ColumnLabelsTitre] = new SourceGrid3.Cells.Real.Cell());
            _headerCell.Get(grid1[index, ColumnLabelsMontants] = new SourceGrid3.Cells.Real.Cell("Renégo. prochain ex."));
            _montantCell.Get(
                grid1[index, ColumnValuesMontants] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.Renegociable,
                        v => detail.Renegociable = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () => detail.Renegociable = Montant.Zero));
                }
            );
            _headerCell.Get(
                grid1[index, ColumnLabelsAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    // The year labels in the detail rows count from Fin.Year + 1 to + 5, the same
                    // as in the footer, and go with CapitalPortionCT1 to CapitalPortionCT5.
                    cell.Model.ValueModel = new DelegateModel<string>(() => _periodeProvider.PeriodeCourante.Fin.Year + 5);
                }
            );
            _montantCell.Get(
                grid1[index, ColumnValuesAnnees] = new SourceGrid3.Cells.Real.Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new DelegateModel<Montant>(
                        () => detail.CapitalPortionCT5,
                        v => detail.CapitalPortionCT5 = v);
                    cell.AddController(new KeyDownController(Keys.Delete, () => detail.CapitalPortionCT5 = Montant.Zero));
                }
            );
            // This final step leaves index on the first row of the next detail.
            index++;
        }

        #region IResettable Implementation

        /// <summary>
        /// Rebuilds the rows at once, whatever the state of the flag. _mustRefresh is not cleared
        /// here, so a pending refresh still runs at the next OnEnter.
        /// </summary>
        public void Reset()
        {
            InitializeRows();
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components and is disposed only when disposing is
            // true.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && _chiffrierManager != null)
            {
                // Only the handlers go: the tracked lines stay, so what the view showed still reads.
                _chiffrierManager.ChiffrierChanged -= ChiffrierManagerChiffrierChanged;
                if (_currentChiffrier != null)
                {
                    // Detached separately, because UnregisterEvents would also set
                    // _currentChiffrier to null and empty _lignes.
                    _currentChiffrier.LignesRegenerated -= CurrentChiffrierLignesRegenerated;
                }
                foreach (ILigne ligne in _lignes)
                {
                    ligne.SousLigneAdded -= LigneChanged;
                    ligne.SousLigneRemoved -= LigneChanged;
                    ligne.LigneChanged -= LigneChanged;
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// grid1 is added before grid2, so it comes first in the z-order and is docked last. It
        /// fills the space left above the bottom-docked footer grid2. The Tab flag set here on both
        /// grids is removed again in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            grid1 = new Grid();
            grid2 = new Grid();
            SuspendLayout();
            // 
            // grid1
            // 
            grid1.Dock = DockStyle.Fill;
            grid1.GridToolTipActive = true;
            grid1.Location = new System.Drawing.Point(0, 0);
            grid1.Margin = new Padding(4, 5, 4, 5);
            grid1.Name = "grid1";
            grid1.Size = new System.Drawing.Size(225, 165);
            grid1.SpecialKeys = GridSpecialKeys.Delete
                                | GridSpecialKeys.Arrows
                                | GridSpecialKeys.Tab
                                | GridSpecialKeys.PageDownUp
                                | GridSpecialKeys.Enter
                                | GridSpecialKeys.Escape
                                | GridSpecialKeys.Control;
            grid1.StyleGrid = null;
            grid1.TabIndex = 0;
            // 
            // grid2
            // 
            grid2.Dock = DockStyle.Bottom;
            grid2.GridToolTipActive = true;
            grid2.Location = new System.Drawing.Point(0, 165);
            grid2.Margin = new Padding(4, 5, 4, 5);
            grid2.Name = "grid2";
            grid2.Size = new System.Drawing.Size(225, 66);
            grid2.SpecialKeys = GridSpecialKeys.Delete
                                | GridSpecialKeys.Arrows
                                | GridSpecialKeys.Tab
                                | GridSpecialKeys.PageDownUp
                                | GridSpecialKeys.Enter
                                | GridSpecialKeys.Escape
                                | GridSpecialKeys.Control;
            grid2.StyleGrid = null;
            grid2.TabIndex = 4;
            // 
            // DettesView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(grid1);
            Controls.Add(grid2);
            Margin = new Padding(4, 5, 4, 5);
            Name = "DettesView";
            Size = new System.Drawing.Size(225, 231);
            ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
