using System.Drawing;
using System.Windows.Forms;
using DevAge.Drawing;
using SourceGrid3;

namespace Commons.SourceGridExtensions;

/// <summary>
/// The grids list controls
/// </summary>
public class ListGrid : FullWidthGrid
{
    public ListGrid()
    {
        this.SetupSelection();
    }

    /// <summary>
    /// Selection is one whole row at a time, with a translucent highlight colour and no border.
    /// </summary>
    public void SetupSelection()
    {
        Selection selection = this.Selection;
        selection.SelectionMode = GridSelectionMode.Row;
        // The mode is already set on the line above, so this check only guards the styling that
        // follows.
        if (selection != null)
        {
            selection.EnableMultiSelection = false;
            // make the focus look like the focus color because even when it does update it looks a little rough
            selection.FocusBackColor = Color.FromArgb(64, SystemColors.Highlight);
            // The highlight looks the same whether or not the grid has focus.
            selection.BackColor = selection.FocusBackColor;
            RectangleBorder border = selection.Border;
            // The border is a struct value, so it is changed on a copy and then assigned back.
            border.SetWidth(0);
            selection.Border = border;
        }

        this.BackColor = Color.White;
    }
}
