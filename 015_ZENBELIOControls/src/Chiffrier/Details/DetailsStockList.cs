/*
 * Shows and edits a list of stock details in a grid: the base columns (delete, ledger account,
 * description), then quantity, unit price and value for the current period and again for the
 * previous period. InitializeGrid builds three header rows, ResizeColumns gives the six period
 * columns fixed widths, CreateDetailRow binds one grid row to one DetailStock, and
 * CreateOptionalRow fills a blank entry row that turns edits into new details. Each detail cell
 * shows the manually entered value when present and otherwise the detail's auto-computed value;
 * pressing Delete clears the manual value so the cell falls back to the auto value. The year
 * captions read the static PeriodeProvider, which must be set before these headers are displayed.
 */
using Commons.Objects;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;
using SourceGrid3.Cells.Real;
using System.Linq;
using System.Windows.Forms;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    public class DetailsStockList : DetailsGridGeneric<DetailStock>
    {
        // Rows
        const int HEADER_ROWS_COUNT = 3;

        // Columns
        const int DELETE_COL = 0;
        /// <summary>
        /// Columns 0 to 2 are handed to the base through DeleteColumn, GrandLivreColumn and
        /// DescriptionColumn; the header cell at row 1, column 0 spans all three.
        /// </summary>
        const int GRAND_LIVRE_COL = 1;
        const int DESCRIPTION_COL = 2;
        /// <summary>
        /// Current-period group occupies columns 3 to 5; row 0 spans them from COURANT_QT_COL with
        /// ColumnSpan 3.
        /// </summary>
        const int COURANT_QT_COL = 3;
        const int COURANT_PRIX_COL = 4;
        const int COURANT_VALEUR_COL = 5;
        /// <summary>
        /// Previous-period group occupies columns 6 to 8, laid out exactly like the current group.
        /// </summary>
        const int PRECEDENT_QT_COL = 6;
        const int PRECEDENT_PRIX_COL = 7;
        const int PRECEDENT_VALEUR_COL = 8;
        /// <summary>
        /// Total column count, one past the last index PRECEDENT_VALEUR_COL.
        /// </summary>
        const int COL_COUNT = 9;

        /// <summary>
        /// Static, so every instance shares it; the year header models read it lazily on each
        /// evaluation, and a null provider at that moment throws NullReferenceException.
        /// </summary>
        public static IPeriodeProvider PeriodeProvider { get; set; }

        /// <summary>
        /// One editor instance is shared by every cell whose template assigns it, instead of one
        /// editor per cell.
        /// </summary>
        readonly MontantEditor montantEditor = new MontantEditor();
        readonly TextBoxXEditor floatEditor = new TextBoxXEditor(typeof(float));
        readonly TextBoxXEditor integerEditor = new TextBoxXEditor(typeof(int));

        /// <summary>
        /// Must match the header rows 0 to 2 that InitializeGrid fills.
        /// </summary>
        protected sealed override int HeaderRowsCount => HEADER_ROWS_COUNT;
        protected sealed override int ColumnsCount => COL_COUNT;
        protected sealed override int DeleteColumn => DELETE_COL;
        protected sealed override int DescriptionColumn => DESCRIPTION_COL;
        protected sealed override int GrandLivreColumn => GRAND_LIVRE_COL;
        protected sealed override int HeaderRowStart => 1;

        /// <summary>
        /// Reusable cell templates: each holds a view and editor setup that Get applies to a new
        /// cell.
        /// </summary>
        readonly Initialize<ICell> montantCell;
        readonly Initialize<ICell> doubleCell;
        readonly Initialize<ICell> integerCell;
        readonly Initialize<ICell> integerCellLeftBorder;
        readonly Initialize<ICell> doubleCellLeftBorder;
        readonly Initialize<ICell> optionalMontantCell;
        readonly Initialize<ICell> optionalDoubleCell;
        readonly Initialize<ICell> optionalDoubleCellLeftBorder;

        public DetailsStockList() : base()
        {
          montantCell = new Initialize<ICell>(cell =>
          {
              cell.View = GridsStyle.MontantRowView;
              cell.Editor = montantEditor;
          });

          // Both quantity templates edit through floatEditor, which matches the float-typed
          // quantity models bound in CreateDetailRow and CreateOptionalRow.
          integerCell = new Initialize<ICell>(cell =>
          {
              cell.View = GridsStyle.MontantRowView;
              cell.Editor = floatEditor;
          });

          doubleCell = new Initialize<ICell>(cell =>
          {
            cell.View = GridsStyle.MontantRowView;
            cell.Editor = floatEditor;
          });

          integerCellLeftBorder = new Initialize<ICell>(cell =>
          {
              cell.View = GridsStyle.MontantRowLeftBorderView;
              cell.Editor = floatEditor;
          });

          doubleCellLeftBorder = new Initialize<ICell>(cell =>
          {
            cell.View = GridsStyle.MontantRowLeftBorderView;
            cell.Editor = floatEditor;
          });

          // The optional templates start from an existing template, keeping its editor, and then
          // replace only the view with the optional style.
          optionalMontantCell = new Initialize<ICell>(montantCell, cell =>
          {
            cell.View = GridsStyle.OptionalMontantRowView;
          });

          optionalDoubleCell = new Initialize<ICell>(doubleCell, cell =>
          {
            cell.View = GridsStyle.OptionalMontantRowView;
          });

          optionalDoubleCellLeftBorder = new Initialize<ICell>(doubleCell, cell =>
          {
            cell.View = GridsStyle.OptionalMontantRowLeftBorderView;
          });

          // Both shared editors are handed to the base through RegisterEditor.
          RegisterEditor(montantEditor);
          RegisterEditor(floatEditor);
        }

        protected override void InitializeGrid()
        {
          // The base setup runs first, before the header cells below are placed.
          base.InitializeGrid();

          var headerCell = new Initialize<ICell>(cell =>
          {
            cell.AddController(Unselectable.Default);
            cell.View = GridsStyle.HeaderView;
          });

          var headerLeftBorderCell = new Initialize<ICell>(cell =>
          {
            cell.AddController(Unselectable.Default);
            cell.View = GridsStyle.HeaderLeftBorderView;
          });

          // Central titles
          new Initialize<ICell>(headerLeftBorderCell, cell =>
          {
            cell.ColumnSpan = 3;
          })
          .Get(Grid[0, COURANT_QT_COL] = new Cell(""));

          new Initialize<ICell>(headerLeftBorderCell, cell =>
          {
            cell.ColumnSpan = 3;
          })
          .Get(Grid[0, PRECEDENT_QT_COL] = new Cell(""));

          // The captions are delegates, so the year is read from the provider each time the cell
          // is evaluated, not fixed when the grid is built.
          var anneeCourantModel = new DelegateModel<string>(() => PeriodeProvider.PeriodeCourante.Fin.Year.ToString());
          var anneePrecedentModel = new DelegateModel<string>(() => PeriodeProvider.PeriodePrecedente.Fin.Year.ToString());

          // Blank header spanning the delete, ledger and description columns 0 to 2.
          headerCell.Get(Grid[1, 0] = new Cell(), cell =>
          {
              cell.ColumnSpan = 3;
          });
          headerLeftBorderCell.Get(Grid[1, COURANT_QT_COL] = new Cell("Quantité"));
          headerCell.Get(Grid[1, COURANT_PRIX_COL] = new Cell("Prix"));
          // The value column header shows the year in which the current period ends.
          headerCell.Get(Grid[1, COURANT_VALEUR_COL] = new Cell(), cell =>
          {
            cell.Model.ValueModel = anneeCourantModel;
          });

          headerLeftBorderCell.Get(Grid[1, PRECEDENT_QT_COL] = new Cell("Quantité"));
          headerCell.Get(Grid[1, PRECEDENT_PRIX_COL] = new Cell("Prix"));
          headerCell.Get(Grid[1, PRECEDENT_VALEUR_COL] = new Cell(), cell =>
          {
              cell.Model.ValueModel = anneePrecedentModel;
          });

          // Blank row-2 cells under quantity and price keep the header styling and the left border
          // that starts each period group.
          headerLeftBorderCell.Get(Grid[2, COURANT_QT_COL] = new Cell());
          headerCell.Get(Grid[2, COURANT_PRIX_COL] = new Cell());
          headerLeftBorderCell.Get(Grid[2, PRECEDENT_QT_COL] = new Cell());
          headerCell.Get(Grid[2, PRECEDENT_PRIX_COL] = new Cell());

          headerCell.Get(Grid[2, COURANT_VALEUR_COL] = new Cell(), cell =>
          {
              // Total of current values over all details: for each, the manual Valeur if set,
              // otherwise GetAutoValeur. Example: one detail with manual 50 and one with auto 30
              // gives 80; an empty list gives Montant.Zero. Cast throws if any element is not a
              // DetailStock.
              cell.Model.ValueModel = new DelegateModel<Data.Types.Montant>(() => Details.Cast<DetailStock>().Aggregate(Data.Types.Montant.Zero, (a, b) => a + (b.Courant.Valeur ?? b.Courant.GetAutoValeur())));
          });

          headerCell.Get(Grid[2, PRECEDENT_VALEUR_COL] = new Cell(), cell =>
          {
              // Same total for the previous period, built from Precedent instead of Courant.
              cell.Model.ValueModel = new DelegateModel<Data.Types.Montant>(() => Details.Cast<DetailStock>().Aggregate(Data.Types.Montant.Zero, (a, b) => a + (b.Precedent.Valeur ?? b.Precedent.GetAutoValeur())));
          });
        }

        protected override void ResizeColumns(ref int availableWidth)
        {
          // The base sizes its own columns first and lowers availableWidth by what it used.
          base.ResizeColumns(ref availableWidth);

          // The chained assignment sets the width and subtracts it; with 1000 left after the base
          // and a width of 100, the six lines leave 400.
          availableWidth -= Grid.Columns[COURANT_QT_COL].Width = GridsStyle.MontantColumnWidth;
          availableWidth -= Grid.Columns[COURANT_PRIX_COL].Width = GridsStyle.MontantColumnWidth;
          availableWidth -= Grid.Columns[COURANT_VALEUR_COL].Width = GridsStyle.MontantColumnWidth;

          availableWidth -= Grid.Columns[PRECEDENT_QT_COL].Width = GridsStyle.MontantColumnWidth;
          availableWidth -= Grid.Columns[PRECEDENT_PRIX_COL].Width = GridsStyle.MontantColumnWidth;
          availableWidth -= Grid.Columns[PRECEDENT_VALEUR_COL].Width = GridsStyle.MontantColumnWidth;
        }

        /// <summary>
        /// Binds grid row index to one detail; all six cells follow the same pattern of Delete to
        /// clear, a view that flags a manual value, and a model that reads manual-or-auto and
        /// writes the manual value.
        /// </summary>
        protected override void CreateDetailRow(DetailStock detail, int index)
        {
          integerCellLeftBorder.Get(Grid[index, COURANT_QT_COL] = new Cell(), cell =>
          {
            cell.AddController(new KeyDownController(Keys.Delete, () =>
            {
                // Setting null drops the manual quantity, so the getter below falls back to
                // GetAutoQuantite.
                detail.Courant.Quantite = null;
            }));
            // The predicate is true only while a manual quantity is stored, letting the wrapped
            // view tell entered values from auto values.
            cell.View = new ManualViewWrapper(GridsStyle.MontantRowLeftBorderView, () => detail.Courant.Quantite != null);
            // Reading shows the manual quantity or, when null, the auto one; an edit always stores
            // a manual quantity.
            cell.Model.ValueModel = new DelegateModel<float>(() => detail.Courant.Quantite ?? detail.Courant.GetAutoQuantite(), (value) => detail.Courant.Quantite = value);
          });

          montantCell.Get(Grid[index, COURANT_PRIX_COL] = new Cell(), cell =>
          {
            cell.AddController(new KeyDownController(Keys.Delete, () =>
            {
              detail.Courant.Prix = null;
            }));
            cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.Courant.Prix != null);
            // Price follows the same rule, falling back to GetAutoPrix when no manual price is
            // set.
            cell.Model.ValueModel = new DelegateModel<Data.Types.Montant>(() => detail.Courant.Prix ?? detail.Courant.GetAutoPrix(), (value) => detail.Courant.Prix = value);
          });

          montantCell.Get(Grid[index, COURANT_VALEUR_COL] = new Cell(), cell =>
          {
            cell.AddController(new KeyDownController(Keys.Delete, () =>
            {
              detail.Courant.Valeur = null;
            }));
            cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.Courant.Valeur != null);
            // Value falls back to GetAutoValeur, the same per-detail value that the row-2 total
            // adds up.
            cell.Model.ValueModel = new DelegateModel<Data.Types.Montant>(() => detail.Courant.Valeur ?? detail.Courant.GetAutoValeur(), (value) => detail.Courant.Valeur = value);
          });

          // Previous-period cells mirror the current ones but read and write detail.Precedent.
          integerCellLeftBorder.Get(Grid[index, PRECEDENT_QT_COL] = new Cell(), cell =>
          {
            cell.AddController(new KeyDownController(Keys.Delete, () =>
            {
              detail.Precedent.Quantite = null;
            }));
            cell.View = new ManualViewWrapper(GridsStyle.MontantRowLeftBorderView, () => detail.Precedent.Quantite != null);
            cell.Model.ValueModel = new DelegateModel<float>(() => detail.Precedent.Quantite ?? detail.Precedent.GetAutoQuantite(), (value) => detail.Precedent.Quantite = value);
          });

          montantCell.Get(Grid[index, PRECEDENT_PRIX_COL] = new Cell(), cell =>
          {
            cell.AddController(new KeyDownController(Keys.Delete, () =>
            {
              detail.Precedent.Prix = null;
            }));
            cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.Precedent.Prix != null);
            cell.Model.ValueModel = new DelegateModel<Data.Types.Montant>(() => detail.Precedent.Prix ?? detail.Precedent.GetAutoPrix(), (value) => detail.Precedent.Prix = value);
          });

          montantCell.Get(Grid[index, PRECEDENT_VALEUR_COL] = new Cell(), cell =>
          {
            cell.AddController(new KeyDownController(Keys.Delete, () =>
            {
              detail.Precedent.Valeur = null;
            }));
            cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.Precedent.Valeur != null);
            cell.Model.ValueModel = new DelegateModel<Data.Types.Montant>(() => detail.Precedent.Valeur ?? detail.Precedent.GetAutoValeur(), (value) => detail.Precedent.Valeur = value);
          });
        }

        /// <summary>
        /// Blank entry row not tied to any detail: every cell reads zero until the user types into
        /// it.
        /// </summary>
        protected override void CreateOptionalRow(int index)
        {
          var courantQtModel = new DelegateModel<float>(() => 0f);
          var courantPrixModel = new DelegateModel<float>(() => 0f);
          var courantValeurModel = new DelegateModel<Data.Types.Montant>(() => 0d);
          var precedentQtModel = new DelegateModel<float>(() => 0f);
          var precedentPrixModel = new DelegateModel<float>(() => 0f);
          var precedentValeurModel = new DelegateModel<Data.Types.Montant>(() => 0d);

          // Each edit calls Details.CreateDetail and writes the typed value into the new detail's
          // matching field; each handler makes its own CreateDetail call.
          courantQtModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStock).Courant.Quantite = e.Value;
          // The price models are float-typed, so the value is cast to Montant before being stored.
          courantPrixModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStock).Courant.Prix = (Data.Types.Montant)e.Value;
          courantValeurModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStock).Courant.Valeur = e.Value;
          precedentQtModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStock).Precedent.Quantite = e.Value;
          precedentPrixModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStock).Precedent.Prix = (Data.Types.Montant)e.Value;
          precedentValeurModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStock).Precedent.Valeur = e.Value;

          // Quantity cells use the left-border template so the period group keeps its separating
          // border in this row too.
          doubleCellLeftBorder.Get(Grid[index, COURANT_QT_COL] = new Cell(), cell => cell.Model.ValueModel = courantQtModel);
          montantCell.Get(Grid[index, COURANT_PRIX_COL] = new Cell(), cell => cell.Model.ValueModel = courantPrixModel);
          montantCell.Get(Grid[index, COURANT_VALEUR_COL] = new Cell(), cell => cell.Model.ValueModel = courantValeurModel);
          doubleCellLeftBorder.Get(Grid[index, PRECEDENT_QT_COL] = new Cell(), cell => cell.Model.ValueModel = precedentQtModel);
          montantCell.Get(Grid[index, PRECEDENT_PRIX_COL] = new Cell(), cell => cell.Model.ValueModel = precedentPrixModel);
          montantCell.Get(Grid[index, PRECEDENT_VALEUR_COL] = new Cell(), cell => cell.Model.ValueModel = precedentValeurModel);
        }
    }
}
