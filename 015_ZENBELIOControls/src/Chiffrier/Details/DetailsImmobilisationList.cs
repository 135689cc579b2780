/*
 * Builds an editable SourceGrid table of fixed-asset detail rows, with 17 columns covering rate,
 * acquisition date, cost movements, accumulated depreciation, net book value and disposal gain or
 * loss. InitializeGrid writes header rows 0 to 3. Rows 0 to 2 hold group and column captions, some
 * of which read dates from the static PeriodeProvider each time they are drawn. Row 3 holds totals
 * that are summed again over Details on every read. CreateDetailRow binds each cell to one
 * DetailImmobilisation through getter and setter closures, so edits go straight into the detail
 * and repaints show recomputed values. CreateOptionalRow adds a zero-valued entry row whose first
 * edit asks Details to create a new detail. Rate edits call ResizeColumns, which shows or hides
 * the acquisition date column, and the calculator link raises CalculImmobilisationRequested for
 * the detail stored by GetFirstDetail.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using DevAge.Drawing;

using Commons.Objects;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;

using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Immobilisation;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Validators;

using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Views;

using ZENBELIO.Data.Chiffrier;

using LinkView = SourceGrid3.Cells.Views.Link;
using RealCell = SourceGrid3.Cells.Real.Cell;
using RealLink = SourceGrid3.Cells.Real.Link;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    /// <summary>
    /// Column indices, header row counts and cell initializers are fixed here, and the base class
    /// receives them through the sealed overrides below.
    /// </summary>
    public class DetailsImmobilisationList : DetailsGridGeneric<DetailImmobilisation>
    {
        #region private fields

        /// <summary>
        /// Written only by GetFirstDetail and read only by the calculator link's click handler, so
        /// the event carries whatever detail was last passed to GetFirstDetail, or null if it was
        /// never called.
        /// </summary>
        private DetailImmobilisation detailImmobilisation;

        /// <summary>
        /// Columns run from 0 to 16 and must stay consistent with COLUMNS_COUNT. InitializeGrid
        /// also uses the literals 3 to 9 for these same columns, so renumbering a constant means
        /// updating those literals as well.
        /// </summary>
        private const int DELETE_COLUMN = 0;
        private const int GRAND_LIVRE_COLUMN = 1;
        private const int DESCRIPTION_COLUMN = 2;
        private const int TAUX_COLUMN = 3;
        private const int DATE_ACQUISITION = 4;
        private const int COUT_PRECEDENT_COLUMN = 5;
        private const int COUT_ACQUISITION_COLUMN = 6;
        private const int MONTANT_DECAISSE = 7;
        private const int COUT_DISPOSITION_COLUMN = 8;
        private const int COUT_COURANT_COLUMN = 9;
        private const int AMORTISSEMENT_PRECEDENT_COLUMN = 10;
        private const int AMORTISSEMENT_DEPENSE_COLUMN = 11;
        private const int AMORTISSEMENT_DISPOSITION_COLUMN = 12;
        private const int AMORTISSEMENT_COURANT_COLUMN = 13;
        private const int VALEUR_NETTE_COMPTABLE = 14;
        private const int DISPOSITION_COLUMN = 15;
        private const int GAIN_COLUMN = 16;

        private const int HEADER_ROW_START = 1;
        private const int COLUMNS_COUNT = 17;
        /// <summary>
        /// InitializeGrid fills rows 0 through 3, so these four header rows end with the totals row
        /// at index 3.
        /// </summary>
        private const int HEADER_ROWS_COUNT = 4;

        #endregion

        #region properties

        /// <summary>
        /// Static, so every instance shares one provider. The header caption delegates dereference
        /// PeriodeProvider.PeriodeCourante each time they are read, so it must be assigned before
        /// those cells are drawn, or drawing throws NullReferenceException.
        /// </summary>
        public static IPeriodeProvider PeriodeProvider { get; set; }

        /// <summary>
        /// Sealed so that derived grids cannot change a layout that the hard-coded cell indices in
        /// this class depend on.
        /// </summary>
        protected sealed override int HeaderRowStart
        {
            get
            {
                return HEADER_ROW_START;
            }
        }

        protected sealed override int HeaderRowsCount
        {
            get
            {
                return HEADER_ROWS_COUNT;
            }
        }

        protected sealed override int ColumnsCount
        {
            get
            {
                return COLUMNS_COUNT;
            }
        }

        protected sealed override int DeleteColumn
        {
            get
            {
                return DELETE_COLUMN;
            }
        }

        protected sealed override int DescriptionColumn
        {
            get
            {
                return DESCRIPTION_COLUMN;
            }
        }

        protected sealed override int GrandLivreColumn
        {
            get
            {
                return GRAND_LIVRE_COLUMN;
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Raised synchronously from the header link. Handlers receive the stored detail and may
        /// change it before the grid repaints.
        /// </summary>
        public event EventHandler<ImmoAmortissementEventArgs> CalculImmobilisationRequested;

        #endregion

        #region controllers

        /// <summary>
        /// Guards only the copy of the event delegate in OnCalculImmobilisationRequested.
        /// Subscribing and unsubscribing do not take this lock.
        /// </summary>
        private readonly object eventLock = new object();

        /// <summary>
        /// Shown as a linked control at grid position (0, 0). OnDetailsChanged keeps its Details in
        /// step with this grid's Details.
        /// </summary>
        private readonly DetailsImmoOptions _detailsImmoOptions = new DetailsImmoOptions();
        /// <summary>
        /// The three editors are each shared by every cell built from the matching initializer,
        /// across all rows.
        /// </summary>
        private readonly MonthYearEditor monthYearEditor = new MonthYearEditor();
        private readonly MontantEditor _montantEditor = new MontantEditor();
        private readonly TauxAmortissementEditor _tauxAmortissementEditor = new TauxAmortissementEditor();

        #endregion
        #region initializers
        /// <summary>
        /// Reusable cell setups. Each one combines the montant row view with one editor, and the
        /// LeftBorder variants also apply GridsStyle.MontantRowLeftBorderView.
        /// </summary>
        private readonly Initialize<ICell> _montantCell;
        private readonly Initialize<ICell> _tauxCell;
        private readonly Initialize<ICell> _dateAcquisitionCell;
        private readonly Initialize<ICell> _montantCellLeftBorder;
        private readonly Initialize<ICell> _tauxCellLeftBorder;
        #endregion

        #region constructors

        /// <summary>
        /// Builds the initializer chains once per instance, so the per-row methods only need to
        /// pass a new cell and any row-specific setup.
        /// </summary>
        public DetailsImmobilisationList()
        {
            var leftBaseCell = new Initialize<ICell>(
                cell => { cell.View = GridsStyle.MontantRowView; }
                );
            
            _montantCell = new Initialize<ICell>(
                leftBaseCell,
                cell => { cell.Editor = _montantEditor; }
                );

            _tauxCell = new Initialize<ICell>(
                leftBaseCell,
                cell => { cell.Editor = _tauxAmortissementEditor; }
                );

            _dateAcquisitionCell = new Initialize<ICell>(
                leftBaseCell,
                cell => { cell.Editor = monthYearEditor; }
                );

            // Reuses _montantCell for the editor and adds a view initializer for the left-border
            // style, which marks the first column of a group such as the cost or depreciation
            // block.
            _montantCellLeftBorder = new Initialize<ICell>(
                _montantCell,
                GridInitializers.View(GridsStyle.MontantRowLeftBorderView)
                );
            _tauxCellLeftBorder = new Initialize<ICell>(
                _tauxCell,
                GridInitializers.View(GridsStyle.MontantRowLeftBorderView)
                );

            // Every editor attached to cells is registered here, once per instance.
            RegisterEditor(_montantEditor);
            RegisterEditor(_tauxAmortissementEditor);
            RegisterEditor(monthYearEditor);
        }

        #endregion

        #region private methods

        /// <summary>
        /// When it is called from another thread, the method re-invokes itself on the UI thread and
        /// returns, so the body runs only on the UI thread. The cast throws InvalidCastException if
        /// Details is not a DetailsImmo.
        /// </summary>
        protected override void OnDetailsChanged()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnDetailsChanged));
                return;
            }
            // The base update runs first, and only then are the options control's details
            // replaced.
            base.OnDetailsChanged();
            _detailsImmoOptions.Details = (DetailsImmo)Details;
        }

        /// <summary>
        /// Runs base.InitializeGrid first and then overwrites header cells by position. Every
        /// header cell gets the Unselectable controller, so keyboard navigation skips it.
        /// </summary>
        protected override void InitializeGrid()
        {
            base.InitializeGrid();
            #region header
            var headerBaseCell = new Initialize<ICell>(
                cell =>
                {
                    cell.AddController(Unselectable.Default);
                    cell.View = GridsStyle.HeaderView;
                }
                );
            // Left-border header style with top-centred text. It is combined into the header1,
            // header2, header3 and header4 variants below.
            var headerLBBaseCell = new Initialize<ICell>(
                cell =>
                {
                    cell.AddController(Unselectable.Default);
                    cell.View = GridsStyle.HeaderLeftBorderView;
                    cell.View.TextAlignment = DevAge.Drawing.ContentAlignment.TopCenter;
                }
                );
            // The names do not follow the border style. header1LBCell and header2LBCell only add a
            // row span to the plain header style, while header1Cell and header2Cell add the
            // left-border style on top of them.
            var header1LBCell = new Initialize<ICell>(
                headerBaseCell,
                cell => { cell.RowSpan = 3; }
                );
            var header1Cell = new Initialize<ICell>(
                header1LBCell,
                headerLBBaseCell
                );
            var header2LBCell = new Initialize<ICell>(
                headerBaseCell,
                cell => { cell.RowSpan = 2; }
                );
            var header2Cell = new Initialize<ICell>(
                header2LBCell,
                headerLBBaseCell
                );
            // Spans 5 columns so the "Coût" title covers columns 5 to 9. header4LBCell spans 4
            // columns to cover depreciation columns 10 to 13.
            var header3LBCell = new Initialize<ICell>(
                headerBaseCell,
                cell => { cell.ColumnSpan = 5; }
                );
            var header4LBCell = new Initialize<ICell>(
                headerBaseCell,
                cell => { cell.ColumnSpan = 4; }
                );
            var header3Cell = new Initialize<ICell>(
                header3LBCell,
                headerLBBaseCell
                );
            var header4Cell = new Initialize<ICell>(
                header4LBCell,
                headerLBBaseCell
                );

            // Styles the calculator link with a small underlined font and no border so that it
            // reads as a hyperlink inside the header.
            LinkView linkView = new LinkView();
            linkView.BackColor = GridsStyle.DetailCellBackground;
            linkView.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
            linkView.Border = RectangleBorder.NoBorder;
            linkView.Font = new Font(FontFamily.GenericSansSerif, 7f, FontStyle.Underline);
            linkView.ForeColor = GridsStyle.LinkColor;

            // The click handler raises the event with the stored detail and then invalidates every
            // cell. Because handlers run synchronously, any values they change are repainted in
            // the rows and totals.
            CustomEvents calculController = new CustomEvents();
            calculController.Click += (sender, e) =>
            {
                ImmoAmortissementEventArgs args = new ImmoAmortissementEventArgs(detailImmobilisation);
                OnCalculImmobilisationRequested(args);
                Grid.InvalidateCells();
            };

            // The link occupies row 0 and spans columns 0 to 2, across the delete, general-ledger
            // and description columns.
            headerBaseCell.Get(
                Grid[0, 0] = new RealLink(),
                cell =>
                {
                    cell.ColumnSpan = 3;
                    cell.View = linkView;
                    cell.Value = "Calculateur amortissement";
                    cell.Controller.AddController(calculController);
                }
            );

            Grid.LinkedControls.Add(_detailsImmoOptions, new LinkedControlValue(new Position(0, 0)));
            
            header3Cell.Get(Grid[0, 5] = new RealCell("Coût"));
            header4Cell.Get(Grid[0, AMORTISSEMENT_PRECEDENT_COLUMN] = new RealCell("Amortissement cumulé"));
            header1Cell.Get(Grid[0, 3] = new RealCell());
            header1Cell.Get(Grid[1, 3] = new RealCell("Taux"));
            header2LBCell.Get(Grid[0, 4] = new RealCell());
            header2LBCell.Get(Grid[1, 4] = new RealCell(), 
                cell =>
                {
                    // This caption has a getter-only model, so its text is produced on each read
                    // instead of being stored.
                    cell.Model.ValueModel = new DelegateModel<string>(() =>
                    {
                        return $"Date\r\nAcquisiton\r\nMM-AAAA";
                    });
                });
            header2Cell.Get(Grid[1, 5] = new RealCell(), 
                cell => {
                    cell.Model.ValueModel = new DelegateModel<string>(() =>
                    {
                        // Uses the start date of the current period, formatted as a short date in
                        // the current culture. The caption therefore follows any change of period
                        // at the next repaint.
                        return $"Coût au\r\n{PeriodeProvider.PeriodeCourante.Debut.ToShortDateString()}";
                    });
                });
            header2LBCell.Get(Grid[1, 6] = new RealCell("Acquisition"));
            header2LBCell.Get(Grid[1, 7] = new RealCell("Montant\r\ndécaissé"));
            header2LBCell.Get(Grid[1, 8] = new RealCell("Disposition"));
            header2LBCell.Get(Grid[1, 9] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<string>(() =>
                    {
                        // Uses the end date of the current period. Together with column 5, it
                        // brackets the cost movements in columns 6 to 8 between opening and
                        // closing balances.
                        return $"Coût au\r\n{PeriodeProvider.PeriodeCourante.Fin.ToShortDateString()}";
                    });
                });
            header2Cell.Get(Grid[1, AMORTISSEMENT_PRECEDENT_COLUMN] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<string>(() =>
                    {
                        return $"Solde au\r\n{PeriodeProvider.PeriodeCourante.Debut.ToShortDateString()}";
                    });
                });
            header2LBCell.Get(Grid[1, AMORTISSEMENT_DEPENSE_COLUMN] = new RealCell("Dépense"));
            header2LBCell.Get(Grid[1, AMORTISSEMENT_DISPOSITION_COLUMN] = new RealCell("Disposition"));
            header2LBCell.Get(Grid[1, AMORTISSEMENT_COURANT_COLUMN] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<string>(() =>
                    {
                        return $"Solde au\r\n{PeriodeProvider.PeriodeCourante.Fin.ToShortDateString()}";
                    });
                });
            header1Cell.Get(Grid[0, VALEUR_NETTE_COMPTABLE] = new RealCell(), cell => { cell.ColumnSpan = 2; });
            header1Cell.Get(Grid[1, VALEUR_NETTE_COMPTABLE] = new RealCell("VNC"));
            header1LBCell.Get(Grid[0, DISPOSITION_COLUMN] = new RealCell(), cell => { cell.ColumnSpan = 2; });
            header1LBCell.Get(Grid[1, DISPOSITION_COLUMN] = new RealCell("Disposition"));
            header1LBCell.Get(Grid[1, GAIN_COLUMN] = new RealCell("Perte\r\n(Gain)"));
            #endregion
            #region cost and depreciation totals
            // Row 3 is the totals row. Columns 3 and 4 hold styled empty cells because rates and
            // dates are not summed.
            headerLBBaseCell.Get(Grid[3, 3] = new RealCell());
            headerBaseCell.Get(Grid[3, 4] = new RealCell());
            headerLBBaseCell.Get(Grid[3, 5] = new RealCell(),
                cell => {
                    // Sums CoutAnP over all details on every read, so the total always matches the
                    // rows without being cached. For example, rows of 1,000.00 and 250.00 show
                    // 1,250.00, and an empty list shows Montant.Zero. Cast throws if any element
                    // is not a DetailImmobilisation.
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + ((DetailCout)b).CoutAnP
                            );
                    }, null);
                });
            headerBaseCell.Get(Grid[3, 6] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + ((DetailCout)b).CoutAcquisition
                            );
                    }, null);
                });
            headerBaseCell.Get(Grid[3, 7] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        // Unlike the cost totals, this sum reads MontantDecaisse directly from
                        // DetailImmobilisation without the DetailCout cast.
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + b.MontantDecaisse
                            );
                    }, null);
                });
            headerBaseCell.Get(Grid[3, 8] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + ((DetailCout)b).CoutDisposition
                            );
                    }, null);
                });
            headerBaseCell.Get(Grid[3, 9] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + ((DetailCout)b).CoutAnC
                            );
                    }, null);
                });
            headerLBBaseCell.Get(Grid[3, AMORTISSEMENT_PRECEDENT_COLUMN] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        // The depreciation totals in columns 10 to 13 follow the same per-read
                        // pattern and sum the corresponding DetailImmobilisation properties.
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + b.AmmSoldeAnP
                            );
                    }, null);
                });
            headerBaseCell.Get(Grid[3, AMORTISSEMENT_DEPENSE_COLUMN] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + b.AmmDepense
                            );
                    }, null);
                });
            headerBaseCell.Get(Grid[3, AMORTISSEMENT_DISPOSITION_COLUMN] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + b.AmmDisposition
                            );
                    }, null);
                });
            headerBaseCell.Get(Grid[3, AMORTISSEMENT_COURANT_COLUMN] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + b.AmmSoldeAnC
                            );
                    }, null);
                });
            headerLBBaseCell.Get(Grid[3, VALEUR_NETTE_COMPTABLE] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        // Sums CoutAnC minus AmmSoldeAnC for each row, the same formula as the row
                        // cells. For example, (1,000 − 400) + (500 − 100) gives 1,000, which
                        // equals the closing cost total minus the closing depreciation total.
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + (((DetailCout)b).CoutAnC - b.AmmSoldeAnC)
                            );
                    }, null);
                });
            headerBaseCell.Get(Grid[3, DISPOSITION_COLUMN] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + ((DetailCout)b).Disposition
                            );
                    }, null);
                });
            headerBaseCell.Get(Grid[3, GAIN_COLUMN] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    {
                        // Sums PerteGain across rows, where the column header presents a loss as a
                        // positive amount and a gain in parentheses.
                        return Details
                            .Cast<DetailImmobilisation>()
                            .Aggregate(Montant.Zero, (a, b) =>
                                a + ((DetailCout)b).PerteGain
                            );
                    }, null);
                });
            #endregion
            
        }
        /// <summary>
        /// Gives fixed widths to every column from TAUX_COLUMN onward and subtracts each width from
        /// availableWidth. Through the ref parameter, the caller gets back the width that is left
        /// for the other columns.
        /// </summary>
        protected override void ResizeColumns(ref int availableWidth)
        {
            base.ResizeColumns(ref availableWidth);
            // Assigns the rate column's width and subtracts the same amount in one expression.
            availableWidth -= Grid.Columns[TAUX_COLUMN].Width = GridsStyle.TauxColumnWidth;
            int widthRemain = availableWidth;
            // The acquisition date column is shown only when at least one row has a monthly declining rate.
            // Otherwise its width is 0, which hides it. Any rate change must call ResizeColumns so
            // this check is run again.
            int tempWidth = (Details == null || !Details
                .Any(d => d is DetailImmobilisation &&
                    ((DetailImmobilisation) d).Taux.TauxType == TauxAmortissement.TauxAmortissementType.DegressifMensuel))
                ? 0
                : 60;
            // The variable taux actually holds the DATE_ACQUISITION column, not the rate column.
            var taux = Grid.Columns[DATE_ACQUISITION];
            int tauxWidth = taux.Width = tempWidth;
            // This is the same as subtracting the date column's width, either 0 or 60, from the
            // width left after the rate column.
            availableWidth = widthRemain - tauxWidth;
            // Each amount column is as wide as the sample string measured in the grid font, so
            // amounts with up to that many digits fit. All 12 amount columns on these lines
            // measure the same string and get the same width.
            availableWidth -= Grid.Columns[COUT_PRECEDENT_COLUMN].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[COUT_ACQUISITION_COLUMN].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[MONTANT_DECAISSE].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[COUT_DISPOSITION_COLUMN].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[COUT_COURANT_COLUMN].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[AMORTISSEMENT_PRECEDENT_COLUMN].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[AMORTISSEMENT_DEPENSE_COLUMN].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[AMORTISSEMENT_DISPOSITION_COLUMN].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[AMORTISSEMENT_COURANT_COLUMN].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[VALEUR_NETTE_COMPTABLE].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[DISPOSITION_COLUMN].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
            availableWidth -= Grid.Columns[GAIN_COLUMN].Width = (int)DetailsView.DummyGraphics.MeasureString(" 2,340,000.00", GridsStyle.Font).Width;
        }
        /// <summary>
        /// Moves keyboard focus to the given cell. The arrow-key controllers use it to skip over a
        /// hidden date column.
        /// </summary>
        private void FocusCell(int row, int column)
        {
            Grid[row, column].Focus();
        }
        /// <summary>
        /// Keeps the detail for the calculator link. This is the only place detailImmobilisation is
        /// assigned.
        /// </summary>
        protected override void GetFirstDetail(DetailImmobilisation detail)
        {
            detailImmobilisation = detail;
        }
        /// <summary>
        /// Each closure captures this row's detail, so reads and writes go straight to that object.
        /// Computed cells such as CoutAnC show the detail's current value on each repaint.
        /// </summary>
        protected override void CreateDetailRow(DetailImmobilisation detail, int index) 
        {
            _tauxCellLeftBorder.Get(Grid[index, TAUX_COLUMN] = new RealCell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Right, () =>
                {
                    // Right arrow skips the acquisition date column when no row has a monthly declining rate,
                    // because that column then has zero width. The same check must stay in step
                    // with ResizeColumns and the Left handler below.
                    if (Details != null && Details.Any(d =>
                        d is DetailImmobilisation
                        && ((DetailImmobilisation)d).Taux.TauxType == TauxAmortissement.TauxAmortissementType.DegressifMensuel))
                    {
                        FocusCell(index, DATE_ACQUISITION);
                    }
                    else
                    {
                        FocusCell(index, COUT_PRECEDENT_COLUMN);
                    }
                }));
                // Clears the rate and then resizes, because removing the last monthly declining
                // rate must hide the date column again.
                cell.AddController(new KeyDownController(Keys.Delete, () =>
                {
                    detail.DeleteTaux();
                    ResizeColumns();
                }));
                // The order in the setter matters. The rate is stored first, so ResizeColumns sees
                // it when it decides the date column's width, and then the invalidate repaints the
                // dependent computed cells and totals.
                cell.Model.ValueModel = new DelegateModel<TauxAmortissement>
                    (
                        () => detail.Taux, 
                        (value) =>
                        {
                            detail.Taux = value;
                            ResizeColumns();
                            Grid.InvalidateCells();
                        }
                    );
            });
            _dateAcquisitionCell.Get(Grid[index, DATE_ACQUISITION] = new RealCell(), cell => {
                // Clearing the date stores DateTime.MinValue, which the getter below shows as an
                // empty cell.
                cell.AddController(new KeyDownController(Keys.Delete, () =>
                {
                    detail.DateAcquisition = DateTime.MinValue;
                }));
                cell.Model.ValueModel = new DelegateModel<string>
                    (
                        () =>
                        {
                            // DateTime.MinValue stands for no acquisition date. Any other value is
                            // shown as month and year, for example 03-2021.
                            if (detail.DateAcquisition == DateTime.MinValue)
                                return String.Empty;
                            else
                                return detail.DateAcquisition.ToString("MM-yyyy");
                        },
                        (value) =>
                        {
                            // The typed text is split on "-" or the current culture's date separator
                            // and read as month then year, so "03-2021" becomes March 2021.
                            // Input without a second part, or with
                            // non-numeric parts, throws from the indexer or int.Parse.
                            string[] parts = value.Split(("-" + System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator).ToCharArray());
                            var d = new DateTime(int.Parse(parts[1]), int.Parse(parts[0]), 1);
                            detail.DateAcquisition = d;
                            Grid.InvalidateCells();
                        }
                    );
            });

            _montantCellLeftBorder.Get(Grid[index, COUT_PRECEDENT_COLUMN] = new RealCell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Left, () =>
                {
                    if (Details != null && Details.Any(d =>
                        d is DetailImmobilisation 
                        && ((DetailImmobilisation)d).Taux.TauxType == TauxAmortissement.TauxAmortissementType.DegressifMensuel))
                    {
                        FocusCell(index, DATE_ACQUISITION);
                    }
                    else
                    {
                        FocusCell(index, TAUX_COLUMN);
                    }
                }));

                // Delete resets the opening cost to zero, and the other editable amount cells
                // behave the same way except where noted.
                cell.AddController(new KeyDownController(Keys.Delete, () =>
                {
                    detail.CoutAnP = Montant.Zero;
                }));
                cell.Model.ValueModel = new DelegateModel<Montant>
                    (
                        () => detail.CoutAnP, 
                        (value) => detail.CoutAnP = value
                    );
            });
            _montantCell.Get(Grid[index, COUT_ACQUISITION_COLUMN] = new RealCell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, ()=>
                {
                    detail.CoutAcquisition = Montant.Zero;
                }));
                // The chained assignment runs the MontantDecaisse setter first and then the
                // CoutAcquisition setter, both with the typed value. Entering 5,000.00 therefore
                // sets both to 5,000.00 and overwrites any disbursed amount entered earlier.
                cell.Model.ValueModel = new DelegateModel<Montant>
                    (
                        () => detail.CoutAcquisition, 
                        (value) => detail.CoutAcquisition = detail.MontantDecaisse = value
                    );
            });
            _montantCell.Get(Grid[index, MONTANT_DECAISSE] = new RealCell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () =>
                {
                    // Delete makes the disbursed amount equal to the acquisition cost again
                    // instead of zeroing it, which is the same default that editing the cost
                    // applies.
                    detail.MontantDecaisse = detail.CoutAcquisition;
                }));
                cell.Model.ValueModel = new DelegateModel<Montant>
                    (
                        () => detail.MontantDecaisse, 
                        (value) => detail.MontantDecaisse = value
                    );
            });
            _montantCell.Get(Grid[index, COUT_DISPOSITION_COLUMN] = new RealCell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () =>
                {
                    detail.CoutDisposition = Montant.Zero;
                }));
                cell.Model.ValueModel = new DelegateModel<Montant>
                    (
                        () => detail.CoutDisposition, 
                        (value) => detail.CoutDisposition = value
                    );
            });
            // The closing cost is read-only: it has a getter-only model and is unselectable, so it
            // is never edited and its value comes from the detail.
            _montantCell.Get(Grid[index, COUT_COURANT_COLUMN] = new RealCell(), cell =>
            {
                cell.AddController(Unselectable.Default);
                cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.CoutAnC);
            });
            _montantCellLeftBorder.Get(Grid[index, AMORTISSEMENT_PRECEDENT_COLUMN] = new RealCell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () =>
                {
                    detail.AmmSoldeAnP = Montant.Zero;
                }));
                cell.Model.ValueModel = new DelegateModel<Montant>
                    (
                        () => detail.AmmSoldeAnP, 
                        (value) => detail.AmmSoldeAnP = value
                    );
            });
            _montantCell.Get(Grid[index, AMORTISSEMENT_DEPENSE_COLUMN] = new RealCell(), cell =>
            {
                // The view wraps the normal montant view together with the detail's
                // IsAmmDepenseManual. Delete calls DeleteAmmDepense instead of assigning zero.
                cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, detail.IsAmmDepenseManual);
                cell.AddController(new KeyDownController(Keys.Delete, detail.DeleteAmmDepense));
                cell.Model.ValueModel = new DelegateModel<Montant>
                    (
                        () => detail.AmmDepense, 
                        (value) => detail.AmmDepense = value
                    );
            });
            _montantCell.Get(Grid[index, AMORTISSEMENT_DISPOSITION_COLUMN] = new RealCell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () =>
                {
                    detail.AmmDisposition = Montant.Zero;
                }));
                cell.Model.ValueModel = new DelegateModel<Montant>
                    (
                        () => detail.AmmDisposition, 
                        (value) => detail.AmmDisposition = value
                    );
            });
            // The closing depreciation balance is read-only and unselectable, like the closing
            // cost.
            _montantCell.Get(Grid[index, AMORTISSEMENT_COURANT_COLUMN] = new RealCell(), cell =>
            {
                cell.AddController(Unselectable.Default);
                cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.AmmSoldeAnC);
            });
            _montantCellLeftBorder.Get(Grid[index, VALEUR_NETTE_COMPTABLE] = new RealCell(), 
                cell => {
                    cell.AddController(Unselectable.Default);
                    // Net book value per row is the closing cost minus the closing depreciation.
                    // For example, 10,000.00 − 3,500.00 gives 6,500.00.
                    cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.CoutAnC - detail.AmmSoldeAnC);
                }
            );
            _montantCell.Get(Grid[index, DISPOSITION_COLUMN] = new RealCell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () =>
                {
                    detail.Disposition = Montant.Zero;
                }));
                cell.Model.ValueModel = new DelegateModel<Montant>
                    (
                        () => detail.Disposition, 
                        (value) => detail.Disposition = value
                    );
            });
            _montantCell.Get(Grid[index, GAIN_COLUMN] = new RealCell(),
                cell => {
                    // The view is tied to IsPerteGainManual through a lambda, so the flag is read
                    // from the detail when the view evaluates it. Delete calls DeletePerteGain.
                    cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsPerteGainManual);
                    cell.AddController(new KeyDownController(Keys.Delete, detail.DeletePerteGain));
                    cell.Model.ValueModel = new DelegateModel<Montant>
                        (
                            () => detail.PerteGain,
                            (value) => detail.PerteGain = value
                        );
                }
            );
        }
        /// <summary>
        /// Builds an entry row for a detail that does not exist yet. Every getter returns zero, and
        /// each ValueChanged handler calls Details.CreateDetail and writes the typed value into the
        /// returned detail. This row has no delete or arrow-key controllers and no acquisition date
        /// cell.
        /// </summary>
        protected override void CreateOptionalRow(int index)
        {
            DelegateModel<TauxAmortissement> tauxModel = new DelegateModel<TauxAmortissement>(() => TauxAmortissement.Zero);
            DelegateModel<Montant> coutPrecedentModel = new DelegateModel<Montant>(() => Montant.Zero);
            DelegateModel<Montant> coutAcquisitionModel = new DelegateModel<Montant>(() => Montant.Zero);
            DelegateModel<Montant> coutDispositionModel = new DelegateModel<Montant>(() => Montant.Zero);
            DelegateModel<Montant> coutCourantModel = new DelegateModel<Montant>(() => Montant.Zero);
            DelegateModel<Montant> amortissementPrecedentModel = new DelegateModel<Montant>(() => Montant.Zero);
            DelegateModel<Montant> amortissementDepenseModel = new DelegateModel<Montant>(() => Montant.Zero);
            DelegateModel<Montant> amortissementDispositionModel = new DelegateModel<Montant>(() => Montant.Zero);
            DelegateModel<Montant> amortissementCourantModel = new DelegateModel<Montant>(() => Montant.Zero);
            DelegateModel<Montant> valeurNetComptableModel = new DelegateModel<Montant>(() => Montant.Zero);
            DelegateModel<Montant> dispositionModel = new DelegateModel<Montant>(() => Montant.Zero);
            DelegateModel<Montant> gainModel = new DelegateModel<Montant>(() => Montant.Zero);

            DelegateModel<Montant> montantDecaisseModel = new DelegateModel<Montant>(() => Montant.Zero);

            // A rate typed into the entry row triggers the same resize and repaint as in
            // CreateDetailRow, so a monthly declining rate reveals the date column.
            tauxModel.ValueChanged += (sender, e) =>
            {
                ((DetailImmobilisation)Details.CreateDetail()).Taux = e.Value;
                ResizeColumns();
                Grid.InvalidateCells();
            };
            coutPrecedentModel.ValueChanged += (sender, e) => ((DetailImmobilisation)Details.CreateDetail()).CoutAnP = e.Value;
            // Applies the detail-row rule to the new detail: the disbursed amount starts equal to
            // the acquisition cost.
            coutAcquisitionModel.ValueChanged += (sender, e) =>
            {
                var detail = (DetailImmobilisation) Details.CreateDetail();
                detail.MontantDecaisse = detail.CoutAcquisition = e.Value;
            };
            montantDecaisseModel.ValueChanged += (sender, e) => ((DetailImmobilisation)Details.CreateDetail()).MontantDecaisse = e.Value;
            coutDispositionModel.ValueChanged += (sender, e) => ((DetailImmobilisation)Details.CreateDetail()).CoutDisposition = e.Value;
            amortissementPrecedentModel.ValueChanged += (sender, e) => ((DetailImmobilisation)Details.CreateDetail()).AmmSoldeAnP = e.Value;
            amortissementDepenseModel.ValueChanged += (sender, e) => ((DetailImmobilisation)Details.CreateDetail()).AmmDepense = e.Value;
            amortissementDispositionModel.ValueChanged += (sender, e) => ((DetailImmobilisation)Details.CreateDetail()).AmmDisposition = e.Value;
            dispositionModel.ValueChanged += (sender, e) => ((DetailImmobilisation)Details.CreateDetail()).Disposition = e.Value;
            gainModel.ValueChanged += (sender, e) => ((DetailImmobilisation)Details.CreateDetail()).PerteGain = e.Value;
            _tauxCellLeftBorder.Get(Grid[index, TAUX_COLUMN] = new RealCell(), cell => { cell.Model.ValueModel = tauxModel; });
            _montantCellLeftBorder.Get(Grid[index, COUT_PRECEDENT_COLUMN] = new RealCell(), cell => { cell.Model.ValueModel = coutPrecedentModel; });
            _montantCell.Get(Grid[index, COUT_ACQUISITION_COLUMN] = new RealCell(), cell => { cell.Model.ValueModel = coutAcquisitionModel; });
            _montantCell.Get(Grid[index, MONTANT_DECAISSE] = new RealCell(), cell => { cell.Model.ValueModel = montantDecaisseModel; });
            _montantCell.Get(Grid[index, COUT_DISPOSITION_COLUMN] = new RealCell(), cell => { cell.Model.ValueModel = coutDispositionModel; });
            // The computed columns (closing cost, closing depreciation and net book value) stay at
            // zero in this row and are unselectable, so they cannot be edited.
            _montantCell.Get(Grid[index, COUT_COURANT_COLUMN] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = coutCourantModel;
                    cell.AddController(Unselectable.Default);
                }
            );
            _montantCellLeftBorder.Get(Grid[index, AMORTISSEMENT_PRECEDENT_COLUMN] = new RealCell(), cell => { cell.Model.ValueModel = amortissementPrecedentModel; });
            _montantCell.Get(Grid[index, AMORTISSEMENT_DEPENSE_COLUMN] = new RealCell(), cell => { cell.Model.ValueModel = amortissementDepenseModel; });
            _montantCell.Get(Grid[index, AMORTISSEMENT_DISPOSITION_COLUMN] = new RealCell(), cell => { cell.Model.ValueModel = amortissementDispositionModel; });
            _montantCell.Get(Grid[index, AMORTISSEMENT_COURANT_COLUMN] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = amortissementCourantModel;
                    cell.AddController(Unselectable.Default);
                }
            );
            _montantCellLeftBorder.Get(Grid[index, VALEUR_NETTE_COMPTABLE] = new RealCell(),
                cell => {
                    cell.Model.ValueModel = valeurNetComptableModel;
                    cell.AddController(Unselectable.Default);
                }
            );
            _montantCell.Get(Grid[index, DISPOSITION_COLUMN] = new RealCell(), cell => { cell.Model.ValueModel = dispositionModel; });
            _montantCell.Get(Grid[index, GAIN_COLUMN] = new RealCell(), cell => { cell.Model.ValueModel = gainModel; });
        }
        /// <summary>
        /// Copies the delegate under eventLock before calling it, so the copy cannot become null
        /// between the check and the call. Handlers run synchronously on the calling thread before
        /// the click handler invalidates the grid.
        /// </summary>
        protected virtual void OnCalculImmobilisationRequested(ImmoAmortissementEventArgs e)
        {
            if (CalculImmobilisationRequested != null) // Check to see if any object is listening to our event
            {
                // ReSharper disable once UseNullPropagation
                EventHandler<ImmoAmortissementEventArgs> handler;
                lock (eventLock)
                {
                    handler = CalculImmobilisationRequested;
                }
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        #endregion
    }
}
