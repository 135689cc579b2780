/*
 * Shows a list of details in a SourceGrid3 grid: header rows, then a block of LinesPerDetail rows
 * per detail, then a trailing entry row whose edits create a new detail. Each detail's block has a
 * delete button, a G-L code cell and a description cell. These cells read and write the detail's
 * CodeGL and Description through delegate models, so a repaint is enough to show changed values.
 * OnDetailsChanged rebuilds every row, while OnDetailAdded and OnDetailRemoved insert or remove
 * one block, using _detailRows to find which rows belong to which detail. Subclasses reshape the
 * layout through the virtual counts and column indexes and fill their own columns through the
 * CreateDetailRow, CreateOptionalRow, GetFirstDetail and ResizeColumns hooks.
 */
namespace ZENBELIO.Controls.Chiffrier.Details {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;
  using Commons;
  using Commons.SourceGridExtensions;
  using Commons.SourceGridExtensions.Cells.Editors;
  using ZENBELIO.Data.Chiffrier.Details;
  using SourceGrid3;
  using SourceGrid3.Cells;
  using SourceGrid3.Cells.Controllers;
  using SourceGrid3.Cells.Editors;
  using SourceGrid3.Cells.Models;
  using SourceGrid3.Cells.Real;

  public class DetailsGrid : DetailsView {

    #region Fields

    /// <summary>
    /// Rows recorded for each detail at creation, in order; OnDetailRemoved walks this list to
    /// delete exactly that detail's rows.
    /// </summary>
    private readonly Dictionary<IDetail, List<RowInfo>> _detailRows;
    private readonly EditorKeyEndEditHelper _editorKeyEndEditHelper;
    /// <summary>
    /// One editor instance is shared by every editable text cell and is registered once with the
    /// end-edit helper in the constructor.
    /// </summary>
    private readonly TextBoxXEditor _textEditor = new TextBoxXEditor();
    private System.ComponentModel.IContainer components = null;

    #endregion
    #region Constructors

    /// <summary>
    /// Calls the virtual InitializeGrid and layout properties from the constructor, so an override
    /// runs before the subclass's own constructor body and must not rely on fields that body sets.
    /// The helper is created after InitializeComponent because it takes Grid.
    /// </summary>
    public DetailsGrid() {
      _detailRows = new Dictionary<IDetail, List<RowInfo>>();
      InitializeComponent();
      _editorKeyEndEditHelper = new EditorKeyEndEditHelper(Grid);
      _editorKeyEndEditHelper.Register(TextEditor);
      InitializeGrid();
      Grid.Controller.AddController(new Commons.SourceGridExtensions.Cells.Controllers.ClipboardController());
      Grid.Controller.AddController(Commons.SourceGridExtensions.Cells.Controllers.GridHomeEndController.Default);
    }

    #endregion
    #region Protected Access

    #region Methods

    /// <summary>
    /// Lets subclasses hook an extra editor into the same key-based end-of-edit handling that
    /// TextEditor gets.
    /// </summary>
    protected void RegisterEditor(EditorControlBase editor) {
      _editorKeyEndEditHelper.Register(editor);
    }

    #endregion
    #region Properties

    protected TextBoxXEditor TextEditor { get { return _textEditor; } }

    /// <summary>
    /// Layout contract: a subclass with more header lines or columns overrides these together;
    /// ResizeColumns does nothing unless the grid has exactly ColumnsCount columns.
    /// </summary>
    protected virtual int HeaderRowStart { get { return 0; } }
    protected virtual int HeaderRowsCount { get { return 1; } }
    protected virtual int ColumnsCount { get { return 3; } }
    protected virtual int LinesPerDetail { get { return 1; } }

    protected virtual int DeleteColumn { get { return 0; } }
    protected virtual int GrandLivreColumn { get { return 1;} }
    protected virtual int DescriptionColumn { get { return 2; } }

    #endregion
    #region Methods

