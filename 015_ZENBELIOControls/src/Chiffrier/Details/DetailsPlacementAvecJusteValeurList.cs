/*
 * Shows placement details with fair value as an editable grid. Its header has a two-row title band
 * and a row of column totals, and below it there is one row per detail plus an optional row for
 * entering a new one. The constructor builds two shared amount-cell initializers and registers one
 * amount editor. InitializeGrid, CreateDetailRow and CreateOptionalRow then apply those
 * initializers to the cells they create. Every cell value goes through a DelegateModel, so titles,
 * totals and amounts are read from their sources each time the model is read instead of being
 * stored in the grid. The static PeriodeProvider must be set before the date titles are read.
 */
using Commons.Objects;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;
using System.Linq;
using System.Windows.Forms;

namespace ZENBELIO.Controls.Chiffrier.Details
{
	public class DetailsPlacementAvecJusteValeurList : DetailsGridGeneric<DetailPlacementAvecJusteValeur>
	{
		/// <summary>
		/// Static, so every grid instance shares it. The two date title delegates dereference it
		/// only when their value is read, not when the header is built.
		/// </summary>
		public static IPeriodeProvider PeriodeProvider { get; set; }

		protected sealed override int HeaderRowsCount { get { return HEADER_ROWS_COUNT; } }
		protected sealed override int ColumnsCount { get { return COLUMNS_COUNT; } }

		/// <summary>
		/// One editor instance serves every editable amount cell of this grid. It is handed to the
		/// base class through RegisterEditor in the constructor.
		/// </summary>
		private readonly MontantEditor _montantEditor = new MontantEditor();

		public DetailsPlacementAvecJusteValeurList()
		{
			// Base amount-cell setup: the row amount view plus the shared editor. Every amount
			// cell in both detail and optional rows is initialized through this or the left-border
			// variant.
			_montantCell =
				new Initialize<ICell>
				(
					cell =>
					{
						cell.View = GridsStyle.MontantRowView;
						cell.Editor = _montantEditor;
					}
				);

			// Left-border variant built from _montantCell plus the left-border view. Cells
			// initialized with it keep the shared editor and get the border style used to separate
			// column groups.
			_montantCellLeftBorder =
				new Initialize<ICell>
				(
					_montantCell,
					GridInitializers.View(GridsStyle.MontantRowLeftBorderView)
				);

			RegisterEditor(_montantEditor);
		}

