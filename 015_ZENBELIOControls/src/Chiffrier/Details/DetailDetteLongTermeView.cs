/*
 * Shows one long-term debt detail item in a fixed 11-row by 8-column SourceGrid and lets the user
 * edit it in place. Each value cell is bound through a DelegateModel whose getter and setter reach
 * the current item directly, so the grid keeps no copy of the data. While no item is loaded,
 * getters return zero, false or placeholder text. OnDetailsChanged swaps the item and moves the
 * DetailChanged subscription, and each change on the item repaints the grid. The calculator link
 * raises CalculPortionCourtTermeRequested and copies the loan and five yearly capital portions
 * from the handler's answer back into the item.
 */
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
using Commons.SourceGridExtensions.Cells.Views;
using DevAge.Drawing;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Dette;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using JetBrains.Annotations;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Real;
using CellViews = SourceGrid3.Cells.Views;
using CheckBox = SourceGrid3.Cells.Real.CheckBox;
using ContentAlignment = DevAge.Drawing.ContentAlignment;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    /// <summary>
    /// User control for a single DetailDetteLongTerme. Row and column constants fix the layout,
    /// InitializeGrid builds every cell once in the constructor, and later item changes only
    /// repaint cells whose models read the current item.
    /// </summary>
    public class DetailDetteLongTermeView : DetailsView
    {
        /// <summary>
        /// Row layout: rows 1 to 6 hold labels and values for the balances and flags, row 7 is a
        /// thin spacer, and rows 8 to 10 hold the five-year repayment block. Rows 0 and
        /// DescriptionRowIndex share index 0 because the description cell starts on the title row
        /// and spans every row.
        /// </summary>
        private const int EmpruntTitleRowIndex = 0;
        private const int DescriptionRowIndex = 0;
        private const int SoldePrecedentRowIndex = 1;
        private const int NouveauxEmpruntsRowIndex = 2;
        private const int CapitalRembourseRowIndex = 3;
        private const int SoldeCourantRowIndex = 4;
        private const int RenegociableRowIndex = 5;
        private const int NouveauEmpruntAuFtRowIndex = 6;
        private const int SpacerRowIndex = 7;
        private const int VersementHeaderRowIndex = 8;
        private const int YearHeaderRowIndex = 9;
        private const int CapitalRowIndex = 10;

        /// <summary>
        /// Labels start in column 0, values sit in column 5, and the five yearly portions use
        /// columns 1 to 5. Column 6 is a 5-pixel gap set in ResizeColumns, and column 7 holds the
        /// description.
        /// </summary>
        private const int EmpruntLabelColumnIndex = 0;
        private const int VersementsLabelColumnIndex = 0;
        private const int ValueColumnIndex = 5;
        private const int VersementsStartColumnIndex = 1;
        private const int DescriptionColumnIndex = 7;
        private const int CalculateurColumnIndex = 3;

        /// <summary>
        /// A label spanning columns 0 to 4 leaves column 5 free for the value on the same row.
        /// </summary>
        private const int EmpruntLabelColumnSpan = 5;

        /// <summary>
        /// Both counts are passed to Grid.Redim. ResizeColumns only runs when the grid has exactly
        /// this many columns, so the two must stay in step.
        /// </summary>
        private const int ColumnsCount = 8;
        private const int RowsCount = 11;

        /// <summary>
        /// Static, so it is shared by every instance. The "Solde au" labels dereference it while
        /// the grid is built, so it has to be assigned before the first view is constructed. The
        /// year headers read it again on every paint.
        /// </summary>
        [CanBeNull]
        public static IPeriodeProvider PeriodeProvider { get; set; }

        /// <summary>
        /// Added to editable cells so they cannot be selected while no item is loaded.
        /// </summary>
        private readonly ConditionnalUnselectable nullUnselectable;
        [CanBeNull]
        private DetailDetteLongTerme detailDetteLongTerme;
        /// <summary>
        /// Raised by the calculator link with the item's loan. A handler fills Emprunt and
        /// PortionCourtTerme on the args. A null Emprunt after the call makes the click handler
        /// stop without changing anything.
        /// </summary>
        public event EventHandler<DettePortionCourtTermeEventArgs> CalculPortionCourtTermeRequested;

        /// <summary>
        /// One editor instance serves every amount cell, and one multiline text editor serves the
        /// description. Both are registered once with editorKeyEndEditHelper rather than per cell.
        /// </summary>
        private readonly MontantEditor montantEditor = new MontantEditor();
        private readonly EditorKeyEndEditHelper editorKeyEndEditHelper;
        private readonly TextBoxXEditor textBoxEditor = new TextBoxXEditor();
        /// <summary>
        /// Guards only the read of the event delegate in OnCalculPortionCourtTermeRequested.
        /// </summary>
        private readonly object eventLock = new object();
        private IContainer components;

        /// <summary>
        /// Order matters. nullUnselectable and the text editor settings must exist before
        /// InitializeGrid, which attaches them to cells. The key helper and editors are set up
        /// before the grid is filled, and the clipboard controller is added to the grid-wide
        /// controller last.
        /// </summary>
        public DetailDetteLongTermeView():base()
        {
            // The lambda reads the field on each check, not its value at construction. Cells
            // therefore become selectable as soon as an item is loaded, without being
            // reconfigured.
            nullUnselectable = new ConditionnalUnselectable(() => detailDetteLongTerme == null);
            textBoxEditor.WordWrap = true;
            textBoxEditor.Multiline = true;
            InitializeComponent();

            editorKeyEndEditHelper = new EditorKeyEndEditHelper(Grid);

            editorKeyEndEditHelper.Register(montantEditor);
            editorKeyEndEditHelper.Register(textBoxEditor);

            InitializeGrid();
            Grid.Controller.AddController(new ClipboardController());
        }

        /// <summary>
        /// Sizes the grid, then builds the shared cell views and the configurators that apply them.
        /// Each cell is placed and configured in one statement: the assignment into Grid[row, col]
        /// yields the new cell, and Configure gets the cell plus an optional per-cell action.
        /// </summary>
        private void InitializeGrid()
        {
            // Applies the shared single-cell selection style before Redim creates the rows and
            // columns.
            GridsStyle.SetupSingleCellSelectionWithFocus(Grid);
            Grid.Redim(RowsCount, ColumnsCount);
            ResizeColumns();

            // Every row first gets the standard height. The spacer row is shrunk only after the
            // loop, because the loop would otherwise reset it.
            foreach (RowInfo rowInfo in Grid.Rows.OfType<RowInfo>())
            {
                rowInfo.Height = RowHeight;
            }
            Grid.Rows[SpacerRowIndex].Height = 5;
            Grid.BackColor = GridsStyle.DetailCellBackground;

            // View objects are shared by every cell they are assigned to, so changing a property
            // on one view changes all of those cells at once.
            CellViews.Cell headerView = new CellViews.Cell(GridsStyle.CellViewNoBorderBold)
                                    {
                                        BackColor = GridsStyle.DetailCellBackground,
                                        TextAlignment = ContentAlignment.MiddleLeft,
                                        WordWrap = false
                                    };

            CellViews.Cell noBorderView = new CellViews.Cell(GridsStyle.CellViewNoBorder)
            {
                BackColor = GridsStyle.DetailCellBackground,
                TextAlignment = ContentAlignment.MiddleLeft,
                WordWrap = false
            };

            CellViews.Cell noBorderCenteredView = new CellViews.Cell(GridsStyle.CellViewNoBorder)
            {
                BackColor = GridsStyle.DetailCellBackground,
                TextAlignment = ContentAlignment.MiddleCenter
            };
            
            // Base view for editable text. The description uses it directly or through
            // editableOptionalText.
            CellViews.Cell editableText = new CellViews.Cell(GridsStyle.RowView)
                                    {
                                        Border = GridsStyle.LigntRectangleBorder,
                                        TextAlignment = ContentAlignment.TopLeft,
                                        WordWrap = true,
                                        Font = new Font(FontFamily.GenericSansSerif, 10)
                                    };

            // Same look as editableText but with the optional-text colour. The description cell
            // uses it while it shows its placeholder.
            CellViews.Cell editableOptionalText = new CellViews.Cell(editableText)
                                            {
                                                ForeColor = GridsStyle.OptionalTextColor
                                            };
            CellViews.Link linkView = new CellViews.Link
                {
                    BackColor = GridsStyle.DetailCellBackground,
                    TextAlignment = ContentAlignment.MiddleRight,
                    Border = RectangleBorder.NoBorder,
                    Font = new Font(FontFamily.GenericSansSerif, 7.0f, FontStyle.Underline),
                    ForeColor = GridsStyle.LinkColor
                };

            CellViews.CheckBox checkBoxView = new CellViews.CheckBox
                {
                    Border = RectangleBorder.NoBorder,
                    BackColor = GridsStyle.DetailCellBackground,
                    TextAlignment = ContentAlignment.MiddleCenter
                    }; 

            // Editable amounts keep the row background. The computed balance uses the light-gray
            // variant to mark it as not editable.
            CellViews.Cell editableMontant = new CellViews.Cell(GridsStyle.MontantRowView)
            {
                Border = GridsStyle.LigntRectangleBorder
            };
            CellViews.Cell nonEditableMontant = new CellViews.Cell(GridsStyle.MontantRowView)
                                          {
                                              Border = GridsStyle.LigntRectangleBorder,                                              
                                              BackColor = Color.LightGray
                                          };

            // Title-style labels: bold, no border, and never selectable.
            ObjectConfigurator<ICell> headerConfigurer =
                new ObjectConfigurator<ICell>(cell =>
                                                  {
                                                      cell.View = headerView;
                                                      cell.AddController(Unselectable.Default);
                                                  });

            // Plain labels: same as headers but not bold, and also never selectable.
            ObjectConfigurator<ICell> noBorderConfigurer =
                new ObjectConfigurator<ICell>(cell =>
                {
                    cell.View = noBorderView;
                    cell.AddController(Unselectable.Default);
                });

            // Centered variant used for the five year headings.
            ObjectConfigurator<ICell> noBorderCenteredConfigurer =
                new ObjectConfigurator<ICell>(cell =>
                {
                    cell.View = noBorderCenteredView;
                    cell.AddController(Unselectable.Default);
                });

            // Base for every editable cell. It attaches nullUnselectable so the cell cannot be
            // selected while no item is loaded, and it gives the cell the multiline text editor.
            ObjectConfigurator<ICell> changementAfterpretConfigurer =
                new ObjectConfigurator<ICell>(cell =>
                {
                    cell.View = editableText;
                    cell.AddController(nullUnselectable);
                    cell.Editor = textBoxEditor; 
                    textBoxEditor.WordWrap = true;
                });

            // Built on changementAfterpretConfigurer, so amount cells also get nullUnselectable.
            // Its own action sets the amount view and the shared montantEditor.
            ObjectConfigurator<ICell> editableMontantConfigurer =
                new ObjectConfigurator<ICell>(changementAfterpretConfigurer,
                                              cell =>
                                                  {
                                                      cell.View = editableMontant;
                                                      cell.Editor = montantEditor;
                                                  });
            // Same as editableMontantConfigurer but with the gray view. The solde-courant cell
            // then replaces the editor with a read-only one.
            ObjectConfigurator<ICell> nonEditableMontantConfigurer =
                new ObjectConfigurator<ICell>(changementAfterpretConfigurer,
                                              cell =>
                                                  {
                                                      cell.View = nonEditableMontant;
                                                      cell.Editor = montantEditor;
                                                  });

            // Checkbox cells get no unselectable controller, so they stay focusable even with no
            // item loaded; their setters then ignore the toggle.
            ObjectConfigurator<ICell> editableCheckBoxConfigurer =
                new ObjectConfigurator<ICell>(cell =>
                {
                    cell.View = checkBoxView;
                });



            // Spans columns 0 and 1 only, leaving columns 3 to 5 of row 0 for the calculator link.
            headerConfigurer.Configure(Grid[EmpruntTitleRowIndex, EmpruntLabelColumnIndex] = new Cell("Emprunt"), cell => cell.ColumnSpan = 2);
            // The date is formatted once, here, into a fixed string. If the current period changes
            // later, this label keeps the start date read at construction, unlike the year headers
            // below.
            noBorderConfigurer.Configure(Grid[SoldePrecedentRowIndex, VersementsLabelColumnIndex] = new Cell(), cell =>
                                                               {
                                                                   cell.ColumnSpan = EmpruntLabelColumnSpan;
                                                                   cell.Value = string.Format("Solde au {0}:",
                                                                                              PeriodeProvider.PeriodeCourante.Debut.ToShortDateString());
                                                               });
            noBorderConfigurer.Configure(Grid[NouveauxEmpruntsRowIndex, EmpruntLabelColumnIndex] = new Cell("Nouveaux emprunts:"),
                                         cell => cell.ColumnSpan = EmpruntLabelColumnSpan);
            noBorderConfigurer.Configure(Grid[CapitalRembourseRowIndex, EmpruntLabelColumnIndex] = new Cell("Capital remboursé:"),
                                         cell => cell.ColumnSpan = EmpruntLabelColumnSpan);
            // Uses the period end date and is formatted once at build time, like the start-date
            // label.
            noBorderConfigurer.Configure(Grid[SoldeCourantRowIndex, VersementsLabelColumnIndex] = new Cell(),
                                         cell =>
                                             {
                                                 cell.ColumnSpan = EmpruntLabelColumnSpan;
                                                 cell.Value = string.Format("Solde au {0}:",
                                                                            PeriodeProvider.PeriodeCourante.Fin.ToShortDateString());
                                             });
            // The checkbox for this label is in column 5 of the same row.
            noBorderConfigurer.Configure(Grid[RenegociableRowIndex, VersementsLabelColumnIndex] = new Cell(),
                                         cell =>
                                         {
                                             cell.ColumnSpan = EmpruntLabelColumnSpan;
                                             cell.Value = "Renégociable au cours du prochain exercice:";
                                         });
            noBorderConfigurer.Configure(Grid[NouveauEmpruntAuFtRowIndex, VersementsLabelColumnIndex] = new Cell(),
                                         cell =>
                                         {
                                             cell.ColumnSpan = EmpruntLabelColumnSpan;
                                             cell.Value = "Reporter les nouveaux emprunts au flux de trésorerie:";
                                         });
            // Heading for the repayment block. Row 9 carries the years and row 10 the amounts.
            headerConfigurer.Configure(Grid[VersementHeaderRowIndex, VersementsLabelColumnIndex] = new Cell(),
                                         cell =>
                                         {
                                             cell.ColumnSpan = EmpruntLabelColumnSpan;
                                             cell.Value = "Versements au cours des prochains exercices";
                                         });

            // Click handler for the calculator link. The handler runs synchronously, so the args
            // can be read back as soon as OnCalculPortionCourtTermeRequested returns.
            CustomEvents calculController = new CustomEvents();
            calculController.Click += (sender, e) =>
            {
                // The calculator link is always selectable, so this handler runs even when no item
                // is loaded; it then does nothing.
                if (detailDetteLongTerme == null)
                {
                    return;
                }
                // The args start with the item's current loan. Handlers answer by setting Emprunt
                // and PortionCourtTerme on the same object.
                var eventArgs = new DettePortionCourtTermeEventArgs(detailDetteLongTerme.Emprunt);
                OnCalculPortionCourtTermeRequested(eventArgs);
                // A null Emprunt after the event is the handler's way of cancelling, so the item
                // is left untouched.
                if (eventArgs.Emprunt == null)
                {
                    return;
                }
                // The five yearly capital portions are copied before the loan itself. The grid is
                // then invalidated directly, so the new amounts appear even if these setters raise
                // no DetailChanged.
                detailDetteLongTerme.CapitalPortionCT1 = eventArgs.PortionCourtTerme.CapitalPortion1;
                detailDetteLongTerme.CapitalPortionCT2 = eventArgs.PortionCourtTerme.CapitalPortion2;
                detailDetteLongTerme.CapitalPortionCT3 = eventArgs.PortionCourtTerme.CapitalPortion3;
                detailDetteLongTerme.CapitalPortionCT4 = eventArgs.PortionCourtTerme.CapitalPortion4;
                detailDetteLongTerme.CapitalPortionCT5 = eventArgs.PortionCourtTerme.CapitalPortion5;
                detailDetteLongTerme.Emprunt = eventArgs.Emprunt;
                Grid.InvalidateCells();
            };

            // The link sits at row 0, column 3 and spans columns 3 to 5, next to the two-column
            // title.
            noBorderConfigurer.Configure(Grid[EmpruntTitleRowIndex, CalculateurColumnIndex] = new Link(),
                                         cell =>
                                         {
                                             cell.ColumnSpan = 3;
                                             cell.View = linkView;
                                             cell.Value = "Calculateur d'emprunt";
                                             cell.Controller.AddController(calculController);
                                         });

            // Builds the five year headings in columns 1 to 5 of row 9.
            for (int i = 0; i < 5; i++)
            {
                // Copied into a local so each lambda captures its own value. Capturing i would
                // make every heading read its final value of 5.
                int index = i + 1;
                noBorderCenteredConfigurer.Configure(Grid[YearHeaderRowIndex, VersementsStartColumnIndex + i] = new Cell(),
                                                     cell =>
                                                         {
                                                             // Recomputed on every paint from the current period
                                                             // end year. If the period ends in year N, columns 1
                                                             // to 5 show N+1 through N+5.
                                                             cell.Model.ValueModel = new DelegateModel<string>(

                                                                 () =>
                                                                 string.Format("{0}", PeriodeProvider.PeriodeCourante.Fin.Year + index));
                                                         });
            }

            noBorderConfigurer.Configure(Grid[CapitalRowIndex, VersementsLabelColumnIndex] = new Cell("Capital:"));
            // Opening balance (SoldeAnP). Delete sets it to zero. The getter shows zero with no
            // item, and the setter drops writes with no item.
            editableMontantConfigurer.Configure(Grid[SoldePrecedentRowIndex, ValueColumnIndex] = new Cell(),
                                                cell =>
                                                {
                                                    cell.AddController(
                                                        new KeyDownController(
                                                        Keys.Delete,
                                                        () => detailDetteLongTerme.SoldeAnP = Montant.Zero));
                                                    cell.Model.ValueModel =
                                                    new DelegateModel<Montant>(
                                                    () => detailDetteLongTerme == null
                                                        ? Montant.Zero
                                                        : detailDetteLongTerme.SoldeAnP,
                                                    value =>
                                                    {
                                                        if (detailDetteLongTerme != null)
                                                            detailDetteLongTerme.SoldeAnP = value;
                                                    });
                                                });
            // New loans for the period (NewEmprunt), bound the same way as the opening balance.
            editableMontantConfigurer.Configure(Grid[NouveauxEmpruntsRowIndex, ValueColumnIndex] = new Cell(),
                                                cell =>
                                                {
                                                    cell.AddController(new KeyDownController(
                                                        Keys.Delete,
                                                        () => detailDetteLongTerme.NewEmprunt = Montant.Zero));
                                                    cell.Model.ValueModel =
                                                    new DelegateModel<Montant>(
                                                    () => detailDetteLongTerme == null
                                                        ? Montant.Zero
                                                        : detailDetteLongTerme.NewEmprunt,
                                                    value =>
                                                    {
                                                        if (detailDetteLongTerme != null)
                                                            detailDetteLongTerme.NewEmprunt = value;
                                                    });
                                                });
            // Capital repaid in the period (CapitalRembourse), bound the same way.
            editableMontantConfigurer.Configure(Grid[CapitalRembourseRowIndex, ValueColumnIndex] = new Cell(),
                                                cell =>
                                                {
                                                    cell.AddController(new KeyDownController(
                                                        Keys.Delete,
                                                        () => detailDetteLongTerme.CapitalRembourse = Montant.Zero));
                                                    cell.Model.ValueModel =
                                                    new DelegateModel<Montant>(
                                                    () => detailDetteLongTerme == null
                                                        ? Montant.Zero
                                                        : detailDetteLongTerme.CapitalRembourse,
                                                    value =>
                                                    {
                                                        if (detailDetteLongTerme != null)
                                                            detailDetteLongTerme.CapitalRembourse = value;
                                                    });
                                                });
            // Closing balance (SoldeAnC) is display-only. A text box editor with EnableEdit false
            // replaces montantEditor, and the model has no setter, so nothing can write the value
            // back.
            nonEditableMontantConfigurer.Configure(Grid[SoldeCourantRowIndex, ValueColumnIndex] = new Cell(),
                                                cell =>
                                                {
                                                    cell.Editor = new SourceGrid3.Cells.Editors.TextBox(typeof(string))
                                                                      {
                                                                          EnableEdit = false
                                                                      };
                                                    cell.Model.ValueModel =
                                                    new DelegateModel<Montant>(
                                                    () => detailDetteLongTerme == null
                                                        ? Montant.Zero
                                                        : detailDetteLongTerme.SoldeAnC,
                                                    null);
                                                    
                                                });
            // Maps the amount Renegociable to a checkbox. The box reads checked when the amount is
            // above zero. Checking it stores the current SoldeAnC; unchecking it stores zero.
            editableCheckBoxConfigurer.Configure(Grid[RenegociableRowIndex, ValueColumnIndex] = new CheckBox(string.Empty, false),
                                                 cell =>
                                                 {
                                                     cell.Model.ValueModel =
                                                    new DelegateModel<bool>(
                                                    () => detailDetteLongTerme != null && detailDetteLongTerme.Renegociable > 0,
                                                    value =>
                                                    {
                                                        // With SoldeAnC at 10 000, checking stores 10 000
                                                        // and the box stays checked. With SoldeAnC at zero,
                                                        // checking stores zero, so on the next paint the box
                                                        // reads back unchecked.
                                                        if (detailDetteLongTerme != null)
                                                            detailDetteLongTerme.Renegociable =
                                                                value ? detailDetteLongTerme.SoldeAnC : Montant.Zero;
                                                    });
                                                     
                                                 });

            // Down arrow leaves this last checkbox for the first yearly amount at row 10, column
            // 1, skipping the spacer and header rows.
            editableCheckBoxConfigurer.Configure(Grid[NouveauEmpruntAuFtRowIndex, ValueColumnIndex] = new CheckBox(string.Empty, false),
                                                 cell =>
                                                 {
                                                     cell.AddController(
                                                         new KeyDownController(Keys.Down,
                                                                               () => FocusCell(CapitalRowIndex, VersementsStartColumnIndex)));
                                                     cell.Model.ValueModel =
                                                    new DelegateModel<bool>(
                                                    () => detailDetteLongTerme != null && detailDetteLongTerme.ReporterNewEmpruntAuFt,
                                                    value =>
                                                    {
                                                        if (detailDetteLongTerme != null)
                                                            detailDetteLongTerme.ReporterNewEmpruntAuFt = value;
                                                    });
                                                 });
            // Capital due in the first following year (CapitalPortionCT1). Delete clears it. Up
            // moves to column CalculateurColumnIndex + 2 = 5 on the report-to-cash-flow row, which
            // is that row's checkbox.
            editableMontantConfigurer.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex + 0] = new Cell(),
                                                cell =>
                                                {
                                                    cell.AddController(
                                                     new KeyDownController(
                                                     Keys.Delete,
                                                     () => detailDetteLongTerme.CapitalPortionCT1 = Montant.Zero));
                                                    cell.AddController(
                                                    new KeyDownController(
                                                    Keys.Up,
                                                    () => FocusCell(NouveauEmpruntAuFtRowIndex, CalculateurColumnIndex + 2)));

                                                    cell.Model.ValueModel =
                                                    new DelegateModel<Montant>(
                                                    () => detailDetteLongTerme == null ? Montant.Zero : detailDetteLongTerme.CapitalPortionCT1,
                                                    value =>
                                                    {
                                                        if (detailDetteLongTerme != null)
                                                            detailDetteLongTerme.CapitalPortionCT1 = value;
                                                    });
                                                });
            // Second-year portion (CapitalPortionCT2), wired the same as the first year.
            editableMontantConfigurer.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex + 1] = new Cell(),
                                                cell =>
                                                {
                                                    cell.AddController(
                                                     new KeyDownController(
                                                     Keys.Delete,
                                                     () => detailDetteLongTerme.CapitalPortionCT2 = Montant.Zero));
                                                    cell.AddController(
                                                    new KeyDownController(
                                                    Keys.Up,
                                                    () => FocusCell(NouveauEmpruntAuFtRowIndex, CalculateurColumnIndex + 2)));

                                                    cell.Model.ValueModel =
                                                     new DelegateModel<Montant>(
                                                    () => detailDetteLongTerme == null ? Montant.Zero : detailDetteLongTerme.CapitalPortionCT2,
                                                    value =>
                                                    {
                                                        if (detailDetteLongTerme != null)
                                                            detailDetteLongTerme.CapitalPortionCT2 = value;
                                                    });
                                                });
            // Third-year portion (CapitalPortionCT3), wired the same way.
            editableMontantConfigurer.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex + 2] = new Cell(),
                                                cell =>
                                                {
                                                    cell.AddController(
                                                     new KeyDownController(
                                                     Keys.Delete,
                                                     () => detailDetteLongTerme.CapitalPortionCT3 = Montant.Zero));
                                                    cell.AddController(
                                                    new KeyDownController(
                                                    Keys.Up,
                                                    () => FocusCell(NouveauEmpruntAuFtRowIndex, CalculateurColumnIndex + 2)));

                                                    cell.Model.ValueModel =
                                                    new DelegateModel<Montant>(
                                                    () => detailDetteLongTerme == null ? Montant.Zero : detailDetteLongTerme.CapitalPortionCT3,
                                                    value =>
                                                    {
                                                        if (detailDetteLongTerme != null)
                                                            detailDetteLongTerme.CapitalPortionCT3 = value;
                                                    });
                                                });
            // Fourth-year portion (CapitalPortionCT4), wired the same way.
            editableMontantConfigurer.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex + 3] = new Cell(),
                                                cell =>
                                                {
                                                    cell.AddController(
                                                     new KeyDownController(
                                                     Keys.Delete,
                                                     () => detailDetteLongTerme.CapitalPortionCT4 = Montant.Zero));
                                                    cell.AddController(
                                                    new KeyDownController(
                                                    Keys.Up,
                                                    () => FocusCell(NouveauEmpruntAuFtRowIndex, CalculateurColumnIndex + 2)));

                                                    cell.Model.ValueModel =
                                                    new DelegateModel<Montant>(
                                                    () => detailDetteLongTerme == null ? Montant.Zero : detailDetteLongTerme.CapitalPortionCT4,
                                                    value =>
                                                    {
                                                        if (detailDetteLongTerme != null)
                                                            detailDetteLongTerme.CapitalPortionCT4 = value;
                                                    });
                                                });
            // Fifth-year portion (CapitalPortionCT5), wired the same way. It is the last of the
            // five cells also filled by the calculator.
            editableMontantConfigurer.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex + 4] = new Cell(),
                                                cell =>
                                                {
                                                    cell.AddController(
                                                     new KeyDownController(
                                                     Keys.Delete,
                                                     () => detailDetteLongTerme.CapitalPortionCT5 = Montant.Zero));
                                                    cell.AddController(
                                                    new KeyDownController(
                                                    Keys.Up,
                                                    () => FocusCell(NouveauEmpruntAuFtRowIndex, CalculateurColumnIndex + 2)));

                                                    cell.Model.ValueModel =
                                                     new DelegateModel<Montant>(
                                                    () => detailDetteLongTerme == null ? Montant.Zero : detailDetteLongTerme.CapitalPortionCT5,
                                                    value =>
                                                    {
                                                        if (detailDetteLongTerme != null)
                                                            detailDetteLongTerme.CapitalPortionCT5 = value;
                                                    });
                                                });

            // The description cell starts at row 0, column 7 and spans all 11 rows, so it fills
            // the right-hand column next to every other row.
            changementAfterpretConfigurer.Configure(Grid[EmpruntTitleRowIndex, DescriptionColumnIndex] = new Cell(),
                                             cell =>
                                             {
                                                 cell.RowSpan = RowsCount;
                                                 // Chooses the optional-text view while there is no
                                                 // item or the description is empty, so the
                                                 // placeholder text is drawn in the optional colour.
                                                 cell.View = new ConditionalViewWrapper(editableOptionalText, editableText, () => detailDetteLongTerme == null || string.IsNullOrEmpty(detailDetteLongTerme.Description));
                                                 cell.AddController(
                                                     new KeyDownController(
                                                         Keys.Delete,
                                                         () => detailDetteLongTerme.Description = string.Empty));
                                                 // Left arrow goes to the closing-balance cell at row
                                                 // 4, column 5, which sits roughly halfway down the
                                                 // value column.
                                                 cell.AddController(
                                                    new KeyDownController(
                                                        Keys.Left,
                                                        () => FocusCell(SoldeCourantRowIndex, ValueColumnIndex)));
                                                 // With no item or an empty description, the getter
                                                 // returns placeholder text, so the cell is never
                                                 // blank.
                                                 cell.Model.ValueModel =
                                                     new DelegateModel<string>(
                                                         () => detailDetteLongTerme == null || string.IsNullOrEmpty(detailDetteLongTerme.Description)
                                                               ? "Description de la dette"
                                                               : detailDetteLongTerme.Description,
                                                         value =>
                                                         {
                                                             detailDetteLongTerme.Description = value;
                                                         });
                                             });
        }



        /// <summary>
        /// Moves focus to the cell at the given position. The key controllers above use it to jump
        /// across rows that normal arrow movement would cross one by one.
        /// </summary>
        private void FocusCell(int row, int column)
        {
            Grid[row, column].Focus();
        }

        /// <summary>
        /// Gives columns 0 to 5 widths measured from sample digit strings in the grid font, sets a
        /// 5-pixel gap in column 6, and gives column 7 whatever width remains.
        /// </summary>
        private void ResizeColumns()
        {
            // Runs from OnResize, which can fire while InitializeComponent sets Size, before
            // InitializeGrid has called Redim. The column-count check skips those early calls.
            if (Grid == null || Grid.Columns.Count != 8)
            {
                return;
            }

            Size controlClientSize = Grid.ClientSize;
            int remainingWidth = controlClientSize.Width;
            int labelsWidth;

            // The label column is measured for nine digits. Labels longer than that fit because
            // they span columns 0 to 4.
            Grid.Columns[0].Width = labelsWidth = (int)DummyGraphics.MeasureString(" 123456789 ", GridsStyle.Font).Width;
            remainingWidth -= labelsWidth;
            // Columns 1 to 5 each fit ten digits with padding. They hold both the yearly amounts
            // and, in column 5, the single values.
            Grid.Columns[1].Width = labelsWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
            remainingWidth -= labelsWidth;
            Grid.Columns[2].Width = labelsWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
            remainingWidth -= labelsWidth;
            Grid.Columns[3].Width = labelsWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
            remainingWidth -= labelsWidth;
            Grid.Columns[4].Width = labelsWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
            remainingWidth -= labelsWidth;
            Grid.Columns[5].Width = labelsWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
            remainingWidth -= labelsWidth;
            Grid.Columns[6].Width = labelsWidth = 5;
            remainingWidth -= labelsWidth;
            // Column 7 never drops below 250 pixels. With a 600-pixel client, a 70-pixel label
            // column and five 80-pixel columns, 600 - 70 - 400 - 5 = 125 is left, so the
            // description still gets 250 and the grid is wider than the control.
            Grid.Columns[7].Width = Math.Max(remainingWidth, 250);
        }

        /// <summary>
        /// Runs on the UI thread. The call is forwarded with Invoke, which blocks the caller until
        /// the grid has been rebound.
        /// </summary>
        protected override void OnDetailsChanged()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnDetailsChanged));
                return;
            }
            // The base handler runs before the item is replaced.
            base.OnDetailsChanged();
            // Detaches from the old item before replacing it. Otherwise changes to the old item
            // would keep repainting this view and keep the view referenced from that item.
            if (detailDetteLongTerme != null)
            {
                UnregisterEvents();
            }
            // Details must be a OneDetail<DetailDetteLongTerme>; any other non-null type makes
            // this cast throw.
            detailDetteLongTerme = Details == null ? null : ((OneDetail<DetailDetteLongTerme>)Details).Item;
            // Only a non-null item is subscribed, which matches the null check before
            // UnregisterEvents.
            if (detailDetteLongTerme != null)
            {
                RegisterEvents();
            }
        }

        /// <summary>
        /// Always paired with UnregisterEvents on the same item by OnDetailsChanged, so each item
        /// holds at most one subscription from this view.
        /// </summary>
        private void RegisterEvents()
        {
            detailDetteLongTerme.DetailChanged += DetailDetteLongTermeDetailChanged;
        }

        private void UnregisterEvents()
        {
            detailDetteLongTerme.DetailChanged -= DetailDetteLongTermeDetailChanged;
        }

        /// <summary>
        /// Item changes can be raised from another thread, so the handler re-enters itself on the
        /// UI thread before touching the grid.
        /// </summary>
        private void DetailDetteLongTermeDetailChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => DetailDetteLongTermeDetailChanged(sender, e)));
                return;
            }
            // Repaints every cell so the value cells show the item's current amounts.
            Grid.InvalidateCells();
        }

        /// <summary>
        /// Recomputes column widths so the description column absorbs every change in the control's
        /// width.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeColumns();
        }

        /// <summary>
        /// Copies the delegate into a local under eventLock, so the null check and the call use the
        /// same delegate. Handlers run synchronously on the caller's thread.
        /// </summary>
        protected virtual void OnCalculPortionCourtTermeRequested(DettePortionCourtTermeEventArgs e)
        {
            if (CalculPortionCourtTermeRequested != null)
            {
                EventHandler<DettePortionCourtTermeEventArgs> handler;
                lock (eventLock)
                {
                    handler = CalculPortionCourtTermeRequested;
                }
                if (handler != null)
                    handler(this, e);
            }
        }
        /// <summary>
        /// On entry, focus goes to the grid and then to the opening-balance value at row 1, column
        /// 5, the first editable value.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Grid.Focus();
            Grid[1, 5].Focus();
        }

        /// <summary>
        /// Clears and resets the selection so no cell stays highlighted once focus leaves the
        /// control.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Grid.Selection.Clear();
            Grid.Selection.Reset();
        }

        /// <summary>
        /// Disposes the designer container, if any, before the base control cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Setting Size here raises a resize before the grid has its columns,
        /// which the guard in ResizeColumns absorbs.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Name = "DetailDetteLongTermeView";
            Size = new Size(524, 151);
            ResumeLayout(false);
        }

    }
}
