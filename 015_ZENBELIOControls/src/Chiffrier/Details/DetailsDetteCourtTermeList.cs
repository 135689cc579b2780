/*
 * Shows short-term debt details as grid rows, with columns for debit, credit, interest rate,
 * authorised amount, renewal date and guarantee. The delete, ledger and description columns are
 * handed to the base class through the sealed index overrides. The constructor builds reusable
 * cell initializers that pair views with editors. InitializeGrid then fills two header rows, the
 * second holding live debit and credit totals. CreateDetailRow binds each cell of a row to one
 * detail through getter and setter delegates. CreateOptionalRow adds a blank entry row whose first
 * edit creates a new detail through Details.CreateDetail.
 */
using System.Windows.Forms;
using System.Linq;
using System.Drawing.Imaging;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Editors;
using Commons;
using Commons.Objects;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Editors;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Chiffrier.Details
{
	public class DetailsDetteCourtTermeList : DetailsGridGeneric<DetailDetteCourtTerme>
	{
		#region C O L L U M N S

		/// <summary>
		/// Column indices set the left-to-right layout; the delete, ledger and description indices
		/// reach the base class through the overrides below.
		/// </summary>
		private const int DELETE_COLUMN = 0;
		private const int GRAND_LIVRE_COLUMN = 1;
		private const int DESCRIPTION_COLUMN = 2;
		private const int DEBIT_COLUMN = 3;
		private const int CREDIT_COLUMN = 4;
		private const int TAUX_INTERET_COLUMN = 5;
		private const int MONTANT_AUTORISE_COLUMN = 6;
		private const int DATE_RENOUVELLEMENT_COLUMN = 7;
		private const int GARANTIE_COLUMN = 8;

		#endregion

		#region R OW S

		/// <summary>
		/// Nine columns match the indices 0 to 8 above; row 0 of the header holds titles and row 1
		/// holds totals, so detail rows start after them.
		/// </summary>
		private const int COLUMNS_COUNT = 9;
		private const int HEADER_ROWS_COUNT = 2;

		#endregion

		#region C E L L S
		/// <summary>
		/// Initializers built with a second argument combine a base initializer with an extra step;
		/// for example, optionalTextCell carries TextEditor from textCell and adds OptionalRowView.
		/// </summary>
		private readonly Initialize<ICell> defaultCell;

		private readonly Initialize<ICell> montantCell;
		private readonly Initialize<ICell> pourcentageCell;
		private readonly Initialize<ICell> textCell;
		private readonly Initialize<ICell> dateCell;
		private readonly Initialize<ICell> optionalMontantCell;
		private readonly Initialize<ICell> optionalPourcentageCell;
		private readonly Initialize<ICell> optionalTextCell;
		private readonly Initialize<ICell> optionalDateCell;
		private readonly Initialize<ICell> montantCellLeftBorder;
		private readonly Initialize<ICell> optionalMontantCellLeftBorder;
		private readonly Initialize<ICell> pourcentageCellLeftBorder;
		private readonly Initialize<ICell> optionalPourcentageCellLeftBorder;
		#endregion

		#region E D I T O R S
		/// <summary>
		/// One instance of each editor serves every cell that uses it, and the constructor
		/// registers all three.
		/// </summary>
		private readonly MontantEditor montantEditor = new MontantEditor();





		private readonly PourcentageEditor pourcentageEditor = new PourcentageEditor();

		private readonly DateTimeEditor dateTimeEditor = new DateTimeEditor();
		#endregion

		#region W I D T H

		/// <summary>
		/// These widths are static, so every instance shares them, and each constructor call
		/// overwrites them from GridsStyle.
		/// </summary>
		private static int TAUX_INTERET_COLUMN_WIDTH = 100;
		private static int MONTANT_AUTORISE_COLUMN_WIDTH = 100;
		private static int DATE_RENOUVELLEMENT_COLUMN_WIDTH = 175;
		private static int GARANTIE_COLUMN_WIDTH = 75;

		#endregion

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

		public DetailsDetteCourtTermeList()
			: base()
		{
			TAUX_INTERET_COLUMN_WIDTH = GridsStyle.TauxColumnWidth;
			MONTANT_AUTORISE_COLUMN_WIDTH = GridsStyle.MontantColumnWidth;
			// Both the renewal date and guarantee columns take the amount width, not the taux
			// width.
			DATE_RENOUVELLEMENT_COLUMN_WIDTH = GridsStyle.MontantColumnWidth;
			GARANTIE_COLUMN_WIDTH = GridsStyle.MontantColumnWidth;

			// CreateDetailRow declares locals with the same names as these fields; inside that
			// method the names refer to the locals.
			this.defaultCell = new Initialize<ICell>(
				cell =>
				{
					cell.View = GridsStyle.RowView;
				});

			this.montantCell = new Initialize<ICell>(
				cell =>
				{
					cell.View = GridsStyle.MontantRowView;
					cell.Editor = montantEditor;
				});

			// Percentages reuse the amount row view and differ from amounts only by their editor.
			this.pourcentageCell = new Initialize<ICell>(
				cell =>
				{
					cell.View = GridsStyle.MontantRowView;
					cell.Editor = pourcentageEditor;
				});

			this.textCell = new Initialize<ICell>(
				defaultCell,
				cell =>
				{
					cell.Editor = TextEditor;
				});

			this.dateCell = new Initialize<ICell>(
				defaultCell,
				cell =>
				{
					cell.Editor = dateTimeEditor;
				});

			this.optionalMontantCell = new Initialize<ICell>(
				montantCell,
				cell =>
				{
					cell.View = GridsStyle.OptionalMontantRowView;
				});

			this.optionalPourcentageCell = new Initialize<ICell>(
				pourcentageCell,
				cell =>
				{
					cell.View = GridsStyle.OptionalRowView;
				});

			this.optionalTextCell = new Initialize<ICell>(
				textCell,
				cell =>
				{
					cell.View = GridsStyle.OptionalRowView;
				});

			this.optionalDateCell = new Initialize<ICell>(
				dateCell,
				cell =>
				{
					cell.View = GridsStyle.OptionalRowView;
				});

			// The left-border variants go on DEBIT_COLUMN and TAUX_INTERET_COLUMN, the first
			// column of each group, matching the left-border header cells. The two optional
			// variants derive from the non-optional initializers, so only their second argument
			// sets their view.
			this.montantCellLeftBorder = new Initialize<ICell>(
				montantCell,
				GridInitializers.View(GridsStyle.MontantRowLeftBorderView));

			this.optionalMontantCellLeftBorder = new Initialize<ICell>(
				montantCell,
				GridInitializers.View(GridsStyle.OptionalMontantRowLeftBorderView));

			this.pourcentageCellLeftBorder = new Initialize<ICell>(
				pourcentageCell,
				GridInitializers.View(GridsStyle.MontantRowLeftBorderView));

			this.optionalPourcentageCellLeftBorder = new Initialize<ICell>(
				pourcentageCell,
				GridInitializers.View(GridsStyle.OptionalMontantRowLeftBorderView));

			// TextEditor, used by textCell, is not declared in this class; only the three editors
			// built here are registered.
			this.RegisterEditor(montantEditor);
			this.RegisterEditor(pourcentageEditor);
			this.RegisterEditor(dateTimeEditor);
		}




		protected override void InitializeGrid()
		{
			// The base call runs first so the base columns and rows exist before the header cells
			// are placed over them.
			base.InitializeGrid();

			// Header cells get the Unselectable controller so they cannot be selected like data
			// cells.
			var headerCell = new ObjectConfigurator<ICell>(
				cell =>
				{
					cell.AddController(Unselectable.Default);
					cell.View = GridsStyle.HeaderView;
				});

			var headerCellLeftBorder = new ObjectConfigurator<ICell>(
				cell =>
				{
					cell.AddController(Unselectable.Default);
					cell.View = GridsStyle.HeaderLeftBorderView;
				});

			headerCellLeftBorder.Configure(
				Grid
					[0, DEBIT_COLUMN] = new Cell("Débit"));

			headerCell.Configure(
				Grid
					[0, CREDIT_COLUMN] = new Cell("Crédit"));

			headerCellLeftBorder.Configure(
				Grid
					[0, TAUX_INTERET_COLUMN] = new Cell("Taux intérêt"));

			// The embedded line break splits the title onto two lines in the header cell.
			headerCell.Configure(
				Grid
					[0, MONTANT_AUTORISE_COLUMN] = new Cell("Montant\r\nautorisé"));

			headerCell.Configure(
				Grid
					[0, DATE_RENOUVELLEMENT_COLUMN] = new Cell("Date de\r\nrenouvellement"));

			headerCell.Configure(
				Grid
					[0, GARANTIE_COLUMN] = new Cell("Garantie"));

			// The total is recomputed from Details whenever the model is read. Aggregate starts at
			// Montant.Zero, so an empty list shows zero; debits of 100 and 250 show 350. Cast
			// throws if any detail is not a DetailDetteCourtTerme.
			headerCellLeftBorder.Configure(
				Grid
					[1, DEBIT_COLUMN] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = 
						new DelegateModel<Montant>(() => Details.Cast<DetailDetteCourtTerme>().Aggregate(Montant.Zero, (a, b) => a + b.Debit));
				});

			headerCell.Configure(
				Grid
					[1, CREDIT_COLUMN] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = 
						new DelegateModel<Montant>(() => Details.Cast<DetailDetteCourtTerme>().Aggregate(Montant.Zero, (a, b) => a + b.Credit));
				});

			// Row 1 of the rate, authorised, date and guarantee columns gets styled cells with no
			// value model, so no totals appear there.
			headerCellLeftBorder.Configure(
				Grid
					[1, TAUX_INTERET_COLUMN] = new Cell());

			headerCell.Configure(
				Grid
					[1, MONTANT_AUTORISE_COLUMN] = new Cell());

			headerCell.Configure(
				Grid
					[1, DATE_RENOUVELLEMENT_COLUMN] = new Cell());

			headerCell.Configure(
				Grid
					[1, GARANTIE_COLUMN] = new Cell());
		}

		/// <summary>
		/// After the base deducts its own columns, each assignment returns the width it set, which
		/// is subtracted. If the amount width were 100 and the taux width 80, 1000 would drop to
		/// 420: five amount-width columns and one taux-width column.
		/// </summary>
		protected override void ResizeColumns(ref int availableWidth)
		{
			base.ResizeColumns(ref availableWidth);

			availableWidth -= Grid.Columns[DEBIT_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[CREDIT_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[TAUX_INTERET_COLUMN].Width = TAUX_INTERET_COLUMN_WIDTH;
			availableWidth -= Grid.Columns[MONTANT_AUTORISE_COLUMN].Width = MONTANT_AUTORISE_COLUMN_WIDTH;
			availableWidth -= Grid.Columns[DATE_RENOUVELLEMENT_COLUMN].Width = DATE_RENOUVELLEMENT_COLUMN_WIDTH;
			availableWidth -= Grid.Columns[GARANTIE_COLUMN].Width = GARANTIE_COLUMN_WIDTH;
		}




		/// <summary>
		/// The index argument is the grid row where this detail's cells are placed.
		/// </summary>
		protected override void CreateDetailRow(DetailDetteCourtTerme detail, int index)
		{
			var defaultCell = new Initialize<ICell>(
				cell =>
				{
					cell.View = GridsStyle.RowView;
				});

			var montantCell = new Initialize<ICell>(
				cell =>
				{
					cell.View = GridsStyle.MontantRowView;
					cell.Editor = montantEditor;
				});

			var textCell = new Initialize<ICell>(
				defaultCell,
				cell =>
				{
					cell.Editor = TextEditor;
				});

			var dateCell = new Initialize<ICell>(
				defaultCell,
				cell =>
				{
					cell.Editor = dateTimeEditor;
				});

			// In each detail cell, the Delete key resets one field of the detail, and the value
			// model reads and writes that field directly, so edits change the detail itself.
			montantCellLeftBorder.Get(
				Grid
					[index, DEBIT_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(
						Keys.Delete,
						() => detail.Debit = Montant.Zero));

					cell.Model.ValueModel = 
						new DelegateModel<Montant>(
							() => detail.Debit,
							value => detail.Debit = value);
				});

			montantCell.Get(
				Grid
					[index, CREDIT_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(
						Keys.Delete,
						() => detail.Credit = Montant.Zero));

					cell.Model.ValueModel = 
						new DelegateModel<Montant>(
							() => detail.Credit,
							value => detail.Credit = value);
				});

			// TauxInteret is stored as a string: edits save value.ToString() and Delete stores an
			// empty string.
			pourcentageCellLeftBorder.Get(
				Grid
					[index, TAUX_INTERET_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(
						Keys.Delete,
						() => detail.TauxInteret = string.Empty));

					cell.Model.ValueModel = 
						new DelegateModel<Pourcentage>(
							() => detail.TauxInteret,
							value => detail.TauxInteret = value.ToString());
				});

			montantCell.Get(
				Grid
					[index, MONTANT_AUTORISE_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(
						Keys.Delete,
						() => detail.MontantAutorise = Montant.Zero));

					cell.Model.ValueModel = 
						new DelegateModel<Montant>(
							() => detail.MontantAutorise,
							value => detail.MontantAutorise = value);
				});

			dateCell.Get(
				Grid
					[index, DATE_RENOUVELLEMENT_COLUMN] = new Cell(),
				cell =>
				{
					// Delete sets the renewal date to the current date and time rather than
					// clearing it, and the getter supplies the date as a short date string.
					cell.AddController(new KeyDownController(
						Keys.Delete,
						() => detail.DateRenouvellement = System.DateTime.Now));

					cell.Model.ValueModel =
						new DelegateModel<System.DateTime>(
							() => detail.DateRenouvellement.ToShortDateString(),
							value => detail.DateRenouvellement = value);
				});

			textCell.Get(
				Grid
					[index, GARANTIE_COLUMN] = new Cell(),
				cell =>
				{
					// Delete empties the guarantee text.
					cell.AddController(new KeyDownController(
						Keys.Delete,
						() => detail.Garantie = string.Empty));

					cell.Model.ValueModel =
						new DelegateModel<string>(
							() => detail.Garantie,
							value => detail.Garantie = value);
				});
		}

		/// <summary>
		/// Models in the optional row have only getters that return fixed defaults. An edit raises
		/// ValueChanged, which calls Details.CreateDetail and sets just the edited field on the new
		/// detail. The as-cast requires CreateDetail to return a DetailDetteCourtTerme.
		/// </summary>
		protected override void CreateOptionalRow(int index)
		{
			var debitModel = new DelegateModel<Montant>(() => Montant.Zero);
			var creditModel = new DelegateModel<Montant>(() => Montant.Zero);
			var tauxModel = new DelegateModel<Pourcentage>(() => Pourcentage.Zero);
			var montantAutoriseModel = new DelegateModel<Montant>(() => Montant.Zero);
			// The optional row displays the current date and time as its default renewal date.
			var dateRenouvellementModel = new DelegateModel<System.DateTime>(() => System.DateTime.Now);
			var garantieModel = new DelegateModel<string>(() => string.Empty);

			debitModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailDetteCourtTerme).Debit = e.Value;
			creditModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailDetteCourtTerme).Credit = e.Value;
			tauxModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailDetteCourtTerme).TauxInteret = e.Value.ToString();
			montantAutoriseModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailDetteCourtTerme).MontantAutorise = e.Value;
			dateRenouvellementModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailDetteCourtTerme).DateRenouvellement = e.Value;
			garantieModel.ValueChanged += (sender, e) => (Details.CreateDetail() as DetailDetteCourtTerme).Garantie = e.Value;

			// Unlike detail cells, optional cells get no Delete key controller.
			optionalMontantCellLeftBorder.Get(
				Grid
					[index, DEBIT_COLUMN] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = debitModel;
				});

			optionalMontantCell.Get(
				Grid
					[index, CREDIT_COLUMN] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = creditModel;
				});

			// The rate cell takes the optional left-border amount view while keeping
			// pourcentageEditor from pourcentageCell.
			optionalPourcentageCellLeftBorder.Get(
				Grid
					[index, TAUX_INTERET_COLUMN] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = tauxModel;
				});

			optionalMontantCell.Get(
				Grid
					[index, MONTANT_AUTORISE_COLUMN] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = montantAutoriseModel;
				});

			optionalDateCell.Get(
				Grid
					[index, DATE_RENOUVELLEMENT_COLUMN] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = dateRenouvellementModel;
				});

			// The guarantee cell uses optionalTextCell, so it gets TextEditor and the optional
			// view.
			optionalTextCell.Get(
				Grid
					[index, GARANTIE_COLUMN] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = garantieModel;
				});
		}
	}
}
