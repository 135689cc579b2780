/*
 * Shows an editable grid of circulation details with four amount columns: debit, credit, deposits
 * in circulation and cheques in circulation. The base grid handles the delete, grand-livre and
 * description columns through the overridden index properties, and this class fills columns 3 to
 * 6. Two header rows are built: one with titles and one with live totals summed over all details.
 * Each detail row binds its cells to that detail's properties. The optional row starts new
 * details: it always reads zero, and any edit creates a detail and writes the entered amount into
 * it.
 */
using System.Linq;
using Commons;
using Commons.Objects;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;
using System.Windows.Forms;
using System.Drawing;
using SourceGrid3.Cells.Editors;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    /// <summary>
    /// Column layout, header count and per-row cell binding are the only parts specialised here;
    /// row iteration and the Details collection come from DetailsGridGeneric.
    /// </summary>
    public class DetailsCirculationList : DetailsGridGeneric<DetailCirculation>
    {
        /// <summary>
        /// Static, so every instance shares it: 70 is used only until the first constructor
        /// overwrites it with a measured width.
        /// </summary>
        private static int DEPOT_COLUMN_WIDTH = 70;
        /// <summary>
        /// Column indices must stay unique and below COLUMNS_COUNT. Detail and optional rows start
        /// after the two header rows (titles, then totals).
        /// </summary>
        private const int DELETE_COLUMN = 0,
                          GRAND_LIVRE_COLUMN = 1,
                          DESCRIPTION_COLUMN = 2,
                          DEBIT_COLUMN = 3,
                          CREDIT_COLUMN = 4,
                          DEPOT_CIRCULATION_COLUMN = 5,
                          CHEQUE_CIRCULATION_COLUMN = 6,
                          COLUMNS_COUNT = 7,
                          HEADER_ROWS_COUNT = 2;

        /// <summary>
        /// Cell initializers for the amount columns: plain or optional-row view, each with and
        /// without a left border.
        /// </summary>
        private readonly Commons.Objects.Initialize<ICell> montantCell, optionalMontantCell, montantCellLeftBorder, optionalMontantCellLeftBorder;

        /// <summary>
        /// One editor instance shared by every amount cell in this grid.
        /// </summary>
        private readonly MontantEditor montantEditor = new MontantEditor();

        protected sealed override int HeaderRowsCount { get { return HEADER_ROWS_COUNT; } }
        protected sealed override int ColumnsCount { get { return COLUMNS_COUNT; } }

        protected sealed override int DeleteColumn { get { return DELETE_COLUMN; } }
        protected sealed override int DescriptionColumn { get { return DESCRIPTION_COLUMN; } }
        protected sealed override int GrandLivreColumn { get { return GRAND_LIVRE_COLUMN; } }

        public DetailsCirculationList() : base()
        {
            // Sizes both circulation columns to fit twenty-two digits plus a space on each side in
            // the grid font, so wide amounts are not clipped.
            DEPOT_COLUMN_WIDTH = (int)DetailsView.DummyGraphics.MeasureString(" 1234567890123456789012 ", GridsStyle.Font).Width;

            montantCell = new Commons.Objects.Initialize<ICell>(
              cell =>
              {
                  cell.View = GridsStyle.MontantRowView;
                  cell.Editor = montantEditor;
              }
              );
            // Built from montantCell, so it also carries the shared editor, but with the
            // optional-row view.
            optionalMontantCell = new Initialize<ICell>(
              montantCell,
              cell => cell.View = GridsStyle.OptionalMontantRowView
              );
            // The left-border variants are used for the debit and deposit columns, which start
            // each pair of amount columns.
            montantCellLeftBorder = new Initialize<ICell>(
              montantCell,
              GridInitializers.View(GridsStyle.MontantRowLeftBorderView)
              );
            optionalMontantCellLeftBorder = new Initialize<ICell>(
              montantCell,
              GridInitializers.View(GridsStyle.OptionalMontantRowLeftBorderView)
              );

            // Registers the shared editor with the base grid, so all amount cells that use it are
            // known there.
            RegisterEditor(montantEditor);
        }

        protected override void InitializeGrid()
        {
            base.InitializeGrid();

            // Header cells get the Unselectable controller, so the cursor cannot land on titles or
            // totals.
            var headerConfigurator = new ObjectConfigurator<ICell>(
              cell =>
              {
                  cell.AddController(Unselectable.Default);
                  cell.View = GridsStyle.HeaderView;
              }
              );
            var headerLeftBorderConfigurator = new ObjectConfigurator<ICell>(
              cell =>
              {
                  cell.AddController(Unselectable.Default);
                  cell.View = GridsStyle.HeaderLeftBorderView;
              }
              );

            // Row 0 holds the column titles; the \r\n splits the longer titles over two lines.
            headerLeftBorderConfigurator.Configure(Grid[0, DEBIT_COLUMN] = new Cell("Débit"));
            headerConfigurator.Configure(Grid[0, CREDIT_COLUMN] = new Cell("Crédit"));

            headerLeftBorderConfigurator.Configure(Grid[0, DEPOT_CIRCULATION_COLUMN] = new Cell("Dépôts en\r\ncirculation"));
            headerConfigurator.Configure(Grid[0, CHEQUE_CIRCULATION_COLUMN] = new Cell("Chèques en\r\ncirculation"));

            // Row 1 holds totals. The getter re-aggregates Details on every read, so totals follow
            // edits without any stored sum. An empty list yields Montant.Zero. For example, debits
            // of 10 and 25 show 35. Cast requires every detail to be a DetailCirculation, or
            // reading the total throws.
            headerLeftBorderConfigurator.Configure(Grid[1, DEBIT_COLUMN] = new Cell(), cell =>
              cell.Model.ValueModel = new DelegateModel<Montant>(
              () => Details.Cast<DetailCirculation>().Aggregate(
                Montant.Zero,
                (a, b) => a + b.Debit)));
            headerConfigurator.Configure(Grid[1, CREDIT_COLUMN] = new Cell(), cell =>
              cell.Model.ValueModel = new DelegateModel<Montant>(
              () => Details.Cast<DetailCirculation>().Aggregate(
                Montant.Zero,
                (a, b) => a + b.Credit)));
            headerLeftBorderConfigurator.Configure(Grid[1, DEPOT_CIRCULATION_COLUMN] = new Cell(), cell =>
              cell.Model.ValueModel = new DelegateModel<Montant>(
              () => Details.Cast<DetailCirculation>().Aggregate(
                Montant.Zero,
                (a, b) => a + b.Depots)));
            headerConfigurator.Configure(Grid[1, CHEQUE_CIRCULATION_COLUMN] = new Cell(), cell =>
              cell.Model.ValueModel = new DelegateModel<Montant>(
              () => Details.Cast<DetailCirculation>().Aggregate(
                Montant.Zero,
                (a, b) => a + b.Cheques)));
        }

        /// <summary>
        /// The base subtracts the widths of its own columns first. Each assignment here returns the
        /// width it set, which is then subtracted. For example, 800 available with amount columns
        /// of 100 and circulation columns of 170 leaves 800 - 100 - 100 - 170 - 170 = 260.
        /// </summary>
        protected override void ResizeColumns(ref int availableWidth)
        {
            base.ResizeColumns(ref availableWidth);
            availableWidth -= Grid.Columns[DEBIT_COLUMN].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[CREDIT_COLUMN].Width = GridsStyle.MontantColumnWidth;

            availableWidth -= Grid.Columns[DEPOT_CIRCULATION_COLUMN].Width = DEPOT_COLUMN_WIDTH;
            availableWidth -= Grid.Columns[CHEQUE_CIRCULATION_COLUMN].Width = DEPOT_COLUMN_WIDTH;
        }

        /// <summary>
        /// Each amount cell reads and writes its detail's property directly through a
        /// DelegateModel, so edits go straight into the detail.
        /// </summary>
        protected override void CreateDetailRow(DetailCirculation detail, int index)
        {
            montantCellLeftBorder.Get(
              Grid[index, DEBIT_COLUMN] = new Cell(),
              cell =>
              {
                  // The Delete key resets just this amount to zero rather than removing the row.
                  cell.AddController(new KeyDownController(Keys.Delete, () => detail.Debit = Montant.Zero));
                  cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detail.Debit,
                    value => detail.Debit = value
                    );
              });

            montantCell.Get(
              Grid[index, CREDIT_COLUMN] = new Cell(),
              cell =>
              {
                  cell.AddController(new KeyDownController(Keys.Delete, () => detail.Credit = Montant.Zero));
                  cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detail.Credit,
                    value => detail.Credit = value
                    );
              });

            montantCellLeftBorder.Get(
              Grid[index, DEPOT_CIRCULATION_COLUMN] = new Cell(),
              cell =>
              {
                  cell.AddController(new KeyDownController(Keys.Delete, () => detail.Depots = Montant.Zero));
                  cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detail.Depots,
                    value => detail.Depots = value
                    );
              });

            montantCell.Get(
              Grid[index, CHEQUE_CIRCULATION_COLUMN] = new Cell(),
              cell =>
              {
                  cell.AddController(new KeyDownController(Keys.Delete, () => detail.Cheques = Montant.Zero));
                  cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detail.Cheques,
                    value => detail.Cheques = value
                    );
              });
        }

        /// <summary>
        /// The four models only ever return zero, so this row always appears blank until something
        /// is typed.
        /// </summary>
        protected override void CreateOptionalRow(int index)
        {
            var debitModel = new DelegateModel<Montant>(
              () => Montant.Zero
              );
            var creditModel = new DelegateModel<Montant>(
              () => Montant.Zero
              );
            var depotCirculationModel = new DelegateModel<Montant>(
              () => Montant.Zero
              );
            var chequeCirculationModel = new DelegateModel<Montant>(
              () => Montant.Zero
              );

            // Each edit in the optional row calls CreateDetail and assigns only the edited amount.
            // The other three amounts of the new detail keep whatever values CreateDetail gives
            // them.
            debitModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailCirculation).Debit = e.Value;
            creditModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailCirculation).Credit = e.Value;
            depotCirculationModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailCirculation).Depots = e.Value;
            chequeCirculationModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailCirculation).Cheques = e.Value;

            // These cells use the optional views and, unlike detail rows, get no Delete-key
            // controller.
            optionalMontantCellLeftBorder.Get(
              Grid[index, DEBIT_COLUMN] = new Cell(),
              cell => cell.Model.ValueModel = debitModel);

            optionalMontantCell.Get(
              Grid[index, CREDIT_COLUMN] = new Cell(),
              cell => cell.Model.ValueModel = creditModel);

            optionalMontantCellLeftBorder.Get(
              Grid[index, DEPOT_CIRCULATION_COLUMN] = new Cell(),
              cell => cell.Model.ValueModel = depotCirculationModel);

            optionalMontantCell.Get(
              Grid[index, CHEQUE_CIRCULATION_COLUMN] = new Cell(),
              cell => cell.Model.ValueModel = chequeCirculationModel);

        }
    }
}
