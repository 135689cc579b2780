/*
 * Keeps cells in hidden rows or columns from receiving focus, meaning rows of height zero or
 * columns of width zero.
 */
using System;
using System.Windows.Forms;
using SourceGrid3.Cells.Controllers;

namespace Commons.SourceGridExtensions.Cells.Controllers
{
    public class UnfocussableHiddenController: ControllerBase
    {
        /// <summary>
        /// Shared instance. The controller holds no state, so cells can share it.
        /// </summary>
        public static readonly UnfocussableHiddenController Default = new UnfocussableHiddenController();

        public UnfocussableHiddenController()
        {
        }

        /// <summary>
        /// Called when a cell can receive the focus
        /// </summary>
        public override bool CanReceiveFocus(SourceGrid3.CellContext sender, System.EventArgs e)
        {
            // Row and column sizes are read only on a Grid. Any other grid type always allows
            // focus.
            if (!(sender.Grid is SourceGrid3.Grid))
            {
                return true;    
            }
            var grid = (SourceGrid3.Grid) sender.Grid;
            var pos = sender.Position;
            // Both sizes must be nonzero. A cell in a visible row but a zero-width column still
            // cannot take focus.
            return (grid.Rows[pos.Row].Height != 0) && (grid.Columns[pos.Column].Width != 0);
        }
    }
}
