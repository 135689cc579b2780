using System;
using System.Linq;
using System.Windows.Forms;
using SourceGrid3;

namespace Commons.SourceGridExtensions;

/// <summary>
/// This grid ensures that the last non-empty column takes all the width available when there is enough room
/// for the client to see the whole grid without any kind of scrolling.
/// </summary>
public class FullWidthGrid : Grid
{
    public FullWidthGrid()
    {
        // Every event that can change the total width or the set of columns resizes the last
        // column again.
        this.Resize += this.AutoSizeLastColumn;
        this.Columns.ColumnWidthChanged += this.AutoSizeLastColumn;
        this.Columns.ColumnsAdded += this.AutoSizeLastColumn;
        this.Columns.ColumnsRemoved += this.AutoSizeLastColumn;
    }

    /// <summary>
    /// Sets the last non-null column to the width the other columns leave free. Example: width 500,
    /// scrollbar 17, other columns 100 and 150, so the last column gets 233.
    /// </summary>
    private void AutoSizeLastColumn(object sender, EventArgs e)
    {
        if (this.Columns.Count == 0)
        {
            return;
        }

        ColumnInfo column;
        {
            int i = this.Columns.Count - 1;
            ColumnInfo lastColumn;
            // skip over empty column entries
            do
            {
                column = lastColumn = this.Columns[i--];
            }
            while (lastColumn == null && i >= 0);
        }

        if (column == null)
        {
            return;
        }

        int remainingWidth = this.Width;
        if (this.VScrollBarVisible)
        {
            // Space taken by the vertical scrollbar is not available to the columns.
            remainingWidth -= SystemInformation.VerticalScrollBarWidth;
        }

        remainingWidth = Enumerable.Cast<ColumnInfo>(this.Columns).Where(otherColumn => otherColumn != null && otherColumn != column).Aggregate(remainingWidth, (current, otherColumn) => current - otherColumn.Width);

        // When the other columns are wider than the grid, the width is clamped to 0 rather than
        // going negative.
        column.Width = remainingWidth < 0 ? 0 : remainingWidth;
    }
}
