/*
 * Shows default detail lines in a seven-column grid: delete, ledger and description columns, then
 * debit and credit for the current period and for the comparative period. The constructor builds
 * cell initializers that share one amount editor. InitializeGrid lays out three header rows, the
 * third holding totals that are summed over Details each time a cell reads its value.
 * CreateDetailRow binds a detail's current amounts as editable and its comparative amounts as
 * read-only. CreateOptionalRow adds a zero-valued entry row, where typing a current debit or
 * credit creates a new detail.
 */
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Commons;
using Commons.Objects;
using Commons.SourceGridExtensions.Cells.Models;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Real;
using Real = SourceGrid3.Cells.Real;
using ZENBELIO.Controls.Chiffrier.Editors;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Views;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using SourceGrid3.Cells.Real;

namespace ZENBELIO.Controls.Chiffrier.Details
{
	public class DetailsDefaultList : DetailsGridGeneric<DetailDefault>
	{
		/// <summary>
		/// Fixed column positions; ColumnsCount and every Grid[row, column] access below rely on
		/// this order.
		/// </summary>
		private const Int32 DeleteColumnIndex = 0;
		private const Int32 GrandLivreColumnIndex = 1;
		private const Int32 DescriptionColumnIndex = 2;
		private const Int32 CourantDebitColumnIndex = 3;
		private const Int32 CourantCreditColumnIndex = 4;
		private const Int32 ComparatifDebitColumnIndex = 5;
		private const Int32 ComparatifCreditColumnIndex = 6;

		/// <summary>
		/// Header rows are group titles (row 0), Débit/Crédit labels (row 1) and column totals (row
		/// 2).
		/// </summary>
		protected sealed override int HeaderRowsCount => 3;

		protected sealed override Int32 ColumnsCount => 7;

		protected sealed override Int32 DeleteColumn => DeleteColumnIndex;

		protected sealed override Int32 DescriptionColumn => DescriptionColumnIndex;

		protected sealed override Int32 GrandLivreColumn => GrandLivreColumnIndex;

		protected sealed override Int32 HeaderRowStart => 1;

		/// <summary>
		/// A single editor instance serves every amount cell that the initializers below configure.
		/// </summary>
		private readonly MontantEditor montantEditor = new MontantEditor();

		/// <summary>
		/// Left-border variants go on the debit columns (3 and 5), where a Courant or Précédent
		/// group begins; optional variants style the entry row.
		/// </summary>
		private readonly Initialize<ICell> montantCell,
			optionalMontantCell,
			montantCellLeftBorder,
			optionalMontantCellLeftBorder;

		public DetailsDefaultList()
		{
			montantCell = new Initialize<ICell>(
				cell =>
				{
					cell.View = GridsStyle.MontantRowView;
					cell.Editor = montantEditor;
				}
			);

			// Built on montantCell, so it also gets the shared editor, with the optional-row view.
			optionalMontantCell = new Initialize<ICell>(
				montantCell,
				cell =>
				{
					cell.View = GridsStyle.OptionalMontantRowView;
				}
			);

			montantCellLeftBorder = new Initialize<ICell>(
				montantCell,
				GridInitializers.View(GridsStyle.MontantRowLeftBorderView)
			);

			optionalMontantCellLeftBorder = new Initialize<ICell>(
				montantCell,
				GridInitializers.View(GridsStyle.OptionalMontantRowLeftBorderView)
			);

			// Registers the shared editor with the base grid.
			RegisterEditor(montantEditor);
		}

		protected override void InitializeGrid()
		{
			base.InitializeGrid();

			var unselactableCell = new ObjectConfigurator<ICell>(
					cell =>
					{
						cell.AddController(Unselectable.Default);
						cell.View = GridsStyle.HeaderView;
					}
			);

			var unselactableLeftBorderCell = new ObjectConfigurator<ICell>(
					cell =>
					{
						cell.AddController(Unselectable.Default);
						cell.View = GridsStyle.HeaderLeftBorderView;
					}
			);

			// Blank header spanning the delete, ledger and description columns (0–2).
			unselactableCell.Configure(Grid[0, 0] = new Real.Cell(), cell =>
			{
				cell.ColumnSpan = 3;
			});

			unselactableLeftBorderCell.Configure(Grid[0, 3] = new Real.Cell("Courant"), cell =>
			{
				cell.ColumnSpan = 2;
			});

			unselactableLeftBorderCell.Configure(Grid[1, 3] = new Real.Cell("Débit"));

			unselactableCell.Configure(Grid[1, 4] = new Real.Cell("Crédit"));

			// Total of current debits, seeded with Montant.Zero so an empty list shows zero;
			// debits of 10 and 5 display 15.
			unselactableLeftBorderCell.Configure(Grid[2, 3] = new Real.Cell(), cell =>
			{
				cell.Model.ValueModel = new DelegateModel<Montant>(
						() => Details.Cast<DetailDefault>().Aggregate(Montant.Zero, (a, b) => a + b.Debit)
				);
			});

			unselactableCell.Configure(Grid[2, 4] = new Real.Cell(), cell =>
			{
				cell.Model.ValueModel = new DelegateModel<Montant>(
						() => Details.Cast<DetailDefault>().Aggregate(Montant.Zero, (a, b) => a + b.Credit)
				);
			});

			unselactableLeftBorderCell.Configure(Grid[0, 5] = new Real.Cell("Précédent"), cell =>
			{
				cell.ColumnSpan = 2;
			});

			unselactableLeftBorderCell.Configure(Grid[1, 5] = new Real.Cell("Débit"));
			unselactableCell.Configure(Grid[1, 6] = new Real.Cell("Crédit"));

			unselactableLeftBorderCell.Configure(Grid[2, 5] = new Real.Cell(), cell =>
			{
				cell.Model.ValueModel = new DelegateModel<Montant>(
					() => Details.Cast<DetailDefault>().Aggregate(Montant.Zero, (a, b) => a + b.ComparatifDebit)
				);
			});

			unselactableCell.Configure(Grid[2, 6] = new Real.Cell(), cell =>
			{
				cell.Model.ValueModel = new DelegateModel<Montant>(
					() => Details.Cast<DetailDefault>().Aggregate(Montant.Zero, (a, b) => a + b.ComparatifCredit)
				);
			});
		}

