using System.Windows.Forms;
using SourceGrid3;
using SourceGrid3.Cells.Controllers;

namespace Commons.SourceGridExtensions.Cells.Controllers
{
    /// <summary>
    /// Allow copy past of cell.
    /// Each cell must add this controller specifically
    /// You should add that controller to the editable cell   
    /// </summary>
    public class ClipboardController : ControllerBase
    {
        /// <summary>
        /// Ctrl+C copies the displayed text, Ctrl+X copies it then clears the cell, and Ctrl+V
        /// parses the clipboard text through the cell's editor.
        /// </summary>
        public override void OnKeyDown(CellContext sender, KeyEventArgs e)
        {
            base.OnKeyDown(sender, e);

            if ((e.Modifiers & Keys.Control) == Keys.Control)
            {
                //not the best codng for structure but it should be simple
                switch (e.KeyCode)
                {
                    case Keys.C:
                        if (!string.IsNullOrEmpty(sender.GetDisplayText()))
                            Clipboard.SetText(sender.GetDisplayText());
                        break;
                    case Keys.X:
                        if (!string.IsNullOrEmpty(sender.GetDisplayText()))
                            Clipboard.SetText(sender.GetDisplayText());
                        // Cut clears the cell even when there was no text to copy.
                        if ((sender.Cell.Editor != null) && (sender.Cell.Editor.EnableEdit))
                            sender.Cell.Editor.ClearCell(sender);
                        sender.Grid.Invalidate();
                        break;
                    case Keys.V:
                        // Paste needs an editor with editing enabled; text that the editor cannot
                        // parse is ignored and the value is left unchanged.
                        if ((sender.Cell.Editor != null) && (sender.Cell.Editor.EnableEdit))
                            try
                            {
                                object parsedValue;
                                // Exceptions from reading the clipboard or setting the value are
                                // swallowed, so a failed paste leaves the cell as it was.
                                if(sender.Cell.Editor.IsValidObject(Clipboard.GetText(), out parsedValue))
                                    sender.Cell.Model.ValueModel.SetValue(sender, parsedValue);
                                sender.Grid.Invalidate();
                            }
                            catch
                            {
                                //can only parse if data is valid
                            }
                        break;
                }
            }
        }
    }
}
