/*
 * Hides rows by setting their height to 0 and keeps each previous height, keyed by the row object
 * itself, so that showing the row restores it.
 */
using System.Collections.Generic;
using SourceGrid3;

namespace Commons.SourceGridExtensions;

public class RowVisibilityManager
{
    private readonly HashSet<RowInfo> _rowInfos;
    private readonly Dictionary<RowInfo, int> _rowHeights;

    public RowVisibilityManager()
    {
        _rowInfos = new HashSet<RowInfo>(ReferenceEqualityComparer<RowInfo>.Default);
        _rowHeights = new Dictionary<RowInfo, int>(ReferenceEqualityComparer<RowInfo>.Default);
    }

    public void SetVisible(RowInfo row, bool visible)
    {
        // Hiding twice keeps the first saved height, and showing a row never hidden here does
        // nothing. Example: height 20 becomes 0 and then 20 again.
        if (!visible && _rowInfos.Add(row))
        {
            _rowHeights.Add(row, row.Height);
            row.Height = 0;
        }
        else if (visible && _rowInfos.Remove(row))
        {
            row.Height = _rowHeights[row];
            _rowHeights.Remove(row);
        }
    }

    public bool IsRowVisible(RowInfo row)
    {
        // True only when the row's height is nonzero and this manager has not hidden it.
        return row.Height != 0 && !_rowInfos.Contains(row);
    }
}
