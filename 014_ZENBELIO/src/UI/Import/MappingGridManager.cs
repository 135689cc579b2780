/*
 * Fills a SourceGrid with one row per imported trial-balance item, below three fixed header rows,
 * showing the item's GL code, description, debit, credit, destination and a state icon, and lets
 * the user pick or clear a destination. Edits go through the import task (AddOrReplace,
 * Mapping.Remove or an in-place change to the mapping); afterwards the affected row's destination
 * text and state icon are rewritten and MappingChanged is raised. Destination labels are looked up
 * in the chiffrier and cached per ItemMapping, and the edit paths drop the cache entry so the next
 * lookup recomputes it. The import task's own MappingChanged events refresh rows too, but only
 * once a grid has been assigned through Grid.
 */
using System;
using SourceGrid3.Cells.Models;
using ZENBELIO.Controls.Chiffrier;
using System.Collections.Generic;
using Commons.FormManagement;
using ZENBELIO.Core.ImportExport.Import.TrialBalance;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;


namespace ZENBELIO.UI.Import
{
  using System.Linq;
  using System.Windows.Forms;
  using Commons;
  using Controls.Chiffrier.Editors;
  using DevAge.Drawing;
  using Properties;
  using SourceGrid3;
  using SourceGrid3.Cells;
  using SourceGrid3.Cells.Controllers;
  using SourceGrid3.Cells.Real;
  using SourceGrid3.Cells.Views;
  using Commons.SourceGridExtensions.Cells.Controllers;
  using Style.Grids;
  using Grid = SourceGrid3.Grid;
  using Cell = SourceGrid3.Cells.Real.Cell;
  using ColumnHeader = SourceGrid3.Cells.Real.ColumnHeader;


  public class MappingGridManager
  {
    readonly ImportTask importTask;
    readonly IFormManager formManager;
    /// <summary>
    /// Rows 0 to 2 are headers, so item i sits in grid row i + 3.
    /// </summary>
    const int HeaderRowCount = 3;
    const int GridColumnCount = 6;
    readonly IChiffrierManager chiffrierManager;
    /// <summary>
    /// Column indexes of the six columns, shared by the header setup, ResizeColumns and every row.
    /// </summary>
    const int GridCompteCell = 0;
    const int GridDescriptionCell = 1;
    const int GridDebitCell = 2;
    const int GridCreditCell = 3;
    const int GridDestinationCell = 4;
    const int GridStateCell = 5;
    Grid grid;
    readonly CustomEvents destinationCellEventsController;
    HashSet<ItemMapping> itemMappingCache = new HashSet<ItemMapping>();
    /// <summary>
    /// One editor shared by every destination cell; its SelectedItem is read whenever any
    /// destination edit ends.
    /// </summary>
    readonly ChiffrierItemEditor chiffrierItemEditor = new ChiffrierItemEditor();
    /// <summary>
    /// Holds the label computed for each ItemMapping; accessed under a lock and cleared entry by
    /// entry when a mapping changes.
    /// </summary>
    readonly Dictionary<ItemMapping, string> itemMappingDestinationCache = new Dictionary<ItemMapping, string>();
    readonly Commons.Objects.Initialize<ICell> cellView = new Commons.Objects.Initialize<ICell>(GridInitializers.View(SourceGrid3.Cells.Views.Cell.Default));



    /// <summary>
    /// Subscribes to the task at once, so task-side mapping changes reach this class even before a
    /// grid exists; in that case they are ignored.
    /// </summary>
    public MappingGridManager(ImportTask importTask, IChiffrierManager chiffrierManager, IFormManager formManager)
    {
      this.importTask = importTask;
      this.formManager = formManager;
      this.importTask.MappingChanged += this.ImportTaskMappingChanged;
      this.destinationCellEventsController = new CustomEvents();
      this.destinationCellEventsController.DoubleClick += this.DestinationCellEventsControllerDoubleClick;
      this.chiffrierManager = chiffrierManager;

      // prefetch des items possibles
      if (chiffrierManager != null)
      {
        // The choice list holds items that are both ISousLigne and regularisable, plus lignes that
        // allow dynamic sub-lines. Without a chiffrier manager the editor gets no items.
        this.chiffrierItemEditor.ChiffrierItems = chiffrierManager.Chiffrier.GetItems(
          ChiffrierItemFlags.SousLignes | ChiffrierItemFlags.LignesOptionelles,
          c => (c is ISousLigne && c is Data.Chiffrier.Regularisations.IRegularisable) || (c is ILigne && ((ILigne)c).AllowDynamic)
          );
      }
    }



    public Grid Grid
    {
      get
      {
        return this.grid;
      }
      set
      {
        this.SetGrid(value);
      }
    }



