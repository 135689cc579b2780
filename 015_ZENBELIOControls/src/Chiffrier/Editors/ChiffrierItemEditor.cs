using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using SourceGrid3.Cells.Editors;
using PreviewKeyDownEventArgs = System.Windows.Forms.PreviewKeyDownEventArgs;

namespace ZENBELIO.Controls.Chiffrier.Editors
{
  public class ChiffrierItemEditor : EditorControlBase
  {
    private const int NEAR_PADDING = 0;
    private const int FAR_PADDING = 2;
    private const int NO_PADDING = 0;
    private const int TOP_PADDING = 2;
    private const int BOTTOM_PADDING = 0;

    private ChiffrierItemTextBox editor;

    /// <summary>
    /// Gets or sets the choice of items displayed by the auto complete menu
    /// </summary>
    public IEnumerable<IChiffrierItem> ChiffrierItems
    {
      get { return editor.ChiffrierItems; }
      set { editor.ChiffrierItems = value; }
    }

    /// <summary>
    /// Gets the last ledger value selected from the ChiffrierItems property
    /// </summary>
    public IChiffrierItem SelectedItem
    {
      get { return editor.SelectedItem; }
      set { editor.SelectedItem = value; }
    }

    public ChiffrierItemEditor()
      : base(typeof (string))
    {
      // The text box is made at once: its items and selection are set before any edit starts.
      _ = Control;
    }

    protected override Control CreateControl()
    {
      Panel p = new Panel();
      // The text box sits in a panel with 2 px of top padding. Focus entering the panel is passed
      // on to the text box.
      editor = new ChiffrierItemTextBox();
      
      p.Controls.Add(editor);
      
      p.Padding = new Padding(NO_PADDING,TOP_PADDING,NO_PADDING,BOTTOM_PADDING);

      editor.Dock = DockStyle.Fill;
      
      p.Enter += (sender, e) =>
        {
          editor.Focus();
        };

      return p;
    }

    /// <summary>
    /// Text that exactly matches (case-sensitive) an item's NoSousLigneComplet is returned as
    /// typed. Otherwise the last selected item's NoLigne is returned. With neither, the result is
    /// an empty string.
    /// </summary>
    public override object GetEditedValue()
    {
      if (!string.IsNullOrEmpty(editor.Text))
      {
        IChiffrierItem ledgerItem = editor.ChiffrierItems.FirstOrDefault(c => c.NoSousLigneComplet == editor.Text);

        if (ledgerItem != null)
        {
          return editor.Text;
        }
      }

      // handle string.Empty case when user click away or Enter/Return into an element not matching any ledgers or subledgers
      if (editor.SelectedItem != null)
      {
        return editor.SelectedItem.NoLigne;
      }
      
      return string.Empty;
    }

    public override void SendCharToEditor(char key)
    {
      // be sure to not send a cached last selected ledger when a user is trying to find by key stroke
      editor.SelectedItem = null;

      editor.Text = key.ToString();
      // The caret goes after the typed character so that further keystrokes append to it.
      editor.SelectionStart = editor.Text.Length;
    }

    public override void SetEditValue(object editValue)
    {
      // an edit starts with no choice: the ledger selected in the previous edit is not sent again
      editor.SelectedItem = null;

      // Any value that is not a string shows as empty text.
      editor.Text = editValue as string ?? string.Empty;
    }
  }
}
