/*
 * Shows a context menu on right mouse down and calls an overridable hook on double click, so
 * subclasses can fill the menu and choose a default action.
 */
using System.Drawing;
using System.Windows.Forms;
using SourceGrid3;
using SourceGrid3.Cells.Controllers;

namespace Commons.SourceGridExtensions.Cells.Controllers
{
    public class ContextMenuController : ControllerBase
    {
        /// <summary>
        /// Created once per controller and reused for every popup. Cells that share this controller
        /// also share the menu.
        /// </summary>
        private readonly ContextMenu _menu;

        public ContextMenuController()
        {
            _menu = new ContextMenu();
        }

        public override void OnMouseDown(CellContext sender,MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);
            if (e.Button == MouseButtons.Right)
            {
                // Runs before every popup so a subclass can rebuild the items for the clicked
                // cell. The base implementation adds nothing.
                PrepareMenu(_menu);
                // e.X and e.Y are placed relative to the grid control, which becomes the menu's
                // owner.
                _menu.Show(sender.Grid, new Point(e.X,e.Y));
            }
        }

        public override void OnDoubleClick(CellContext sender, System.EventArgs e)
        {
            base.OnDoubleClick(sender, e);
            // Called after the base handling on every double click. It does nothing unless a
            // subclass overrides it.
            ShowFirstItem();
        }

        protected virtual void PrepareMenu(ContextMenu menu)
        {
        }

        protected virtual void ShowFirstItem()
        {
        }
    }


}
