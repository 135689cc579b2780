/*
 * Builds an editable SourceGrid table of DetailPlacementAvecCourtTerme records, with seven amount
 * columns after the columns the base grid handles. The base DetailsGridGeneric reads the dimension
 * overrides, then calls InitializeGrid, ResizeColumns, CreateDetailRow for each detail and
 * CreateOptionalRow for the trailing entry row. Header rows 0–1 hold titles, two of which are
 * recomputed from the static PeriodeProvider. Row 2 holds totals recomputed from Details whenever
 * they are read. Detail cells read and write the detail's properties through delegate models, so
 * there is no copied state to keep in sync. All amount cells share one editor registered with the
 * base class.
 */
using System.Linq;
using System.Windows.Forms;

using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;

using Commons.Objects;
using Commons.SourceGridExtensions.Cells;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;

using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    public class DetailsPlacementAvecCourtTermeList : DetailsGridGeneric<DetailPlacementAvecCourtTerme>
    {
        /// <summary>
        /// Static, so one provider serves every instance. The column 3 and column 6 header titles
        /// read PeriodeProvider.PeriodeCourante each time they are evaluated, so it must be
        /// assigned before those headers are drawn; a null provider makes those title lambdas throw
        /// when read.
        /// </summary>
        public static IPeriodeProvider PeriodeProvider { get; set; }

        #region COLUMNS

        /// <summary>
        /// Column indices for every row. InitializeGrid places headers with the literal indices 3
        /// to 9, which match these constants, so moving a column means changing both places.
        /// </summary>
        private const int DELETE_COLUMN = 0;
        private const int GRAND_LIVRE_COLUMN = 1;
        private const int DESCRIPTION_COLUMN = 2;

        private const int COUT_PRECEDENT_COLUMN = 3;
        private const int COUT_ACQUISITION_COLUMN = 4;
        private const int COUT_DISPOSITION_COLUMN = 5;
        private const int COUT_COURANT_COLUMN = 6;
        private const int COURT_TERME_COLUMN = 7;
        private const int DISPOSITION_COLUMN = 8;
        private const int GAIN_COLUMN = 9;

        /// <summary>
        /// One past the highest index in use (GAIN_COLUMN = 9), so all ten columns 0–9 exist.
        /// </summary>
        private const int COLUMNS_COUNT = 10;

        #endregion

        #region ROWS

        /// <summary>
        /// Rows 0 and 1 are taken by titles that span two rows, and row 2 holds the column totals.
        /// </summary>
        private const int HEADER_ROWS_COUNT = 3;

        #endregion

        #region GridDimensions

        /// <summary>
        /// Sealed overrides hand the constants above to the base class so that it lays out the
        /// shared columns and rows the same way this class does.
        /// </summary>
        protected sealed override int HeaderRowsCount
        {
            get { return HEADER_ROWS_COUNT; }
        }

        protected sealed override int ColumnsCount
        {
            get { return COLUMNS_COUNT; }
        }

        protected sealed override int DeleteColumn
        {
            get { return DELETE_COLUMN; }
        }

        protected sealed override int DescriptionColumn
        {
            get { return DESCRIPTION_COLUMN; }
        }

        protected sealed override int GrandLivreColumn
        {
            get { return GRAND_LIVRE_COLUMN; }
        }

        #endregion

        #region Cells

        /// <summary>
        /// Sets the amount view and the shared editor. The left-border variant is built from this
        /// initializer plus the left-border view, and is used for columns 3, 7 and 8, the same
        /// columns whose headers use left-border views.
        /// </summary>
        private readonly Initialize<ICell> _montantCell;
        private readonly Initialize<ICell> _montantCellLeftBorder;

        /// <summary>
        /// A single editor instance serves every amount cell in every row; the constructor
        /// registers it with the base grid.
        /// </summary>
        private readonly MontantEditor _montantEditor = new MontantEditor();

        #endregion

        public DetailsPlacementAvecCourtTermeList()
        {
            _montantCell = new Initialize<ICell>(
                cell =>
                    {
                        cell.View = GridsStyle.MontantRowView;
                        cell.Editor = _montantEditor;
                    }
                );

            _montantCellLeftBorder = new Initialize<ICell>(
                _montantCell,
                GridInitializers.View(GridsStyle.MontantRowLeftBorderView)
                );

            RegisterEditor(_montantEditor);
        }

        protected override void InitializeGrid()
        {
            base.InitializeGrid();

            // Header cells get the Unselectable controller, so focus and selection skip them.
            Initialize<ICell> headerFunction = new Initialize<ICell>(
                cell =>
                    {
                        cell.AddController(Unselectable.Default);
                        cell.View = GridsStyle.HeaderView;
                    }
                );

            Initialize<ICell> headerFunctionLeftBorder = new Initialize<ICell>(
                cell =>
                    {
                        cell.AddController(Unselectable.Default);
                        cell.View = GridsStyle.HeaderLeftBorderView;
                    }
                );

            // Composes the header initializer with RowSpan = 2, so each title covers rows 0 and 1.
            // No cells are created in row 1 for columns 3–9.
            Initialize<ICell> span = new Initialize<ICell>(
                headerFunction,
                cell =>
                    {
                        cell.RowSpan = 2;
                    }
                );

            Initialize<ICell> spanLeftBorder = new Initialize<ICell>(
                span,
                headerFunctionLeftBorder
                );

            // The title is a DelegateModel evaluated when read, not a fixed string, so it follows
            // the current period. It is "Coût au", a line break, then PeriodeCourante.Debut as a
            // short date. Column 6 uses the same pattern with Fin.
            spanLeftBorder.Get(
                Grid[0, 3] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = new DelegateModel<string>(
                            () =>
                                {
                                    return string.Format("Coût au\r\n{0}", PeriodeProvider.PeriodeCourante.Debut.ToShortDateString());
                                }
                            );
                    }
                );

            span.Get(Grid[0, 4] = new Cell("Coût\r\nacquisition"));
            span.Get(Grid[0, 5] = new Cell("Coût\r\ndisposition"));

            spanLeftBorder.Get(Grid[0, 7] = new Cell("Court\r\nTerme"));

            span.Get(
                Grid[0, 6] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = new DelegateModel<string>(
                            () =>
                                {
                                    return string.Format("Coût au\r\n{0}", PeriodeProvider.PeriodeCourante.Fin.ToShortDateString());
                                }
                            );
                    }
                );
            spanLeftBorder.Get(Grid[0, 8] = new Cell("Disposition"));
            span.Get(Grid[0, 9] = new Cell("Perte\r\n(Gain)"));

            // Totals row: each cell sums one property over Details every time it is read, with
            // Montant.Zero as the seed. An empty list therefore shows zero. Two details with
            // CoutAnP 100 and 250 show 350. Cast throws InvalidCastException if Details holds an
            // element of another type.
            headerFunctionLeftBorder.Get(
                Grid[2, 3] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecCourtTerme>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAnP));
                    }
                );

            headerFunction.Get(
                Grid[2, 4] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecCourtTerme>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAcquisition));
                    }
                );

            headerFunction.Get(
                Grid[2, 5] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecCourtTerme>().Aggregate(Montant.Zero, (a, b) => a + b.CoutDisposition));
                    }
                );

            headerFunction.Get(
                Grid[2, 6] = new Cell(),
                cell =>
                    {
                        // Sums CoutAnC, the value shown in the read-only column 6 of each detail
                        // row.
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecCourtTerme>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAnC));
                    }
                );

            headerFunctionLeftBorder.Get(
                Grid[2, 7] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecCourtTerme>().Aggregate(Montant.Zero, (a, b) => a + b.CourtTerme));
                    }
                );

            headerFunctionLeftBorder.Get(
                Grid[2, 8] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecCourtTerme>().Aggregate(Montant.Zero, (a, b) => a + b.Disposition));
                    }
                );

            headerFunction.Get(
                Grid[2, 9] = new Cell(),
                cell =>
                    {
                        // Sums PerteGain as the property returns it, whether the row's value was
                        // typed in or not.
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecCourtTerme>().Aggregate(Montant.Zero, (a, b) => a + b.PerteGain));
                    }
                );
        }

        /// <summary>
        /// The base class first takes its own columns out of availableWidth. Each assignment
        /// expression here then yields the width it set, and that width is subtracted. With
        /// MontantColumnWidth at 100, these seven lines remove 700 from whatever the base left
        /// over.
        /// </summary>
        protected override void ResizeColumns(ref int availableWidth)
        {
            base.ResizeColumns(ref availableWidth);

            availableWidth -= Grid.Columns[COUT_PRECEDENT_COLUMN].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[COUT_ACQUISITION_COLUMN].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[COUT_DISPOSITION_COLUMN].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[COUT_COURANT_COLUMN].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[COURT_TERME_COLUMN].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[DISPOSITION_COLUMN].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[GAIN_COLUMN].Width = GridsStyle.MontantColumnWidth;
        }

        /// <summary>
        /// Each cell binds a getter and a setter straight to the detail's property. Edits therefore
        /// write into the detail at once, and the cell always displays the property's current
        /// value. The Delete key sets the property back to Montant.Zero. The closures capture this
        /// detail, so the row's cells stay tied to it regardless of index.
        /// </summary>
        protected override void CreateDetailRow(DetailPlacementAvecCourtTerme detail, int index)
        {
            _montantCellLeftBorder.Get(
                Grid[index, COUT_PRECEDENT_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.AddController(
                            new KeyDownController(
                                Keys.Delete,
                                () =>
                                    {
                                        detail.CoutAnP = Montant.Zero;
                                    }
                                )
                            );

                        cell.Model.ValueModel = new DelegateModel<Montant>(
                            () => detail.CoutAnP,
                            (value) => detail.CoutAnP = value
                            );
                    }
                );

            _montantCell.Get(
                Grid[index, COUT_ACQUISITION_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.AddController(
                            new KeyDownController(
                                Keys.Delete,
                                () =>
                                    {
                                        detail.CoutAcquisition = Montant.Zero;
                                    }
                                )
                            );

                        cell.Model.ValueModel = new DelegateModel<Montant>(
                            () => detail.CoutAcquisition,
                            value => detail.CoutAcquisition = value
                            );
                    }
                );

            _montantCell.Get(
                Grid[index, COUT_DISPOSITION_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.AddController(
                            new KeyDownController(
                                Keys.Delete,
                                () =>
                                    {
                                        detail.CoutDisposition = Montant.Zero;
                                    }
                                )
                            );

                        cell.Model.ValueModel = new DelegateModel<Montant>(
                            () => detail.CoutDisposition,
                            value => detail.CoutDisposition = value
                            );
                    }
                );

            // Display-only column: the model has only a getter, the cell is unselectable and has
            // no Delete handler, so CoutAnC cannot be edited from the grid.
            _montantCell.Get(
                Grid[index, COUT_COURANT_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.AddController(Unselectable.Default);

                        cell.Model.ValueModel = new DelegateModel<Montant>(
                            () => detail.CoutAnC
                            );
                    }
                );

            _montantCellLeftBorder.Get(
                Grid[index, COURT_TERME_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.AddController(
                            new KeyDownController(
                                Keys.Delete,
                                () =>
                                    {
                                        detail.CourtTerme = Montant.Zero;
                                    }
                                )
                            );

                        cell.Model.ValueModel = new DelegateModel<Montant>(
                            () => detail.CourtTerme,
                            value => detail.CourtTerme = value
                            );
                    }
                );

            _montantCellLeftBorder.Get(
                Grid[index, DISPOSITION_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.AddController(
                            new KeyDownController(
                                Keys.Delete,
                                () =>
                                    {
                                        detail.Disposition = Montant.Zero;
                                    }
                                )
                            );

                        cell.Model.ValueModel = new DelegateModel<Montant>(
                            () => detail.Disposition,
                            value => detail.Disposition = value
                            );
                    }
                );

            _montantCell.Get(
                Grid[index, GAIN_COLUMN] = new Cell(),
                cell =>
                    {
                        // Wraps the normal amount view with a predicate on IsPerteGainManual, so
                        // the cell's look can depend on whether the gain or loss was entered by
                        // hand.
                        cell.View = new ManualViewWrapper(
                            GridsStyle.MontantRowView,
                            () => detail.IsPerteGainManual
                            );

                        // Unlike the other columns, Delete calls detail.DeletePerteGain instead of
                        // assigning Montant.Zero. The method group is bound to this detail when
                        // the row is built.
                        cell.AddController(
                            new KeyDownController(
                                Keys.Delete,
                                detail.DeletePerteGain
                                )
                            );

                        cell.Model.ValueModel = new DelegateModel<Montant>(
                            () => detail.PerteGain,
                            value => detail.PerteGain = value
                            );
                    }
                );
        }

        /// <summary>
        /// Trailing entry row that is not tied to any detail. Each model's getter always returns
        /// Montant.Zero, so the row shows zeros until something is typed. There is no cell for
        /// column 6 here, since CoutAnC has no setter in detail rows either.
        /// </summary>
        protected override void CreateOptionalRow(int index)
        {
            DelegateModel<Montant> coutInitialModel = new DelegateModel<Montant>(
                () => Montant.Zero
                );

            DelegateModel<Montant> coutAcquisitionModel = new DelegateModel<Montant>(
                () => Montant.Zero
                );

            DelegateModel<Montant> coutDispositionModel = new DelegateModel<Montant>(
                () => Montant.Zero
                );

            DelegateModel<Montant> courtTermeModel = new DelegateModel<Montant>(
                () => Montant.Zero
                );

            DelegateModel<Montant> dispositionModel = new DelegateModel<Montant>(
                () => Montant.Zero
                );

            DelegateModel<Montant> gainModel = new DelegateModel<Montant>(
                () => Montant.Zero
                );

            // Each handler runs when its model's value changes. It calls Details.CreateDetail()
            // and sets only the edited property on the returned object. The other amounts keep
            // whatever a new detail starts with. Each firing makes one CreateDetail call.
            coutInitialModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailPlacementAvecCourtTerme).CoutAnP = e.Value;
            coutAcquisitionModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailPlacementAvecCourtTerme).CoutAcquisition = e.Value;
            coutDispositionModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailPlacementAvecCourtTerme).CoutDisposition = e.Value;
            courtTermeModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailPlacementAvecCourtTerme).CourtTerme = e.Value;
            dispositionModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailPlacementAvecCourtTerme).Disposition = e.Value;
            gainModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailPlacementAvecCourtTerme).PerteGain = e.Value;

            // Entry cells reuse the amount initializers, so they get the same views and shared
            // editor as detail rows. They have no Delete controllers and are not made
            // unselectable, so any of them can start a new detail.
            _montantCellLeftBorder.Get(
                Grid[index, COUT_PRECEDENT_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = coutInitialModel;
                    }
                );

            _montantCell.Get(
                Grid[index, COUT_ACQUISITION_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = coutAcquisitionModel;
                    }
                );

            _montantCell.Get(
                Grid[index, COUT_DISPOSITION_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = coutDispositionModel;
                    }
                );

            _montantCellLeftBorder.Get(
                Grid[index, COURT_TERME_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = courtTermeModel;
                    }
                );

            _montantCellLeftBorder.Get(
                Grid[index, DISPOSITION_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = dispositionModel;
                    }
                );

            // Typing a value here sets PerteGain on the new detail through gainModel's handler.
            // Unlike the detail rows, this cell has no ManualViewWrapper.
            _montantCell.Get(
                Grid[index, GAIN_COLUMN] = new Cell(),
                cell =>
                    {
                        cell.Model.ValueModel = gainModel;
                    }
                );
        }
    }
}
