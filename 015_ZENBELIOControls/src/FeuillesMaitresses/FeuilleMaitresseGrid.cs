/*
 * Shows one master sheet as an expandable grid with a notes panel under it. Assigning
 * FeuilleMaitresse (or calling Reset, or the control gaining focus) rebuilds every data row under
 * the single header row. Each non-empty line gets a summary row, followed by hidden detail rows
 * for its details that carry any nonzero amount, and a final total row. Cells hold delegates over
 * the sheet objects rather than copied values, so Ref and Note edits write straight back to the
 * line. The text boxes below copy their text into the sheet when validated. Clicking the
 * prepared-by and revised-by boxes can stamp them with the user's initials and today's date.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Windows.Forms;

using Commons;
using Commons.Objects;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;
using DevAge.Drawing;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Controls.Chiffrier;
using ZENBELIO.Controls.Properties;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;
using ZENBELIO.Data.Chiffrier.LinkedFiles;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;

using CancelEventArgs = System.ComponentModel.CancelEventArgs;
using Cell = SourceGrid3.Cells.Real.Cell;
using EditorControlBase = SourceGrid3.Cells.Editors.EditorControlBase;
using Image = SourceGrid3.Cells.Real.Image;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;

namespace ZENBELIO.Controls.FeuillesMaitresses
{
    /// <summary>
    /// The constructor needs a fixed order: the designer controls come first, then the cell setups,
    /// then the header row. Rows can only be built after that, and they need the two static
    /// providers to be set before they are painted.
    /// </summary>
    public class FeuilleMaitresseGrid : UserControl
    {
        #region Sous-éléments


        /// <summary>
        /// A reference type, so the expand button's click handler and the icon delegate of the same
        /// line share one mutable flag.
        /// </summary>
        class CollapseState
        {
            public bool Expanded { get; set; }
            public CollapseState(bool expanded)
            {
                Expanded = expanded;
            }
        }


        #endregion


        #region Constantes



        /// <summary>
        /// Row 0 is the header, so data rows always start at index 1.
        /// </summary>
        private const int HeaderRowsCount = 1;

        /// <summary>
        /// Matches the thirteen column indices below, 0 through 12; Redim uses it to size the grid.
        /// </summary>
        private const int ColumnsCount = 13;

        private const int ColumnExpand = 0;
        private const int ColumnNoLigne = 1;
        private const int ColumnLabel = 2;
        private const int ColumnFiles = 3;
        private const int ColumnBalanceVerification = 4;
        private const int ColumnNoRegularisations = 5;
        private const int ColumnRegularisations = 6;
        private const int ColumnRef = 7;
        private const int ColumnCourant = 8;
        private const int ColumnComparatif = 9;
        private const int ColumnVariationPourcent = 10;
        private const int ColumnVariation = 11;
        private const int ColumnNote = 12;

        /// <summary>
        /// Height of the header row, tall enough for captions that wrap onto two lines, such as
        /// "Balance de vérification".
        /// </summary>
        private const int DoubleLineHeight = 28;

        /// <summary>
        /// Fixed widths in pixels for the narrow folder-icon column and the expand-button column.
        /// </summary>
        private const int ColumnFilesWidth = 18;
        private const int ColumnExpandWidth = 17;


        #endregion


        #region Variables


        /// <summary>
        /// Set at the end of InitializeGrid; ResizeColumns and InitializeRows return at once while
        /// it is false, since the constructor can trigger them before the header exists.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Reusable cell setups built in Initialize; each one combines an editor or controller part
        /// with a view part and is applied to a new cell through Get.
        /// </summary>
        private Initialize<ICell> headerCell;
        private Initialize<ICell> editableTextRowCell;
        private Initialize<ICell> unselectableTextRowCell;
        private Initialize<ICell> unselectableMontantRowCell;
        private Initialize<ICell> totalTextRowCell;
        private Initialize<ICell> totalMontantRowCell;

        private FeuilleMaitresse feuilleMaitresse;
        /// <summary>
        /// Created from grid1 in the constructor, so it must come after InitializeComponent;
        /// Initialize registers the shared text editor with it.
        /// </summary>
        private readonly EditorKeyEndEditHelper editorKeyEndEditHelper;
        private readonly List<CollapseState> sectionCollapseStates = new List<CollapseState>();

        private Initialize<ICell> editableTextCenterRowCell;

        private Initialize<ICell> unselectableTextRowCellRight;

        private System.ComponentModel.IContainer components;
        private Grid grid1;
        private SplitContainer splitContainer1;
        private Label label2;
        private TextBoxX txtSection;
        private Label label1;
        private TextBoxX txtNotes;
        private TableLayoutPanel tableLayoutPanelGrilleChiffrier;
        private TableLayoutPanel tableLayoutPanelFooter;
        private Label label4;
        private TextBoxX txtRevise;
        private Label label3;
        private TextBoxX txtPrepare;


        #endregion


        #region Events

        /// <summary>
        /// Guards the read of the SousLigneFilesEditRequested delegate in
        /// OnSousLigneFilesEditRequested.
        /// </summary>
        private readonly object eventLock = new object();
        #endregion


        #region Proprietes


        /// <summary>
        /// Each entry pairs an anonymous handler with its attach and detach actions; InitializeRows
        /// disposes all of them before rebuilding, because each rebuild creates new buttons and
        /// handlers.
        /// </summary>
        private readonly List<AnonymousHandlerCleaner> handlers = new List<AnonymousHandlerCleaner>();
        /// <summary>
        /// Static, so every instance shares one provider; the header year cells dereference it
        /// whenever they are painted.
        /// </summary>
        public static IPeriodeProvider PeriodeProvider { get; set; }
        /// <summary>
        /// Also static and shared; the folder icon of every line row queries it at paint time, so
        /// it must be set before rows are shown.
        /// </summary>
        public static ILinkedFilesManager LinkedFilesManager { get; set; }


        #endregion


        #region Constructeur(s)


        /// <summary>
        /// Order matters: grid1 must exist for the helper, the helper must exist for Initialize to
        /// register the editor, and headerCell from Initialize is used by InitializeGrid.
        /// InitializeFields then clears and disables the text boxes, since no sheet is assigned
        /// yet.
        /// </summary>
        public FeuilleMaitresseGrid()
        {
            InitializeComponent();
            editorKeyEndEditHelper = new EditorKeyEndEditHelper(grid1);

            Initialize();
            InitializeGrid();
            InitializeFields();

            // Page Down and Page Up are removed from the grid's own key handling, and a Home/End
            // controller is added to the grid.
            grid1.SpecialKeys &= ~GridSpecialKeys.PageDownUp;
            grid1.Controller.AddController(GridHomeEndController.Default);
        }


        #endregion

        /// <summary>
        /// Setting the sheet rebuilds all data rows and reloads the four text boxes; assigning null
        /// leaves only the header row and disables the boxes.
        /// </summary>
        public FeuilleMaitresse FeuilleMaitresse
        {
            get
            {
                return feuilleMaitresse;
            }
            set
            {
                feuilleMaitresse = value;
                InitializeRows();
                InitializeFields();
            }
        }


        #region Events declarations


        public event EventHandler<SousLigneEventArgs> SousLigneFilesEditRequested;


        /// <summary>
        /// Reads the delegate into a local under eventLock and invokes that copy with this control
        /// as sender; with no subscriber nothing happens.
        /// </summary>
        public virtual void OnSousLigneFilesEditRequested(SousLigneEventArgs e)
        {
            if (SousLigneFilesEditRequested != null)
            {
                EventHandler<SousLigneEventArgs> handler;
                lock (eventLock)
                {
                    handler = SousLigneFilesEditRequested;
                }
                if (handler != null)
                {
                    handler.Invoke(this, e);
                }
            }
        }


        #endregion


        /// <summary>
        /// Rebuilds the rows each time the control receives focus, so line, detail and total rows
        /// match the sheet's current content. Any exception thrown while rebuilding is discarded,
        /// and focus handling continues.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            try
            {
                InitializeRows();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies Section, Notes, PreparePar and RevisePar into their boxes and enables them when a
        /// sheet is set; otherwise it empties and disables all four, so validation never writes to
        /// a missing sheet.
        /// </summary>
        private void InitializeFields()
        {
            var fieldsEnabled = (feuilleMaitresse != null);
            if (fieldsEnabled)
            {
                txtSection.Text = feuilleMaitresse.Section;
                txtNotes.Text = feuilleMaitresse.Notes;
                txtPrepare.Text = feuilleMaitresse.PreparePar;
                txtRevise.Text = feuilleMaitresse.RevisePar;
            }
            else
            {
                txtSection.Clear();
                txtNotes.Clear();
                txtPrepare.Clear();
                txtRevise.Clear();
            }
            txtSection.Enabled = fieldsEnabled;
            txtNotes.Enabled = fieldsEnabled;
            txtPrepare.Enabled = fieldsEnabled;
            txtRevise.Enabled = fieldsEnabled;
        }


        #region Methodes

        /// <summary>
        /// Builds the named cell setups by composing small Initialize&lt;ICell&gt; parts: one adds
        /// the Unselectable controller, one attaches the shared text editor, and the others choose
        /// a view.
        /// </summary>
        private void Initialize()
        {
            headerCell = new Initialize<ICell>(cell =>
            {
                cell.AddController(Unselectable.Default);
                cell.View = GridsStyle.HeaderView;
            });

            // A single TextBoxXEditor instance serves every editable cell, which means the Ref and
            // Note columns of all rows share it.
            var textEditor = new TextBoxXEditor();
            editorKeyEndEditHelper.Register(textEditor);
            var editableText = new Initialize<ICell>(cell =>
            {
                cell.AddController(Unselectable.Default);
            });

            var editableEditor = new Initialize<ICell>(cell =>
            {
                cell.Editor = textEditor;
            });

            // One centred view object is shared by every cell that uses rowViewALigneCenter,
            // whereas rowViewRight builds a new right-aligned view for each cell it is applied to.
            var rowViewCenter = new SourceGrid3.Cells.Views.Cell(GridsStyle.RowView) { TextAlignment = ContentAlignment.MiddleCenter };
            var rowView = new Initialize<ICell>(cell =>
            {
                cell.View = GridsStyle.RowView;
            });
            var rowViewRight = new Initialize<ICell>(cell =>
            {
                cell.View = new SourceGrid3.Cells.Views.Cell(GridsStyle.RowView) { TextAlignment = ContentAlignment.MiddleRight };
            });
            var rowViewALigneCenter = new Initialize<ICell>(cell =>
            {
                cell.View = rowViewCenter;
            });

            var rowViewMontant = new Initialize<ICell>(cell =>
            {
                cell.View = GridsStyle.MontantRowView;
            });
            var rowViewMontantLigne = new Initialize<ICell>(cell =>
            {
                cell.View = GridsStyle.MontantLigneRowView;
            });
            // Assigns the same MontantLigneRowView as rowViewMontantLigne; the two total setups
            // differ only in name.
            var rowViewMontantLigneBold = new Initialize<ICell>(cell =>
            {
                cell.View = GridsStyle.MontantLigneRowView;
            });

            // Read-only setups: the Unselectable controller combined with plain text,
            // right-aligned text or amount formatting.
            unselectableTextRowCell = new Initialize<ICell>(editableText, rowView);
            unselectableTextRowCellRight = new Initialize<ICell>(editableText, rowViewRight);
            unselectableMontantRowCell = new Initialize<ICell>(editableText, rowViewMontant);

            // Editable setups: the shared editor with no Unselectable controller; the centred
            // variant is used for the Ref column and the plain one for Note.
            editableTextRowCell = new Initialize<ICell>(editableEditor, rowView);
            editableTextCenterRowCell = new Initialize<ICell>(editableEditor, rowViewALigneCenter);

            // Total-row setups, both unselectable and both drawn with MontantLigneRowView.
            totalTextRowCell = new Initialize<ICell>(editableText, rowViewMontantLigne);
            totalMontantRowCell = new Initialize<ICell>(editableText, rowViewMontantLigneBold);

        }

        /// <summary>
        /// Commits an edit that is still open in the active cell before focus moves away, so text
        /// being typed into Ref or Note reaches the line through its setter.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            var cell = grid1.GetCell(grid1.Selection.ActivePosition);
            if (cell != null && cell.Editor != null && cell.Editor.IsEditing)
            {
                cell.Editor.ApplyEdit();
            }
            base.OnLeave(e);
        }

        /// <summary>
        /// Resets the grid to a single header row of thirteen columns and fills in the captions.
        /// The two year headers get live delegates rather than fixed text. It also marks the
        /// control as initialized and sizes the columns.
        /// </summary>
        private void InitializeGrid()
        {
            GridsStyle.SetupFullRowSelectionWithFocus(grid1);
            sectionCollapseStates.Clear();
            grid1.Redim(HeaderRowsCount, ColumnsCount);

            headerCell.Get(grid1[0, ColumnExpand] = new Cell(""));
            headerCell.Get(grid1[0, ColumnNoLigne] = new Cell("Ligne"));
            // The Libellé header spans two columns, covering the folder-icon column, which has no
            // caption of its own.
            headerCell.Get(grid1[0, ColumnLabel] = new Cell("Libellé"), cell =>
            {
                cell.ColumnSpan = 2;
            });
            headerCell.Get(grid1[0, ColumnBalanceVerification] = new Cell("Balance de vérification"));
            headerCell.Get(grid1[0, ColumnNoRegularisations] = new Cell("No. Réguls."));
            headerCell.Get(grid1[0, ColumnRegularisations] = new Cell("Écritures"));
            headerCell.Get(grid1[0, ColumnRef] = new Cell("REF"));
            // The year is read at paint time, so PeriodeProvider must be set before the grid is
            // first drawn; while the client file closes there is no period and no year.
            headerCell.Get(grid1[0, ColumnCourant] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<string>(() => PeriodeProvider.PeriodeCourante?.Fin.Year);
            });
            headerCell.Get(grid1[0, ColumnComparatif] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<string>(() => PeriodeProvider.PeriodePrecedente?.Fin.Year);
            });
            headerCell.Get(grid1[0, ColumnVariationPourcent] = new Cell("% Variation"));
            headerCell.Get(grid1[0, ColumnVariation] = new Cell("$ Variation"));
            headerCell.Get(grid1[0, ColumnNote] = new Cell("Note"));

            grid1.Rows[0].Height = DoubleLineHeight;

            grid1.Controller.AddController(UnfocussableHiddenController.Default);

            // Must be set before ResizeColumns, which otherwise returns without doing anything.
            initialized = true;

            ResizeColumns();

        }


        /// <summary>
        /// Gives every column except Libellé a fixed width and gives Libellé what is left. Returns
        /// early before initialization or while hidden; Grid1Resize calls it again later.
        /// </summary>
        private void ResizeColumns()
        {
            if (!initialized) return;
            if (!Visible) return;

            grid1.SuspendLayout();

            int width;

            // Reserving a vertical scrollbar's width keeps the columns from overflowing when the
            // scrollbar appears.
            width = grid1.DisplayRectangle.Width - SystemInformation.VerticalScrollBarWidth;

            // Each statement assigns a fixed width to a column and subtracts that same width from
            // what remains.
            width -= grid1.Columns[ColumnExpand].Width = ColumnExpandWidth;

            width -= grid1.Columns[ColumnNoLigne].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnFiles].Width = ColumnFilesWidth;
            width -= grid1.Columns[ColumnBalanceVerification].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnNoRegularisations].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnRegularisations].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnRef].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnCourant].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnComparatif].Width = GridsStyle.MontantColumnWidth;

            width -= grid1.Columns[ColumnVariationPourcent].Width = GridsStyle.TauxColumnWidth;
            width -= grid1.Columns[ColumnVariation].Width = GridsStyle.MontantColumnWidth;
            width -= grid1.Columns[ColumnNote].Width = GridsStyle.MontantColumnWidth;

            // If the remainder is below DescriptionColumnMinimumWidth, Libellé gets that minimum
            // instead, and the columns together become wider than the visible area.
            grid1.Columns[ColumnLabel].Width = Math.Max(width, GridsStyle.DescriptionColumnMinimumWidth);

            grid1.ResumeLayout(true);
        }

        /// <summary>
        /// Rebuilds every data row. It first counts the rows it will need, then inserts them all at
        /// once, then fills them in order with an index passed by reference. Each line writes its
        /// summary row and its detail rows, and the total row comes last.
        /// </summary>
        private void InitializeRows()
        {
            if (!initialized) return;

            foreach (AnonymousHandlerCleaner handler in handlers)
            {
                handler.Dispose();
            }
            handlers.Clear();
            int index;

            // Removes everything below the header, whatever the previous sheet produced.
            if (grid1.Rows.Count > HeaderRowsCount)
            {
                grid1.Rows.RemoveRange(HeaderRowsCount, grid1.Rows.Count - HeaderRowsCount);
            }
            if (feuilleMaitresse == null) return;

            // Lines reporting IsEmpty get no row at all; each remaining line accounts for one
            // summary row.
            var sousLigneSections = feuilleMaitresse.Lignes.Where(l => !l.IsEmpty).ToArray();

            var count = sousLigneSections.Length;

            foreach (LigneFeuilleMaitresse lignes in sousLigneSections)
            {
                // SousLigneAcImmo lines add only their summary row, since CreateDetailsRows writes
                // no details for them.
                if (lignes.SousLigne is SousLigneAcImmo) continue;

                // Adds one row per detail with any of the eight amounts nonzero. This filter is
                // repeated in CreateLigneRow and CreateDetailsRows; if the copies disagree, rows
                // are written past the inserted range or left empty. Example: three non-empty
                // lines, one of them with two qualifying details, gives 3 + 2 = 5.
                count += (from detail in lignes.SousLigne.Details
                          where detail.BilanDebit != (Montant)0f || detail.BilanCredit != (Montant)0f ||
                          detail.RegulDebit != (Montant)0f || detail.RegulCredit != (Montant)0f || detail.OperationDebit != (Montant)0f || detail.OperationCredit != (Montant)0f || detail.ComparatifDebit != (Montant)0f || detail.ComparatifCredit != (Montant)0f
                          select detail).Count();

            }



            // With nothing to show, not even the total row is inserted.
            if (count > 0)
            {
                index = HeaderRowsCount;
                // The extra row is the total row. With count 5, rows 1 to 6 are inserted, lines
                // and details fill rows 1 to 5, and CreateTotalRow writes row 6.
                grid1.Rows.InsertRange(index, count + 1);
                foreach (LigneFeuilleMaitresse ligne in sousLigneSections)
                {
                    CreateLigneRow(ligne, ref index);
                }
                CreateTotalRow(ref index);
            }
        }

        /// <summary>
        /// Writes the summary row for one line at index, wires its expand and files buttons, then
        /// advances index and hands over to CreateDetailsRows, which writes the detail rows
        /// directly beneath it.
        /// </summary>
        private void CreateLigneRow(LigneFeuilleMaitresse ligne, ref int index)
        {
      
            // The line's row number is captured here because index moves on; both the expand
            // action and the files handler use it later.
            int row = index;
            int details = (from detail in ligne.SousLigne.Details
                          where detail.BilanDebit != (Montant)0f || detail.BilanCredit != (Montant)0f ||
                          detail.RegulDebit != (Montant)0f || detail.RegulCredit != (Montant)0f || detail.OperationDebit != (Montant)0f || detail.OperationCredit != (Montant)0f || detail.ComparatifDebit != (Montant)0f || detail.ComparatifCredit != (Montant)0f
                          select detail).Count();


            // Every section starts collapsed, which matches the zero height CreateDetailsRows
            // gives detail rows.
            var collapseState = new CollapseState(false);
            sectionCollapseStates.Add(collapseState);

            var adjustVisibility = new Action(() =>
            {
                grid1.Rows.SuspendLayout();
                // Detail rows sit directly after the line row and in the same filtered order, so
                // walking the details with the same test reaches each of them in turn. Example:
                // line at row 4 with qualifying details → rows 5 and 6.
                int childRow = row + 1;
                foreach (var detail in ligne.SousLigne.Details)
                {
                    if (detail.BilanDebit != (Montant)0f || detail.BilanCredit != (Montant)0f ||
                          detail.RegulDebit != (Montant)0f || detail.RegulCredit != (Montant)0f || detail.OperationDebit != (Montant)0f || detail.OperationCredit != (Montant)0f || detail.ComparatifDebit != (Montant)0f || detail.ComparatifCredit != (Montant)0f)
                    {
                        // Expanded rows go back to the grid's default height; collapsed ones get
                        // height 0, which hides them while keeping their positions.
                        grid1.Rows[childRow++].Height = collapseState.Expanded ? grid1.DefaultHeight : 0;
                    }
                }   
                       
                grid1.Rows.ResumeLayout();
                grid1.Invalidate();

            });

            // A CustomEvents controller whose Click flips the shared flag and then re-applies row
            // heights; the wrapper is stored in handlers so the next rebuild disposes it.
            var expandButton = new CustomEvents();
            handlers.Add(new AnonymousHandlerCleaner<EventHandler>((sender, e) =>
            {
                collapseState.Expanded = !collapseState.Expanded;
                adjustVisibility();
            },
                                                      h => expandButton.Click += h,
                                                      h => expandButton.Click -= h));

            // The expand button is attached only when there is at least one detail row to show;
            // otherwise the expand cell stays empty.
            if (details > 0 & !(ligne.SousLigne is SousLigneAcImmo))
            {
                unselectableTextRowCell.Get(
             grid1[index, ColumnExpand] = new Cell(), cell =>
             {
                 // Replaces the default image model with ValueImage, so the icon comes from
                 // ValueModel: the collapse icon while expanded and the expand icon while
                 // collapsed.
                 cell.Model.RemoveModel(cell.Model.FindModel(typeof(SourceGrid3.Cells.Models.Image)));
                 cell.Model.AddModel(SourceGrid3.Cells.Models.ValueImage.Default);
                 cell.Model.ValueModel = new DelegateModel<Image>(() => collapseState.Expanded ? Resources.Collapse_large : Resources.Expand_large);
                 cell.AddController(expandButton);
             }
             );
            }
            else
            {
                unselectableTextRowCell.Get(
                grid1[index, ColumnExpand] = new Cell()
                );
            }

            unselectableTextRowCell.Get(grid1[index, ColumnNoLigne] = new Cell(), cell =>
                                                                                  {
                                                                                      cell.Model.ValueModel =
                                                                                          new DelegateModel<string>(() => ligne.NoLigne);
                                                                                  });
            unselectableTextRowCell.Get(grid1[index, ColumnLabel] = new Cell(), cell =>
                                                                                {
                                                                                    cell.Model.ValueModel =
                                                                                        new DelegateModel<string>(() => ligne.Libelle);
                                                                                });

            // Double-clicking the folder cell raises SousLigneFilesEditRequested for this line's
            // SousLigne and then repaints that cell, so its icon is redrawn after the handlers
            // return.
            var button = new CustomEvents();
            handlers.Add(new AnonymousHandlerCleaner<EventHandler>((sender, e) =>
            {
                OnSousLigneFilesEditRequested(new SousLigneEventArgs(ligne.SousLigne));
                grid1.InvalidateCell(new Position(row, ColumnFiles));
            },
                                                    h => button.DoubleClick += h,
                                                    h => button.DoubleClick -= h));

            unselectableTextRowCell.Get(grid1[index, ColumnFiles] = new Cell(), cell =>
            {
                cell.Model.RemoveModel(cell.Model.FindModel(typeof(SourceGrid3.Cells.Models.Image)));
                cell.Model.AddModel(SourceGrid3.Cells.Models.ValueImage.Default);
                // Three states: a folder with an error mark when linked files exist and report
                // errors, a filled folder when they exist without errors, and a closed folder when
                // there are none.
                cell.Model.ValueModel = new DelegateModel<Image>(() => LinkedFilesManager.HasLinkedFiles(ligne.SousLigne) ? LinkedFilesManager.HasLinkedFilesErrors(ligne.SousLigne) ? Resources.Stuffed_Folder_Error : Resources.Stuffed_Folder : Resources.Folder_Closed);
                cell.AddController(button);
            });


            unselectableMontantRowCell.Get(grid1[index, ColumnBalanceVerification] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<Montant>(() => ligne.BalanceVerification);
            });
            unselectableTextRowCell.Get(grid1[index, ColumnNoRegularisations] = new Cell(), cell =>
            {
                // Lists the entry numbers separated by commas, for example entries 3 and 7 → "3,
                // 7"; with no entries the cell is blank.
                cell.Model.ValueModel = new DelegateModel<string>(() => string.Join(", ", ligne.Ecritures.Select(r => r.NoEcriture.ToString()).ToArray()));
            });
            unselectableMontantRowCell.Get(grid1[index, ColumnRegularisations] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<Montant>(() => ligne.Regularisations);
            });
            // Ref is editable: the setter writes the typed value to the line, and the Delete key
            // sets it to an empty string.
            editableTextCenterRowCell.Get(grid1[index, ColumnRef] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<string>(() => ligne.Ref,
                                                                  v => ligne.Ref = v);
                cell.AddController(new KeyDownController(Keys.Delete,
                                                         () => ligne.Ref = string.Empty));
            });
            unselectableMontantRowCell.Get(grid1[index, ColumnCourant] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<Montant>(() => ligne.Courant);
            });
            unselectableMontantRowCell.Get(grid1[index, ColumnComparatif] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<Montant>(() => ligne.Comparatif);
            });
            unselectableMontantRowCell.Get(grid1[index, ColumnVariationPourcent] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<Pourcentage>(() => ligne.Variation);
            });
            unselectableMontantRowCell.Get(grid1[index, ColumnVariation] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<Montant>(() => ligne.Difference);
            });
            // Note works like Ref, but it is left-aligned and uses the plain editable setup.
            editableTextRowCell.Get(grid1[index, ColumnNote] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<string>(() => ligne.Note,
                                                                    v => ligne.Note = v);
                cell.AddController(new KeyDownController(Keys.Delete,
                                                         () => ligne.Note = string.Empty));
            });
            // Moves past the summary row so the details start at the next row.
            ++index;
            CreateDetailsRows(ligne, ref index);


        }

        /// <summary>
        /// Writes one zero-height row per qualifying detail, starting at index, and leaves index
        /// just after the last one. Detail cells are read-only, and their amounts are computed from
        /// the detail's debit and credit fields.
        /// </summary>
        private void CreateDetailsRows(LigneFeuilleMaitresse ligne, ref int index)
        {
            // Matches InitializeRows, which reserved no detail rows for this kind of line.
            if (ligne.SousLigne is SousLigneAcImmo) return;

            foreach (IDetail detail in ligne.SousLigne.Details)
            {
                if (detail.BilanDebit != (Montant)0f ||
                    detail.BilanCredit != (Montant)0f ||
                    detail.RegulDebit != (Montant)0f ||
                    detail.RegulCredit != (Montant)0f ||
                    detail.OperationDebit != (Montant)0f ||
                    detail.OperationCredit != (Montant)0f ||
                    detail.ComparatifDebit != (Montant)0f ||
                    detail.ComparatifCredit != (Montant)0f)
                {
                    grid1.Rows[index].Height = 0;

                    // A local per iteration, so each row's delegates read their own detail.
                    var currentDetail = detail;
                    unselectableTextRowCell.Get(grid1[index, ColumnExpand] = new Cell());

                    unselectableTextRowCellRight.Get(grid1[index, ColumnNoLigne] = new Cell(), cell =>
                                                                                   {
                                                                                       cell.Model.ValueModel =
                                                                                           new DelegateModel<string>(() =>
                                                                                                                     currentDetail.CodeGL);
                                                                                   });
                

                    unselectableTextRowCell.Get(grid1[index, ColumnLabel] = new Cell(), cell =>
                                                                                        {
                                                                                            cell.Model.ValueModel =
                                                                                                new DelegateModel<string>(() =>
                                                                                                                          currentDetail.Description);
                                                                                        });
                    unselectableTextRowCell.Get(grid1[index, ColumnFiles] = new Cell());

                    unselectableMontantRowCell.Get(grid1[index, ColumnBalanceVerification] = new Cell(), cell =>
                    {
                        // Balance = (BilanDebit + OperationDebit) − (BilanCredit +
                        // OperationCredit); for example (100 + 20) − (30 + 0) = 90.
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => currentDetail.BilanDebit + currentDetail.OperationDebit - (currentDetail.BilanCredit + currentDetail.OperationCredit));
                    });
                    unselectableTextRowCell.Get(grid1[index, ColumnNoRegularisations] = new Cell());
                    unselectableMontantRowCell.Get(grid1[index, ColumnRegularisations] = new Cell(), cell =>
                    {
                        // Net adjustment, debit minus credit; for example 10 − 5 = 5.
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => currentDetail.RegulDebit - currentDetail.RegulCredit);
                    });
                    unselectableTextRowCell.Get(grid1[index, ColumnRef] = new Cell());

                    unselectableMontantRowCell.Get(grid1[index, ColumnCourant] = new Cell(), cell =>
                    {
                        // Current amount = balance plus net adjustment, computed from all six
                        // fields in one expression; with the figures above, 90 + 5 = 95.
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => currentDetail.BilanDebit + currentDetail.OperationDebit + currentDetail.RegulDebit - (currentDetail.BilanCredit + currentDetail.OperationCredit + currentDetail.RegulCredit));
                    });
                    unselectableMontantRowCell.Get(grid1[index, ColumnComparatif] = new Cell(), cell =>
                    {
                        // Prior-period amount, comparative debit minus comparative credit.
                        cell.Model.ValueModel = new DelegateModel<Montant>(() => currentDetail.ComparatifDebit - currentDetail.ComparatifCredit);
                    });
                    // Detail rows show no variation; these cells are created empty only to keep
                    // the row's style consistent.
                    unselectableMontantRowCell.Get(grid1[index, ColumnVariationPourcent] = new Cell());
                    unselectableMontantRowCell.Get(grid1[index, ColumnVariation] = new Cell());

                    editableTextRowCell.Get(grid1[index, ColumnNote] = new Cell());
                    ++index;

                }
            }

        }

        /// <summary>
        /// Fills the last inserted row with the sheet totals and leaves index unchanged, since no
        /// row follows it.
        /// </summary>
        private void CreateTotalRow(ref int index)
        {
            totalTextRowCell.Get(grid1[index, ColumnNoLigne] = new Cell());
            // Spans Libellé and the folder column, just as the header does.
            totalTextRowCell.Get(grid1[index, ColumnLabel] = new Cell("Total:"), cell =>
                                                                                 {
                                                                                     cell.ColumnSpan = 2;
                                                                                 });


            totalMontantRowCell.Get(grid1[index, ColumnBalanceVerification] = new Cell(), cell =>
            {
                // Totals come from the sheet itself at paint time, not from the rows above them.
                cell.Model.ValueModel = new DelegateModel<Montant>(() => feuilleMaitresse.TotalBV);
            });
            totalTextRowCell.Get(grid1[index, ColumnNoRegularisations] = new Cell());
            totalMontantRowCell.Get(grid1[index, ColumnRegularisations] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<Montant>(() => feuilleMaitresse.TotalRegul);
            });
            totalTextRowCell.Get(grid1[index, ColumnRef] = new Cell());
            totalMontantRowCell.Get(grid1[index, ColumnCourant] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<Montant>(() => feuilleMaitresse.TotalCourant);
            });
            totalMontantRowCell.Get(grid1[index, ColumnComparatif] = new Cell(), cell =>
            {
                cell.Model.ValueModel = new DelegateModel<Montant>(() => feuilleMaitresse.TotalComparatif);
            });
            totalTextRowCell.Get(grid1[index, ColumnVariationPourcent] = new Cell());
            totalTextRowCell.Get(grid1[index, ColumnVariation] = new Cell());
            totalTextRowCell.Get(grid1[index, ColumnNote] = new Cell());
        }

        #endregion


        #region Gestionnaires d'événements


        /// <summary>
        /// Copies the notes into the sheet when the box is validated after losing focus; ignored
        /// when no sheet is assigned.
        /// </summary>
        private void TxtNotesValidated(object sender, EventArgs e)
        {
            if (feuilleMaitresse == null) return;
            feuilleMaitresse.Notes = txtNotes.Text;
        }

        private void TxtSectionValidated(object sender, EventArgs e)
        {
            if (feuilleMaitresse == null) return;
            feuilleMaitresse.Section = txtSection.Text;
        }


        #endregion


        /// <summary>
        /// Re-runs column sizing so Libellé keeps taking up the remaining width when the grid
        /// changes size.
        /// </summary>
        private void Grid1Resize(object sender, EventArgs e)
        {
            ResizeColumns();
        }

        /// <summary>
        /// Rebuilds the rows from the current sheet without reloading the four text boxes.
        /// </summary>
        public void Reset()
        {
            InitializeRows();
        }

        private void txtPrepare_Validated(object sender, EventArgs e)
        {
            if (feuilleMaitresse == null) return;
            feuilleMaitresse.PreparePar = txtPrepare.Text;
        }

        private void txtRevise_Validated(object sender, EventArgs e)
        {
            if (feuilleMaitresse == null) return;
            feuilleMaitresse.RevisePar = txtRevise.Text;
        }

        /// <summary>
        /// Left or right click stamps "initials, yyyy-MM-dd" when the field is empty. When filled,
        /// it is restamped only after Yes, which also blanks the reviewer text box. Nothing happens
        /// unless SecurityUtils.IsDomainRenteza is true.
        /// </summary>
        private void txtPrepare_MouseDown(object sender, MouseEventArgs e)
        {
            if (feuilleMaitresse == null) return;
            if (SecurityUtils.IsDomainRenteza)
            {
                if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Left)
                {
                    if (string.IsNullOrEmpty(txtPrepare.Text))
                    {
                        txtPrepare.Text = string.Format("{0}, {1}", GetInitiales(), DateTime.Today.ToString("yyyy-MM-dd"));
                    }
                    else
                    {
                        // The confirmation adds a warning about the revision text only when that
                        // box is not empty.
                        if (MessageBox.Show(string.Format("Êtes-vous sûr de vouloir modifier les informations de préparation?{0}", string.IsNullOrEmpty(txtRevise.Text) ? "" : "Les informations de révisions seront effacées."), "ZENBELIO", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            txtRevise.Text = "";
                            txtPrepare.Text = string.Format("{0}, {1}", GetInitiales(), DateTime.Today.ToString("yyyy-MM-dd"));
                        }
                    }
                    // Saves at once instead of waiting for focus to leave; this also runs after a
                    // No answer, writing back the unchanged text.
                    txtPrepare_Validated(null, null);
                }
            }
        }

        /// <summary>
        /// Same stamping as txtPrepare_MouseDown, but confirming only restamps this box and clears
        /// nothing else.
        /// </summary>
        private void txtRevise_MouseDown(object sender, MouseEventArgs e)
        {
            if (feuilleMaitresse == null) return;
            if (SecurityUtils.IsDomainRenteza)
            {
                if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Left)
                {
                    if (string.IsNullOrEmpty(txtRevise.Text))
                    {
                        txtRevise.Text = string.Format("{0}, {1}", GetInitiales(), DateTime.Today.ToString("yyyy-MM-dd"));
                    }
                    else
                    {
                        if (MessageBox.Show("Êtes-vous sûr de vouloir modifier les informations de révision?", "ZENBELIO", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            txtRevise.Text = string.Format("{0}, {1}", GetInitiales(), DateTime.Today.ToString("yyyy-MM-dd"));
                        }
                    }
                    // Saves at once, in the same way as the prepare handler.
                    txtRevise_Validated(null, null);
                }
            }
        }

        /// <summary>
        /// Builds initials from the current user's display name by taking the first letter of each
        /// part split on spaces and hyphens, then uppercasing them. For example "x-y z" gives
        /// "XYZ". Any exception, such as having no display name, yields an empty string, so the
        /// stamp becomes ", " followed by the date.
        /// </summary>
        private string GetInitiales()
        {
            try
            {
                var fullName = UserPrincipal.Current.DisplayName;
                var result = "";
                char[] sep = { ' ', '-' };
                foreach (string part in fullName.Split(sep, StringSplitOptions.RemoveEmptyEntries))
                {
                    result += part[0].ToString();
                }
                result = result.ToUpper();
                return result;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Disposes the designer component container when disposing, and then the base control.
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
        /// Builds the layout: a horizontal splitter with the grid in the top panel. The bottom
        /// panel holds a header row with the Notes label and the Section label and box, then the
        /// multiline notes box filling the space, then a footer with the prepared-by and revised-by
        /// boxes. It also wires the resize, validation and mouse-down handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            grid1 = new Grid();
            splitContainer1 = new SplitContainer();
            txtNotes = new TextBoxX();
            tableLayoutPanelFooter = new TableLayoutPanel();
            label4 = new Label();
            txtRevise = new TextBoxX();
            label3 = new Label();
            txtPrepare = new TextBoxX();
            tableLayoutPanelGrilleChiffrier = new TableLayoutPanel();
            txtSection = new TextBoxX();
            label1 = new Label();
            label2 = new Label();
            ((System.ComponentModel.ISupportInitialize)(splitContainer1)).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            tableLayoutPanelFooter.SuspendLayout();
            tableLayoutPanelGrilleChiffrier.SuspendLayout();
            SuspendLayout();
            // 
            // grid1
            // 
            grid1.BackColor = System.Drawing.Color.AliceBlue;
            grid1.Dock = DockStyle.Fill;
            grid1.GridToolTipActive = true;
            grid1.Location = new System.Drawing.Point(0, 0);
            grid1.Name = "grid1";
            grid1.Size = new System.Drawing.Size(736, 234);
            grid1.SpecialKeys = GridSpecialKeys.Default;
            grid1.StyleGrid = null;
            grid1.TabIndex = 0;
            grid1.Resize += new EventHandler(Grid1Resize);
            // 
            // splitContainer1
            // 
            splitContainer1.BackColor = System.Drawing.Color.SteelBlue;
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(grid1);
            splitContainer1.Panel2.Controls.Add(txtNotes);
            splitContainer1.Panel2.Controls.Add(tableLayoutPanelFooter);
            splitContainer1.Panel2.Controls.Add(tableLayoutPanelGrilleChiffrier);
            splitContainer1.Panel2.Padding = new Padding(3, 0, 3, 0);
            splitContainer1.Size = new System.Drawing.Size(736, 472);
            splitContainer1.SplitterDistance = 234;
            splitContainer1.TabIndex = 1;
            // 
            // txtNotes
            // 
            txtNotes.Border.Class = "TextBoxBorder";
            txtNotes.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txtNotes.Dock = DockStyle.Fill;
            txtNotes.Location = new System.Drawing.Point(3, 19);
            txtNotes.Multiline = true;
            txtNotes.Name = "txtNotes";
            txtNotes.Size = new System.Drawing.Size(730, 154);
            txtNotes.TabIndex = 5;
            txtNotes.Validated += new EventHandler(TxtNotesValidated);
            // 
            // tableLayoutPanelFooter
            // 
            tableLayoutPanelFooter.ColumnCount = 3;
            tableLayoutPanelFooter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanelFooter.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 112F));
            tableLayoutPanelFooter.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 112F));
            tableLayoutPanelFooter.Controls.Add(label4, 2, 0);
            tableLayoutPanelFooter.Controls.Add(txtRevise, 2, 1);
            tableLayoutPanelFooter.Controls.Add(label3, 1, 0);
            tableLayoutPanelFooter.Controls.Add(txtPrepare, 1, 1);
            tableLayoutPanelFooter.Dock = DockStyle.Bottom;
            tableLayoutPanelFooter.Location = new System.Drawing.Point(3, 173);
            tableLayoutPanelFooter.MinimumSize = new System.Drawing.Size(0, 61);
            tableLayoutPanelFooter.Name = "tableLayoutPanelFooter";
            tableLayoutPanelFooter.RowCount = 2;
            tableLayoutPanelFooter.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanelFooter.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            tableLayoutPanelFooter.Size = new System.Drawing.Size(730, 61);
            tableLayoutPanelFooter.TabIndex = 7;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Dock = DockStyle.Fill;
            label4.ForeColor = System.Drawing.Color.White;
            label4.Location = new System.Drawing.Point(621, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(106, 20);
            label4.TabIndex = 10;
            label4.Text = "Révisé par:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtRevise
            // 
            txtRevise.Border.Class = "TextBoxBorder";
            txtRevise.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txtRevise.Dock = DockStyle.Fill;
            txtRevise.Location = new System.Drawing.Point(621, 23);
            txtRevise.Margin = new Padding(3, 3, 0, 3);
            txtRevise.Multiline = true;
            txtRevise.ShortcutsEnabled = false;
            txtRevise.Name = "txtRevise";
            txtRevise.Size = new System.Drawing.Size(109, 35);
            txtRevise.TabIndex = 9;
            txtRevise.Validated += new EventHandler(txtRevise_Validated);
            txtRevise.MouseDown += new MouseEventHandler(txtRevise_MouseDown);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Dock = DockStyle.Fill;
            label3.ForeColor = System.Drawing.Color.White;
            label3.Location = new System.Drawing.Point(509, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(106, 20);
            label3.TabIndex = 8;
            label3.Text = "Préparé par:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPrepare
            // 
            txtPrepare.Border.Class = "TextBoxBorder";
            txtPrepare.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txtPrepare.Dock = DockStyle.Fill;
            txtPrepare.Location = new System.Drawing.Point(509, 23);
            txtPrepare.Multiline = true;
            txtPrepare.ShortcutsEnabled = false;
            txtPrepare.Name = "txtPrepare";
            txtPrepare.Size = new System.Drawing.Size(106, 35);
            txtPrepare.TabIndex = 7;
            txtPrepare.Validated += new EventHandler(txtPrepare_Validated);
            txtPrepare.MouseDown += new MouseEventHandler(txtPrepare_MouseDown);
            // 
            // tableLayoutPanelGrilleChiffrier
            // 
            tableLayoutPanelGrilleChiffrier.AutoSize = true;
            tableLayoutPanelGrilleChiffrier.ColumnCount = 3;
            tableLayoutPanelGrilleChiffrier.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            tableLayoutPanelGrilleChiffrier.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanelGrilleChiffrier.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            tableLayoutPanelGrilleChiffrier.Controls.Add(txtSection, 2, 0);
            tableLayoutPanelGrilleChiffrier.Controls.Add(label1, 0, 0);
            tableLayoutPanelGrilleChiffrier.Controls.Add(label2, 1, 0);
            tableLayoutPanelGrilleChiffrier.Dock = DockStyle.Top;
            tableLayoutPanelGrilleChiffrier.Location = new System.Drawing.Point(3, 0);
            tableLayoutPanelGrilleChiffrier.Name = "tableLayoutPanelGrilleChiffrier";
            tableLayoutPanelGrilleChiffrier.RowCount = 1;
            tableLayoutPanelGrilleChiffrier.RowStyles.Add(new RowStyle());
            tableLayoutPanelGrilleChiffrier.Size = new System.Drawing.Size(730, 19);
            tableLayoutPanelGrilleChiffrier.TabIndex = 3;
            // 
            // txtSection
            // 
            txtSection.Border.Class = "";
            txtSection.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txtSection.Location = new System.Drawing.Point(633, 3);
            txtSection.Margin = new Padding(3, 3, 0, 3);
            txtSection.Name = "txtSection";
            txtSection.Size = new System.Drawing.Size(97, 13);
            txtSection.TabIndex = 1;
            txtSection.Validated += new EventHandler(TxtSectionValidated);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Dock = DockStyle.Fill;
            label1.ForeColor = System.Drawing.Color.White;
            label1.Location = new System.Drawing.Point(0, 0);
            label1.Margin = new Padding(0, 0, 3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(147, 19);
            label1.TabIndex = 0;
            label1.Text = "Notes";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Dock = DockStyle.Fill;
            label2.ForeColor = System.Drawing.Color.White;
            label2.Location = new System.Drawing.Point(153, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(474, 19);
            label2.TabIndex = 2;
            label2.Text = "Section:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FeuilleMaitresseGrid
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainer1);
            Name = "FeuilleMaitresseGrid";
            Size = new System.Drawing.Size(736, 472);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(splitContainer1)).EndInit();
            splitContainer1.ResumeLayout(false);
            tableLayoutPanelFooter.ResumeLayout(false);
            tableLayoutPanelFooter.PerformLayout();
            tableLayoutPanelGrilleChiffrier.ResumeLayout(false);
            tableLayoutPanelGrilleChiffrier.PerformLayout();
            ResumeLayout(false);
        }
    }
}