    /// <summary>
    /// Sizes the grid to the header rows only, freezes them, then places the three header cells.
    /// Each header spans HeaderRowsCount - HeaderRowStart rows, so with HeaderRowStart 0 and
    /// HeaderRowsCount 2 a header cell at row 0 covers rows 0 and 1.
    /// </summary>
    protected virtual void InitializeGrid() {
      GridsStyle.SetupFullRowSelectionWithFocus(Grid);
      Grid.Redim(HeaderRowsCount, ColumnsCount);
      Grid.FixedRows = HeaderRowsCount;

      ResizeColumns();

      var configurator = new ObjectConfigurator<ICell>(cell => {
        cell.AddController(Unselectable.Default);
        cell.View = GridsStyle.HeaderView;
        cell.RowSpan = HeaderRowsCount - HeaderRowStart;
        cell.View.TextAlignment = DevAge.Drawing.ContentAlignment.TopCenter;
      });

      ICell cellHeader;
      Grid[HeaderRowStart, DeleteColumn] = cellHeader = new Cell();
      configurator.Configure(cellHeader);
      Grid[HeaderRowStart, GrandLivreColumn] = cellHeader = new Cell("G-L");
      configurator.Configure(cellHeader);
      Grid[HeaderRowStart, DescriptionColumn] = cellHeader = new Cell("Description");
      configurator.Configure(cellHeader);
    }
    /// <summary>
    /// Rebuilds from scratch: drops the row map and all rows below the headers, then inserts one
    /// block per detail plus one block for the entry row. With 1 header row, 3 details and 2 lines
    /// per detail, 8 rows are inserted at row 1 and the entry row ends up on rows 7 and 8.
    /// </summary>
    protected override void OnDetailsChanged() {
      base.OnDetailsChanged();
      _detailRows.Clear();
      if (Grid.Rows.Count > HeaderRowsCount) {
        Grid.Rows.RemoveRange(HeaderRowsCount, Grid.Rows.Count-HeaderRowsCount);
      }
      // Repaints before the null check, so a grid emptied because Details became null is redrawn
      // too.
      Grid.Invalidate();
      if (Details == null) return;
      Grid.Rows.InsertRange(HeaderRowsCount, (Details.Count() + 1) * LinesPerDetail);
      var index = HeaderRowsCount;
      // Receives null when the list is empty.
      GetFirstDetail(Details.FirstOrDefault());
      foreach (var detail in Details) {
        CreateDetailRow(detail, ref index);
      }
      CreateOptionalRow(ref index);
    }
    protected override void OnResize(EventArgs e) {
      base.OnResize(e);
      ResizeColumns();
    }
    protected override void OnEnter(EventArgs e) {
      base.OnEnter(e);
      // Focuses the description cell of the first row that accepts focus; the loop has no body and
      // stops as soon as Focus returns true or the rows run out.
      if (Grid.Selection.ActivePosition == Position.Empty) {
        for (var i = Grid.FixedRows; i < Grid.Rows.Count && ! Grid.Selection.Focus(new Position(i,DescriptionColumn)); ++i) ;
      }
    }
    protected override void OnLeave(EventArgs e) {
      base.OnLeave(e);
      // Leaving empties the selection, which is the state OnEnter looks for when focus comes back.
      Grid.Selection.Clear();
      Grid.Selection.Reset();
    }
    /// <summary>
    /// Hook for subclasses with extra columns: they take their widths out of availableWidth, and
    /// the remainder goes to the description column.
    /// </summary>
    protected virtual void ResizeColumns(ref int availableWidth) {}
    protected void ResizeColumns() {
      if ( ! Visible) return;
      if (Grid == null || Grid.Columns.Count != ColumnsCount) return;
      // With a 500-pixel display and an 80-pixel G-L column, 404 pixels reach the hook; the
      // description column then gets what is left, but never less than
      // DescriptionColumnMinimumWidth.
      int availableWidth = Grid.DisplayRectangle.Width;
      availableWidth -= Grid.Columns[DeleteColumn].Width = 16;
      availableWidth -= Grid.Columns[GrandLivreColumn].Width = GridsStyle.GrandLivreColumnWidth;
      ResizeColumns(ref availableWidth);
      Grid.Columns[DescriptionColumn].Width = Math.Max(availableWidth, GridsStyle.DescriptionColumnMinimumWidth);
    }

