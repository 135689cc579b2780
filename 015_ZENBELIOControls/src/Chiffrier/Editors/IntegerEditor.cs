/*
 * Edits integer grid cells through a text box. Text counts as valid only when int.TryParse accepts
 * it. Left and Right are passed to the grid's preview key handling instead of the text box.
 * Incoming values are converted by parsing their string form.
 */
using System.Windows.Forms;
using DevAge.ComponentModel;
using DevAge.Windows.Forms;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Editors;
using SourceGridEditorTextBoxBase = DevAge.Windows.Forms.TextBoxBase;
using Commons.SourceGridExtensions.Cells.Editors;
using SourceGrid3.Cells.Views;

namespace ZENBELIO.Controls.Chiffrier.Editors
{
  public class IntegerEditor : TextBoxXEditor
  {
    public IntegerEditor()
      : base(typeof (int))
    {
    }

    /// <summary>
    /// Accepts "-42" but rejects "4.2", an empty string, or a number outside the Int32 range.
    /// </summary>
    protected override bool Validate(string p)
    {
      int i;
      return int.TryParse(p, out i);
    }

    protected override void EditorPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Left:
        case Keys.Right:
          this.InvokePreviewKeyDown(e);
          break;
        default:
          base.EditorPreviewKeyDown(sender, e);
          break;
      }
    }

    #region TextBoxXEditor Members

    public override object GetEditedValue()
    {
      // int.Parse throws on text that is not a valid int.
      return int.Parse(base.Value);
    }

    protected override void OnConvertingObjectToValue(ConvertingObjectEventArgs e)
    {
      // A null value cannot convert. Otherwise "7" or 7 both become the int 7 with status
      // Completed, and anything else ends with Error.
      if (e.Value == null)
      {
        e.ConvertingStatus = ConvertingStatus.Error;
        return;
      }
      else
      {
        e.ConvertingStatus = ConvertingStatus.Converting;
      }

      int i;
      if ( int.TryParse(e.Value.ToString(), out i) )
      {
        e.Value = i;
        e.ConvertingStatus = ConvertingStatus.Completed;
        return;
      }

      e.ConvertingStatus = ConvertingStatus.Error;
    } 
    
    #endregion
  }
}
