/*
 * Binds a SourceGrid to one DetailActions item and presents it as a small form. The form has four
 * labelled values (bought-back shares, share count, issued shares, unit value) plus a
 * long-description cell spanning several rows. The constructor prepares the editors, measures the
 * row height and builds the cells. Each cell reads and writes through delegates that look up the
 * detailActions field on every access, so the grid follows whichever item OnDetailsChanged last
 * bound. Column widths are recomputed on every resize, and the description column gets whatever
 * width is left over.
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
using Commons.Utils;
using DevAge.Drawing;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    public class DetailActionView : DetailsView
    {
        /// <summary>
        /// Six columns: label, value, label, value, a 5-pixel spacer and the description column.
        /// ResizeColumns does nothing unless the grid has exactly this many.
        /// </summary>
        private const int ColumnsCount = 6;
        /// <summary>
        /// Number of rows the description cell spans; the grid itself is dimensioned with one row
        /// more.
        /// </summary>
        private const int RowsCount = 4;

        /// <summary>
        /// Makes editable cells unselectable while no DetailActions item is bound; its predicate
        /// reads the field each time it is checked.
        /// </summary>
        private readonly ConditionnalUnselectable nullUnselectable;
        private DetailActions detailActions;
        private readonly EditorKeyEndEditHelper editorKeyEndEditHelper;
        private IContainer components;

        private readonly MontantEditor montantEditor = new MontantEditor();
        private readonly TextBoxXEditor textEditor = new TextBoxXEditor();
        private readonly TextBoxXEditor intEditor = new TextBoxXEditor(typeof (int));

        public DetailActionView()
        {
            // The lambda reads the detailActions field when it runs, so it sees later assignments
            // made in OnDetailsChanged.
            nullUnselectable = new ConditionnalUnselectable(() => detailActions == null);

            // Multi-line with wrapping so the description can be edited across its whole row span.
            textEditor.WordWrap = true;
            textEditor.Multiline = true;

            InitializeComponent();
            // Row height is the measured height of a 22-character string in the grid font, so rows
            // scale with that font.
            RowHeight = (int)DummyGraphics.MeasureString(" 12345678901234567890 ", GridsStyle.Font).Height;

            // All three editors are registered with one helper bound to Grid; an editor added
            // later would need registering here too.
            editorKeyEndEditHelper = new EditorKeyEndEditHelper(Grid);
            editorKeyEndEditHelper.Register(montantEditor);
            editorKeyEndEditHelper.Register(textEditor);
            editorKeyEndEditHelper.Register(intEditor);

            InitializeGrid();
            // Must follow InitializeGrid because it sums the heights of the rows created there,
            // e.g. five rows of 15 pixels give a 75-pixel control.
            Height = Grid.Rows.OfType<RowInfo>().Sum(r => r.Height);
            Grid.Controller.AddController(new ClipboardController());
        }

        private void InitializeGrid()
        {
            GridsStyle.SetupSingleCellSelectionWithFocus(Grid);
            // Five rows by six columns; the label and value cells use only rows 0 and 1, while the
            // description spans rows 0 through 3.
            Grid.Redim(RowsCount + 1, ColumnsCount);
            var noBorderView = new SourceGrid3.Cells.Views.Cell(GridsStyle.CellViewNoBorder)
            {
                TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight,
                WordWrap = true,
                BackColor = GridsStyle.DetailCellBackground
            };
            var editableText = new SourceGrid3.Cells.Views.Cell(GridsStyle.RowView)
            {
                Border = GridsStyle.LigntRectangleBorder,
                TextAlignment = DevAge.Drawing.ContentAlignment.TopLeft,
                WordWrap = true,
                Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 10)
            };
            // Same as editableText but in the optional-text colour, used while the placeholder
            // description is shown.
            var editableOptionalText = new SourceGrid3.Cells.Views.Cell(editableText)
            {
                ForeColor = GridsStyle.OptionalTextColor,
                Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 10)
            };
            var editableMontant = new SourceGrid3.Cells.Views.Cell(GridsStyle.MontantRowView)
            {
                Border = GridsStyle.LigntRectangleBorder
            };

            // Labels get the borderless right-aligned view and the default Unselectable
            // controller, so focus never lands on them.
            var nonSelectableBg = new ObjectConfigurator<ICell>(cell =>
            {
                cell.View = noBorderView;
                cell.View.BackColor = GridsStyle.DetailCellBackground;
                cell.AddController(Unselectable.Default);
            });
            var editableCell = new ObjectConfigurator<ICell>(cell =>
            {
                cell.View = editableText;
                cell.AddController(nullUnselectable);
                cell.Editor = textEditor;
            });
            // Derived from editableCell, but with the amount view and MontantEditor.
            var montantCell = new ObjectConfigurator<ICell>(editableCell, cell =>
            {
                cell.View = editableMontant;
                cell.Editor = montantEditor;
            });
            // Uses the same amount view as montantCell, with the int-typed TextBoxXEditor.
            var intCell = new ObjectConfigurator<ICell>(editableCell, cell =>
            {
                cell.View = editableMontant;
                cell.Editor = intEditor;
            });

            editableCell.Configure(Grid[0, 5] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.RowSpan = RowsCount;
                // Shows the greyed view when nothing is bound or the description is null or empty,
                // matching the placeholder returned by the getter below.
                cell.View = new ConditionalViewWrapper(editableOptionalText, editableText, () => detailActions == null || string.IsNullOrEmpty(detailActions.Description));
                cell.AddController(new KeyDownController(Keys.Delete, () => detailActions.Description = string.Empty));
                // The getter substitutes the placeholder "Description longue" for an empty
                // description; the setter drops writes while nothing is bound.
                cell.Model.ValueModel = new DelegateModel<string>(
                    () => detailActions == null || string.IsNullOrEmpty(detailActions.Description) ? "Description longue" : detailActions.Description,
                    value =>
                    {
                        if (detailActions != null) detailActions.Description = value;
                    });
            });

            nonSelectableBg.Configure(Grid[0, 0] = new SourceGrid3.Cells.Real.Cell("Actions rachetées:"));
            nonSelectableBg.Configure(Grid[1, 0] = new SourceGrid3.Cells.Real.Cell("Nombre d'actions:"));
            nonSelectableBg.Configure(Grid[0, 2] = new SourceGrid3.Cells.Real.Cell("Actions émises:"));
            nonSelectableBg.Configure(Grid[1, 2] = new SourceGrid3.Cells.Real.Cell("Valeur d'une action:"));

            // Rachetees at row 0, column 1. It shows Montant.Zero when unbound, and the Delete key
            // resets it to zero.
            montantCell.Configure(Grid[0, 1] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => detailActions.Rachetees = Montant.Zero));
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detailActions == null ? Montant.Zero : detailActions.Rachetees,
                    value =>
                    {
                        if(detailActions != null) detailActions.Rachetees = value;
                    });
            });
            // Nbr at row 1, column 1, edited as an int; it reads 0 when unbound.
            intCell.Configure(Grid[1, 1] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => detailActions.Nbr = 0));
                cell.Model.ValueModel = new DelegateModel<int>(
                    () => detailActions == null ? 0 : detailActions.Nbr,
                    value =>
                    {
                        if(detailActions != null) detailActions.Nbr = value;
                    }
                    );
            });
            // Emises at row 0, column 3, with the same zero and unbound rules as Rachetees.
            montantCell.Configure(Grid[0, 3] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => detailActions.Emises = Montant.Zero));
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detailActions == null ? Montant.Zero : detailActions.Emises,
                    value =>
                    {
                        if (detailActions != null) detailActions.Emises = value;
                    }
                    );
            });
            // ValeurUnitaire at row 1, column 3.
            montantCell.Configure(Grid[1, 3] = new SourceGrid3.Cells.Real.Cell(), cell =>
            {
                cell.AddController(new KeyDownController(Keys.Delete, () => detailActions.ValeurUnitaire = Montant.Zero));
                cell.Model.ValueModel = new DelegateModel<Montant>(
                    () => detailActions == null ? Montant.Zero : detailActions.ValeurUnitaire,
                    value =>
                    {
                        if (detailActions != null) detailActions.ValeurUnitaire = value;
                    }
                    );
            });

            ResizeColumns();
        }

        private void ResizeColumns()
        {
            // OnResize can run before InitializeGrid has dimensioned the grid, so nothing is sized
            // until all six columns exist.
            if(Grid == null || Grid.Columns.Count != ColumnsCount)
                return;

            int realWidth = Grid.ClientSize.Width;

            int width;
            // Label columns fit a 22-character string and value columns a 12-character one; each
            // width set is subtracted from the client width.
            realWidth -= (Grid.Columns[0].Width = width = (int)DummyGraphics.MeasureString(" 12345678901234567890 ", GridsStyle.Font).Width);
            realWidth -= (Grid.Columns[1].Width = width = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width);
            realWidth -= (Grid.Columns[2].Width = width = (int)DummyGraphics.MeasureString(" 12345678901234567890 ", GridsStyle.Font).Width);
            realWidth -= (Grid.Columns[3].Width = width = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width);
            realWidth -= (Grid.Columns[4].Width = width = 5);
            // The description column takes the remainder but never less than 250 pixels. For
            // example, a 600-pixel client with 400 pixels of fixed columns leaves 200, so it gets
            // 250 and the columns together exceed the client width.
            Grid.Columns[5].Width = Math.Max(realWidth, 250);
        }

        protected override void OnDetailsChanged()
        {
            // Details may change on another thread; the call is re-posted to the UI thread and the
            // whole method runs there instead.
            if(InvokeRequired)
            {
                Invoke(new MethodInvoker(OnDetailsChanged));
                return;
            }
            base.OnDetailsChanged();
            // The old item is unsubscribed before it is replaced, so it stops holding a reference
            // to this view.
            if(detailActions != null)
                unregisterEvents();
            // Details is cast through object to OneDetail<DetailActions>; any other detail type
            // raises InvalidCastException here.
            detailActions = Details == null ? null : ((OneDetail<DetailActions>)(object)Details).Item;
            if (detailActions != null)
                registerEvents();
        }

        private void registerEvents()
        {
            detailActions.DetailChanged += detailActions_DetailChanged;
        }

        private void unregisterEvents()
        {
            detailActions.DetailChanged -= detailActions_DetailChanged;
        }

        private void detailActions_DetailChanged(object sender, EventArgs e)
        {
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeColumns();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Entering the control moves focus into the grid and onto the Rachetees cell, the
            // first value cell.
            Grid.Focus();
            Grid[0, 1].Focus();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Leaving clears and resets the selection so no cell stays highlighted once focus is
            // elsewhere.
            Grid.Selection.Clear();
            Grid.Selection.Reset();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on explicit disposal and only when it
            // exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Sets font-based auto-scaling from a 6 by 13 base, so the control rescales with the
        /// system font.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "DetailActionView";
            ResumeLayout(false);
        }

        #endregion
    }
}
