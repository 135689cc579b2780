/*
 * Shows a list of DetailDefaultPartie items in an eight-column grid with three header rows.
 * Besides the delete, ledger and description columns, whose indexes are passed to the base grid
 * through the overridden properties, it has a share column, current debit and credit columns, and
 * previous-period debit and credit columns. The constructor builds reusable cell initializers
 * once. InitializeGrid then lays out the headers and the live total cells, and ResizeColumns fixes
 * the widths of the five numeric columns. CreateDetailRow and CreateOptionalRow each fill one grid
 * row, binding cells to detail properties through delegate models. Edits go straight into the
 * detail objects, and the header totals re-read the detail list each time they are evaluated.
 */
#region

using System.Linq;
using System.Windows.Forms;
using Commons;
using Commons.Objects;
using Commons.SourceGridExtensions.Cells;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using DevAge.Drawing;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Controllers;
using SourceGrid3;
using TextBox = DevComponents.DotNetBar.Controls.TextBoxX;

#endregion

namespace ZENBELIO.Controls.Chiffrier.Details
{
	/// <summary>
	///     Description résumée de DetailsDefaultPartieList.
	/// </summary>
	public class DetailsDefaultPartieList : DetailsGridGeneric<DetailDefaultPartie>
	{
		#region "Constants"

		/// <summary>
		/// Column indexes for one grid row. InitializeGrid and ResizeColumns use the literals 4 to
		/// 7 for the debit, credit and comparative columns, so those literals must stay in step
		/// with these constants if a column is moved.
		/// </summary>
		private const int DetailsDefaultPartieListDeleteColumn = 0;
		private const int DetailsDefaultPartieListGrandLivreColumn = 1;
		private const int PartieColumn = 2;
		private const int DetailsDefaultPartieListDescriptionColumn = 3;
		private const int DebitColumn = 4;
		private const int CreditColumn = 5;
		private const int ComparatifDebitColumnIndex = 6;
		private const int ComparatifCreditColumnIndex = 7;
		/// <summary>
		/// Must equal the number of indexes above, 0 to 7.
		/// </summary>
		private const int DetailsDefaultPartieListColumnsCount = 8;

		/// <summary>
		/// Three header rows: group titles (Courant, Précédent), then the Débit/Crédit captions,
		/// then the totals row at index 2.
		/// </summary>
		private const int DetailsDefaultPartieListCHeaderRowsCount = 3;

		/// <summary>
		/// Sealed, so a subclass cannot change the header height that the Partie row span and the
		/// totals row at index 2 in InitializeGrid rely on.
		/// </summary>
		protected sealed override int HeaderRowsCount
		{
			get
			{
				return DetailsDefaultPartieListCHeaderRowsCount;
			}
		}

		protected sealed override int ColumnsCount
		{
			get
			{
				return DetailsDefaultPartieListColumnsCount;
			}
		}

		protected sealed override int DeleteColumn
		{
			get
			{
				return DetailsDefaultPartieListDeleteColumn;
			}
		}

		protected sealed override int DescriptionColumn
		{
			get
			{
				return DetailsDefaultPartieListDescriptionColumn;
			}
		}

		protected sealed override int GrandLivreColumn
		{
			get
			{
				return DetailsDefaultPartieListGrandLivreColumn;
			}
		}

		#endregion

		#region "Attributes"

		/// <summary>
		/// Used by every amount cell through montantCell, and passed to RegisterEditor in the
		/// constructor.
		/// </summary>
		private readonly MontantEditor montantEditor = new MontantEditor();

		/// <summary>
		/// Editor for the share column, attached through partieCell.
		/// </summary>
		private readonly PourcentageEditor pourcentageEditor = new PourcentageEditor();
		/// <summary>
		/// Cell initializers built once in the constructor and reused for each row via Get, so
		/// every cell of one kind gets the same view and editor.
		/// </summary>
		private readonly Initialize<ICell> montantCell;
		private readonly Initialize<ICell> partieCell;
		private readonly Initialize<ICell> optionalMontantCell;
		private readonly Initialize<ICell> montantCellLeftBorder;
		private readonly Initialize<ICell> optionalMontantCellLeftBorder;

		#endregion

		#region "Constructors"

		/// <summary>
		///     Constructeur de la classe DetailsDefaultPartieList
		/// </summary>
		public DetailsDefaultPartieList()
		{
			// The share cell uses the amount row view but the percentage editor.
			this.partieCell = new Initialize<ICell>(cell =>
			                                        {
				                                        cell.View = GridsStyle.MontantRowView;
				                                        cell.Editor = this.pourcentageEditor;
			                                        });

			this.montantCell = new Initialize<ICell>(cell =>
			                                         {
				                                         cell.View = GridsStyle.MontantRowView;
				                                         cell.Editor = this.montantEditor;
			                                         });

			// The optional and left-border variants are each built with montantCell plus a view
			// setting, so only the view they set differs. The left-border views are used for the
			// debit and comparative-debit columns, at the start of each debit/credit pair.
			this.optionalMontantCell = new Initialize<ICell>(this.montantCell,
			                                                 cell => { cell.View = GridsStyle.OptionalMontantRowView; });

			this.montantCellLeftBorder = new Initialize<ICell>(this.montantCell, GridInitializers.View(GridsStyle.MontantRowLeftBorderView));
			this.optionalMontantCellLeftBorder = new Initialize<ICell>(this.montantCell,
			                                                           GridInitializers.View(GridsStyle.OptionalMontantRowLeftBorderView));

			// Registers the amount editor with the base grid.
			this.RegisterEditor(this.montantEditor);
		}