    public event EventHandler MappingChanged;
    protected void OnMappingChanged()
    {
      if (this.MappingChanged != null)
      {
        this.MappingChanged(this, EventArgs.Empty);
      }
    }



    /// <summary>
    /// Row is MappingIndex plus the header rows, so mapping index 0 refreshes grid row 3. The cache
    /// entry is removed first so GetDestinationText recomputes the label instead of returning the
    /// stale one.
    /// </summary>
    void ImportTaskMappingChanged(object sender, MappingChangedEventArgs e)
    {
      if (this.grid != null)
      {
        this.itemMappingDestinationCache.Remove(e.ItemMapping);
        this.grid[e.MappingIndex + HeaderRowCount, GridDestinationCell].Value = this.GetDestinationText(e.ItemMapping);
        this.grid[e.MappingIndex + HeaderRowCount, GridStateCell].Value = GetStateImage(this.importTask.GetItemState(e.ItemMapping.ImportItemID));
      }
    }



    /// <summary>
    /// Returns the cached label for this mapping object, or computes and stores it. A null mapping
    /// yields an empty string and is not cached.
    /// </summary>
    string GetDestinationText(ItemMapping itemMapping)
    {
      if (itemMapping == null)
      {
        return string.Empty;
      }
      var destinationText = string.Empty;
      lock (this.itemMappingDestinationCache)
      {
        if (this.itemMappingDestinationCache.TryGetValue(itemMapping, out destinationText))
        {
          return destinationText;
        }
        destinationText = this.GetDestinationTextHelper(itemMapping);
        this.itemMappingDestinationCache.Add(itemMapping, destinationText);
      }
      return destinationText;
    }



    /// <summary>
    /// Finds the chiffrier item whose full sous-ligne number equals the mapping's Destination. When
    /// none matches, the mapping's Destination is cleared as a side effect and an empty label is
    /// returned.
    /// </summary>
    string GetDestinationTextHelper(ItemMapping itemMapping)
    {
      if (itemMapping == null || string.IsNullOrEmpty(itemMapping.Destination))
      {
        return string.Empty;
      }

      ILigne ligne = null;
      ISousLigne sousligne = null;
      var chiffrierItem = this.chiffrierManager.Chiffrier.GetItems(ChiffrierItemFlags.LignesOptionelles | ChiffrierItemFlags.LignesAvecSousLignes | ChiffrierItemFlags.SousLignes,
                                                 c => c.NoSousLigneComplet == itemMapping.Destination).FirstOrDefault();
      if (chiffrierItem == null)
      {
        itemMapping.Destination = string.Empty;
        return string.Empty;
      }

      if (chiffrierItem is ILigne)
        ligne = (ILigne)chiffrierItem;
      else if (chiffrierItem is ISousLigne)
      {
        sousligne = (ISousLigne)chiffrierItem;
        ligne = sousligne.Ligne;
      }

      // A plain ligne. Dynamic lignes show "NoLigne - LibelleOriginal" followed by the prompt to
      // create a new line; other lignes show their current Libelle.
      if (sousligne == null && ligne != null)
      {
        if (ligne.AllowDynamic)
        {
          return ligne.NoLigne + " - " + ligne.LibelleOriginal + "(Créer une nouvelle ligne...)";
        }
        return ligne.NoLigne + " - " + ligne.Libelle;
      }
      if (sousligne != null)
      {
        // A sous-ligne under a non-dynamic ligne is labelled with its parent ligne. The exception
        // is SousLigneAcImmo, which, like sous-lignes of dynamic lignes, shows its own full number
        // and label.
        if (!sousligne.Ligne.AllowDynamic && !(sousligne is SousLigneAcImmo))
        {
          return sousligne.Ligne.NoLigne + " - " + sousligne.Ligne.Libelle;
        }
        return sousligne.NoSousLigneComplet + " - " + sousligne.Libelle;
      }
      return string.Empty;
    }



    /// <summary>
    /// Setting null only forgets the grid. Otherwise the rows are cleared, the headers rebuilt and
    /// one row appended per task item in order, with layout suspended while the rows are added.
    /// </summary>
    void SetGrid(Grid newGrid)
    {
      this.grid = newGrid;
      if (newGrid != null)
      {
        newGrid.SuspendLayout();
        newGrid.Rows.Clear();

        this.SetupGrid();

        grid.Rows.SuspendLayout();
        foreach (Item item in this.importTask.Items)
        {
          this.InsertItemIntoGrid(item);
        }
        grid.Rows.ResumeLayout();

        this.ResizeColumns();

        newGrid.ResumeLayout();
      }
    }



