/*
 * Shows agricultural stock details in a grid of ten columns: the delete button, the ledger number,
 * the description, a year column, and then two groups of quantity, price and value, one admissible
 * and one non-admissible. The overrides build four header rows, set column widths, fill the two
 * rows of one detail, and fill a blank two-row entry line. Each detail takes two rows, the current
 * period first and the previous period second. Every data cell reads and writes the detail through
 * a delegate model and shows a computed figure when no value is stored. InitializeGrid sets up the
 * cell initializers that both row builders reuse, and the static PeriodeProvider supplies the
 * years shown.
 */
using System.Linq;
using System.Windows.Forms;
using Commons.Objects;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Views;
using SourceGrid3.Cells.Real;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    /// <summary>
    /// Liste des stocks agricoles
    /// </summary>
    public class DetailsStockAgricoleList : DetailsGridGeneric<DetailStockAgricole>
    {
        #region Constantes

        /// <summary>
        /// Colonne du bouton de suppression
        /// </summary>
        private const int DELETE_COL = 0;

        /// <summary>
        /// Colonne du numéro de grand-livre
        /// </summary>
        private const int GRAND_LIVRE_COL = 1;

        /// <summary>
        /// Colonne description
        /// </summary>
        private const int DESCRIPTION_COL = 2;

        /// <summary>
        /// Colonne de l'année
        /// </summary>
        private const int ANNEE_COL = 3;

        /// <summary>
        /// Colonne de la quantité admissible
        /// </summary>
        private const int ADM_QT_COL = 4;

        /// <summary>
        /// Colonne du prix admissible
        /// </summary>
        private const int ADM_PRIX_COL = 5;

        /// <summary>
        /// Colonne de la valeur admissible
        /// </summary>
        private const int ADM_VALEUR_COL = 6;

        /// <summary>
        /// Colonne de la quantité non admissible
        /// </summary>
        private const int NADM_QT_COL = 7;

        /// <summary>
        /// Colonne du prix non admissible
        /// </summary>
        private const int NADM_PRIX_COL = 8;

        /// <summary>
        /// Colonne de la valeur non admissible
        /// </summary>
        private const int NADM_VALEUR_COL = 9;

        /// <summary>
        /// Total des colonnes
        /// </summary>
        private const int COL_COUNT = 10;

        /// <summary>
        /// Nombre de lignes d'en-tête (titres des colonnes)
        /// </summary>
        private const int HEADER_ROWS_COUNT = 4;

        /// <summary>
        /// Nombre de lignes par détail
        /// </summary>
        private const int ROWS_PER_DETAIL = 2;

        #endregion

        /// <summary>
        /// Source des périodes
        /// </summary>
        public static IPeriodeProvider PeriodeProvider { get; set; }

        #region Propriétés

        /// <inheritdoc />
        protected sealed override int LinesPerDetail { get => ROWS_PER_DETAIL; }

        /// <inheritdoc />
        protected sealed override int HeaderRowsCount { get => HEADER_ROWS_COUNT; }

        /// <inheritdoc />
        protected sealed override int ColumnsCount { get => COL_COUNT; }

        /// <inheritdoc />
        protected sealed override int DeleteColumn { get => DELETE_COL; }

        /// <inheritdoc />
        protected sealed override int DescriptionColumn { get => DESCRIPTION_COL; }

        /// <inheritdoc />
        protected sealed override int GrandLivreColumn { get => GRAND_LIVRE_COL; }

        #endregion

        /// <summary>
        /// Cell initializers shared by CreateDetailRow and CreateOptionalRow. They stay null until
        /// InitializeGrid assigns them, so rows can only be built after InitializeGrid has run. The
        /// amount initializer pairs the amount row view with montantEditor.
        /// </summary>
        private Initialize<ICell> montantCell;
        /// <summary>
        /// The quantity initializer uses the same row view as amounts but edits through
        /// quantiteEditor, which parses floats to match the DelegateModel&lt;float&gt; of quantity
        /// cells.
        /// </summary>
        private Initialize<ICell> quantiteCell;
        /// <summary>
        /// A variant of the quantity initializer with a left border view. It opens each column
        /// group (year, admissible quantity, non-admissible quantity) so the groups look separated.
        /// </summary>
        private Initialize<ICell> quantiteCellLeftBorder;

        #region Éditeurs

        /// <summary>
        /// One amount editor instance is attached to every price and value cell through
        /// montantCell.
        /// </summary>
        private readonly MontantEditor montantEditor = new MontantEditor();
        /// <summary>
        /// One float text editor is attached to every quantity and year cell through the two
        /// quantity initializers.
        /// </summary>
        private readonly TextBoxXEditor quantiteEditor = new TextBoxXEditor(typeof(float));

        #endregion

        /// <summary>
        /// Initialise une nouvelle instance de <see cref="DetailsStockAgricoleList"/>
        /// </summary>
        public DetailsStockAgricoleList()
            : base()
        {
            // Both shared editors are handed to the base grid here, before any cell that uses them
            // is created.
            RegisterEditor(montantEditor);
            RegisterEditor(quantiteEditor);
        }

        /// <inheritdoc />
        protected override int DeleteCellRowSpan => ROWS_PER_DETAIL;

        /// <inheritdoc />
        protected override void InitializeGrid()
        {
            // The base setup runs first, so this class only adds the year and stock columns to the
            // header on top of it.
            base.InitializeGrid();

            // Header cells cannot be selected, so focus and editing skip the header rows.
            Initialize<ICell> headerCellInit = new Initialize<ICell>(cell =>
            {
                cell.AddController(Unselectable.Default);
                cell.View = GridsStyle.HeaderView;
            });

            // Same as the header initializer but with a left border, used at the start of each
            // column group.
            Initialize<ICell> headerLeftBorderCellInit = new Initialize<ICell>(cell =>
            {
                cell.AddController(Unselectable.Default);
                cell.View = GridsStyle.HeaderLeftBorderView;
            });

            // Both title initializers chain a header initializer with a three-column span, so one
            // title covers quantity, price and value.
            Initialize<ICell> titreCellInit = new Initialize<ICell>(
                headerCellInit,
                cell => cell.ColumnSpan = 3);

            Initialize<ICell> titreCellLeftBorderInit = new Initialize<ICell>(
                headerLeftBorderCellInit,
                cell => cell.ColumnSpan = 3);

            // Built as fields rather than locals because CreateDetailRow and CreateOptionalRow
            // reuse them for every row they create.
            montantCell = new Initialize<ICell>(
                cell =>
                {
                    cell.View = GridsStyle.MontantRowView;
                    cell.Editor = montantEditor;
                });

            quantiteCell = new Initialize<ICell>(
                cell =>
                {
                    cell.View = GridsStyle.MontantRowView;
                    cell.Editor = quantiteEditor;
                });

            quantiteCellLeftBorder = new Initialize<ICell>(
                cell =>
                {
                    cell.View = GridsStyle.MontantRowLeftBorderView;
                    cell.Editor = quantiteEditor;
                });

            // Row 0 of the year column is left blank; the cells below it hold the "Année" label
            // and the two period years.
            headerLeftBorderCellInit.Get(Grid[0, 3] = new SourceGrid3.Cells.Real.Cell());

            // The "Admissible" title spans columns 4 to 6; "Non admissible" below spans columns 7
            // to 9.
            titreCellLeftBorderInit.Get(Grid[0, 4] = new SourceGrid3.Cells.Real.Cell("Admissible"));
            titreCellLeftBorderInit.Get(Grid[0, 7] = new SourceGrid3.Cells.Real.Cell("Non admissible"));

            // Row 1 holds the column labels. Rows 2 and 3 hold the year and the value totals for
            // the current and previous periods.
            headerLeftBorderCellInit.Get(Grid[1, 3] = new SourceGrid3.Cells.Real.Cell("Année"));
            headerLeftBorderCellInit.Get(Grid[1, 4] = new SourceGrid3.Cells.Real.Cell("Quantité"));
            // Quantity and price have no totals. Blank cells with a row span of ROWS_PER_DETAIL
            // (2) cover both total rows (2 and 3) in those columns.
            headerLeftBorderCellInit.Get(Grid[2, 4] = new SourceGrid3.Cells.Real.Cell(""), c => c.RowSpan = ROWS_PER_DETAIL);

            headerCellInit.Get(Grid[1, 5] = new SourceGrid3.Cells.Real.Cell("Prix"));
            headerCellInit.Get(Grid[2, 5] = new SourceGrid3.Cells.Real.Cell(""), c => c.RowSpan = ROWS_PER_DETAIL);
            headerCellInit.Get(Grid[1, 6] = new SourceGrid3.Cells.Real.Cell("Valeur"));

            headerLeftBorderCellInit.Get(Grid[1, 7] = new SourceGrid3.Cells.Real.Cell("Quantité"));
            headerLeftBorderCellInit.Get(Grid[2, 7] = new SourceGrid3.Cells.Real.Cell(""), c => c.RowSpan = ROWS_PER_DETAIL);
            headerCellInit.Get(Grid[1, 8] = new SourceGrid3.Cells.Real.Cell("Prix"));
            headerCellInit.Get(Grid[2, 8] = new SourceGrid3.Cells.Real.Cell(""), c => c.RowSpan = ROWS_PER_DETAIL);
            headerCellInit.Get(Grid[1, 9] = new SourceGrid3.Cells.Real.Cell("Valeur"));

            // Shows the year of the current period's end date, read each time the cell is drawn.
            // PeriodeProvider must be assigned beforehand, because the lambda dereferences it
            // without a check.
            headerLeftBorderCellInit.Get(Grid[2, 3] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<string>(() => PeriodeProvider.PeriodeCourante.Fin.Year.ToString());
            });

            headerCellInit.Get(Grid[2, 6] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                // Sums the admissible current value of every detail, starting from Montant.Zero. A
                // detail without a stored value adds its computed value instead. For example,
                // stored 100 plus a null value with computed 40 gives 140. The total is recomputed
                // each time the cell reads it, so it follows edits.
                cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailStockAgricole>().Aggregate(Montant.Zero, (a, b) => a + (((DetailStock)b).Courant.Valeur ?? ((DetailStock)b).Courant.GetAutoValeur())));
            });

            headerCellInit.Get(Grid[2, 9] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                // Same sum for the non-admissible current value, read through the
                // DetailStockAgricole member instead of the DetailStock view.
                cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailStockAgricole>().Aggregate(Montant.Zero, (a, b) => a + (b.NonAdmCourant.Valeur ?? b.NonAdmCourant.GetAutoValeur())));
            });

            // Row 3 repeats the year and the totals for the previous period, in line with the
            // second row of each detail.
            headerLeftBorderCellInit.Get(Grid[3, 3] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<string>(() => PeriodeProvider.PeriodePrecedente.Fin.Year.ToString());
            });

            headerCellInit.Get(Grid[3, 6] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                // Sums the admissible previous value of each detail, or its computed value when
                // none is stored.
                cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailStockAgricole>().Aggregate(Montant.Zero, (a, b) => a + (((DetailStock)b).Precedent.Valeur ?? ((DetailStock)b).Precedent.GetAutoValeur())));
            });

            headerCellInit.Get(Grid[3, 9] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                // Sums the non-admissible previous value of each detail, or its computed value
                // when none is stored.
                cell.Model.ValueModel = new DelegateModel<Montant>(() => Details.Cast<DetailStockAgricole>().Aggregate(Montant.Zero, (a, b) => a + (b.NonAdmPrecedent.Valeur ?? b.NonAdmPrecedent.GetAutoValeur())));
            });
        }

        /// <inheritdoc />
        protected override void ResizeColumns(ref int availableWidth)
        {
            // The base sizes its own columns first and lowers availableWidth by the amount it
            // used.
            base.ResizeColumns(ref availableWidth);
            
            // Each assignment returns the width it set, so availableWidth drops by one
            // MontantColumnWidth per column. For example, 900 available with a width of 80 leaves
            // 900 − 7 × 80 = 340 after these seven lines.
            availableWidth -= Grid.Columns[ANNEE_COL].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[ADM_QT_COL].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[ADM_PRIX_COL].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[ADM_VALEUR_COL].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[NADM_QT_COL].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[NADM_PRIX_COL].Width = GridsStyle.MontantColumnWidth;
            availableWidth -= Grid.Columns[NADM_VALEUR_COL].Width = GridsStyle.MontantColumnWidth;
        }

        /// <inheritdoc />
        protected override void CreateDetailRow(DetailStockAgricole detail, int index)
        {
            // The first row of a detail is the current period. Its year cell cannot be selected
            // and shows the current period's end year in bold.
            quantiteCellLeftBorder.Get(Grid[index, ANNEE_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(Unselectable.Default);
                cell.View = GridsStyle.MontantBoldRowLeftBorderView;
                cell.Model.ValueModel = new DelegateModel<string>(() => PeriodeProvider.PeriodeCourante.Fin.Year.ToString());
            });

            // Pattern for every data cell: Delete sets the stored value to null, which reverts the
            // cell to its computed figure. ManualViewWrapper gets a flag that is true only while a
            // value is stored. The getter falls back to GetAutoQuantite when nothing is stored,
            // and the setter writes what the user entered.
            quantiteCellLeftBorder.Get(Grid[index, ADM_QT_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                // Admissible figures are reached through the DetailStock view of the detail
                // (Courant, Precedent). Non-admissible ones use the DetailStockAgricole members
                // NonAdmCourant and NonAdmPrecedent.
                cell.AddController(new KeyDownController(Keys.Delete, () => ((DetailStock)detail).Courant.Quantite = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowLeftBorderView, () => ((DetailStock)detail).Courant.Quantite != null);
                cell.Model.ValueModel = new DelegateModel<float>(
                    () => ((DetailStock)detail).Courant.Quantite ?? ((DetailStock)detail).Courant.GetAutoQuantite(),
                    value => ((DetailStock)detail).Courant.Quantite = value);
            });

            // The admissible current price reads the stored price, or GetAutoPrix when none is
            // stored. Delete clears the stored price.
            montantCell.Get(Grid[index, ADM_PRIX_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => ((DetailStock)detail).Courant.Prix = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowView, () => ((DetailStock)detail).Courant.Prix != null);
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => ((DetailStock)detail).Courant.Prix ?? ((DetailStock)detail).Courant.GetAutoPrix(),
                    value => ((DetailStock)detail).Courant.Prix = value);
            });

            // The admissible current value falls back to GetAutoValeur. These are the figures the
            // header total in row 2, column 6 adds up.
            montantCell.Get(Grid[index, ADM_VALEUR_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => ((DetailStock)detail).Courant.Valeur = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowView, () => ((DetailStock)detail).Courant.Valeur != null);
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => ((DetailStock)detail).Courant.Valeur ?? ((DetailStock)detail).Courant.GetAutoValeur(),
                    value => ((DetailStock)detail).Courant.Valeur = value);
            });

            // The non-admissible group starts here with a left-bordered quantity cell, in line
            // with the group title in the header.
            quantiteCellLeftBorder.Get(Grid[index, NADM_QT_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmCourant.Quantite = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowLeftBorderView, () => detail.NonAdmCourant.Quantite != null);
                cell.Model.ValueModel = new DelegateModel<float>(
                    () => detail.NonAdmCourant.Quantite ?? detail.NonAdmCourant.GetAutoQuantite(),
                    value => detail.NonAdmCourant.Quantite = value);
            });

            montantCell.Get(Grid[index, NADM_PRIX_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmCourant.Prix = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowView, () => detail.NonAdmCourant.Prix != null);
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detail.NonAdmCourant.Prix ?? detail.NonAdmCourant.GetAutoPrix(),
                    value => detail.NonAdmCourant.Prix = value);
            });

            // The non-admissible current value is the figure summed by the header total in row 2,
            // column 9.
            montantCell.Get(Grid[index, NADM_VALEUR_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmCourant.Valeur = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowLeftBorderView, () => detail.NonAdmCourant.Valeur != null);
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detail.NonAdmCourant.Valeur ?? detail.NonAdmCourant.GetAutoValeur(),
                    value => detail.NonAdmCourant.Valeur = value);
            });

            // Moves to the second row of this detail. Only the local copy of the row index
            // changes.
            index++;

            // The previous-period row has the same layout as the current one but uses non-bold
            // views. Its year cell keeps the view given by the initializer.
            quantiteCellLeftBorder.Get(Grid[index, ANNEE_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(Unselectable.Default);
                cell.Model.ValueModel = new DelegateModel<string>(() => PeriodeProvider.PeriodePrecedente.Fin.Year.ToString());
            });

            // Edits the stored previous-period admissible quantity, falling back to
            // GetAutoQuantite when it is null.
            quantiteCellLeftBorder.Get(Grid[index, ADM_QT_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => ((DetailStock)detail).Precedent.Quantite = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantRowLeftBorderView, () => ((DetailStock)detail).Precedent.Quantite != null);
                cell.Model.ValueModel = new DelegateModel<float>(
                    () => ((DetailStock)detail).Precedent.Quantite ?? ((DetailStock)detail).Precedent.GetAutoQuantite(),
                    value => ((DetailStock)detail).Precedent.Quantite = value);
            });

            montantCell.Get(Grid[index, ADM_PRIX_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => ((DetailStock)detail).Precedent.Prix = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => ((DetailStock)detail).Precedent.Prix != null);
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => ((DetailStock)detail).Precedent.Prix ?? ((DetailStock)detail).Precedent.GetAutoPrix(),
                    value => ((DetailStock)detail).Precedent.Prix = value );
            });

            // The previous-period admissible value feeds the header total in row 3, column 6.
            montantCell.Get(Grid[index, ADM_VALEUR_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => ((DetailStock)detail).Precedent.Valeur = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => ((DetailStock)detail).Precedent.Valeur != null);
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => ((DetailStock)detail).Precedent.Valeur ?? ((DetailStock)detail).Precedent.GetAutoValeur(),
                    value => ((DetailStock)detail).Precedent.Valeur = value);
            });

            // The previous-period non-admissible quantity, price and value follow below, using
            // NonAdmPrecedent.
            quantiteCellLeftBorder.Get(Grid[index, NADM_QT_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmPrecedent.Quantite = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantRowLeftBorderView, () => detail.NonAdmPrecedent.Quantite != null);
                cell.Model.ValueModel = new DelegateModel<float>(
                    () => detail.NonAdmPrecedent.Quantite ?? detail.NonAdmPrecedent.GetAutoQuantite(),
                    value => detail.NonAdmPrecedent.Quantite = value);
            });

            montantCell.Get(Grid[index, NADM_PRIX_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmPrecedent.Prix = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.NonAdmPrecedent.Prix != null);
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detail.NonAdmPrecedent.Prix ?? detail.NonAdmPrecedent.GetAutoPrix(),
                    value => detail.NonAdmPrecedent.Prix = value);
            });

            // The previous-period non-admissible value feeds the header total in row 3, column 9.
            montantCell.Get(Grid[index, NADM_VALEUR_COL] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmPrecedent.Valeur = null));
                cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.NonAdmPrecedent.Valeur != null);
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detail.NonAdmPrecedent.Valeur ?? detail.NonAdmPrecedent.GetAutoValeur(),
                    value => detail.NonAdmPrecedent.Valeur = value);
            });
        }

        /// <inheritdoc />
        protected override void CreateOptionalRow(int index)
        {
            // Blank entry line: each model shows zero until edited. When a value changes, the
            // handler writes it to the matching field of the detail returned by
            // Details.CreateDetail(). Quantity models are float and price and value models are
            // Montant, matching the editors the initializers attach.
            DelegateModel<float> AdmCQtModel = new DelegateModel<float>(() => 0);
            // Admissible fields are set through the DetailStock view of the new detail, as in
            // CreateDetailRow.
            AdmCQtModel.ValueChanged += (sender, e) => ((DetailStock)(Details.CreateDetail() as DetailStockAgricole)).Courant.Quantite = e.Value;

            DelegateModel<Montant> AdmCPrixModel = new DelegateModel<Montant>(() => 0d);
            AdmCPrixModel.ValueChanged += (sender, e) => ((DetailStock)(Details.CreateDetail() as DetailStockAgricole)).Courant.Prix = e.Value;

            DelegateModel<Montant> AdmCValeurModel = new DelegateModel<Montant>(() => 0d);
            AdmCValeurModel.ValueChanged += (sender, e) => ((DetailStock)(Details.CreateDetail() as DetailStockAgricole)).Courant.Valeur = e.Value;

            DelegateModel<float> NAdmCQtModel = new DelegateModel<float>(() => 0);
            // Non-admissible fields are set directly on the DetailStockAgricole returned by
            // CreateDetail.
            NAdmCQtModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStockAgricole).NonAdmCourant.Quantite = e.Value;

            DelegateModel<Montant> NAdmCPrixModel = new DelegateModel<Montant>(() => 0d);
            NAdmCPrixModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStockAgricole).NonAdmCourant.Prix = e.Value;

            DelegateModel<Montant> NAdmCValeurModel = new DelegateModel<Montant>(() => 0d);
            NAdmCValeurModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStockAgricole).NonAdmCourant.Valeur = e.Value;

            // The previous-period models feed the second row of the entry line, just as Precedent
            // feeds the second row of a detail.
            DelegateModel<float> AdmPQtModel = new DelegateModel<float>(() => 0);
            AdmPQtModel.ValueChanged += (sender, e) => ((DetailStock)(Details.CreateDetail() as DetailStockAgricole)).Precedent.Quantite = e.Value;

            DelegateModel<Montant> AdmPPrixModel = new DelegateModel<Montant>(() => 0d);
            AdmPPrixModel.ValueChanged += (sender, e) => ((DetailStock)(Details.CreateDetail() as DetailStockAgricole)).Precedent.Prix = e.Value;

            DelegateModel<Montant> AdmPValeurModel = new DelegateModel<Montant>(() => 0d);
            AdmPValeurModel.ValueChanged += (sender, e) => ((DetailStock)(Details.CreateDetail() as DetailStockAgricole)).Precedent.Valeur = e.Value;

            DelegateModel<float> NAdmPQtModel = new DelegateModel<float>(() => 0);
            NAdmPQtModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStockAgricole).NonAdmPrecedent.Quantite = e.Value;

            DelegateModel<Montant> NAdmPPrixModel = new DelegateModel<Montant>(() => 0d);
            NAdmPPrixModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStockAgricole).NonAdmPrecedent.Prix = e.Value;

            DelegateModel<Montant> NAdmPValeurModel = new DelegateModel<Montant>(() => 0d);
            NAdmPValeurModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailStockAgricole).NonAdmPrecedent.Valeur = e.Value;

            // The entry line reuses the shared initializers but only fills the six data columns.
            // The year, delete, ledger and description columns get no cell here.
            quantiteCellLeftBorder.Get(Grid[index, ADM_QT_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = AdmCQtModel);
            montantCell.Get(Grid[index, ADM_PRIX_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = AdmCPrixModel);
            montantCell.Get(Grid[index, ADM_VALEUR_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = AdmCValeurModel);

            quantiteCellLeftBorder.Get(Grid[index, NADM_QT_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = NAdmCQtModel);
            montantCell.Get(Grid[index, NADM_PRIX_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = NAdmCPrixModel);
            montantCell.Get(Grid[index, NADM_VALEUR_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = NAdmCValeurModel);

            // The second row of the entry line holds the previous-period models, so its layout
            // matches a detail's two rows.
            index++;

            // Same six columns as the first row, bound to the previous-period models.
            quantiteCellLeftBorder.Get(Grid[index, ADM_QT_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = AdmPQtModel);
            montantCell.Get(Grid[index, ADM_PRIX_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = AdmPPrixModel);
            montantCell.Get(Grid[index, ADM_VALEUR_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = AdmPValeurModel);

            quantiteCellLeftBorder.Get(Grid[index, NADM_QT_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = NAdmPQtModel);
            montantCell.Get(Grid[index, NADM_PRIX_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = NAdmPPrixModel);
            // The non-admissible previous value closes the entry line, as in CreateDetailRow.
            montantCell.Get(Grid[index, NADM_VALEUR_COL] = new SourceGrid3.Cells.Real.Cell(), cell => cell.Model.ValueModel = NAdmPValeurModel);
        }
    }
}
