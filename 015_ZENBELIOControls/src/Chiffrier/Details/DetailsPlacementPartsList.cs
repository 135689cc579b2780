/*
 * Shows a list of DetailPlacementParts in a grid of fourteen columns under three header rows,
 * where eleven amount columns read and write detail properties through delegate models.
 * InitializeGrid builds the titles and, in the third header row, totals that re-sum Details each
 * time they are read; two titles format dates taken from the static PeriodeProvider.
 * CreateDetailRow binds one grid row to one detail, with the Delete key resetting a field, and
 * CreateOptionalRow adds an entry row whose edits create a new detail through
 * Details.CreateDetail. The two Initialize<ICell> fields built in the constructor give amount
 * cells their row view and the one shared MontantEditor.
 */
using System.Linq;
using System.Windows.Forms;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;
using SourceGrid3.Cells.Real;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.Objects;
using Commons.SourceGridExtensions.Cells.Views;
using SourceGrid3.Cells.Controllers;
using ZENBELIO.Data.Validators;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Entreprises.Clients;
using Commons.Utils;

namespace ZENBELIO.Controls.Chiffrier.Details {
    public class DetailsPlacementPartsList : DetailsGridGeneric<DetailPlacementParts> {
        /// <summary>
        /// Delete, grand livre and description positions are handed to the base class through the
        /// sealed overrides below.
        /// </summary>
        private const int DELETE_COLUMN = 0;
        private const int GRAND_LIVRE_COLUMN = 1;
        private const int DESCRIPTION_COLUMN = 2;

        /// <summary>
        /// Columns 3 to 13 hold amounts; ResizeColumns, InitializeGrid, CreateDetailRow and
        /// CreateOptionalRow all index by these constants, so a layout change is made here.
        /// </summary>
        private const int IMPOSITION_FED_COLUMN = 3;
        private const int IMPOSITION_PROV_COLUMN = 4;
        private const int REPORT_FED_COLUMN = 5;
        private const int REPORT_PROV_COLUMN = 6;
        private const int COUT_PRECEDENT_COLUMN = 7;
        private const int COUT_ACQUISITION_COLUMN = 8;
        private const int COUT_DISPOSITION_COLUMN = 9;
        private const int COUT_COURANT_COLUMN = 10;
        private const int COURT_TERME_COLUMN = 11;
        private const int DISPOSITION_COLUMN = 12;
        private const int GAIN_COLUMN = 13;

        /// <summary>
        /// Equals the highest column index, 13, plus one.
        /// </summary>
        private const int COLUMNS_COUNT = 14;

        /// <summary>
        /// Rows 0 and 1 hold titles that span both rows, and row 2 holds totals or blank cells.
        /// </summary>
        private const int HEADER_ROWS_COUNT = 3;

        protected sealed override int HeaderRowsCount { get { return HEADER_ROWS_COUNT; } }
        protected sealed override int ColumnsCount { get { return COLUMNS_COUNT; } }
        protected sealed override int DeleteColumn { get { return DELETE_COLUMN; } }
        protected sealed override int DescriptionColumn { get { return DESCRIPTION_COLUMN; } }
        protected sealed override int GrandLivreColumn { get { return GRAND_LIVRE_COLUMN; } }

        /// <summary>
        /// One editor instance serves every amount cell through _montantCell and is registered with
        /// the base class in the constructor.
        /// </summary>
        private readonly MontantEditor _montantEditor = new MontantEditor();

        private readonly Initialize<ICell> _montantCell;
        private readonly Initialize<ICell> _montantCellLeftBorder;

        /// <summary>
        /// Static, so every grid shares it; the two date headers dereference it whenever their
        /// value is read, so reading them while it is null throws NullReferenceException.
        /// </summary>
        public static IPeriodeProvider PeriodeProvider { get; set; }

        public DetailsPlacementPartsList() {
            // Sets the plain amount row view and the shared editor; used for cells that do not
            // open a column group.
            _montantCell = new Initialize<ICell>(c => {
                c.View = GridsStyle.MontantRowView;
                c.Editor = _montantEditor;
            });

            // Layers the left-border view on top of _montantCell, so these cells keep the shared
            // editor but mark the start of a column group.
            _montantCellLeftBorder = new Initialize<ICell>(
                _montantCell,
                GridInitializers.View(GridsStyle.MontantRowLeftBorderView));

            RegisterEditor(_montantEditor);
        }