		#endregion

		#region "Events"

		/// <summary>
		/// Calls the base first, then sets the header cells of the share column and the four amount
		/// columns.
		/// </summary>
		protected override void InitializeGrid()
		{
			base.InitializeGrid();

			// Header cells get the Unselectable controller. The left-border variant is used for
			// the first column of each debit/credit group.
			ObjectConfigurator<ICell> headerBackgroundConfigurator =
				new ObjectConfigurator<ICell>(cell =>
				                              {
					                              cell.AddController(Unselectable.Default);
					                              cell.View = GridsStyle.HeaderView;
				                              });

			ObjectConfigurator<ICell> headerLeftBackgroundConfigurator = new ObjectConfigurator<ICell>(cell =>
			                                                                                            {
				                                                                                            cell.AddController(Unselectable
						                                                                                                       .Default);
				                                                                                            cell.View =
					                                                                                            GridsStyle.HeaderLeftBorderView;
			                                                                                            });

			// Spans all three header rows, since this column has no sub-caption or total.
			headerBackgroundConfigurator.Configure(Grid[0, PartieColumn] = new Cell("Partie"), cell => cell.RowSpan = this.HeaderRowsCount);

			// Group title over the two current-period columns, spanning columns 4 and 5.
			headerLeftBackgroundConfigurator.Configure(Grid[0, 4] = new Cell("Courant"), cell => cell.ColumnSpan = 2);
			headerLeftBackgroundConfigurator.Configure(Grid[1, 4] = new Cell("Débit"));
			headerBackgroundConfigurator.Configure(Grid[1, 5] = new Cell("Crédit"));

			// Totals row. The delegate sums Debit over Details, starting at Montant.Zero, each
			// time the value is read. For example, details with Debit 100 and 50 show 150, and an
			// empty list shows Montant.Zero.
			headerLeftBackgroundConfigurator.Configure(Grid[2, 4] = new Cell(), cell =>
			                                                                    {
				                                                                    cell.Model.ValueModel =
					                                                                    new DelegateModel<Montant>(
						                                                                    () => this.Details.Cast<DetailDefaultPartie>()
						                                                                              .Aggregate(
							                                                                              Montant.Zero,
							                                                                              (a, b) => a + b.Debit));
			                                                                    });

			headerBackgroundConfigurator.Configure(Grid[2, 5] = new Cell(), cell =>
			                                                                {
				                                                                cell.Model.ValueModel =
					                                                                new DelegateModel<Montant>(
						                                                                () => this.Details.Cast<DetailDefaultPartie>()
						                                                                          .Aggregate(
							                                                                          Montant.Zero,
							                                                                          (a, b) => a + b.Credit));
			                                                                });

			headerLeftBackgroundConfigurator.Configure(Grid[0, 6] = new Cell("Précédent"), cell => cell.ColumnSpan = 2);
			headerLeftBackgroundConfigurator.Configure(Grid[1, 6] = new Cell("Débit"));
			headerBackgroundConfigurator.Configure(Grid[1, 7] = new Cell("Crédit"));

			// Same totals for the previous period. Items are cast to DetailDefault here, so an
			// entry that is not one throws InvalidCastException when the total is read.
			headerLeftBackgroundConfigurator.Configure(Grid[2, 6] = new Cell(), cell =>
			                                                                    {
				                                                                    cell.Model.ValueModel =
					                                                                    new DelegateModel<Montant>(
						                                                                    () => this.Details.Cast<DetailDefault>()
						                                                                              .Aggregate(
							                                                                              Montant.Zero,
							                                                                              (a, b) => a + b.ComparatifDebit));
			                                                                    });
			headerBackgroundConfigurator.Configure(Grid[2, 7] = new Cell(), cell =>
			                                                                {
				                                                                cell.Model.ValueModel =
					                                                                new DelegateModel<Montant>(
						                                                                () => this.Details.Cast<DetailDefault>()
						                                                                          .Aggregate(
							                                                                          Montant.Zero,
							                                                                          (a, b) => a + b.ComparatifCredit));
			                                                                });
		}

		#endregion

		#region "Methods"

