/*
 * Builds and binds an eleven-column SourceGrid editor for DetailPlacementAvecGainLatent items, on
 * top of DetailsGridGeneric. InitializeGrid lays out three header rows: titles span rows 0 and 1,
 * and row 2 holds read-only totals that re-sum the Details collection each time they are read.
 * CreateDetailRow binds each amount cell of a row to one detail's properties through getter and
 * setter delegates. CreateOptionalRow supplies a blank entry row whose edits go to a detail
 * obtained from Details.CreateDetail. ResizeColumns gives the eight amount columns a fixed width
 * and returns the remaining width to the caller. The static PeriodeProvider must be set before the
 * header titles are read.
 */
using System;
using Commons.Objects;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Real;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Views;
using System.Windows.Forms;
using Commons.SourceGridExtensions.Cells.Models;
using System.Linq;

namespace ZENBELIO.Controls.Chiffrier.Details {
	
	using Controllers = SourceGrid3.Cells.Controllers;
    using Models = SourceGrid3.Cells.Models;
	
	public class DetailsPlacementAvecGainLatentList : DetailsGridGeneric<DetailPlacementAvecGainLatent>
	{
		/// <summary>
		/// Column indices in grid order. Columns 0 to 2 are exposed to the base grid through the
		/// DeleteColumn, GrandLivreColumn and DescriptionColumn overrides, and columns 3 to 10 hold
		/// the amounts built in this class. DELETE_COLUMN's value, 0, is also used as the row index
		/// of the header titles.
		/// </summary>
		private const Int32 DELETE_COLUMN = 0;
		private const Int32 GRAND_LIVRE_COLUMN = 1;
		private const Int32 DESCRIPTION_COLUMN = 2;
		private const Int32 COUT_PRECEDENT_COLUMN = 3;
		private const Int32 COUT_ACQUISITION_COLUMN = 4;
		private const Int32 COUT_DISPOSITION_COLUMN = 5;
		private const Int32 COUT_COURANT_COLUMN = 6;
		private const Int32 JUSTE_VALEUR_COLUMN = 7;
		private const Int32 GAINS_LATENTS_COLUMN = 8;
		private const Int32 DISPOSITION_COLUMN = 9;
		private const Int32 GAIN_COLUMN = 10;
		/// <summary>
		/// Must stay one past the highest index, GAIN_COLUMN, because ColumnsCount reports it to
		/// the base grid.
		/// </summary>
		private const Int32 COLUMNS_COUNT = 11;
		/// <summary>
		/// Rows 0 and 1 carry the column titles, joined through RowSpan 2. Row HEADER_ROWS_COUNT -
		/// 1, which is 2, carries the totals.
		/// </summary>
		private const Int32 HEADER_ROWS_COUNT = 3;
	
		/// <summary>
		/// Static, so every instance of this grid shares it. The two date titles read
		/// PeriodeProvider.PeriodeCourante each time their delegate runs, so it must be non-null by
		/// then or a NullReferenceException follows.
		/// </summary>
		public static IPeriodeProvider PeriodeProvider { get; set; }
        /// <summary>
        /// One editor instance serves every amount cell in all rows. The constructor registers it
        /// with the base grid.
        /// </summary>
        private readonly MontantEditor montantEditor = new MontantEditor();
        /// <summary>
        /// Reusable cell setups. montantCell applies the amount row view and the shared editor. The
        /// other three are built with montantCell as parent and swap in an optional or
        /// left-bordered view.
        /// </summary>
        private readonly Initialize<ICell> montantCell;
        private readonly Initialize<ICell> optionalMontantCell;
        private readonly Initialize<ICell> montantCellLeftBorder;
        private readonly Initialize<ICell> optionalMontantCellLeftBorder;
		
		public DetailsPlacementAvecGainLatentList()
		{
            montantCell = new Initialize<ICell>(
                cell =>
                {
                    cell.View = GridsStyle.MontantRowView;
                    cell.Editor = montantEditor;
                });
            optionalMontantCell = new Initialize<ICell>(montantCell,
                cell =>
                {
                    cell.View = GridsStyle.OptionalMontantRowView;
                });
            // The left-border variant separates column groups. Both row builders use it for the
            // first cost column and for the juste valeur, gains latents and disposition columns,
            // matching the header borders.
            montantCellLeftBorder = new Initialize<ICell>(montantCell,
                                                          GridInitializers.View(
                                                              GridsStyle.MontantRowLeftBorderView));
            optionalMontantCellLeftBorder = new Initialize<ICell>(montantCell,
                                                          GridInitializers.View(
                                                              GridsStyle.OptionalMontantRowLeftBorderView));
            RegisterEditor(montantEditor);
		}
		
