using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Commons;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using DevAge.Drawing;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Dette;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;
using ViewCell = SourceGrid3.Cells.Views.Cell;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    /// <summary>
    /// Contrôle d'affichage d'un <see cref="DetailApportReporte"/>
    /// </summary>
    public class DetailApportReporteView : DetailsView
    {
        /// <summary>
        /// Fournisseur de l'indicateur de la période actuelle. Cet objet est utilisé pour initialiser les
        /// montants du <see cref="DetailApportReporte" />.
        /// </summary>
        /// <value>The période provider.</value>
        public static IPeriodeProvider PeriodeProvider { get; set; }

        /// <summary>
        /// Représente la ligne du titre du tableau.
        /// </summary>
        private const int ApportReporteTitleRowIndex = 0;

        /// <summary>
        /// Représente la ligne du solde de l'année précédente du tableau.
        /// </summary>
        private const int SoldePrecedentRowIndex = 1;

        /// <summary>
        /// Représente la ligne des nouveaux apports du tableau.
        /// </summary>
        private const int NouveauxApportsRowIndex = 2;

        /// <summary>
        /// Représente la ligne des apports reportés de l'année courante du tableau.
        /// </summary>
        private const int DotationApportsReportesRowIndex = 3;

        /// <summary>
        /// Représente la ligne du solde de l'année courante du tableau.
        /// </summary>
        private const int SoldeCourantRowIndex = 4;

        /// <summary>
        /// Représente la ligne d'espacement du tableau.
        /// </summary>
        private const int SpacerRowIndex = 5;

        /// <summary>
        /// Représente l'index de la ligne de la portion à court terme.
        /// </summary>
        private const int PortionCourtTermeRowIndex = 6;

        /// <summary>
        /// Représente l'index des cellules de libellé pour les rangées relatives aux
        /// apports reportés.
        /// </summary>
        private const int ApportReporteLabelColumnIndex = 0;

        /// <summary>
        /// Représente l'index des cellules de montant pour les rangées relatives aux apport reporté.
        /// </summary>
        private const int ValueColumnIndex = 5;

        /// <summary>
        /// Représente le nombre de colonnes pour étendre les libellés des rangées relatives aux
        /// apports reportés.
        /// </summary>
        private const int ApportReporteLabelColumnSpan = 5;

        /// <summary>
        /// Représente le nombre de colonnes.
        /// </summary>
        private const int ColumnsCount = 8;

        /// <summary>
        /// Représente le nombre de lignes.
        /// </summary>
        private const int RowsCount = 11;

        private readonly MontantEditor montantEditor = new MontantEditor();
        private readonly TextBoxXEditor textBoxEditor = new TextBoxXEditor();
        private readonly object eventLock = new object();

        /// <summary>
        /// Représente la condition où aucun détail n'est affiché.
        /// </summary>
        private readonly ConditionnalUnselectable nullUnselectable;

        /// <summary>
        /// Représente le détail enregistré dans ce contrôle d'affichage.
        /// </summary>
        private DetailApportReporte detailDetteLongTerme;

        private readonly EditorKeyEndEditHelper editorKeyEndEditHelper;
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailApportReporteView"/> class.
        /// </summary>
        public DetailApportReporteView()
        {
            // The lambda is evaluated on each check, so cells become unselectable whenever no
            // detail is bound, not only at construction.
            nullUnselectable = new ConditionnalUnselectable(() => detailDetteLongTerme == null);
            // Both editors are shared by every cell configured with them, so these settings apply
            // to all text cells at once.
            textBoxEditor.WordWrap = true;
            textBoxEditor.Multiline = true;
            InitializeComponent();
            // Grid is created by the base class and must exist before the helper attaches to it,
            // hence the call after InitializeComponent.
            editorKeyEndEditHelper = new EditorKeyEndEditHelper(Grid);
            editorKeyEndEditHelper.Register(montantEditor);
            editorKeyEndEditHelper.Register(textBoxEditor);
            // Row labels read PeriodeProvider.PeriodeCourante, so the static provider must be set
            // before any instance is constructed.
            InitializeGrid();
            Grid.Controller.AddController(new ClipboardController());
        }

        /// <summary>
        /// Raised when [calcul portion court terme requested].
        /// </summary>
        public event EventHandler<DettePortionCourtTermeEventArgs> CalculPortionCourtTermeRequested;

        /// <summary>
        /// Initializes the grid.
        /// </summary>
        private void InitializeGrid()
        {
            GridsStyle.SetupSingleCellSelectionWithFocus(Grid);
            // Redim must precede ResizeColumns, which does nothing unless the grid has exactly
            // eight columns.
            Grid.Redim(RowsCount, ColumnsCount);
            ResizeColumns();
            foreach (RowInfo rowInfo in Grid.Rows.OfType<RowInfo>())
            {
                rowInfo.Height = RowHeight;
            }

            // The spacer row is shrunk after the loop so that the uniform RowHeight does not
            // overwrite it.
            Grid.Rows[SpacerRowIndex].Height = 5;
            Grid.BackColor = GridsStyle.DetailCellBackground;
            ViewCell headerView = new ViewCell(GridsStyle.CellViewNoBorderBold)
                { BackColor = GridsStyle.DetailCellBackground, TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft, WordWrap = false };
            ViewCell noBorderView = new ViewCell(GridsStyle.CellViewNoBorder)
                { BackColor = GridsStyle.DetailCellBackground, TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft, WordWrap = false };
            ViewCell editableText = new ViewCell(GridsStyle.RowView)
                { Border = GridsStyle.LigntRectangleBorder, TextAlignment = DevAge.Drawing.ContentAlignment.TopLeft,
                WordWrap = true, Font = new Font(FontFamily.GenericSansSerif, 10) };
            ViewCell editableMontant = new ViewCell(GridsStyle.MontantRowView) { Border = GridsStyle.LigntRectangleBorder };
            ViewCell nonEditableMontant = new ViewCell(GridsStyle.MontantRowView)
                { Border = GridsStyle.LigntRectangleBorder, BackColor = Color.LightGray };
            // Each configurator applies a view and controllers; derived configurators run the base
            // one first, then override View and Editor.
            ObjectConfigurator<ICell> configureHeader = new ObjectConfigurator<ICell>(cell =>
            {
                cell.View = headerView;
                cell.AddController(Unselectable.Default);
            });
            ObjectConfigurator<ICell> configureText = new ObjectConfigurator<ICell>(cell =>
            {
                cell.View = noBorderView;
                cell.AddController(Unselectable.Default);
            });
            ObjectConfigurator<ICell> configureEditableText = new ObjectConfigurator<ICell>(cell =>
            {
                cell.View = editableText;
                cell.AddController(nullUnselectable);
                cell.Editor = textBoxEditor;
                textBoxEditor.WordWrap = true;
            });
            // Editable amounts inherit nullUnselectable from configureEditableText, so they stay
            // unselectable while no detail is bound.
            ObjectConfigurator<ICell> configureEditableMontant = new ObjectConfigurator<ICell>(configureEditableText, cell =>
            {
                cell.View = editableMontant;
                cell.Editor = montantEditor;
            });
            // Starts from the text configuration so the cell keeps the shared view settings; the
            // editor assigned here is replaced for the closing balance below.
            ObjectConfigurator<ICell> configureNonEditableMontant = new ObjectConfigurator<ICell>(configureEditableText, cell =>
            {
                cell.View = nonEditableMontant;
                cell.Editor = montantEditor;
            });
            Grid[ApportReporteTitleRowIndex, 0] = new Cell("Apports reportés");
            configureHeader.Configure(Grid[ApportReporteTitleRowIndex, 0], cell => cell.ColumnSpan = 2);
            configureText.Configure(Grid[SoldePrecedentRowIndex, ApportReporteLabelColumnIndex] = new Cell(),
                cell => { cell.ColumnSpan = ApportReporteLabelColumnSpan;
                // The label is built once at grid setup from the period start, so a later period
                // change does not refresh it.
                cell.Value = $"Solde au {PeriodeProvider.PeriodeCourante.Debut.ToShortDateString()}:"; });
            configureText.Configure(Grid[NouveauxApportsRowIndex, ApportReporteLabelColumnIndex] = new Cell("Nouveaux apports:"),
                cell => cell.ColumnSpan = ApportReporteLabelColumnSpan);
            configureText.Configure(Grid[DotationApportsReportesRowIndex, 0] = new Cell("Dotation à l'amortissement:"), cell => cell.ColumnSpan = ApportReporteLabelColumnSpan);
            configureText.Configure(Grid[SoldeCourantRowIndex, ApportReporteLabelColumnIndex] = new Cell(),
                cell => { cell.ColumnSpan = ApportReporteLabelColumnSpan;
                // Same as the opening label but with the period end; also computed only once.
                cell.Value = $"Solde au {PeriodeProvider.PeriodeCourante.Fin.ToShortDateString()}:"; });
            configureText.Configure(Grid[PortionCourtTermeRowIndex, ApportReporteLabelColumnIndex] = new Cell(),
                cell => { cell.ColumnSpan = ApportReporteLabelColumnSpan;
                cell.Value = "Portion court terme:"; });
            configureEditableMontant.Configure(Grid[SoldePrecedentRowIndex, ValueColumnIndex] = new Cell(), cell =>
            {
                // The Delete handler dereferences the detail without a null check, unlike the
                // setter below; it relies on the cell being unselectable when no detail is bound.
                cell.AddController(
                    new KeyDownController(Keys.Delete, () => { detailDetteLongTerme.SoldeAnP = Montant.Zero; }));
                // The getter returns zero when no detail is bound, so the grid always has a value
                // to draw.
                cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    detailDetteLongTerme == null ? Montant.Zero : detailDetteLongTerme.SoldeAnP,
                    value =>
                    {
                        if (detailDetteLongTerme != null)
                        {
                            detailDetteLongTerme.SoldeAnP = value;
                        }
                    });
            });
            configureEditableMontant.Configure(Grid[NouveauxApportsRowIndex, ValueColumnIndex] = new Cell(), cell =>
            {
                cell.AddController(
                    new KeyDownController(Keys.Delete, () => { detailDetteLongTerme.NewApport = Montant.Zero; }));
                cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    detailDetteLongTerme == null ? Montant.Zero : detailDetteLongTerme.NewApport,
                    value =>
                    {
                        if (detailDetteLongTerme != null)
                        {
                            detailDetteLongTerme.NewApport = value;
                        }
                    });
            });
            configureEditableMontant.Configure(Grid[DotationApportsReportesRowIndex, ValueColumnIndex] = new Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete,
                    () => { detailDetteLongTerme.Amortissement = Montant.Zero; }));
                cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    detailDetteLongTerme == null ? Montant.Zero : detailDetteLongTerme.Amortissement,
                    value =>
                    {
                        if (detailDetteLongTerme != null)
                        {
                            detailDetteLongTerme.Amortissement = value;
                        }
                    });
            });
            // The closing balance has no setter and a non-editable text editor; its value comes
            // only from SoldeAnC on the detail.
            configureNonEditableMontant.Configure(Grid[SoldeCourantRowIndex, ValueColumnIndex] = new Cell(), cell =>
            {
                // Replaces the montantEditor set by the configurator, so this cell cannot be
                // edited even though it stays selectable.
                cell.Editor = new SourceGrid3.Cells.Editors.TextBox(typeof(string)) { EnableEdit = false };
                cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                    detailDetteLongTerme == null ? Montant.Zero : detailDetteLongTerme.SoldeAnC, null);
            });
            configureEditableMontant.Configure(Grid[PortionCourtTermeRowIndex, ValueColumnIndex] = new Cell(),
                cell =>
                {
                    cell.AddController(new KeyDownController(Keys.Delete,
                        () => { detailDetteLongTerme.PortionCourtTerme = Montant.Zero; }));
                    cell.Model.ValueModel = new DelegateModel<Montant>(() =>
                        detailDetteLongTerme == null ? Montant.Zero : detailDetteLongTerme.PortionCourtTerme,
                        value =>
                    {
                        if (detailDetteLongTerme != null)
                        {
                            detailDetteLongTerme.PortionCourtTerme = value;
                        }
                    });
                });
        }

        /// <summary>
        /// Focuses the cell.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        private void FocusCell(int row, int column)
        {
            Grid[row, column].Focus();
        }

        /// <summary>
        /// Resizes the columns.
        /// </summary>
        private void ResizeColumns()
        {
            // Skipped until the grid exists and has been given its eight columns, because OnResize
            // can fire earlier, during InitializeComponent.
            if (Grid == null || Grid.Columns.Count != 8)
            {
                return;
            }
            int width = Grid.ClientSize.Width;
            // Columns are sized from sample text measured in the grid font so that amounts fit at
            // any font size.
            Grid.Columns[0].Width = (int)DummyGraphics.MeasureString(" 123456789 ", GridsStyle.Font).Width;
            width -= Grid.Columns[0].Width;
            Grid.Columns[1].Width = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
            width -= Grid.Columns[1].Width;
            Grid.Columns[2].Width = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
            width -= Grid.Columns[2].Width;
            Grid.Columns[3].Width = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
            width -= Grid.Columns[3].Width;
            Grid.Columns[4].Width = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
            width -= Grid.Columns[4].Width;
            Grid.Columns[5].Width = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
            width -= Grid.Columns[5].Width;
            // Column 6 is a fixed 5-pixel gap before the last column.
            Grid.Columns[6].Width = 5;
            width -= Grid.Columns[6].Width;
            // The last column takes the remaining width but never less than 250 pixels, so with a
            // narrow control the total exceeds the client width.
            Grid.Columns[7].Width = Math.Max(width, 250);
        }

        /// <summary>
        /// Called when [details changed].
        /// </summary>
        protected override void OnDetailsChanged()
        {
            // Details can change from another thread; the call is marshalled to the UI thread
            // before any grid or event handlers are touched.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnDetailsChanged));
                return;
            }

            base.OnDetailsChanged();
            // The handler is detached from the previous detail before the field is replaced, so
            // old items no longer trigger repaints.
            if (detailDetteLongTerme != null)
            {
                UnregisterEvents();
            }

            // Details is cast through object to OneDetail of DetailApportReporte; any other detail
            // type throws InvalidCastException here.
            detailDetteLongTerme = Details == null ? null : ((OneDetail<DetailApportReporte>)(object)Details).Item;
            if (detailDetteLongTerme != null)
            {
                RegisterEvents();
            }
        }

        /// <summary>
        /// Registers the events.
        /// </summary>
        private void RegisterEvents()
        {
            detailDetteLongTerme.DetailChanged += DetailDetteLongTermeDetailChanged;
        }

        /// <summary>
        /// Unregisters the events.
        /// </summary>
        private void UnregisterEvents()
        {
            detailDetteLongTerme.DetailChanged -= DetailDetteLongTermeDetailChanged;
        }

        /// <summary>
        /// Handles the DetailChanged event of the DetailDetteLongTerme control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DetailDetteLongTermeDetailChanged(object sender, EventArgs e)
        {
            // DetailChanged may be raised off the UI thread, so the repaint is re-dispatched
            // through Invoke.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    DetailDetteLongTermeDetailChanged(sender, e);
                }));
                return;
            }

            // The amount cells of every row are invalidated on change.
            for (int row = SoldePrecedentRowIndex; row <= PortionCourtTermeRowIndex; row++)
            {
                Grid.InvalidateCell(new Position(row, ValueColumnIndex));
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeColumns();
        }

        /// <summary>
        /// Raises the <see cref="E:CalculPortionCourtTermeRequested"/> event.
        /// </summary>
        /// <param name="e">The <see cref="DettePortionCourtTermeEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCalculPortionCourtTermeRequested(DettePortionCourtTermeEventArgs e)
        {
            // The quick null test avoids taking the lock when nobody is subscribed.
            if (CalculPortionCourtTermeRequested == null)
            {
                return;
            }

            EventHandler<DettePortionCourtTermeEventArgs> handler;
            // The delegate is copied under the lock so the null check and the invocation act on
            // the same snapshot even if subscribers change meanwhile.
            lock (eventLock)
            {
                handler = CalculPortionCourtTermeRequested;
            }

            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Enter" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // The grid must hold focus before a cell can take it; row 1, column 5 is the
            // opening-balance amount.
            Grid.Focus();
            Grid[1, 5].Focus();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Leave"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Clearing then resetting the selection leaves no highlighted cell once focus goes to
            // another control.
            Grid.Selection.Clear();
            Grid.Selection.Reset();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DetailApportReporteView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Name = "DetailApportReporteView";
            this.Size = new System.Drawing.Size(524, 151);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
