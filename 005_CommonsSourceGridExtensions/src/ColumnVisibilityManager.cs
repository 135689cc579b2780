/*
 * Hides columns by setting their width to 0 and remembers each previous width, keyed by column
 * instance rather than by Equals, so that showing a column again restores it.
 */
using System.Collections.Generic;
using SourceGrid3;

namespace Commons.SourceGridExtensions;

public class ColumnVisibilityManager
{
    private readonly HashSet<ColumnInfo> _columnInfos;
    private readonly Dictionary<ColumnInfo, int> _columnHeights;

    public ColumnVisibilityManager()
    {
        _columnInfos = new HashSet<ColumnInfo>(ReferenceEqualityComparer<ColumnInfo>.Default);
        _columnHeights = new Dictionary<ColumnInfo, int>(ReferenceEqualityComparer<ColumnInfo>.Default);
    }

    public void SetVisible(ColumnInfo column, bool visible)
    {
        // Hiding an already hidden column keeps the first saved width, and showing a column this
        // manager never hid does nothing. Example: width 80 becomes 0 and then 80 again.
        if (!visible && _columnInfos.Add(column))
        {
            _columnHeights.Add(column, column.Width);
            column.Width = 0;
        }
        else if (visible && _columnInfos.Remove(column))
        {
            column.Width = _columnHeights[column];
            _columnHeights.Remove(column);
        }
    }

    public bool IsRowVisible(ColumnInfo column)
    {
        return column.Width != 0 && !_columnInfos.Contains(column);
    }
}