    /// <summary>
    /// Values are read live from the detail by the delegate models, so a repaint shows changes
    /// without rebuilding rows.
    /// </summary>
    protected sealed override void details_DetailsChanged(object sender, EventArgs e) {
      Grid.Invalidate();
    }
    /// <summary>
    /// Marshals to the UI thread when raised elsewhere. The new block is inserted before the last
    /// LinesPerDetail rows, which hold the entry row, so it lands just above it. For example, 1
    /// header row, one line per detail and 2 details give 4 rows; index is 3, and the entry row
    /// moves to row 4. An index equal to HeaderRowsCount means there was no detail row yet, so this
    /// detail becomes the first.
    /// </summary>
    protected sealed override void OnDetailAdded(object sender, DetailEventArgs e) {
      if (InvokeRequired) {
        Invoke(new MethodInvoker(() => OnDetailAdded(sender, e)));
        return;
      }
      base.OnDetailAdded(sender, e);
      Grid.Rows.SuspendLayout();
      var index = Grid.Rows.Count - LinesPerDetail;
      Grid.Rows.InsertRange(index, LinesPerDetail);
      if (index == HeaderRowsCount) {
        GetFirstDetail(e.Detail);
      }
      CreateDetailRow(e.Detail, ref index);
      Grid.Rows.ResumeLayout();
    }
    /// <summary>
    /// Removes each recorded row still in the grid. It relies on RowInfo.Index following the row's
    /// current position and being -1 once the row is gone, so earlier removals that shift rows up
    /// do not break later ones.
    /// </summary>
    protected sealed override void OnDetailRemoved(object sender, DetailEventArgs e) {
      if (Grid.InvokeRequired) {
        Grid.Invoke(new MethodInvoker(() => OnDetailRemoved(sender, e)));
        return;
      }
      base.OnDetailRemoved(sender, e);
      if (_detailRows.ContainsKey(e.Detail)) {
        foreach(var rowInfo in _detailRows[e.Detail]) {
          if ( rowInfo.Index != -1 ) {
            // The first detail row sits right after the headers; losing it tells subclasses which
            // detail now comes first, or none.
            if ( rowInfo.Index == HeaderRowsCount ) {
              Grid.Rows.Remove(rowInfo.Index);
              // After the removal, another detail whose row has moved up to HeaderRowsCount is the
              // new first one; null is passed when none matches.
              GetFirstDetail(_detailRows.Keys.FirstOrDefault(d => d != e.Detail && _detailRows[d].Any(r => r.Index == HeaderRowsCount)));
              continue;
            }
            Grid.Rows.Remove(rowInfo.Index);
          }
        }
      }
    }

    /// <summary>
    /// Hooks called before the base cells are built. CreateDetailRow and CreateOptionalRow get the
    /// block's first row so subclasses can fill their own columns, and GetFirstDetail learns which
    /// detail, if any, sits first.
    /// </summary>
    protected virtual void CreateDetailRow(IDetail detail, int index) { }
    protected virtual void GetFirstDetail(IDetail detail) { }
    protected virtual void CreateOptionalRow(int index) { }

    #endregion
    #region Properties

    /// <summary>
    /// Rows spanned by the delete button cell; subclasses may set it apart from LinesPerDetail.
    /// </summary>
    protected virtual int DeleteCellRowSpan { get { return 1; } }

    #endregion
    #endregion
    #region Private Access

    #region Methods

