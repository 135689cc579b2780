/*
 * Hosts a single full-width grid and hands it to a MappingGridManager built from the import task.
 * The manager fills and edits that grid, while this control only relays the manager's
 * MappingChanged notifications to its own subscribers. The grid is bound in OnLoad, once
 * InitializeComponent has created it.
 */
namespace ZENBELIO.UI.Import
{
  using Commons.FormManagement;
  using Commons.SourceGridExtensions;
  using Core.Managers;
  using SourceGrid3;
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using Core.ImportExport.Import.TrialBalance;


  public class MappingEditor : UserControl
  {
    readonly IChiffrierManager chiffrierManager;
    readonly MappingGridManager gridManager;
    readonly IFormManager formManager;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    IContainer components;
    FullWidthGrid grid;



    /// <summary>
    /// Used by the designer: both managers stay null, so OnLoad binds nothing.
    /// </summary>
    public MappingEditor()
    {
      // Required for Windows Form Designer support
      InitializeComponent();
    }



    public event EventHandler MappingChanged;
    protected void OnMappingChanged(object sender, EventArgs e)
    {
      if (MappingChanged != null)
      {
        // Relays the sender it received, which is the grid manager and not this control.
        MappingChanged(sender, e);
      }
    }



    /// <summary>
    /// InitializeComponent must run before the manager is built; the grid itself is handed over
    /// only later, in OnLoad.
    /// </summary>
    public MappingEditor(ImportTask importTask, IChiffrierManager chiffrierManager, IFormManager formManager)
    {
      this.formManager = formManager;
      this.chiffrierManager = chiffrierManager;
      InitializeComponent();
      this.gridManager = new MappingGridManager(importTask, this.chiffrierManager, this.formManager);
      this.gridManager.MappingChanged += this.OnMappingChanged;
    }



    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Assigning Grid makes the manager clear and repopulate it. Without a chiffrier manager,
      // including under the designer constructor, the grid stays empty.
      if (this.chiffrierManager != null)
      {
        this.gridManager.Grid = this.grid;
      }
    }



    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    void InitializeComponent()
    {
      this.grid = new FullWidthGrid();
      this.SuspendLayout();
      // 
      // grid
      // 
      this.grid.Dock = DockStyle.Fill;
      this.grid.GridToolTipActive = true;
      this.grid.Location = new System.Drawing.Point(0, 0);
      this.grid.Name = "grid";
      this.grid.SpecialKeys = GridSpecialKeys.Arrows | GridSpecialKeys.Tab | GridSpecialKeys.PageDownUp | GridSpecialKeys.Enter | GridSpecialKeys.Escape | GridSpecialKeys.Control | GridSpecialKeys.Shift;
      this.grid.Size = new System.Drawing.Size(531, 405);
      this.grid.StyleGrid = null;
      this.grid.TabIndex = 1;
      // 
      // MappingEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.grid);
      this.Name = "MappingEditor";
      this.Size = new System.Drawing.Size(531, 405);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
