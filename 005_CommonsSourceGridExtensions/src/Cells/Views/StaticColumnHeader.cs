using System.Windows.Forms;
using DevAge.Drawing;
using DevAge.Drawing.VisualElements;
using SourceGrid3;
using SourceGrid3.Cells.Views;

namespace Commons.SourceGridExtensions.Cells.Views;

public class StaticColumnHeader : SourceGrid3.Cells.Views.ColumnHeader
{
    /// <summary>
    /// One shared instance that the static header cells assign as their view.
    /// </summary>
    public static readonly StaticColumnHeader Default = new StaticColumnHeader();

    public StaticColumnHeader() { }
}
