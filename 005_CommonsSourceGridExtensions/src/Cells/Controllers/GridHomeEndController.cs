/*
 * Replaces grid keyboard navigation: Home and End move focus to the first or last focusable row in
 * the current column, or to the first or last row that takes focus when no cell is active.
 * PageDown and PageUp scroll one page and then keep focus at the same screen spot. Every search
 * tries Selection.Focus row by row and accepts a row only when the call succeeds and an active
 * position results. Fixed rows are never targets.
 */
using System;
using System.Windows.Forms;
using SourceGrid3;

namespace Commons.SourceGridExtensions.Cells.Controllers
{
    public class GridHomeEndController : SourceGrid3.Cells.Controllers.ControllerBase
    {
        /// <summary>
        /// Shared instance. The class has no fields, so one instance can serve every cell.
        /// </summary>
        public static readonly GridHomeEndController Default = new GridHomeEndController();

        public override void OnKeyDown(CellContext sender, KeyEventArgs e)
        {
            base.OnKeyDown(sender, e);
            // Without a grid there is nothing to scroll or focus, so the key is ignored after base
            // handling.
            if (null==sender.Grid)
            {
                return;
            }
            switch (e.KeyCode)
            {
                // Home and End react whatever modifiers are held.
                case Keys.Home:
                    ScrollHome(sender.Grid);
                    break;
                case Keys.End:
                    ScrollEnd(sender.Grid);
                    break;
                case Keys.PageDown:
                    // Only Shift may accompany the key. Shift+PageDown is handled, but
                    // Ctrl+PageDown is masked to a nonzero value and falls through.
                    if ((e.Modifiers & ~Keys.Shift) == 0)
                    {
                        PageDown(sender.Grid);
                    }
                    break;
                case Keys.PageUp:
                    if ((e.Modifiers & ~Keys.Shift) == 0)
                    {
                        PageUp(sender.Grid);
                    }
                    break;
            }
        }

        private static void ScrollHome(GridVirtual grid)
        {
            // Searching starts below the fixed header rows. For example, with FixedRows 1 and
            // active cell (5,2), Home tries (1,2), then (2,2), and so on until a focus succeeds.
            int rowindex = grid.FixedRows;
            var target = grid.Selection.ActivePosition;
            if (target != Position.Empty)
            {
                while (rowindex < grid.Rows.Count)
                {
                    var pos = new Position(rowindex, target.Column);
                    if (grid.Selection.Focus(pos) && (grid.Selection.ActivePosition != Position.Empty))
                        break;
                    ++rowindex;
                }
            }
            else
            {
                
                // With no active cell there is no column to keep, so whole rows are tried.
                while (rowindex < grid.Rows.Count)
                {
                    if (grid.Selection.FocusRow(rowindex) && (grid.Selection.ActivePosition != Position.Empty))
                        break;
                    ++rowindex;
                }
            }
            // Scrolling happens after focus moves, whether or not the search found a row.
            grid.CustomScrollPageUp();
        }

        private static void ScrollEnd(GridVirtual grid)
        {
            // Searches upward from the last row and stops at the fixed-row boundary.
            int rowindex = grid.Rows.Count - 1;
            var target = grid.Selection.ActivePosition;
            if (target != Position.Empty)
            {
                while (rowindex >= grid.FixedRows)
                {
                    var pos = new Position(rowindex, target.Column);
                    if (grid.Selection.Focus(pos) && (grid.Selection.ActivePosition != Position.Empty))
                        break;
                    --rowindex;
                }
            }
            else
            {
                while (rowindex >= grid.FixedRows)
                {
                    if (grid.Selection.FocusRow(rowindex) && (grid.Selection.ActivePosition != Position.Empty))
                        break;
                    --rowindex;
                }
                
            }
            grid.CustomScrollPageDown();
        }

        private static void PageDown(GridVirtual grid)
        {
            var actpos = grid.Selection.ActivePosition;
            // The top-left of the active cell on screen is remembered so the cell that lands under
            // that point after scrolling can be found.
            var actpoint = grid.PositionToDisplayRect(grid.Selection.ActivePosition).Location;
            int scroll_before = grid.VScrollBar.Value;
            grid.CustomScrollPageDown();
            int scroll_after = grid.VScrollBar.Value;

            var target = grid.PositionAtPoint(actpoint);
            int rowindex = target.Row;
            // Focus is moved only if the scrollbar actually moved and a different, real cell now
            // sits under the remembered point.
            if ((scroll_before != scroll_after) && (target != actpos) && (target!=Position.Empty))
            {
                while (rowindex < grid.Rows.Count)
                {
                    var pos = new Position(rowindex, actpos.Column);
                    if (grid.Selection.Focus(pos) && (grid.Selection.ActivePosition != Position.Empty))
                        break;
                    ++rowindex;
                }
                // If no row from there down would take focus, the previous position is focused
                // again.
                if (grid.Selection.ActivePosition == Position.Empty)
                {
                    grid.Selection.Focus(actpos);
                }
                // The loop leaves rowindex equal to Rows.Count when nothing was found, which skips
                // ShowCell.
                if (rowindex < grid.Rows.Count)
                {
                    grid.ShowCell(new Position(rowindex, actpos.Column));
                }
            }
            else
            {
                // When the page could not scroll, PageDown behaves like End within the current
                // column.
                rowindex = grid.Rows.Count - 1;
                while (rowindex >= grid.FixedRows)
                {
                    var pos = new Position(rowindex, actpos.Column);
                    if (grid.Selection.Focus(pos) && (grid.Selection.ActivePosition != Position.Empty))
                        break;
                    --rowindex;
                }
            }
        }

        private static void PageUp(GridVirtual grid)
        {
            var actpos = grid.Selection.ActivePosition;
            var actpoint = grid.PositionToDisplayRect(grid.Selection.ActivePosition).Location;
            int scroll_before = grid.VScrollBar.Value;
            grid.CustomScrollPageUp();
            int scroll_after = grid.VScrollBar.Value;

            var target = grid.PositionAtPoint(actpoint);
            int rowindex = target.Row;
            // Mirror of PageDown: it searches upward from the cell under the remembered point and
            // stops at the fixed rows.
            if ((scroll_before != scroll_after) && (target!=Position.Empty) && (target != actpos))
            {
                while (rowindex >= grid.FixedRows)
                {
                    var pos = new Position(rowindex, actpos.Column);
                    if (grid.Selection.Focus(pos) && (grid.Selection.ActivePosition != Position.Empty))
                        break;
                    --rowindex;
                }
                if (grid.Selection.ActivePosition == Position.Empty)
                {
                    grid.Selection.Focus(actpos);
                }
                if (rowindex >= grid.FixedRows)
                {
                    grid.ShowCell(new Position(rowindex, actpos.Column));
                }
            }
            else
            {
                // When the page could not scroll, PageUp behaves like Home within the current
                // column.
                rowindex = grid.FixedRows;
                while (rowindex < grid.Rows.Count)
                {
                    var pos = new Position(rowindex, actpos.Column);
                    if (grid.Selection.Focus(pos) && (grid.Selection.ActivePosition != Position.Empty))
                        break;
                    ++rowindex;
                }
            }
        }
    }
}
