/*
 * Lays out an editable grid of placement details in which each detail row has six amount columns
 * next to the base columns for delete, general ledger and description. A three-row header holds
 * the column titles, which span the first two rows, and a totals row summed over every detail.
 * Detail cells read and write the detail object's properties through getter and setter delegates,
 * so the totals see each edit the next time they are read. A trailing optional row shows zeros,
 * and editing one of its cells asks the detail list to create a new detail and stores the typed
 * amount in it.
 */
using System.Linq;
using System.Windows.Forms;

using SourceGrid3.Cells;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;

using Commons.Objects;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;

using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Controls.Chiffrier.Details
{
	public class DetailsPlacementList : DetailsGridGeneric<DetailPlacement>
	{
		/// <summary>
		/// Static, so every grid instance shares it; the two period-date titles read it each time
		/// their value is requested, so it needs to be set before those header cells are displayed.
		/// </summary>
		public static IPeriodeProvider PeriodeProvider { get; set; }
		
		/// <summary>
		/// Columns 0 to 2 are handed to the base class through the overrides below; columns 3 to 8
		/// are the amount columns filled here, and COLUMNS_COUNT is one past the last index.
		/// </summary>
		private const int DELETE_COLUMN        =  0;
		private const int GRAND_LIVRE_COLUMN   =  1;
		private const int DESCRIPTION_COLUMN   =  2;
		private const int COUT_PRECEDENT_COLUMN   =  3;
		private const int COUT_ACQUISITION_COLUMN =  4;
		private const int COUT_DISPOSITION_COLUMN =  5;
		private const int COUT_COURANT_COLUMN     =  6;
		private const int DISPOSITION_COLUMN   =  7;
		private const int GAIN_COLUMN          =  8;
		private const int COLUMNS_COUNT        =  9;
		/// <summary>
		/// Titles use a RowSpan of HEADER_ROWS_COUNT - 1 = 2 so they cover rows 0 and 1, and row 2
		/// carries the totals.
		/// </summary>
		private const int HEADER_ROWS_COUNT    =  3;
		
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
		
		/// <summary>
		/// Applies the amount view and the shared editor; the left-border variant builds on it with
		/// GridInitializers.View so the same setup also draws a left border.
		/// </summary>
		private readonly Initialize<ICell> _montantCell;
		private readonly Initialize<ICell> _montantCellLeftBorder;
		/// <summary>
		/// One editor instance serves every amount cell in the grid and is registered once in the
		/// constructor.
		/// </summary>
		private readonly MontantEditor _montantEditor = new MontantEditor();
		
		public DetailsPlacementList()
		{
			_montantCell = new Initialize<ICell>
			(
				cell =>
				{
					cell.View = GridsStyle.MontantRowView;
					cell.Editor = _montantEditor;
				}
			);
			_montantCellLeftBorder = new Initialize<ICell>
			(
				_montantCell,
				GridInitializers.View(GridsStyle.MontantRowLeftBorderView)
			);

			RegisterEditor(_montantEditor);
		}

		protected override void InitializeGrid()
		{
			base.InitializeGrid();

			// Header cells carry the Unselectable controller so the user cannot select titles or
			// totals.
			var headerCell = new Initialize<ICell>
			(
				cell =>
				{
					cell.AddController(Unselectable.Default);
					cell.View = GridsStyle.HeaderView;
				}
			);
			var headerCellLeftBorder = new Initialize<ICell>
			(
				cell =>
				{
					cell.AddController(Unselectable.Default);
					cell.View = GridsStyle.HeaderLeftBorderView;
				}
			);
			// The span variants reuse the plain initializers and add RowSpan = 2, giving the
			// multi-line titles the height of two rows.
			var headerCellSpan = new Initialize<ICell>
			(
				headerCell,
				cell => cell.RowSpan = HEADER_ROWS_COUNT - 1
			);
			var headerCellLeftBorderSpan = new Initialize<ICell>
			(
				headerCellLeftBorder,
				cell => cell.RowSpan = HEADER_ROWS_COUNT - 1
			);
			
			// The left-border view here and on DISPOSITION_COLUMN marks where the cost group and
			// the disposition group begin, matching the bordered cells in the detail rows.
			headerCellLeftBorderSpan.Get
			(
				Grid[0, COUT_PRECEDENT_COLUMN] = new Cell(),
				cell =>
				{
					// The title is rebuilt on each read, so a change of the current period's start
					// date shows without rebuilding the grid; ToShortDateString follows the
					// current culture.
					cell.Model.ValueModel = new DelegateModel<string>(
						delegate
						{
							return string.Format
							(
								"Coût au\r\n{0}",
								PeriodeProvider.PeriodeCourante.Debut.ToShortDateString()
							);
						}
					);
				}
			);
			headerCellSpan.Get(Grid[0, COUT_ACQUISITION_COLUMN] = new Cell("Coût\r\nacquisition"));
			headerCellSpan.Get(Grid[0, COUT_DISPOSITION_COLUMN] = new Cell("Coût\r\ndisposition"));
			headerCellSpan.Get
			(
				Grid[0, COUT_COURANT_COLUMN] = new Cell(),
				cell =>
				{
					// Same pattern as the opening-cost title, but it shows the end date of the
					// current period.
					cell.Model.ValueModel = new DelegateModel<string>(
						delegate
						{
							return string.Format
							(
								"Coût au\r\n{0}",
								PeriodeProvider.PeriodeCourante.Fin.ToShortDateString()
							);
						}
					);
				}
			);
			headerCellLeftBorderSpan.Get(Grid[0, DISPOSITION_COLUMN] = new Cell("Disposition"));
			headerCellSpan.Get(Grid[0, GAIN_COLUMN] = new Cell("Perte\r\n(Gain)"));

			// Each total in row 2 folds one property over Details, starting from Montant.Zero, so
			// an empty list shows zero; for example CoutAnP values of 100 and 250 give 350. Cast
			// throws if the list holds an item that is not a DetailPlacement.
			headerCellLeftBorder.Get
			(
				Grid[2, COUT_PRECEDENT_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = new DelegateModel<Montant>(
					delegate
					{
						return Details.Cast<DetailPlacement>().Aggregate
						(
							Montant.Zero,
							(a, b) => a + b.CoutAnP
						);
					}
				)
			);
			headerCell.Get
			(
				Grid[2, COUT_ACQUISITION_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = new DelegateModel<Montant>(
					delegate
					{
						return Details.Cast<DetailPlacement>().Aggregate
						(
							Montant.Zero,
							(a, b) => a + b.CoutAcquisition
						);
					}
				)
			);
			headerCell.Get
			(
				Grid[2, COUT_DISPOSITION_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = new DelegateModel<Montant>(
					delegate
					{
						return Details.Cast<DetailPlacement>().Aggregate
						(
							Montant.Zero,
							(a, b) => a + b.CoutDisposition
						);
					}
				)
			);
			// Sums CoutAnC, the value the detail rows show as read-only.
			headerCell.Get
			(
				Grid[2, COUT_COURANT_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = new DelegateModel<Montant>(
					delegate
					{
						return Details.Cast<DetailPlacement>().Aggregate
						(
							Montant.Zero,
							(a, b) => a + b.CoutAnC
						);
					}
				)
			);
			headerCellLeftBorder.Get
			(
				Grid[2, DISPOSITION_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = new DelegateModel<Montant>(
					delegate
					{
						return Details.Cast<DetailPlacement>().Aggregate
						(
							Montant.Zero,
							(a, b) => a + b.Disposition
						);
					}
				)
			);
			headerCell.Get
			(
				Grid[2, GAIN_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = new DelegateModel<Montant>(
					delegate
					{
						return Details.Cast<DetailPlacement>().Aggregate
						(
							Montant.Zero,
							(a, b) => a + b.PerteGain
						);
					}
				)
			);
		}
		
		/// <summary>
		/// The base class subtracts its own columns first; then each amount column gets
		/// MontantColumnWidth, and the assignment's value is taken off availableWidth, so six
		/// columns at 100 each remove 600. Nothing stops the remaining width from going negative.
		/// </summary>
		protected override void ResizeColumns(ref int availableWidth)
		{
			base.ResizeColumns(ref availableWidth);
			
			availableWidth -= Grid.Columns[COUT_PRECEDENT_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[COUT_ACQUISITION_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[COUT_DISPOSITION_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[COUT_COURANT_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[DISPOSITION_COLUMN].Width = GridsStyle.MontantColumnWidth;
			availableWidth -= Grid.Columns[GAIN_COLUMN].Width = GridsStyle.MontantColumnWidth;
		}
		
		/// <summary>
		/// Each cell's delegates capture this detail, so reads and edits go straight to the object
		/// with no copy to sync back. Pressing Delete sets the amount to Montant.Zero.
		/// </summary>
		protected override void CreateDetailRow(DetailPlacement detail, int index)
		{
			_montantCellLeftBorder.Get
			(
				Grid[index, COUT_PRECEDENT_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, delegate
						{
							detail.CoutAnP = Montant.Zero;
						}
					));
					cell.Model.ValueModel = new DelegateModel<Montant>(
						delegate
						{
							return detail.CoutAnP;
						},
						delegate(Montant value)
						{
							detail.CoutAnP = value;
						}
					);
				}
			);
			_montantCell.Get
			(
				Grid[index, COUT_ACQUISITION_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, delegate
						{
							detail.CoutAcquisition = Montant.Zero;
						}
					));
					cell.Model.ValueModel = new DelegateModel<Montant>(
						delegate
						{
							return detail.CoutAcquisition;
						},
						delegate(Montant value)
						{
							detail.CoutAcquisition = value;
						}
					);
				}
			);
			_montantCell.Get
			(
				Grid[index, COUT_DISPOSITION_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, delegate
						{
							detail.CoutDisposition = Montant.Zero;
						}
					));
					cell.Model.ValueModel = new DelegateModel<Montant>(
						delegate
						{
							return detail.CoutDisposition;
						},
						delegate(Montant value)
						{
							detail.CoutDisposition = value;
						}
					);
				}
			);
			// This column gets no setter and no Delete handler, and Unselectable keeps the user
			// out of it, so the value shown is whatever detail.CoutAnC returns.
			_montantCell.Get
			(
				Grid[index, COUT_COURANT_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(Unselectable.Default);
					cell.Model.ValueModel = new DelegateModel<Montant>(
						delegate
						{
							return detail.CoutAnC;
						}
					);
				}
			);
			_montantCellLeftBorder.Get
			(
				Grid[index, DISPOSITION_COLUMN] = new Cell(),
				cell =>
				{
					cell.AddController(new KeyDownController(Keys.Delete, delegate
						{
							detail.Disposition = Montant.Zero;
						}
					));
					cell.Model.ValueModel = new DelegateModel<Montant>(
						delegate
						{
							return detail.Disposition;
						},
						delegate(Montant value)
						{
							detail.Disposition = value;
						}
					);
				}
			);
			_montantCell.Get
			(
				Grid[index, GAIN_COLUMN] = new Cell(),
				cell =>
				{
					// ManualViewWrapper picks its view by asking detail.IsPerteGainManual on each
					// call, so the look follows that flag as it changes.
					cell.View = new ManualViewWrapper(GridsStyle.MontantRowView,
						delegate
						{
							return detail.IsPerteGainManual;
						}
					);
					// Unlike the other columns, Delete calls detail.DeletePerteGain instead of
					// writing Montant.Zero.
					cell.AddController(new KeyDownController(Keys.Delete,
						detail.DeletePerteGain
					));
					cell.Model.ValueModel = new DelegateModel<Montant>(
						delegate
						{
							return detail.PerteGain;
						},
						delegate(Montant value)
						{
							detail.PerteGain = value;
						}
					);
				}
			);
		}
		
		/// <summary>
		/// Builds the entry row for a detail that does not exist yet. Every model reads zero and
		/// has no setter; a change raises ValueChanged, which calls Details.CreateDetail and stores
		/// the new value in the matching property.
		/// </summary>
		protected override void CreateOptionalRow(int index)
		{
			var coutInitialModel = new DelegateModel<Montant>(
				delegate
				{
					return Montant.Zero;
				}
			);
			var coutAcquisitionModel = new DelegateModel<Montant>(
				delegate
				{
					return Montant.Zero;
				}
			);
			var coutDispositionModel = new DelegateModel<Montant>(
				delegate
				{
					return Montant.Zero;
				}
			);
			var dispositionModel = new DelegateModel<Montant>(
				delegate
				{
					return Montant.Zero;
				}
			);
			var gainModel = new DelegateModel<Montant>(
				delegate
				{
					return Montant.Zero;
				}
			);
			
			// Each edit calls CreateDetail again, so each value entered in this row goes into a
			// newly created detail.
			coutInitialModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e)
			{
				(Details.CreateDetail() as DetailPlacement).CoutAnP = e.Value;
			};
			coutAcquisitionModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e)
			{
				(Details.CreateDetail() as DetailPlacement).CoutAcquisition = e.Value;
			};
			coutDispositionModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e)
			{
				(Details.CreateDetail() as DetailPlacement).CoutDisposition = e.Value;
			};
			dispositionModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e)
			{
				(Details.CreateDetail() as DetailPlacement).Disposition = e.Value;
			};
			gainModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e)
			{
				(Details.CreateDetail() as DetailPlacement).PerteGain = e.Value;
			};
			
			// The same amount and left-border initializers as the detail rows keep this row lined
			// up with them. No cell is placed in COUT_COURANT_COLUMN, and no Delete handlers are
			// added.
			_montantCellLeftBorder.Get(
				Grid[index, COUT_PRECEDENT_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = coutInitialModel
			);
			_montantCell.Get(
				Grid[index, COUT_ACQUISITION_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = coutAcquisitionModel
			);
			_montantCell.Get(
				Grid[index, COUT_DISPOSITION_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = coutDispositionModel
			);
			_montantCellLeftBorder.Get(
				Grid[index, DISPOSITION_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = dispositionModel
			);
			_montantCell.Get(
				Grid[index, GAIN_COLUMN] = new Cell(),
				cell => cell.Model.ValueModel = gainModel
			);
		}
	}
}
