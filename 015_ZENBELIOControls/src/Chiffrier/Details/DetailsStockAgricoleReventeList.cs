/*
 * Shows stock resale details in an editable grid where each detail takes two rows, one for the
 * current period and one for the previous period. Each row has three groups of quantity, price and
 * value columns: admissible, non admissible and resale. InitializeGrid builds four header rows;
 * the lower two hold per-year value totals that are recomputed from Details each time they are
 * read. CreateDetailRow binds every cell to a getter that prefers the entered value and falls back
 * to the detail's computed one, and the Delete key clears the entered value. CreateOptionalRow
 * adds a blank two-row entry area whose edits are written into the detail returned by
 * Details.CreateDetail().
 */
using System;
using System.Linq;
using System.Windows.Forms;

using ZENBELIO.Controls.Chiffrier.Editors;

using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

using Commons.Objects;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;

using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;

using ICell = SourceGrid3.Cells.ICell;

namespace ZENBELIO.Controls.Chiffrier.Details
{
	/// <summary>
	/// Grid of DetailStockAgricoleRevente items with two rows per detail and four header rows.
	/// </summary>
	public class DetailsStockAgricoleReventeList : DetailsGridGeneric<DetailStockAgricoleRevente>
	{
		/// <summary>
		/// Shared by every price and value cell through the montantCell template.
		/// </summary>
		private readonly MontantEditor montantEditor = new MontantEditor();
		/// <summary>
		/// Parses Single so that typed input matches the float Quantite properties bound in the
		/// quantity cells.
		/// </summary>
		private readonly Commons.SourceGridExtensions.Cells.Editors.TextBoxXEditor quantiteEditor = new Commons.SourceGridExtensions.Cells.Editors.TextBoxXEditor(typeof(System.Single));
		/// <summary>
		/// Static, so every instance shares it. The year cells dereference it on each read, so it
		/// must be assigned before the grid draws them.
		/// </summary>
		public static IPeriodeProvider PeriodeProvider { get; set; }

		/// <summary>
		/// A detail created at row index uses index for the current period and index + 1 for the
		/// previous period.
		/// </summary>
		protected sealed override int LinesPerDetail { get { return 2; } }
		/// <summary>
		/// Row 0 holds the group titles and row 1 the column titles. Row 2 holds the current-year
		/// totals and row 3 the previous-year totals.
		/// </summary>
		protected sealed override int HeaderRowsCount { get { return 4; } }
		protected sealed override int ColumnsCount { get { return ColCount; } }
		protected sealed override int DeleteColumn { get { return DeleteCol; } }
		protected sealed override int DescriptionColumn { get { return DescriptionCol; } }
		protected sealed override int GrandLivreColumn { get { return GrandLivreCol; } }

		/// <summary>
		/// Three leading columns are followed by the year column and three groups of three columns
		/// each, so ColCount is 3 + 1 + 9 = 13.
		/// </summary>
		private const int DeleteCol = 0;
		private const int GrandLivreCol = 1;
		private const int DescriptionCol = 2;
		private const int AnneeCol = 3;
		private const int AdmQtCol = 4;
		private const int AdmPrixCol = 5;
		private const int AdmValeurCol = 6;
		private const int NadmQtCol = 7;
		private const int NadmPrixCol = 8;
		private const int NadmValeurCol = 9;
		private const int RevQtCol = 10;
		private const int RevPrixCol = 11;
		private const int RevValeurCol = 12;
		private const int ColCount = 13;
		private const int RowsPerDetail = 2;
		/// <summary>
		/// Built in InitializeGrid and null before it runs. CreateDetailRow and CreateOptionalRow
		/// rely on InitializeGrid having run first.
		/// </summary>
		private Initialize<ICell> montantCell;
		private Initialize<ICell> quantiteCellLeftBorder;