    /// <summary>
    /// Also hooks Resize so the column widths follow the grid's size.
    /// </summary>
    void SetupGrid()
    {
      if (grid != null)
      {
        // Each header cell spans all three fixed rows (HeaderRowCount).
        this.grid.Redim(HeaderRowCount, GridColumnCount);
        this.grid.FixedRows = HeaderRowCount;

        this.ResizeColumns();
        SourceGridStyler.ApplySelectionStyle(grid, SourceGridStyler.DefaultSelectionStyle);

        grid[0, GridCompteCell] = new ColumnHeader("Code GL");
        grid[0, GridCompteCell].RowSpan = HeaderRowCount;
        grid[0, GridCompteCell].View.TextAlignment = ContentAlignment.TopCenter;
        grid[0, GridDescriptionCell] = new ColumnHeader("Description");
        grid[0, GridDescriptionCell].RowSpan = HeaderRowCount;
        grid[0, GridDescriptionCell].View.TextAlignment = ContentAlignment.TopCenter;
        // The debit and credit headers show the task totals two lines below the caption, within
        // the three-row span.
        grid[0, GridDebitCell] = new ColumnHeader("Débit" + "\r\n\r\n" + this.importTask.TotalDebit);
        grid[0, GridDebitCell].RowSpan = HeaderRowCount;
        grid[0, GridDebitCell].View.TextAlignment = ContentAlignment.TopCenter;
        grid[0, GridCreditCell] = new ColumnHeader("Crédit" + "\r\n\r\n" + this.importTask.TotalCredit);
        grid[0, GridCreditCell].RowSpan = HeaderRowCount;
        grid[0, GridCreditCell].View.TextAlignment = ContentAlignment.TopCenter;
        grid[0, GridDestinationCell] = new ColumnHeader("Destination");
        grid[0, GridDestinationCell].RowSpan = HeaderRowCount;
        grid[0, GridDestinationCell].View.TextAlignment = ContentAlignment.TopCenter;
        grid[0, GridStateCell] = new ColumnHeader();
        grid[0, GridStateCell].RowSpan = HeaderRowCount;
        grid[0, GridStateCell].View.TextAlignment = ContentAlignment.TopCenter;

        this.grid.Controller.AddController(GridHomeEndController.Default);
        this.grid.Controller.AddController(UnfocussableHiddenController.Default);
        this.grid.Resize += this.GridResize;
      }
    }



    void GridResize(object sender, EventArgs e)
    {
      this.ResizeColumns();
    }



    /// <summary>
    /// The GL code, debit and credit columns (the last two 15 px wider than the amount width) and
    /// the state column (the state icon's width) get fixed widths. The rest is split evenly between
    /// description and destination: with 301 px left, each gets 150, and integer division drops one
    /// pixel.
    /// </summary>
    void ResizeColumns()
    {
      var displayWidth = this.grid.DisplayRectangle.Width;
      // Each assignment also yields the width it sets, and that width is subtracted from the
      // remaining display width.
      displayWidth -= this.grid.Columns[GridCompteCell].Width = GridsStyle.MontantColumnWidth;
      displayWidth -= this.grid.Columns[GridDebitCell].Width = GridsStyle.MontantColumnWidth + 15;

      displayWidth -= this.grid.Columns[GridCreditCell].Width = GridsStyle.MontantColumnWidth + 15;
      displayWidth -= this.grid.Columns[GridStateCell].Width = Resources.Unassigned.Width;

      this.grid.Columns[GridDescriptionCell].Width = displayWidth / 2;
      this.grid.Columns[GridDestinationCell].Width = displayWidth / 2;
    }