    /// <summary>
    /// Builds one detail's block starting at index and advances index by LinesPerDetail, so the
    /// caller's next block follows it. The subclass hook runs first, then the block's rows are
    /// recorded for later removal.
    /// </summary>
    private void CreateDetailRow(IDetail detail, ref int index) {
      CreateDetailRow(detail, index);
      if (! _detailRows.ContainsKey(detail)) {
        _detailRows.Add(detail, new List<RowInfo>());
      }
      for(int i = 0; i < LinesPerDetail; ++i) {
        _detailRows[detail].Add(Grid.Rows[index + i]);
      }
      var deleteController = new SourceGrid3.Cells.Controllers.Button();
      // Removes the detail from the list only after a Yes answer in a warning dialog.
      deleteController.Executed += (sender, e) => {
        if (MessageBox.Show("Êtes-vous certain de vouloir supprimer cette ligne de détail?", "Suppression d'une ligne de détail",
              MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
          Details.Remove(detail);
        }
      };
      var mouseController = new SourceGrid3.Cells.Controllers.MouseCursor(Cursors.Hand, true);
      var baseConfigurator = new ObjectConfigurator<ICell>(cell => {
        cell.View = GridsStyle.RowView;
        cell.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
      });
      var configurator = new ObjectConfigurator<ICell>(baseConfigurator, cell => {
        cell.Editor = TextEditor;
      });
      ICell dcell;
      Grid[index, DeleteColumn] = dcell = new SourceGrid3.Cells.Real.Button() {
        Image = GridsStyle.DeleteImage,
        View = SourceGrid3.Cells.Views.Button.Default
      };
      var configurator2 = new ObjectConfigurator<ICell>(baseConfigurator, cell => {
        cell.View = GridsStyle.RowView;
        cell.RowSpan = DeleteCellRowSpan;
        cell.AddController(deleteController);
        cell.AddController(mouseController);
      });
      configurator2.Configure(dcell);
      Grid[index, GrandLivreColumn] = dcell = new Cell();
      configurator.Configure(dcell, cell => {
        // The Delete key in the G-L cell sets the code to an empty string.
        cell.AddController(new Commons.SourceGridExtensions.Cells.Controllers.KeyDownController(Keys.Delete, () => {
          detail.CodeGL = string.Empty;
        }));
        // Getter and setter bind the cell two-way to the detail, so edits write straight into
        // CodeGL.
        cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<string>(() => detail.CodeGL, value => detail.CodeGL = value);
        cell.RowSpan = LinesPerDetail;
      });
      Grid[index, DescriptionColumn] = dcell = new Cell();
      configurator.Configure(dcell, cell => {
        cell.Model.ValueModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<string>(() => detail.Description, value => detail.Description = value);
        cell.RowSpan = LinesPerDetail;
      });
      index += LinesPerDetail;
    }

    /// <summary>
    /// Builds the entry row after the subclass hook and fills only cells that are still null,
    /// keeping any the hook placed. Its description and G-L cells show fixed placeholder text, and
    /// typing a value creates a new detail carrying it: as Description through CreateDetail(value),
    /// or as CodeGL set on a detail made by CreateDetail(). Other empty columns get unselectable
    /// blank cells.
    /// </summary>
    private void CreateOptionalRow(ref int index) {
      CreateOptionalRow(index);
      var descriptionModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<string>(() => "Description");
      var codeGlModel = new Commons.SourceGridExtensions.Cells.Models.DelegateModel<string>(() => "Code GL");
      descriptionModel.ValueChanged += (sender, e) => Details.CreateDetail(e.Value);
      codeGlModel.ValueChanged += (sender, e) => Details.CreateDetail().CodeGL = e.Value;
      var configurator = new ObjectConfigurator<ICell>(cell => {
        cell.View = GridsStyle.RowView;
        cell.AddController(Unselectable.Default);
        cell.RowSpan = LinesPerDetail;
      });
      var configurator2 = new ObjectConfigurator<ICell>(cell => {
        cell.Editor = TextEditor;
        cell.View = GridsStyle.OptionalRowView;
        cell.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
        cell.Model.ValueModel = descriptionModel;
        cell.RowSpan = LinesPerDetail;
      });
      var configurator3 = new ObjectConfigurator<ICell>(cell => {
        cell.Editor = TextEditor;
        cell.View = GridsStyle.OptionalRowView;
        cell.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
        cell.Model.ValueModel = codeGlModel;
        cell.RowSpan = LinesPerDetail;
      });
      for (int i = 0; i < LinesPerDetail; ++i) {
        for (int j = 0; j < ColumnsCount; ++j) {
          ICell cell;
          if (Grid[index+i, j] == null) {
            if (j != DescriptionColumn && j != GrandLivreColumn) {
              Grid[index+i, j] = cell = new Cell();
              configurator.Configure(cell);
            } else if (j == DescriptionColumn) {
              Grid[index+i, j] = cell = new Cell();
              configurator2.Configure(cell);
            } else {
              Grid[index + i, j] = cell = new Cell();
              configurator3.Configure(cell);
            }
          }
        }
      }
      index += LinesPerDetail;
    }

    #endregion
    #endregion
    #region Dispose

    /// <summary>
    /// Disposes the designer components only when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // DetailsGrid
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "DetailsGrid";
      this.ResumeLayout(false);

    }

    #endregion
    #endregion
  }
}
