/*
 * Returns a Cell view built from the original, whose border sides come from the given border
 * wherever that border sets them.
 */
using DevAge.Drawing;
using SourceGrid3.Cells.Views;

namespace Commons.SourceGridExtensions.Cells.Views;

public static class ViewExtensions
{
    public static IView AddBorder(this IView originalView, RectangleBorder border)
    {
        Cell view = new Cell(originalView as Cell);
        RectangleBorder original = originalView.Border;
        // A side of width 0 counts as unset, so the original side is kept. A border with only a
        // bottom width of 1 changes just the bottom edge.
        Border left = border.Left.Width == 0 ? original.Left : border.Left;
        Border right = border.Right.Width == 0 ? original.Right : border.Right;
        Border top = border.Top.Width == 0 ? original.Top : border.Top;
        Border bottom = border.Bottom.Width == 0 ? original.Bottom : border.Bottom;
        view.Border = new RectangleBorder(top, bottom, left, right);
        return view;
    }
}