		#region Details Grid Abstract Implementation
		
		/// <summary>
		/// Returns 3, the same value as HEADER_ROWS_COUNT, which InitializeGrid uses to place the
		/// totals row; the two must change together.
		/// </summary>
		protected sealed override int HeaderRowsCount { get { return 3; } }
		protected sealed override int ColumnsCount { get { return COLUMNS_COUNT; } }
		
        /// <summary>
        /// These indices tell DetailsGridGeneric where the delete, description and grand livre
        /// columns are. This class builds no cells for those columns itself.
        /// </summary>
        protected sealed override int DeleteColumn { get { return DELETE_COLUMN; } }
        protected sealed override int DescriptionColumn { get { return DESCRIPTION_COLUMN; } }

        protected sealed override int GrandLivreColumn { get { return GRAND_LIVRE_COLUMN; } }
		
		/// <summary>
		/// Calls the base setup first, then fills row 0 with titles and row 2 with totals for the
		/// eight amount columns. The title cells span two rows, so row 1 gets no cells of its own
		/// here.
		/// </summary>
		protected override void InitializeGrid()
		{
			base.InitializeGrid();

            // Four header setups, and each makes its cells unselectable. The title variants span
            // two rows, the variants ending in Right are the single-row totals cells, and the
            // LeftBorder variants mark the start of a column group.
            var headerCellInitialize = new Initialize<ICell>(cell =>
                                                             	{
                                                             		cell.AddController( Controllers.Unselectable.Default );
                                                             		cell.View = GridsStyle.HeaderView;
                                                             		cell.RowSpan = 2;
                                                             	});
            var headerLeftBorderCellInitialize = new Initialize<ICell>(cell =>
                                                                       	{
                                                             		cell.AddController( Controllers.Unselectable.Default );
                                                             		cell.View = GridsStyle.HeaderLeftBorderView;
                                                             		cell.RowSpan = 2;
                                                             	});
            var headerLeftBorderCellInitializeRight = new Initialize<ICell>(cell =>
                                                                       	{
                                                             		cell.AddController( Controllers.Unselectable.Default );
                                                             		cell.View = GridsStyle.HeaderLeftBorderView;
                                                             	});

		    var headerCellInitializeRight= new Initialize<ICell>(cell =>
		    	                                                         	{
		    	                                                         		cell.AddController( Controllers.Unselectable.Default );
		    	                                                                cell.View = GridsStyle.HeaderView;
		    	                                                            });
			
			// The first cost title comes from a delegate built on the current period's start date,
			// Debut. It is evaluated again on each read, so the title follows a change of current
			// period without rebuilding the grid.
			headerLeftBorderCellInitialize.Get( Grid[ DELETE_COLUMN, COUT_PRECEDENT_COLUMN ] = new Cell(),
                cell =>
				{
					cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<String>(() =>
						                                                               	{
						                                                                    return String.Format("Coût au\r\n{0}", PeriodeProvider.PeriodeCourante.Debut.ToShortDateString());
						                                                               	});
				});
		    headerCellInitialize.Get( Grid[ DELETE_COLUMN, COUT_ACQUISITION_COLUMN] = new Cell("Coût\r\nacquisition") );
		    headerCellInitialize.Get( Grid[ DELETE_COLUMN, COUT_DISPOSITION_COLUMN ] = new Cell("Coût\r\ndisposition") );
		    // Same pattern as the first cost title, but built on the period end, Fin, for the
		    // current cost column.
		    headerCellInitialize.Get( Grid[ DELETE_COLUMN, COUT_COURANT_COLUMN ] = new Cell(),
				cell =>
				{
					cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<String>(() =>
				                      	{
                                            return String.Format( "Coût au\r\n{0}", PeriodeProvider.PeriodeCourante.Fin.ToShortDateString() );
				                      	});
				});
			headerLeftBorderCellInitialize.Get( Grid[ DELETE_COLUMN, JUSTE_VALEUR_COLUMN ] = new Cell("Juste\r\nvaleur") );
		    headerLeftBorderCellInitialize.Get( Grid[ DELETE_COLUMN, GAINS_LATENTS_COLUMN ] = new Cell("Gains\r\nlatents"));
		    headerLeftBorderCellInitialize.Get( Grid[ DELETE_COLUMN, DISPOSITION_COLUMN ] = new Cell("Disposition") );
		    headerCellInitialize.Get( Grid[ DELETE_COLUMN, GAIN_COLUMN ] = new Cell("Perte\r\n(Gain)") );
			
            // Totals row. Each cell gets a DelegateModel whose getter folds Details starting from
            // Montant.Zero and whose setter is null, so the total is read-only and recomputed on
            // every read. For example, two details with CoutAnP of 100 and 250 give 0 + 100 + 250
            // = 350, and an empty Details gives Montant.Zero.
            headerLeftBorderCellInitializeRight.Get(Grid[HEADER_ROWS_COUNT - 1, COUT_PRECEDENT_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(() =>
                                                                                                      {
                                                                                                          // Cast requires every item in Details to be a
                                                                                                          // DetailPlacementAvecGainLatent; any other item
                                                                                                          // makes the total throw when it is read.
                                                                                                          return Details.Cast<DetailPlacementAvecGainLatent>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAnP);
                                                                                                      }, null);
                });
            headerCellInitializeRight.Get(Grid[HEADER_ROWS_COUNT - 1, COUT_ACQUISITION_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(() =>
                                                                                                      {
                                                                                                          return Details.Cast<DetailPlacementAvecGainLatent>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAcquisition);
                                                                                                      }, null);
                });
            headerCellInitializeRight.Get(Grid[HEADER_ROWS_COUNT - 1, COUT_DISPOSITION_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(() =>
                                                                                                      {
                                                                                                          return Details.Cast<DetailPlacementAvecGainLatent>().Aggregate(Montant.Zero, (a, b) => a + b.CoutDisposition);
                                                                                                      }, null);
                });
            // This total sums CoutAnC, the value each detail row shows read-only in its current
            // cost column.
            headerCellInitializeRight.Get(Grid[HEADER_ROWS_COUNT - 1, COUT_COURANT_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(() =>
                                                                                                      {
                                                                                                          return Details.Cast<DetailPlacementAvecGainLatent>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAnC);
                                                                                                      }, null);
                });
            headerLeftBorderCellInitializeRight.Get(Grid[HEADER_ROWS_COUNT - 1, JUSTE_VALEUR_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(() =>
                                                                                                      {
                                                                                                          return Details.Cast<DetailPlacementAvecGainLatent>().Aggregate(Montant.Zero, (a, b) => a + b.JusteValeur);
                                                                                                      }, null);
                });
            headerLeftBorderCellInitializeRight.Get(Grid[HEADER_ROWS_COUNT - 1, GAINS_LATENTS_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(() =>
                                                                                                      {
                                                                                                          return Details.Cast<DetailPlacementAvecGainLatent>().Aggregate(Montant.Zero, (a, b) => a + b.GainsLatents);
                                                                                                      }, null);
                });
            headerLeftBorderCellInitializeRight.Get(Grid[HEADER_ROWS_COUNT - 1, DISPOSITION_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(() =>
                                                                                                      {
                                                                                                          return Details.Cast<DetailPlacementAvecGainLatent>().Aggregate(Montant.Zero, (a, b) => a + b.Disposition);
                                                                                                      }, null);
                });
            headerCellInitializeRight.Get(Grid[HEADER_ROWS_COUNT - 1, GAIN_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(() =>
                                                                                                      {
                                                                                                          return Details.Cast<DetailPlacementAvecGainLatent>().Aggregate(Montant.Zero, (a, b) => a + b.PerteGain);
                                                                                                      }, null);
                });
            
		}
		
		/// <summary>
		/// Lets the base class size its columns first. Then each of the eight amount columns is
		/// fixed at GridsStyle.MontantColumnWidth and that width is subtracted from availableWidth,
		/// which reaches the caller through ref.
		/// </summary>
		protected override void ResizeColumns( ref Int32 availableWidth )
		{
			base.ResizeColumns( ref availableWidth );
			// The assignment expression yields the width just set, so each line both sizes a
			// column and consumes its width. For example, 1000 left after the base call with a
			// width of 80 leaves 1000 - 8 * 80 = 360. Nothing here stops the result from going
			// negative.
			availableWidth -= (Grid.Columns[ COUT_PRECEDENT_COLUMN ].Width = GridsStyle.MontantColumnWidth);
			availableWidth -= (Grid.Columns[ COUT_ACQUISITION_COLUMN ].Width = GridsStyle.MontantColumnWidth);
			availableWidth -= (Grid.Columns[ COUT_DISPOSITION_COLUMN ].Width = GridsStyle.MontantColumnWidth);
			availableWidth -= (Grid.Columns[ COUT_COURANT_COLUMN ].Width = GridsStyle.MontantColumnWidth);
			availableWidth -= (Grid.Columns[ JUSTE_VALEUR_COLUMN ].Width = GridsStyle.MontantColumnWidth);
			availableWidth -= (Grid.Columns[ GAINS_LATENTS_COLUMN ].Width = GridsStyle.MontantColumnWidth);
			availableWidth -= (Grid.Columns[ DISPOSITION_COLUMN ].Width = GridsStyle.MontantColumnWidth);
			availableWidth -= (Grid.Columns[ GAIN_COLUMN ].Width = GridsStyle.MontantColumnWidth);
		}

        /// <summary>
        /// Builds the amount cells of one detail row at grid row index. Each cell's model reads and
        /// writes the given detail's property through closures, so edits go straight to that
        /// object. Most cells also reset their property to Montant.Zero on the Delete key.
        /// </summary>
        protected override void CreateDetailRow(DetailPlacementAvecGainLatent detail, int index)
        {
            montantCellLeftBorder.Get(
                Grid[index, COUT_PRECEDENT_COLUMN] = new Cell(),
                cell =>
                {
                    // Delete sets the cost to Montant.Zero through the detail's setter rather than
                    // clearing the cell text.
                    cell.AddController(new KeyDownController(
						Keys.Delete,
						new Action( () => detail.CoutAnP = Montant.Zero ) ) );
					cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(
                        () => detail.CoutAnP,
						value => detail.CoutAnP = value);
                });
            montantCell.Get(
                Grid[index, COUT_ACQUISITION_COLUMN] = new Cell(),
                cell =>
                {
                	cell.AddController(new KeyDownController(
						Keys.Delete,
						new Action( () => detail.CoutAcquisition = Montant.Zero ) ) );

					cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(
                        () => detail.CoutAcquisition,
						value => detail.CoutAcquisition = value);
                });
            montantCell.Get(
                Grid[index, COUT_DISPOSITION_COLUMN] = new Cell(),
                cell =>
                {
                	cell.AddController(new KeyDownController(
						Keys.Delete,
						new Action( () => detail.CoutDisposition = Montant.Zero ) ) );
					cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(
                        () => detail.CoutDisposition,
						value => detail.CoutDisposition = value);
                });
            // The current cost column is display only: it is unselectable, has no Delete handler,
            // and its model has a null setter. Its value comes from CoutAnC on the detail.
            montantCell.Get(
                Grid[index, COUT_COURANT_COLUMN] = new Cell(),
                cell =>
                {
				    cell.AddController( Controllers.Unselectable.Default );

                    cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(
                        () => detail.CoutAnC, null);
                });
            montantCellLeftBorder.Get(
                Grid[index, JUSTE_VALEUR_COLUMN] = new Cell(),
                cell =>
                {
                	cell.AddController(new KeyDownController(
						Keys.Delete,
						new Action( () => detail.JusteValeur = Montant.Zero ) ) );
					cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(
                        () => detail.JusteValeur,
						value => detail.JusteValeur = value);
                });
            montantCellLeftBorder.Get(
                Grid[index, GAINS_LATENTS_COLUMN] = new Cell(),
                cell =>
                {
                	cell.AddController(new KeyDownController(
						Keys.Delete,
						new Action( () => detail.GainsLatents = Montant.Zero ) ) );
					cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(
                        () => detail.GainsLatents,
						value => detail.GainsLatents = value);
                });
            montantCellLeftBorder.Get(
                Grid[index, DISPOSITION_COLUMN] = new Cell(),
                cell =>
                {
                	cell.AddController(new KeyDownController(
						Keys.Delete,
						new Action( () => detail.Disposition = Montant.Zero ) ) );
					cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(
                        () => detail.Disposition,
						value => detail.Disposition = value);
                });
            montantCell.Get(
                Grid[index, GAIN_COLUMN] = new Cell(),
                cell =>
                {
                	// Unlike the other columns, Delete here calls DeletePerteGain on the detail
                	// instead of assigning Montant.Zero.
                	cell.AddController(new KeyDownController(
						Keys.Delete,
						new Action( () => detail.DeletePerteGain() ) ) );
					// Replaces the view that montantCell set with a ManualViewWrapper over the
					// same row view. The wrapper gets a callback rather than a value, so this
					// detail's current IsPerteGainManual is read each time the wrapper calls it.
					cell.View = new ManualViewWrapper(GridsStyle.MontantRowView, () => detail.IsPerteGainManual);
                    cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<Montant>(
                        () => detail.PerteGain,
                        value => detail.PerteGain = value);
                });

        }

        /// <summary>
        /// Builds the blank entry row at index. Every model shows Montant.Zero. Typing a value
        /// raises ValueChanged, whose handler gets a detail through Details.CreateDetail and sets
        /// just the edited property on it.
        /// </summary>
        protected override void CreateOptionalRow(int index)
        {
            // The getters never return what was typed, so the row keeps showing zero. The entered
            // amount ends up only on the detail that the handler obtains.
            var coutInitialModel = new DelegateModel<Montant>(() => Montant.Zero);
            var coutAcquisitionModel = new DelegateModel<Montant>(() => Montant.Zero);
            var coutDispositionModel = new DelegateModel<Montant>(() => Montant.Zero);
            var justeValeurModel = new DelegateModel<Montant>(() => Montant.Zero);
            var gainsLatentsModel = new DelegateModel<Montant>(() => Montant.Zero);
            var dispositionModel = new DelegateModel<Montant>(() => Montant.Zero);
            var gainModel = new DelegateModel<Montant>(() => {
                    
                    return Montant.Zero;
                });
            // Each handler calls CreateDetail anew, so every change raised by any cell of this row
            // goes through a fresh CreateDetail call.
            coutInitialModel.ValueChanged += ( sender, e ) =>
            {
                // The as cast gives null unless CreateDetail returns a
                // DetailPlacementAvecGainLatent, and the next assignment needs a non-null object.
                var details = this.Details.CreateDetail() as DetailPlacementAvecGainLatent;
                details.CoutAnP = e.Value;
            };
            coutAcquisitionModel.ValueChanged += ( sender, e ) =>
            {
                var details = this.Details.CreateDetail() as DetailPlacementAvecGainLatent;
                details.CoutAcquisition = e.Value;
            };
            coutDispositionModel.ValueChanged += ( sender, e ) =>
            {
                var details = this.Details.CreateDetail() as DetailPlacementAvecGainLatent;
                details.CoutDisposition = e.Value;
            };
            justeValeurModel.ValueChanged += ( sender, e ) =>
            {
                var details = this.Details.CreateDetail() as DetailPlacementAvecGainLatent;
                details.JusteValeur = e.Value;
            };
            gainsLatentsModel.ValueChanged += ( sender, e ) =>
            {
                var details = this.Details.CreateDetail() as DetailPlacementAvecGainLatent;
                details.GainsLatents = e.Value;
            };
            dispositionModel.ValueChanged += ( sender, e ) =>
            {
                var details = this.Details.CreateDetail() as DetailPlacementAvecGainLatent;
                details.Disposition = e.Value;
            };
            gainModel.ValueChanged += ( sender, e ) =>
            {
                var details = this.Details.CreateDetail() as DetailPlacementAvecGainLatent;
                details.PerteGain = e.Value;
            };
            // These cells reuse the same column setups and borders as detail rows but add no
            // Delete controllers. No cell is set for COUT_COURANT_COLUMN, which matches its
            // read-only role in detail rows.
            montantCellLeftBorder.Get(
                Grid[index, COUT_PRECEDENT_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = coutInitialModel;
                });
            montantCell.Get(
                Grid[index, COUT_ACQUISITION_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = coutAcquisitionModel;
                });
            montantCell.Get(
                Grid[index, COUT_DISPOSITION_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = coutDispositionModel;
                });
            montantCellLeftBorder.Get(
                Grid[index, JUSTE_VALEUR_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = justeValeurModel;
                });
            montantCellLeftBorder.Get(
                Grid[index, GAINS_LATENTS_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = gainsLatentsModel;
                });
            montantCellLeftBorder.Get(
                Grid[index, DISPOSITION_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = dispositionModel;
                });
            montantCell.Get(
                Grid[index, GAIN_COLUMN] = new Cell(),
                cell =>
                {
                    cell.Model.ValueModel = gainModel;
                });
        }
		
		#endregion
	}
}
