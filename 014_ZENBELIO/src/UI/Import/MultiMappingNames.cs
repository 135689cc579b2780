/*
 * An empty user control: its constructor only runs InitializeComponent, which creates the
 * component container and sets font scaling, and Dispose releases that container before the base
 * disposal.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENBELIO.UI.Import
{
  using ZENBELIO.Core.ImportExport.Import.TrialBalance;
  using SourceGrid3;
  using SourceGrid3.Cells.Controllers;
  using SourceGrid3.Cells;
  using Commons;
  using ZENBELIO.Controls.Chiffrier;
  using Commons.SourceGridExtensions;


  public class MultiMappingNames : UserControl
  {
    private IContainer components;


    public MultiMappingNames()
    {
      InitializeComponent();
    }


    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }
  }
}