        protected override void InitializeGrid() {
            // The base setup runs first, then this method adds the header cells for the amount
            // columns.
            base.InitializeGrid();

            // Header cells get the Unselectable controller so selection cannot land on titles or
            // totals.
            var headerBase = new Initialize<ICell>(c => {
                c.AddController(Unselectable.Default);
                c.View = GridsStyle.HeaderView;
            });

            var headerLeftBorder = new Initialize<ICell>(c => {
                c.AddController(Unselectable.Default);
                c.View = GridsStyle.HeaderLeftBorderView;
            });

            // A row span of 2 makes the row-0 titles cover rows 0 and 1, leaving row 2 free for
            // totals.
            var rowSpan = new Initialize<ICell>(c => { c.RowSpan = 2; });

            var headerBaseWithRowSpan = new Initialize<ICell>(headerBase, rowSpan);
            // The left-border header reuses the row-spanning header and adds the left-border view,
            // for titles that open a column group.
            var headerLeftBorderWithRowSpan = new Initialize<ICell>(headerBaseWithRowSpan, headerLeftBorder);

            // The title is a DelegateModel, so it is rebuilt on each read and follows the current
            // period; a period starting on a given date shows "Coût au", a line break, then that
            // date in short format.
            headerLeftBorderWithRowSpan.Get(Grid[0, COUT_PRECEDENT_COLUMN] = new Cell(), c => { c.Model.ValueModel = new DelegateModel<string>(delegate { return string.Format("Coût au\r\n{0}", PeriodeProvider.PeriodeCourante.Debut.ToShortDateString()); }); });

            headerBaseWithRowSpan.Get(Grid[0, IMPOSITION_FED_COLUMN] = new Cell("Imposition\r\nFédéral"));
            headerBaseWithRowSpan.Get(Grid[0, IMPOSITION_PROV_COLUMN] = new Cell("Imposition\r\nProvincial"));
            headerBaseWithRowSpan.Get(Grid[0, REPORT_FED_COLUMN] = new Cell("Reporté\r\nFédéral"));
            headerBaseWithRowSpan.Get(Grid[0, REPORT_PROV_COLUMN] = new Cell("Reporté\r\nProvincial"));
            // Blank unselectable cells fill row 2 under the imposition and report titles, so those
            // four columns show no total.
            headerBase.Get(Grid[2, IMPOSITION_FED_COLUMN] = new Cell(""));
            headerBase.Get(Grid[2, IMPOSITION_PROV_COLUMN] = new Cell(""));
            headerBase.Get(Grid[2, REPORT_FED_COLUMN] = new Cell(""));
            headerBase.Get(Grid[2, REPORT_PROV_COLUMN] = new Cell(""));
            headerBaseWithRowSpan.Get(Grid[0, COUT_ACQUISITION_COLUMN] = new Cell("Coût\r\nacquisition"));
            headerBaseWithRowSpan.Get(Grid[0, COUT_DISPOSITION_COLUMN] = new Cell("Coût\r\ndisposition"));
            headerLeftBorderWithRowSpan.Get(Grid[0, COURT_TERME_COLUMN] = new Cell("Court\r\nTerme"));
            // Same pattern as the previous-cost title, but with the end date of the current
            // period.
            headerBaseWithRowSpan.Get(Grid[0, COUT_COURANT_COLUMN] = new Cell(), c => { c.Model.ValueModel = new DelegateModel<string>(delegate { return string.Format("Coût au\r\n{0}", PeriodeProvider.PeriodeCourante.Fin.ToShortDateString()); }); });
            headerLeftBorderWithRowSpan.Get(Grid[0, DISPOSITION_COLUMN] = new Cell("Disposition"));
            headerBaseWithRowSpan.Get(Grid[0, GAIN_COLUMN] = new Cell("Perte\r\n(Gain)"));

            // Each total folds all details with Aggregate seeded by Montant.Zero, so an empty list
            // shows zero; for two details with CoutAnP 100 and 250 the cell shows 350. The sum is
            // redone on every read, so edits show up without stored state.
            headerLeftBorder.Get(Grid[2, COUT_PRECEDENT_COLUMN] = new Cell(), c => { c.Model.ValueModel = new DelegateModel<Montant>(delegate { return Details.Cast<DetailPlacementParts>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAnP); }); });
            headerBase.Get(Grid[2, COUT_ACQUISITION_COLUMN] = new Cell(), c => { c.Model.ValueModel = new DelegateModel<Montant>(delegate { return Details.Cast<DetailPlacementParts>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAcquisition); }); });
            headerBase.Get(Grid[2, COUT_DISPOSITION_COLUMN] = new Cell(), c => { c.Model.ValueModel = new DelegateModel<Montant>(delegate { return Details.Cast<DetailPlacementParts>().Aggregate(Montant.Zero, (a, b) => a + b.CoutDisposition); }); });
            headerLeftBorder.Get(Grid[2, COURT_TERME_COLUMN] = new Cell(), c => { c.Model.ValueModel = new DelegateModel<Montant>(delegate { return Details.Cast<DetailPlacementParts>().Aggregate(Montant.Zero, (a, b) => a + b.CourtTerme); }); });
            // Sums CoutAnC, which detail rows show read-only in this column.
            headerBase.Get(Grid[2, COUT_COURANT_COLUMN] = new Cell(), c => { c.Model.ValueModel = new DelegateModel<Montant>(delegate { return Details.Cast<DetailPlacementParts>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAnC); }); });
            headerLeftBorder.Get(Grid[2, DISPOSITION_COLUMN] = new Cell(), c => { c.Model.ValueModel = new DelegateModel<Montant>(delegate { return Details.Cast<DetailPlacementParts>().Aggregate(Montant.Zero, (a, b) => a + b.Disposition); }); });
            // Sums PerteGain as stored on each detail, whether or not it was entered by hand.
            headerBase.Get(Grid[2, GAIN_COLUMN] = new Cell(), c => { c.Model.ValueModel = new DelegateModel<Montant>(delegate { return Details.Cast<DetailPlacementParts>().Aggregate(Montant.Zero, (a, b) => a + b.PerteGain); }); });
        }

        /// <summary>
        /// availableWidth is passed by reference: the base class takes its share first, then this
        /// override deducts its own widths so the caller sees what remains.
        /// </summary>
        protected override void ResizeColumns(ref int availableWidth) {
            base.ResizeColumns(ref availableWidth);

            // Each of the eleven amount columns gets MontantColumnWidth and deducts it, so
            // availableWidth falls by eleven times that width; with a width of 80 it falls by 880.
            Grid.Columns[IMPOSITION_FED_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
            Grid.Columns[IMPOSITION_PROV_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
            Grid.Columns[REPORT_FED_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
            Grid.Columns[REPORT_PROV_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
            Grid.Columns[COUT_PRECEDENT_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
            Grid.Columns[COUT_ACQUISITION_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
            Grid.Columns[COUT_DISPOSITION_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
            Grid.Columns[COUT_COURANT_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
            Grid.Columns[COURT_TERME_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
            Grid.Columns[DISPOSITION_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
            Grid.Columns[GAIN_COLUMN].Width = GridsStyle.MontantColumnWidth; availableWidth -= GridsStyle.MontantColumnWidth;
        }

        /// <summary>
        /// Binds grid row index to one detail; each getter and setter closes over detail, so cells
        /// always read and write its live properties.
        /// </summary>
        protected override void CreateDetailRow(DetailPlacementParts detail, int index) {
            // Imposition, report, previous-cost, court terme and disposition cells use the
            // left-border view; acquisition, disposition cost, current cost and gain use the plain
            // one.
            _montantCellLeftBorder.Get(Grid[index, IMPOSITION_FED_COLUMN] = new Cell(), c => {
                // The Delete key sets the field to Montant.Zero instead of clearing the cell text.
                c.AddController(new KeyDownController(Keys.Delete, delegate { detail.ImposeFed = Montant.Zero; }));
                // The getter feeds the display and the setter receives the value committed by the
                // shared editor.
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.ImposeFed; }, delegate(Montant value) {
                        detail.ImposeFed = value;
                    });
            });

            _montantCellLeftBorder.Get(Grid[index, IMPOSITION_PROV_COLUMN] = new Cell(), c => {
                c.AddController(new KeyDownController(Keys.Delete, delegate { detail.ImposeProv = Montant.Zero; }));
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.ImposeProv; }, delegate(Montant value) {
                        detail.ImposeProv = value;
                    });
            });

            _montantCellLeftBorder.Get(Grid[index, REPORT_FED_COLUMN] = new Cell(), c => {
                c.AddController(new KeyDownController(Keys.Delete, delegate { detail.ReportFed = Montant.Zero; }));
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.ReportFed; }, delegate(Montant value) {
                        detail.ReportFed = value;
                    });
            });

            _montantCellLeftBorder.Get(Grid[index, REPORT_PROV_COLUMN] = new Cell(), c => {
                c.AddController(new KeyDownController(Keys.Delete, delegate { detail.ReportProv = Montant.Zero; }));
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.ReportProv; }, delegate(Montant value) {
                        detail.ReportProv = value;
                    });
            });

            _montantCellLeftBorder.Get(Grid[index, COUT_PRECEDENT_COLUMN] = new Cell(), c => {
                c.AddController(new KeyDownController(Keys.Delete, delegate { detail.CoutAnP = Montant.Zero; }));
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.CoutAnP; }, delegate(Montant value) {
                        detail.CoutAnP = value;
                    });
            });

            // Acquisition cost cell: editable, plain view, Delete resets CoutAcquisition to zero.
            _montantCell.Get(Grid[index, COUT_ACQUISITION_COLUMN] = new Cell(), c => {
                c.AddController(new KeyDownController(Keys.Delete, delegate { detail.CoutAcquisition = Montant.Zero; }));
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.CoutAcquisition; }, delegate(Montant value) {
                        detail.CoutAcquisition = value;
                    });
            });

            _montantCell.Get(Grid[index, COUT_DISPOSITION_COLUMN] = new Cell(), c => {
                c.AddController(new KeyDownController(Keys.Delete, delegate { detail.CoutDisposition = Montant.Zero; }));
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.CoutDisposition; }, delegate(Montant value) {
                        detail.CoutDisposition = value;
                    });
            });

            // Current cost has no setter and is unselectable, so it only shows CoutAnC and cannot
            // be edited or reset here.
            _montantCell.Get(Grid[index, COUT_COURANT_COLUMN] = new Cell(), c => {
                c.AddController(Unselectable.Default);
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.CoutAnC; });
            });

            // Court terme cell opens a new column group with the left-border view.
            _montantCellLeftBorder.Get(Grid[index, COURT_TERME_COLUMN] = new Cell(), c => {
                c.AddController(new KeyDownController(Keys.Delete, delegate { detail.CourtTerme = Montant.Zero; }));
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.CourtTerme; }, delegate(Montant value) {
                        detail.CourtTerme = value;
                    });
            });

            _montantCellLeftBorder.Get(Grid[index, DISPOSITION_COLUMN] = new Cell(), c => {
                c.AddController(new KeyDownController(Keys.Delete, delegate { detail.Disposition = Montant.Zero; }));
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.Disposition; }, delegate(Montant value) {
                        detail.Disposition = value;
                    });
            });

            // The view is swapped for a wrapper over the plain amount row view, driven by
            // detail.IsPerteGainManual, so the cell's look depends on whether the gain was set
            // manually.
            _montantCell.Get(Grid[index, GAIN_COLUMN] = new Cell(), c => {
                c.View = new ManualViewWrapper(GridsStyle.MontantRowView, delegate { return detail.IsPerteGainManual; });
                // Delete calls detail.DeletePerteGain rather than assigning zero, unlike the other
                // amount cells.
                c.AddController(new KeyDownController(Keys.Delete, detail.DeletePerteGain));
                // Writing through the setter stores the entered PerteGain on the detail.
                c.Model.ValueModel = new DelegateModel<Montant>(delegate { return detail.PerteGain; }, delegate(Montant value) {
                       detail.PerteGain = value;
                   });
            });
        }

        /// <summary>
        /// Builds the entry row at index. Its models always return Montant.Zero, so the row stays
        /// blank-valued; an edit is routed to a detail through the ValueChanged handlers.
        /// </summary>
        protected override void CreateOptionalRow(int index) {
            var imposeFedModel = new DelegateModel<Montant>(delegate { return Montant.Zero; });
            var imposeProvModel = new DelegateModel<Montant>(delegate { return Montant.Zero; });
            var reportFedModel = new DelegateModel<Montant>(delegate { return Montant.Zero; });
            var reportProvModel = new DelegateModel<Montant>(delegate { return Montant.Zero; });
            var coutInitialModel = new DelegateModel<Montant>(delegate { return Montant.Zero; });
            var prixAcquisitionModel = new DelegateModel<Montant>(delegate { return Montant.Zero; });
            var prixDispositionModel = new DelegateModel<Montant>(delegate { return Montant.Zero; });
            var courtTermeModel = new DelegateModel<Montant>(delegate { return Montant.Zero; });
            var dispositionModel = new DelegateModel<Montant>(delegate { return Montant.Zero; });
            var gainModel = new DelegateModel<Montant>(delegate { return Montant.Zero; });

            imposeFedModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e) {
                (Details.CreateDetail() as DetailPlacementParts).ImposeFed = e.Value;
            };

            imposeProvModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e) {
                (Details.CreateDetail() as DetailPlacementParts).ImposeProv = e.Value;
            };

            reportFedModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e) {
                (Details.CreateDetail() as DetailPlacementParts).ReportFed = e.Value;
            };

            reportProvModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e) {
                (Details.CreateDetail() as DetailPlacementParts).ReportProv = e.Value;
            };

            // Each handler calls Details.CreateDetail() on every change, so each value typed into
            // this row goes onto a freshly created detail cast to DetailPlacementParts.
            coutInitialModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e) {
                (Details.CreateDetail() as DetailPlacementParts).CoutAnP = e.Value;
            };

            // Acquisition cost entered here becomes CoutAcquisition of the new detail.
            prixAcquisitionModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e) {
                (Details.CreateDetail() as DetailPlacementParts).CoutAcquisition = e.Value;
            };

            prixDispositionModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e) {
                (Details.CreateDetail() as DetailPlacementParts).CoutDisposition = e.Value;
            };

            courtTermeModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e) {
                (Details.CreateDetail() as DetailPlacementParts).CourtTerme = e.Value;
            };

            dispositionModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e) {
                (Details.CreateDetail() as DetailPlacementParts).Disposition = e.Value;
            };

            // A gain typed here is assigned through the PerteGain setter of the new detail.
            gainModel.ValueChanged += delegate(object sender, DelegateModel<Montant>.ValueChangedEventArgs e) {
                (Details.CreateDetail() as DetailPlacementParts).PerteGain = e.Value;
            };

            // These cells carry the shared editor through the initializers but no Delete
            // controller, since the row has no detail of its own to reset.
            _montantCellLeftBorder.Get(Grid[index, COUT_PRECEDENT_COLUMN] = new Cell(), c => {
                c.Model.ValueModel = coutInitialModel;
            });

            _montantCell.Get(Grid[index, COUT_ACQUISITION_COLUMN] = new Cell(), c => {
                c.Model.ValueModel = prixAcquisitionModel;
            });

            _montantCell.Get(Grid[index, COUT_DISPOSITION_COLUMN] = new Cell(), c => {
                c.Model.ValueModel = prixDispositionModel;
            });

            _montantCellLeftBorder.Get(Grid[index, COURT_TERME_COLUMN] = new Cell(), c => {
                c.Model.ValueModel = courtTermeModel;
            });

            _montantCellLeftBorder.Get(Grid[index, DISPOSITION_COLUMN] = new Cell(), c => {
                c.Model.ValueModel = dispositionModel;
            });

            // The gain cell here keeps the plain amount view, without the manual-gain wrapper used
            // in detail rows.
            _montantCell.Get(Grid[index, GAIN_COLUMN] = new Cell(), c => {
                c.Model.ValueModel = gainModel;
            });
        }
    }
}