		/// <summary>
		/// The base adjusts availableWidth first. Then each of the five numeric columns is set to
		/// MontantColumnWidth, and the assignment's value is subtracted. For example, at a width of
		/// 90 availableWidth drops by 450, and the remainder goes back to the caller through ref.
		/// </summary>
		protected override void ResizeColumns(ref int availableWidth)
		{
			base.ResizeColumns(ref availableWidth);

			availableWidth -= Grid.Columns[PartieColumn].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[4].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[5].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[6].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[7].Width = GridsStyle.MontantColumnWidth;
		}

		/// <summary>
		/// Builds the cells of the row at index for one detail. Each getter/setter pair in a
		/// DelegateModel reads and writes the detail itself, so an edit in the grid changes the
		/// object directly.
		/// </summary>
		protected override void CreateDetailRow(DetailDefaultPartie detail, int index)
		{
			// Delete in the share cell calls DeletePartiePersonnelle instead of writing a value.
			Grid[index, PartieColumn] =
				this.partieCell.Get(new Cell(),
				                    cell => ((ICellVirtual)cell).AddController(new KeyDownController(Keys.Delete,
				                                                                                    detail.DeletePartiePersonnelle)),
				                    cell => ((ICellVirtual)cell).Model.ValueModel =
				                            new DelegateModel<Pourcentage>(() => detail.PartiePersonnelle,
				                                                           value => detail.PartiePersonnelle = value));
			// Delete resets the amount to Montant.Zero through the same setter that an edit uses.
			Grid[index, DebitColumn] =
				this.montantCellLeftBorder.Get(new Cell(),
				                               cell => ((ICellVirtual)cell).AddController(new KeyDownController(Keys.Delete,
				                                                                                               () => detail.Debit =
					                                                                                               Montant.Zero)),
				                               cell => ((ICellVirtual)cell).Model.ValueModel =
				                                       new DelegateModel<Montant>(() => detail.Debit,
				                                                                  value => detail.Debit = value));
			Grid[index, CreditColumn] =
				montantCell.Get(new Cell(),
				                cell => ((ICellVirtual)cell).AddController(new KeyDownController(Keys.Delete,
				                                                                                () => detail.Credit = Montant.Zero)),
				                cell => ((ICellVirtual)cell).Model.ValueModel =
				                        new DelegateModel<Montant>(() => detail.Credit, value => detail.Credit = value));

			// Comparative cells get a getter-only model and a Delete handler with an empty action,
			// so pressing Delete leaves the value as is.
			Grid[index, ComparatifDebitColumnIndex] =
				this.montantCellLeftBorder.Get(new Cell(),
				                               cell => ((ICellVirtual)cell).AddController(new KeyDownController(Keys.Delete,
				                                                                                               () => { })),
				                               cell => ((ICellVirtual)cell).Model.ValueModel =
				                                       new DelegateModel<Montant>(() => detail.ComparatifDebit));
			Grid[index, ComparatifCreditColumnIndex] =
				montantCell.Get(new Cell(),
				                cell => ((ICellVirtual)cell).AddController(new KeyDownController(Keys.Delete,
				                                                                                () => { })),
				                cell => ((ICellVirtual)cell).Model.ValueModel =
				                        new DelegateModel<Montant>(() => detail.ComparatifCredit));
		}

		/// <summary>
		/// Fills the optional row at index, which has no detail behind it. All four amount cells
		/// show Montant.Zero, and no share cell is created.
		/// </summary>
		protected override void CreateOptionalRow(int index)
		{
			DelegateModel<Montant> debitModel = new DelegateModel<Montant>(() => Montant.Zero);
			DelegateModel<Montant> creditModel = new DelegateModel<Montant>(() => Montant.Zero);

			DelegateModel<Montant> debitModelComparatif = new DelegateModel<Montant>(() => Montant.Zero);
			DelegateModel<Montant> creditModelComparatif = new DelegateModel<Montant>(() => Montant.Zero);

			// A change to the debit or credit cell calls Details.CreateDetail, casts the result to
			// DetailDefault and stores the typed value on it. Each change calls CreateDetail
			// again.
			debitModel.ValueChanged += (sender, e) => ((DetailDefault)this.Details.CreateDetail()).Debit = e.Value;
			creditModel.ValueChanged += (sender, e) => ((DetailDefault)this.Details.CreateDetail()).Credit = e.Value;

			Grid[index, DebitColumn] =
				this.optionalMontantCellLeftBorder.Get(new Cell(), cell => ((ICellVirtual)cell).Model.ValueModel = debitModel);
			Grid[index, CreditColumn] =
				this.optionalMontantCell.Get(new Cell(), cell => ((ICellVirtual)cell).Model.ValueModel = creditModel);

			// The comparative models have no ValueChanged handler attached.
			Grid[index, ComparatifDebitColumnIndex] =
				this.optionalMontantCellLeftBorder.Get(new Cell(), cell => ((ICellVirtual)cell).Model.ValueModel = debitModelComparatif);
			Grid[index, ComparatifCreditColumnIndex] =
				this.optionalMontantCell.Get(new Cell(), cell => ((ICellVirtual)cell).Model.ValueModel = creditModelComparatif);
		}

		#endregion
	}
}