		/// <summary>
		/// Registers both editors with the base grid so the cells that reference them can use them.
		/// </summary>
		public DetailsStockAgricoleReventeList()
		{
			RegisterEditor(montantEditor);
			RegisterEditor(quantiteEditor);
		}
		protected override void InitializeGrid()
		{
			base.InitializeGrid();
			// Header cells cannot be selected. cellHeader2 differs from cellHeader only by its
			// left-border view, which marks the first column of a group.
			Initialize<ICell> cellHeader = new Initialize<ICell>(
				 (cell) =>
				 {
					 cell.AddController(Unselectable.Default);

					 cell.View = GridsStyle.HeaderView;
				 }
			 );
			Initialize<ICell> cellHeader2 = new Initialize<ICell>(
				 (cell) =>
				 {
					 cell.AddController(Unselectable.Default);

					 cell.View = GridsStyle.HeaderLeftBorderView;
				 }
			 );
			// Builds on cellHeader2 and adds a three-column span, so a group title placed at
			// column 4 covers columns 4 to 6 (quantity, price, value).
			Initialize<ICell> cellHeader3 = new Initialize<ICell>(cellHeader2, (cell) =>
			 {
				 cell.ColumnSpan = 3;
			 }
			 );
			// Template for price and value cells: montant view plus the shared montant editor.
			montantCell = new Initialize<ICell>(
				 (cell) =>
				 {
					 cell.View = GridsStyle.MontantRowView;
					 cell.Editor = montantEditor;
				 }
			 );
			// Template for the first cell of each group: left-border view plus the Single editor.
			quantiteCellLeftBorder = new Initialize<ICell>(
				 (cell) =>
				 {
					 cell.View = GridsStyle.MontantRowLeftBorderView;
					 cell.Editor = quantiteEditor;
				 }
			 );
			// Gives row 0 of the year column a left-border header cell, so the border line
			// continues above "Année".
			cellHeader2.Get(Grid[0, AnneeCol] = new Cell());
			cellHeader3.Get(Grid[0, AdmQtCol] = new Cell("Admissible"));
			cellHeader3.Get(Grid[0, NadmQtCol] = new Cell("Non admissible"));
			cellHeader3.Get(Grid[0, RevQtCol] = new Cell("Revente"));
			cellHeader2.Get(Grid[1, AnneeCol] = new Cell("Année"));
			cellHeader2.Get(Grid[1, AdmQtCol] = new Cell("Quantité"));
			// A row span of 2 starting at row 2 covers rows 2 and 3. Quantity and price columns
			// therefore show one empty block, and only the year and value columns get separate
			// total cells in those rows.
			cellHeader2.Get(Grid[2, AdmQtCol] = new Cell(""), c => c.RowSpan = 2);

			cellHeader.Get(Grid[1, AdmPrixCol] = new Cell("Prix"));
			cellHeader.Get(Grid[2, AdmPrixCol] = new Cell(""), c => c.RowSpan = 2);

			cellHeader.Get(Grid[1, AdmValeurCol] = new Cell("Valeur"));

			cellHeader2.Get(Grid[1, NadmQtCol] = new Cell("Quantité"));
			cellHeader2.Get(Grid[2, NadmQtCol] = new Cell(""), c => c.RowSpan = 2);

			cellHeader.Get(Grid[1, NadmPrixCol] = new Cell("Prix"));
			cellHeader.Get(Grid[2, NadmPrixCol] = new Cell(""), c => c.RowSpan = 2);

			cellHeader.Get(Grid[1, NadmValeurCol] = new Cell("Valeur"));

			cellHeader2.Get(Grid[1, RevQtCol] = new Cell("Quantité"));
			cellHeader2.Get(Grid[2, RevQtCol] = new Cell(""), c => c.RowSpan = 2);

			cellHeader.Get(Grid[1, RevPrixCol] = new Cell("Prix"));
			cellHeader.Get(Grid[2, RevPrixCol] = new Cell(""), c => c.RowSpan = 2);
			cellHeader.Get(Grid[1, RevValeurCol] = new Cell("Valeur"));
			
			// Read through a delegate, so the year follows PeriodeProvider each time the cell is
			// drawn rather than being fixed at build time.
			cellHeader2.Get(Grid[2, AnneeCol] = new Cell(), 
				cell =>
				{
					cell.Model.ValueModel = new DelegateModel<string>(() => PeriodeProvider.PeriodeCourante.Fin.Year.ToString());
				}
			 );
			// Sums the current admissible value over all details, starting from Montant.Zero. Each
			// detail contributes its entered Valeur, or GetAutoValeur() when none is entered. For
			// example, details with Valeur 100 and with null Valeur but an auto value of 50 give
			// 150. With no details, the total is Montant.Zero.
			cellHeader.Get(Grid[2, AdmValeurCol] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = new DelegateModel<Montant>( () => Details.Cast<DetailStockAgricoleRevente>().Aggregate(Montant.Zero,
					(a,b)=> a + (b.Courant.Valeur ?? b.Courant.GetAutoValeur())));
				}
			 );
			// Same fold as the admissible total, applied to NonAdmCourant.
			cellHeader.Get(Grid[2, NadmValeurCol] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = new DelegateModel<Montant>( () => Details.Cast<DetailStockAgricoleRevente>().Aggregate(Montant.Zero,
					(a,b)=> a + (b.NonAdmCourant.Valeur ?? b.NonAdmCourant.GetAutoValeur())));
				}
			 );
			// Same fold, applied to ReventeCourant.
			cellHeader.Get(Grid[2, RevValeurCol] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = new DelegateModel<Montant>( () => Details.Cast<DetailStockAgricoleRevente>().Aggregate(Montant.Zero,
					(a,b)=> a + (b.ReventeCourant.Valeur ?? b.ReventeCourant.GetAutoValeur())));
				}
			 );
			// Row 3 repeats the row 2 layout for the previous period, starting with its end year.
			cellHeader2.Get(Grid[3, AnneeCol] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = new DelegateModel<string>(() => PeriodeProvider.PeriodePrecedente.Fin.Year.ToString());
				}
			 );
			// The previous-period totals use the same entered-or-auto rule as the detail cells, so
			// they add up exactly the values shown in each detail's second row.
			cellHeader.Get(Grid[3, AdmValeurCol] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = new DelegateModel<Montant>( () => Details.Cast<DetailStockAgricoleRevente>().Aggregate(Montant.Zero,
					(a,b)=> a + (b.Precedent.Valeur ?? b.Precedent.GetAutoValeur())));
				}
			 );
			cellHeader.Get(Grid[3, NadmValeurCol] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = new DelegateModel<Montant>( () => Details.Cast<DetailStockAgricoleRevente>().Aggregate(Montant.Zero,
					(a,b)=> a + (b.NonAdmPrecedent.Valeur ?? b.NonAdmPrecedent.GetAutoValeur())));
				}
			 );
			cellHeader.Get(Grid[3, RevValeurCol] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = new DelegateModel<Montant>( () => Details.Cast<DetailStockAgricoleRevente>().Aggregate(Montant.Zero,
					(a,b)=> a + (b.ReventePrecedent.Valeur ?? b.ReventePrecedent.GetAutoValeur())));
				}
			 );
		}

		/// <summary>
		/// Gives the year column and the nine group columns the same fixed width, subtracting each
		/// width from availableWidth after the base call. With 1000 left by the base and a width of
		/// 80, 200 remains for the caller.
		/// </summary>
		protected override void ResizeColumns(ref int availableWidth)
		{
			base.ResizeColumns(ref availableWidth);
			availableWidth -= Grid.Columns[AnneeCol].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[AdmQtCol].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[AdmPrixCol].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[AdmValeurCol].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[NadmQtCol].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[NadmPrixCol].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[NadmValeurCol].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[RevQtCol].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[RevPrixCol].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[RevValeurCol].Width = GridsStyle.MontantColumnWidth;
		}

		/// <summary>
		/// index is the first of the detail's two rows. The current-period cells go there, and the
		/// previous-period cells go one row below.
		/// </summary>
		protected override void CreateDetailRow(DetailStockAgricoleRevente detail, int index)
		{

	
			// The year cell cannot be selected and only displays the current period's end year.
			quantiteCellLeftBorder.Get(Grid[index, AnneeCol] = new Cell(),
				(cell) =>
				{
					cell.AddController(Unselectable.Default);
					cell.View = GridsStyle.MontantBoldRowLeftBorderView;
					cell.Model.ValueModel = new DelegateModel<string>(() => PeriodeProvider.PeriodeCourante.Fin.Year.ToString());
				}
			);
			// Every data cell follows the same pattern. The getter shows Quantite, or
			// GetAutoQuantite() when it is null, and the setter stores the typed value. If
			// Quantite is null and the auto value is 12, the cell shows 12. Typing 15 stores 15,
			// and pressing Delete resets Quantite to null, so the cell shows 12 again.
			quantiteCellLeftBorder.Get(Grid[index, AdmQtCol] = new Cell(),
				(cell) =>
				{//Qt Cell				
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.Courant.Quantite = null));
					// The wrapper receives the bold left-border view and a test that is true only
					// while Quantite holds an entered value.
					cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowLeftBorderView, () => (detail.Courant.Quantite.HasValue));
					cell.Model.ValueModel = new DelegateModel<float>(() => (detail.Courant.Quantite ?? detail.Courant.GetAutoQuantite()), value => detail.Courant.Quantite = value);
				}
			 );
			// Price cell for the current admissible row, using the same entered-or-auto pattern
			// with Prix and GetAutoPrix().
			montantCell.Get(Grid[index, AdmPrixCol] = new Cell(),
				(cell) =>
				{//Prix Cell
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.Courant.Prix = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowView, () => (detail.Courant.Prix.HasValue));
					cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.Courant.Prix ?? detail.Courant.GetAutoPrix(), value => detail.Courant.Prix = value);
				}
			 );
			// Value cell. Its fallback GetAutoValeur() matches the one used by the header totals,
			// so row values and totals agree.
			montantCell.Get(Grid[index, AdmValeurCol] = new Cell(),
				(cell) =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.Courant.Valeur = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowView, () => (detail.Courant.Valeur.HasValue));
					cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.Courant.Valeur ?? detail.Courant.GetAutoValeur(), value => detail.Courant.Valeur = value);
				}
			 );
			//NON ADMISSIBLE
			quantiteCellLeftBorder.Get(Grid[index, NadmQtCol] = new Cell(),
				 (cell) =>
				 {
					 //Qt Cell
					 cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmCourant.Quantite = null));
					 // Non admissible current-period cells repeat the pattern on NonAdmCourant,
					 // and the left-border view starts that group.
					 cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowLeftBorderView, () => (detail.NonAdmCourant.Quantite.HasValue));
					 cell.Model.ValueModel = new DelegateModel<float>(() => (detail.NonAdmCourant.Quantite ?? detail.NonAdmCourant.GetAutoQuantite()), value => detail.NonAdmCourant.Quantite = value);
				 }
			 );
			montantCell.Get(Grid[index, NadmPrixCol] = new Cell(),
				 (cell) =>
				 {//Prix Cell
					 cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmCourant.Prix = null));
					 cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowView, () => (detail.NonAdmCourant.Prix.HasValue));
					 cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.NonAdmCourant.Prix ?? detail.NonAdmCourant.GetAutoPrix(), value => detail.NonAdmCourant.Prix = value);
				 }
			 );
			montantCell.Get(Grid[index, NadmValeurCol] = new Cell(),
				(cell) =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmCourant.Valeur = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowView, () => (detail.NonAdmCourant.Valeur.HasValue));
					cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.NonAdmCourant.Valeur ?? detail.NonAdmCourant.GetAutoValeur(), value => detail.NonAdmCourant.Valeur = value);
				}
			);

			// Resale current-period cells repeat the pattern on ReventeCourant.
			quantiteCellLeftBorder.Get(Grid[index, RevQtCol] = new Cell(),
				(cell) =>
				{//Qt Cell				
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.ReventeCourant.Quantite = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowLeftBorderView, () => (detail.ReventeCourant.Quantite.HasValue));
					cell.Model.ValueModel = new DelegateModel<float>(() => detail.ReventeCourant.Quantite ?? detail.ReventeCourant.GetAutoQuantite(), value => detail.ReventeCourant.Quantite = value);
				}
			 );
			montantCell.Get(Grid[index, RevPrixCol] = new Cell(),
				(cell) =>
				{//Prix Cell
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.ReventeCourant.Prix = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowView, () => (detail.ReventeCourant.Prix.HasValue));
					cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.ReventeCourant.Prix ?? detail.ReventeCourant.GetAutoPrix(), value => detail.ReventeCourant.Prix = value);
				}
			 );
			montantCell.Get(Grid[index, RevValeurCol] = new Cell(),
				(cell) =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.ReventeCourant.Valeur = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantBoldRowView, () => (detail.ReventeCourant.Valeur.HasValue));
					cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.ReventeCourant.Valeur ?? detail.ReventeCourant.GetAutoValeur(), value => detail.ReventeCourant.Valeur = value);
				}
			);

			// Every cell after this line belongs to the previous-period row.
			index++; //passe à la 2e ligne

			// The literal column 3 equals AnneeCol. This cell shows the previous period's end
			// year.
			quantiteCellLeftBorder.Get(Grid[index, 3] = new Cell(),
				 cell =>
				 {
					 cell.AddController(Unselectable.Default);
					 cell.Model.ValueModel = new DelegateModel<string>(() => PeriodeProvider.PeriodePrecedente.Fin.Year.ToString());
				 }
			);
			// The literal columns 4, 5 and 6 equal AdmQtCol, AdmPrixCol and AdmValeurCol. This row
			// uses the non-bold views, which sets it apart from the current-period row above.
			quantiteCellLeftBorder.Get(Grid[index, 4] = new Cell(), //Admissible
				 (cell) =>
				 {//Qt Cell
					 cell.AddController(new KeyDownController(Keys.Delete, () => detail.Precedent.Quantite = null));
					 cell.View = new ManualViewWrapper(GridsStyle.MontantRowLeftBorderView, () => (detail.Precedent.Quantite.HasValue));
					 cell.Model.ValueModel = new DelegateModel<float>(() => detail.Precedent.Quantite ?? detail.Precedent.GetAutoQuantite(), value => detail.Precedent.Quantite = value);
				 }
			 );
			montantCell.Get(Grid[index, 5] = new Cell(),
				(cell) =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.Precedent.Prix = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => (detail.Precedent.Prix.HasValue));
					cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.Precedent.Prix ?? detail.Precedent.GetAutoPrix(), value => detail.Precedent.Prix = value);
				}
			 );
			montantCell.Get(Grid[index, 6] = new Cell(),
				(cell) =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.Precedent.Valeur = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => (detail.Precedent.Valeur.HasValue));
					cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.Precedent.Valeur ?? detail.Precedent.GetAutoValeur(), value => detail.Precedent.Valeur = value);
				}
			 );
			//Non admissible
			quantiteCellLeftBorder.Get(Grid[index, NadmQtCol] = new Cell(),
				 (cell) =>
				 {//Qt Cell
					 // Non admissible previous-period cells, bound to NonAdmPrecedent with the
					 // same Delete and fallback behaviour.
					 cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmPrecedent.Quantite = null));
					 cell.View = new ManualViewWrapper(GridsStyle.MontantRowLeftBorderView, () => (detail.NonAdmPrecedent.Quantite.HasValue));
					 cell.Model.ValueModel = new DelegateModel<float>(() => (detail.NonAdmPrecedent.Quantite ?? detail.NonAdmPrecedent.GetAutoQuantite()), value => detail.NonAdmPrecedent.Quantite = value);
				 }
			 );
			montantCell.Get(Grid[index, NadmPrixCol] = new Cell(),
				 (cell) =>
				 {
					 cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmPrecedent.Prix = null));
					 cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => (detail.NonAdmPrecedent.Prix.HasValue));
					 cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.NonAdmPrecedent.Prix ?? detail.NonAdmPrecedent.GetAutoPrix(), value => detail.NonAdmPrecedent.Prix = value);
				 }
			 );
			montantCell.Get(Grid[index, NadmValeurCol] = new Cell(),
				(cell) =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.NonAdmPrecedent.Valeur = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => (detail.NonAdmPrecedent.Valeur.HasValue));
					cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.NonAdmPrecedent.Valeur ?? detail.NonAdmPrecedent.GetAutoValeur(), value => detail.NonAdmPrecedent.Valeur = value);
				}
			);

			quantiteCellLeftBorder.Get(Grid[index, RevQtCol] = new Cell(),
				(cell) =>
				{//Qt Cell
					// Resale previous-period cells, bound to ReventePrecedent.
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.ReventePrecedent.Quantite = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantRowLeftBorderView, () => (detail.ReventePrecedent.Quantite.HasValue));
					cell.Model.ValueModel = new DelegateModel<float>(() => detail.ReventePrecedent.Quantite ?? detail.ReventePrecedent.GetAutoQuantite(), value => detail.ReventePrecedent.Quantite = value);
				}
			 );
			montantCell.Get(Grid[index, RevPrixCol] = new Cell(),
				(cell) =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.ReventePrecedent.Prix = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => (detail.ReventePrecedent.Prix.HasValue));
					cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.ReventePrecedent.Prix ?? detail.ReventePrecedent.GetAutoPrix(), value => detail.ReventePrecedent.Prix = value);
				}
			 );
			montantCell.Get(Grid[index, RevValeurCol] = new Cell(),
				(cell) =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, () => detail.ReventePrecedent.Valeur = null));
					cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => (detail.ReventePrecedent.Valeur.HasValue));
					cell.Model.ValueModel = new DelegateModel<Montant>(() => detail.ReventePrecedent.Valeur ?? detail.ReventePrecedent.GetAutoValeur(), value => detail.ReventePrecedent.Valeur = value);
				}
			);
		}
		/// <summary>
		/// Builds a blank two-row entry area with no detail behind it. Each model starts at 0 and
		/// has only a getter. Its ValueChanged handler calls Details.CreateDetail() and writes the
		/// new value into the matching property of the returned detail.
		/// </summary>
		protected override void CreateOptionalRow(int index)
		{
			// The getter always returns 0, so the cell shows 0 until editing raises ValueChanged.
			DelegateModel<float> admCQtModel = new DelegateModel<float>(() => 0f /*Initialvalue*/);
			admCQtModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).Courant.Quantite = e.Value;

			DelegateModel<Montant> admCPrixModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			admCPrixModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).Courant.Prix = e.Value;

			DelegateModel<Montant> admCValeurModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			admCValeurModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).Courant.Valeur = e.Value;

			DelegateModel<float> nAdmCQtModel = new DelegateModel<float>(() => 0f /*Initialvalue*/);
			nAdmCQtModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).NonAdmCourant.Quantite = e.Value;

			DelegateModel<Montant> nAdmCPrixModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			nAdmCPrixModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).NonAdmCourant.Prix = e.Value;

			DelegateModel<Montant> nAdmCValeurModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			nAdmCValeurModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).NonAdmCourant.Valeur = e.Value;


			DelegateModel<float> revCQtModel = new DelegateModel<float>(() => 0f /*Initialvalue*/);
			revCQtModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).ReventeCourant.Quantite = e.Value;

			DelegateModel<Montant> revCPrixModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			revCPrixModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).ReventeCourant.Prix = e.Value;

			DelegateModel<Montant> RevCValeurModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			RevCValeurModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).ReventeCourant.Valeur = e.Value;

			// Models for the previous-period row, wired the same way to the Precedent,
			// NonAdmPrecedent and ReventePrecedent properties.
			DelegateModel<float> AdmPQtModel = new DelegateModel<float>(() => 0f /*Initialvalue*/);
			AdmPQtModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).Precedent.Quantite = e.Value;

			DelegateModel<Montant> AdmPPrixModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			AdmPPrixModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).Precedent.Prix = e.Value;

			DelegateModel<Montant> AdmPValeurModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			AdmPValeurModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).Precedent.Valeur = e.Value;

			DelegateModel<float> NAdmPQtModel = new DelegateModel<float>(() => 0f /*Initialvalue*/);
			NAdmPQtModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).NonAdmPrecedent.Quantite = e.Value;

			DelegateModel<Montant> NAdmPPrixModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			NAdmPPrixModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).NonAdmPrecedent.Prix = e.Value;

			DelegateModel<Montant> NAdmPValeurModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			NAdmPValeurModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).NonAdmPrecedent.Valeur = e.Value;


			DelegateModel<float> RevPQtModel = new DelegateModel<float>(() => 0f /*Initialvalue*/);
			RevPQtModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).ReventePrecedent.Quantite = e.Value;

			DelegateModel<Montant> RevPPrixModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			RevPPrixModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).ReventePrecedent.Prix = e.Value;

			DelegateModel<Montant> RevPValeurModel = new DelegateModel<Montant>(() => 0d /*Initialvalue*/);
			RevPValeurModel.ValueChanged += (sender, e) =>
				(Details.CreateDetail() as DetailStockAgricoleRevente).ReventePrecedent.Valeur = e.Value;

			// The cells reuse the templates, so they get the same editors and views as real detail
			// rows. No year cell is created in this entry area.
			quantiteCellLeftBorder.Get(Grid[index, AdmQtCol] = new Cell(),
				 (cell) => { cell.Model.ValueModel = admCQtModel; }
			);
			montantCell.Get(Grid[index, AdmPrixCol] = new Cell(),
				 (cell) => { cell.Model.ValueModel = admCPrixModel; }
			);
			montantCell.Get(Grid[index, AdmValeurCol] = new Cell(),
				(cell) => { cell.Model.ValueModel = admCValeurModel; }
			);
			quantiteCellLeftBorder.Get(Grid[index, NadmQtCol] = new Cell(),
				(cell) => { cell.Model.ValueModel = nAdmCQtModel; }
			);
			montantCell.Get(Grid[index, NadmPrixCol] = new Cell(),
				(cell) => { cell.Model.ValueModel = nAdmCPrixModel; }
			);
			montantCell.Get(Grid[index, NadmValeurCol] = new Cell(),
				(cell) => { cell.Model.ValueModel = nAdmCValeurModel; }
			);
			quantiteCellLeftBorder.Get(Grid[index, RevQtCol] = new Cell(),
				(cell) => { cell.Model.ValueModel = revCQtModel; }
			);
			montantCell.Get(Grid[index, RevPrixCol] = new Cell(),
				(cell) => { cell.Model.ValueModel = revCPrixModel; }
			);
			montantCell.Get(Grid[index, RevValeurCol] = new Cell(),
				(cell) => { cell.Model.ValueModel = RevCValeurModel; }
			);

			// The previous-period entry cells go one row below, matching the two-row layout of a
			// detail.
			index++; //passe à la 2e ligne

			quantiteCellLeftBorder.Get(Grid[index, AdmQtCol] = new Cell(),
				(cell) =>
				{//Qt Cell
					cell.Model.ValueModel = AdmPQtModel;
				}
			);
			montantCell.Get(Grid[index, AdmPrixCol] = new Cell(),
				(cell) =>
				{
					cell.Model.ValueModel = AdmPPrixModel;
				}
			);
			montantCell.Get(Grid[index, AdmValeurCol] = new Cell(),
				(cell) =>
				{
					cell.Model.ValueModel = AdmPValeurModel;
				}
			);

			//NON ADMISSIBLE
			quantiteCellLeftBorder.Get(Grid[index, NadmQtCol] = new Cell(),
				 (cell) =>
				 {//Qt Cell
					 cell.Model.ValueModel = NAdmPQtModel;
				 }
			 );
			montantCell.Get(Grid[index, NadmPrixCol] = new Cell(),
				 (cell) =>
				 {
					 cell.Model.ValueModel = NAdmPPrixModel;
				 }
			 );
			montantCell.Get(Grid[index, NadmValeurCol] = new Cell(),
				(cell) =>
				{
					cell.Model.ValueModel = NAdmPValeurModel;
				}
			);

			// Resale previous-period entry cells, the last of the eighteen models bound in this
			// method.
			quantiteCellLeftBorder.Get(Grid[index, RevQtCol] = new Cell(),
				(cell) =>
				{//Qt Cell
					cell.Model.ValueModel = RevPQtModel;
				}
			);
			montantCell.Get(Grid[index, RevPrixCol] = new Cell(),
				(cell) =>
				{
					cell.Model.ValueModel = RevPPrixModel;
				}
			);
			montantCell.Get(Grid[index, RevValeurCol] = new Cell(),
				(cell) =>
				{
					cell.Model.ValueModel = RevPValeurModel;
				}
			);
		}
	}
}