    /// <summary>
    /// Appends one row at the end. rowIndex is taken before the insert, so the first item lands on
    /// row 3, just below the headers. The handlers below capture this rowIndex, which stays valid
    /// as long as rows are only appended.
    /// </summary>
    void InsertItemIntoGrid(Item item)
    {
      var rowIndex = this.grid.RowsCount;
      grid.Rows.Insert(this.grid.RowsCount);

      var endEditEventController = new CustomEvents();
      // Runs when the destination editor closes. With no selection, nothing is mapped; otherwise a
      // new mapping keyed by the item's ledger code replaces any previous one in the task.
      endEditEventController.EditEnded += (sender, e) =>
      {
        var selectedItem = this.chiffrierItemEditor.SelectedItem;
        if (selectedItem == null)
          return;

        //Handle the destination : Update le mapping des items
        var itemMapping = new ItemMapping
        {
          ImportItemID = item.LedgerBookCode,
          NoLigne = selectedItem.NoLigne,
          Destination = selectedItem.NoSousLigneComplet,
        };

        this.importTask.AddOrReplace(itemMapping);
        this.grid[rowIndex, GridStateCell].Value = GetStateImage(this.importTask.GetItemState(itemMapping.ImportItemID));
        this.grid[rowIndex, GridDestinationCell].Value = this.GetDestinationText(itemMapping);
        // Moves focus to the next item's destination cell except on the last row, so items can be
        // mapped one after another.
        if (rowIndex < HeaderRowCount + this.importTask.Items.Count - 1)
        {
          this.grid[rowIndex + 1, GridDestinationCell].Focus();
        }
        this.OnMappingChanged();
      };


      // 1. Le code GL
      var compteCell = new Cell();
      grid[rowIndex, GridCompteCell] = compteCell;
      this.cellView.Get(compteCell,
        GridInitializers.Model<string>(() => item.LedgerBookCode)
      );

      // 2. La description
      var descriptionCell = new Cell();
      grid[rowIndex, GridDescriptionCell] = descriptionCell;
      this.cellView.Get(descriptionCell,
        GridInitializers.Model<string>(() => item.Description)
      );

      // 3. Le débit
      var debitCell = new Cell();
      grid[rowIndex, GridDebitCell] = debitCell;
      this.cellView.Get(debitCell,
        GridInitializers.Model<Montant>(() => item.Debit)
      );

      // 4. Le crédit
      var creditCell = new Cell();
      grid[rowIndex, GridCreditCell] = creditCell;
      this.cellView.Get(creditCell,
        GridInitializers.Model<Montant>(() => item.Credit)
      );

      // 5. La destination
      var destinationCell = new Cell();
      grid[rowIndex, GridDestinationCell] = destinationCell;
      this.cellView.Get(destinationCell,
        GridInitializers.Model<string>(() =>
                               {
                                 // The displayed destination is read from the task's current
                                 // mapping for the item, through the cached label.
                                 var itemMapping = this.importTask.Mapping.Get(item);
                                 if (itemMapping == null)
                                   return string.Empty;
                                 return this.GetDestinationText(itemMapping);
                               }),
        GridInitializers.Editor(this.chiffrierItemEditor),
        GridInitializers.Controller(endEditEventController),
        GridInitializers.Controller(
          new KeyDownController(Keys.Delete, () =>
                                             {
                                               // Delete reverts the mapping to the last imported
                                               // one when there is one, and otherwise removes it;
                                               // it then refreshes the state icon and drops the
                                               // stale cached label.
                                               var imported = this.importTask.Mapping.Get(item);
                                               var lastMapped = this.importTask.LastImportedMapping.Get(item);
                                               if (imported != null)
                                               {
                                                 if (lastMapped != null)
                                                 {
                                                   imported.NoLigne = lastMapped.NoLigne;
                                                   imported.Destination = lastMapped.Destination;
                                                 }
                                                 else
                                                 {
                                                   this.importTask.Mapping.Remove(imported);
                                                 }
                                                 this.grid[rowIndex, GridStateCell].Value =
                                                   GetStateImage(this.importTask.GetItemState(item));
                                                 lock (this.itemMappingDestinationCache)
                                                 {
                                                   this.itemMappingDestinationCache.Remove(imported);
                                                 }
                                               }

                                               // The cell shows the last imported destination, or
                                               // is emptied when there was none.
                                               this.grid[rowIndex, GridDestinationCell].Value = lastMapped != null
                                                 ? this.GetDestinationText(lastMapped)
                                                 : null;

                                               this.OnMappingChanged();
                                             })
          )
      );

      // 6. Le status
      var stateCell = new SourceGrid3.Cells.Real.Image();
      grid[rowIndex, GridStateCell] = stateCell;
      this.cellView.Get(stateCell,
        GridInitializers.Model<System.Drawing.Image>(() => GetStateImage(this.importTask.GetItemState(item)))
      );
    }

    /// <summary>
    /// Missing and Assigned have their own icons; any other state shows the unassigned icon.
    /// </summary>
    static System.Drawing.Image GetStateImage(BVImportItemState state)
    {
      switch (state)
      {
        case BVImportItemState.Missing:
          return Resources.Missing;

        case BVImportItemState.Assigned:
          return Resources.Assigned;

        default:
          return Resources.Unassigned;
      }
    }



    /// <summary>
    /// Lets the user choose a chiffrier item in a form and writes its numbers into the existing
    /// mapping of the task item at the clicked row index. It then invalidates that mapping's cached
    /// label. Cancelling the form changes nothing.
    /// </summary>
    void DestinationCellEventsControllerDoubleClick(object sender, EventArgs e)
    {
      var item = this.formManager.SelectOne<IChiffrierItem>();
      if (item != null)
      {
        var position = ObjectUtils.Cast<CellContext>(sender).Position;
        var importItem = this.importTask.Items[position.Row];
        var itemMapping = this.importTask.Mapping.Get(importItem);
        itemMapping.Destination = item.NoSousLigneComplet;
        itemMapping.NoLigne = item.NoLigne;
        lock (this.itemMappingDestinationCache)
        {
          this.itemMappingDestinationCache.Remove(itemMapping);
        }
      }
    }
  }
}