		/// <summary>
		/// Builds the header after the base setup. Titles go in row 0 with a span of two rows, and
		/// the totals go in the last header row.
		/// </summary>
		protected override void InitializeGrid()
		{
			base.InitializeGrid();

			const int coutPrecedentColumn = COUT_PRECEDENT_COLUMN;
			const int coutAcquisitionColumn = COUT_ACQUISITION_COLUMN;
			const int coutDispositionColumn = COUT_DISPOSITION_COLUMN;
			const int coutCourantColumn = COUT_COURANT_COLUMN;
			const int justeValeurColumn = JUSTE_VALEUR_COLUMN;
			const int dispositionColumn = DISPOSITION_COLUMN;
			const int gainColumn = GAIN_COLUMN;

			const int headerRowsCount = HEADER_ROWS_COUNT;
			// With HEADER_ROWS_COUNT = 3 this is 2. The titles span rows 0 and 1, so the totals
			// land in row 2.
			const int headerRow2 = headerRowsCount - 1;

			var headerCell =
				new Initialize<ICell>
				(
					GridInitializers.Controller(Unselectable.Default),
					GridInitializers.View(GridsStyle.HeaderView)
				);

			var headerCell1 =
				new Initialize<ICell>
				(
					GridInitializers.Controller(Unselectable.Default),
					GridInitializers.View(GridsStyle.HeaderLeftBorderView)
				);

			// Header style with RowSpan 2, used for every title cell.
			var headerCell0 = new Initialize<ICell>
			(
				headerCell,
				cell => cell.RowSpan = 2
			);

			// Combines the two-row span with the left-border header view. It is used for the first
			// cost column and the fair-value and disposition titles, matching the bordered detail
			// columns below.
			var headerCell0With1Border = new Initialize<ICell>(headerCell0, headerCell1);
			
			// The title is a delegate model, so it follows the current period's start date each
			// time it is read, for example "Coût au" followed by the start date in short date
			// format on the next line.
			headerCell0With1Border.Get
			(
				Grid[0, coutPrecedentColumn] = new Cell(),
				cell => cell.Model.ValueModel =
					new DelegateModel<string>
						(() => string.Format("Coût au\r\n{0}", PeriodeProvider.PeriodeCourante.Debut.ToShortDateString()))
			);
			
			headerCell0.Get(Grid[0, coutAcquisitionColumn] = new Cell("Coût\r\nacquisition"));
			headerCell0.Get(Grid[0, coutDispositionColumn] = new Cell("Coût\r\ndisposition"));

			// Same pattern as the first cost title, but it uses the end date of the current
			// period.
			headerCell0.Get
			(
				Grid[0, coutCourantColumn] = new Cell(),
				cell => cell.Model.ValueModel =
					new DelegateModel<string>
						(() => string.Format("Coût au\r\n{0}", PeriodeProvider.PeriodeCourante.Fin.ToShortDateString()))
			);

			headerCell0With1Border.Get(Grid[0, justeValeurColumn] = new Cell("Juste\r\nvaleur"));
			headerCell0With1Border.Get(Grid[0, dispositionColumn] = new Cell("Disposition"));
			headerCell0.Get(Grid[0, gainColumn] = new Cell("Perte\r\n(Gain)"));

			// The total is recomputed on every read by folding CoutAnP over all details, starting
			// from Montant.Zero. No details gives zero, and amounts of 100 and 250 give 350. The
			// null setter makes the total read-only.
			headerCell1.Get
			(
				Grid[headerRow2, coutPrecedentColumn] = new Cell(),
				cell => cell.Model.ValueModel =
					new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecJusteValeur>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAnP), null)
			);