		/// <summary>
		/// Each amount column gets the fixed width, and that width comes off the space left. With
		/// 800 available and a width of 90, 440 remains for the other columns.
		/// </summary>
		protected override void ResizeColumns(ref Int32 availableWidth)
		{
			base.ResizeColumns(ref availableWidth);

			availableWidth -= (Grid.Columns[CourantDebitColumnIndex].Width = GridsStyle.MontantColumnWidth);
			availableWidth -= (Grid.Columns[CourantCreditColumnIndex].Width = GridsStyle.MontantColumnWidth);
			availableWidth -= (Grid.Columns[ComparatifDebitColumnIndex].Width = GridsStyle.MontantColumnWidth);
			availableWidth -= (Grid.Columns[ComparatifCreditColumnIndex].Width = GridsStyle.MontantColumnWidth);
		}

		protected override void CreateDetailRow(DetailDefault detail, Int32 index)
		{
			montantCellLeftBorder.Get(
				Grid[index, CourantDebitColumnIndex] = new Real.Cell(),

				cell =>
				{
					// Delete resets the debit to zero instead of clearing the cell.
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.Debit = Montant.Zero));

					// The getter and setter read and write the detail itself, so an edit changes
					// the detail's Debit directly.
					cell.Model.ValueModel = new DelegateModel<Montant>(
						() => detail.Debit,
						value => detail.Debit = value
					);
				}
			);

			montantCell.Get(
				Grid[index, CourantCreditColumnIndex] = new Real.Cell(),

				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.Credit = Montant.Zero));

					cell.Model.ValueModel = new DelegateModel<Montant>(
						() => detail.Credit,
						value => detail.Credit = value
					);
				}
			);

			// Comparative models have only a getter, so these cells show values but cannot write
			// them back; the Delete handler does nothing.
			montantCell.Get(
				Grid[index, ComparatifCreditColumnIndex] = new Real.Cell(),

				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => { }));

					cell.Model.ValueModel = new DelegateModel<Montant>(
						() => detail.ComparatifCredit
					);
				}
			);

			montantCellLeftBorder.Get(
				Grid[index, ComparatifDebitColumnIndex] = new Real.Cell(),

				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => { }));

					cell.Model.ValueModel = new DelegateModel<Montant>(
						() => detail.ComparatifDebit
					);
				}
			);

		}

		/// <summary>
		/// Entry row below the details: all four cells start at zero and are not tied to any
		/// existing detail.
		/// </summary>
		protected override void CreateOptionalRow(Int32 index)
		{
			var debitModel = new DelegateModel<Montant>(
				() => Montant.Zero
			);

			var creditModel = new DelegateModel<Montant>(
				() => Montant.Zero
			);

			var comparatifDebitModel = new DelegateModel<Montant>(
				() => Montant.Zero
			);

			var comparatifCreditModel = new DelegateModel<Montant>(
				() => Montant.Zero
			);

			// Entering a current debit or credit creates a detail through Details.CreateDetail and
			// assigns the value to it. The comparative models have no such handler, so edits there
			// create nothing.
			debitModel.ValueChanged += (sender, e) => ((DetailDefault)Details.CreateDetail()).Debit = e.Value;
			creditModel.ValueChanged += (sender, e) => ((DetailDefault)Details.CreateDetail()).Credit = e.Value;

			// Each entry-row cell gets its own model created above, so the two current cells feed
			// the ValueChanged handlers.
			optionalMontantCellLeftBorder.Get(
				Grid[index, CourantDebitColumnIndex] = new Real.Cell(),

				cell =>
				{
					cell.Model.ValueModel = debitModel;
				}
			);

			optionalMontantCell.Get(
				Grid[index, CourantCreditColumnIndex] = new Real.Cell(),

				cell =>
				{
					cell.Model.ValueModel = creditModel;
				}
			);

			optionalMontantCellLeftBorder.Get(
				Grid[index, ComparatifDebitColumnIndex] = new Real.Cell(),

				cell =>
				{
					cell.Model.ValueModel = comparatifDebitModel;
				}
			);

			optionalMontantCell.Get(
				Grid[index, ComparatifCreditColumnIndex] = new Real.Cell(),

				cell =>
				{
					cell.Model.ValueModel = comparatifCreditModel;
				}
			);
		}
	}
}