			headerCell.Get
			(
				Grid[headerRow2, coutAcquisitionColumn] = new Cell(),
				cell => cell.Model.ValueModel =
					new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecJusteValeur>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAcquisition), null)
			);

			headerCell.Get
			(
				Grid[headerRow2, coutDispositionColumn] = new Cell(),
				cell => cell.Model.ValueModel =
					new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecJusteValeur>().Aggregate(Montant.Zero, (a, b) => a + b.CoutDisposition), null)
			);

			headerCell.Get
			(
				Grid[headerRow2, coutCourantColumn] = new Cell(),
				cell => cell.Model.ValueModel =
					new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecJusteValeur>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAnC), null)
			);

			headerCell1.Get
			(
				Grid[headerRow2, justeValeurColumn] = new Cell(),
				cell => cell.Model.ValueModel =
					new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecJusteValeur>().Aggregate(Montant.Zero, (a, b) => a + b.JusteValeur), null)
			);

			headerCell1.Get
			(
				Grid[headerRow2, dispositionColumn] = new Cell(),
				cell => cell.Model.ValueModel =
					new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecJusteValeur>().Aggregate(Montant.Zero, (a, b) => a + b.Disposition), null)
			);

			headerCell.Get
			(
				Grid[headerRow2, gainColumn] = new Cell(),
				cell => cell.Model.ValueModel =
					new DelegateModel<Montant>(() => Details.Cast<DetailPlacementAvecJusteValeur>().Aggregate(Montant.Zero, (a, b) => a + b.PerteGain), null)
			);
		}
		/// <summary>
		/// After the base columns are sized, each of the seven amount columns gets
		/// MontantColumnWidth and that width is subtracted from what remains. For example, 1000
		/// available with a width of 90 leaves 1000 − 7×90 = 370.
		/// </summary>
		protected override void ResizeColumns(ref int availableWidth)
		{
			base.ResizeColumns(ref availableWidth);
			availableWidth -= Grid.Columns[COUT_PRECEDENT_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[COUT_ACQUISITION_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[COUT_DISPOSITION_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[COUT_COURANT_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[JUSTE_VALEUR_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[DISPOSITION_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[GAIN_COLUMN].Width = GridsStyle.MontantColumnWidth;
		}

		private readonly Initialize<ICell> _montantCell;
		private readonly Initialize<ICell> _montantCellLeftBorder;

		/// <summary>
		/// Each model closes over this detail, so edits write directly to the object and reads show
		/// its current values, including ones the detail recalculates. The Delete key resets most
		/// amounts to Montant.Zero.
		/// </summary>
		protected override void CreateDetailRow(DetailPlacementAvecJusteValeur detail, int index)
		{
			#region coutPrecedent
			var coutPrecedentModel =
				new DelegateModel<Montant>(() => detail.CoutAnP, value => detail.CoutAnP = value);
			#endregion
			#region coutAcquisition
			var coutAcquisitionModel =
				new DelegateModel<Montant>(() => detail.CoutAcquisition, value => detail.CoutAcquisition = value);
			#endregion
			#region coutDisposition
			var coutDispositionModel =
				new DelegateModel<Montant>(() => detail.CoutDisposition, value => detail.CoutDisposition = value);
			#endregion
			#region coutCourant
			// Getter only: the current cost is read from the detail and cannot be edited here. Its
			// cell is also made unselectable.
			var coutCourantModel =
				new DelegateModel<Montant>(() => detail.CoutAnC);
			#endregion
			#region JusteValeur
			var justeValeurModel =
				new DelegateModel<Montant>(() => detail.JusteValeur, value => detail.JusteValeur = value);
			#endregion
			#region Disposition
			var dispositionModel =
				new DelegateModel<Montant>(() => detail.Disposition, value => detail.Disposition = value);
			#endregion
			#region PerteGain
			var perteGainModel =
				new DelegateModel<Montant>
				(
					() => detail.PerteGain,
					value => detail.PerteGain = value
				);
			#endregion

			_montantCellLeftBorder.Get
			(
				Grid[index, COUT_PRECEDENT_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.CoutAnP = Montant.Zero));
					cell.Model.ValueModel = coutPrecedentModel;
				}
			);

			_montantCell.Get
			(
				Grid[index, COUT_ACQUISITION_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.CoutAcquisition = Montant.Zero));
					cell.Model.ValueModel = coutAcquisitionModel;
				}
			);

			_montantCell.Get
			(
				Grid[index, COUT_DISPOSITION_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.CoutDisposition = Montant.Zero));
					cell.Model.ValueModel = coutDispositionModel;
				}
			);

			_montantCell.Get
			(
				Grid[index, COUT_COURANT_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(Unselectable.Default);
					cell.Model.ValueModel = coutCourantModel;
				}
			);

			_montantCellLeftBorder.Get
			(
				Grid[index, JUSTE_VALEUR_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.JusteValeur = Montant.Zero));
					cell.Model.ValueModel = justeValeurModel;
				}
			);

			_montantCellLeftBorder.Get
			(
				Grid[index, DISPOSITION_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.Disposition = Montant.Zero));
					cell.Model.ValueModel = dispositionModel;
				}
			);

			_montantCell.Get
			(
				Grid[index, GAIN_COLUMN] = new Cell(),
				cell =>
				{
					// The row view is wrapped with a check of detail.IsPerteGainManual, so the
					// gain cell's display depends on whether the gain was entered manually.
					cell.View =
						new ManualViewWrapper
							(GridsStyle.MontantRowView, () => detail.IsPerteGainManual);
					// Unlike the other columns, Delete calls the detail's own DeletePerteGain
					// instead of assigning zero.
					cell.AddController(new KeyDownController(Keys.Delete, detail.DeletePerteGain));
					cell.Model.ValueModel = perteGainModel;
				}
			);
		}

		/// <summary>
		/// Column layout: indices 0–2 are handled by the base through the overrides below, and 3–9
		/// are the amount columns in display order.
		/// </summary>
		private const int DELETE_COLUMN = 0;
		private const int GRAND_LIVRE_COLUMN = 1;
		private const int DESCRIPTION_COLUMN = 2;
		private const int COUT_PRECEDENT_COLUMN = 3;
		private const int COUT_ACQUISITION_COLUMN = 4;
		private const int COUT_DISPOSITION_COLUMN = 5;
		private const int COUT_COURANT_COLUMN = 6;
		private const int JUSTE_VALEUR_COLUMN = 7;
		private const int DISPOSITION_COLUMN = 8;
		private const int GAIN_COLUMN = 9;

		/// <summary>
		/// Ten columns (0 through 9). The count follows the last index, so a column added after
		/// GAIN_COLUMN must update this.
		/// </summary>
		private const int COLUMNS_COUNT = GAIN_COLUMN + 1;

		/// <summary>
		/// Tells the base class which fixed columns hold the delete, description and ledger cells.
		/// </summary>
		protected sealed override int DeleteColumn { get { return DELETE_COLUMN; } }
		protected sealed override int DescriptionColumn { get { return DESCRIPTION_COLUMN; } }
		protected sealed override int GrandLivreColumn { get { return GRAND_LIVRE_COLUMN; } }

		/// <summary>
		/// Two title rows plus one totals row. Detail rows start after these.
		/// </summary>
		private const int HEADER_ROWS_COUNT = 3;

		/// <summary>
		/// Optional entry row: each amount cell shows zero, and it has no current-cost cell. Typing
		/// a value raises ValueChanged, which calls Details.CreateDetail() and copies the value
		/// into the matching property of the returned detail.
		/// </summary>
		protected override void CreateOptionalRow(int index)
		{
			var coutInitialModel = new DelegateModel<Montant>(() => Montant.Zero);
			var coutAcquisitionModel = new DelegateModel<Montant>(() => Montant.Zero);
			var coutDispositionModel = new DelegateModel<Montant>(() => Montant.Zero);
			var justeValeurModel = new DelegateModel<Montant>(() => Montant.Zero);
			var dispositionModel = new DelegateModel<Montant>(() => Montant.Zero);
			var gainModel = new DelegateModel<Montant>(() => Montant.Zero);

			// The handler runs on each change, and each run calls CreateDetail again, so each
			// value entered here goes to a detail returned by a separate call.
			coutInitialModel.ValueChanged +=
				(sender, e) =>
					(Details.CreateDetail() as DetailPlacementAvecJusteValeur).CoutAnP = e.Value;

			coutAcquisitionModel.ValueChanged +=
				(sender, e) =>
					(Details.CreateDetail() as DetailPlacementAvecJusteValeur).CoutAcquisition = e.Value;

			coutDispositionModel.ValueChanged +=
				(sender, e) =>
					(Details.CreateDetail() as DetailPlacementAvecJusteValeur).CoutDisposition = e.Value;

			justeValeurModel.ValueChanged +=
				(sender, e) =>
					(Details.CreateDetail() as DetailPlacementAvecJusteValeur).JusteValeur = e.Value;

			dispositionModel.ValueChanged +=
				(sender, e) =>
					(Details.CreateDetail() as DetailPlacementAvecJusteValeur).Disposition = e.Value;

			gainModel.ValueChanged +=
				(sender, e) =>
					(Details.CreateDetail() as DetailPlacementAvecJusteValeur).PerteGain = e.Value;

			_montantCellLeftBorder.Get
			(
				Grid[index, COUT_PRECEDENT_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = coutInitialModel
			);

			_montantCell.Get
			(
				Grid[index, COUT_ACQUISITION_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = coutAcquisitionModel
			);

			_montantCell.Get
			(
				Grid[index, COUT_DISPOSITION_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = coutDispositionModel
			);

			_montantCellLeftBorder.Get
			(
				Grid[index, JUSTE_VALEUR_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = justeValeurModel
			);

			_montantCellLeftBorder.Get
			(
				Grid[index, DISPOSITION_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = dispositionModel
			);

			_montantCell.Get
			(
				Grid[index, GAIN_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = gainModel
			);
		}
	}
}
