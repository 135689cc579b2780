/*
 * Applies SourceGrid styling. Style objects hold colors, borders and modes, and static helpers
 * copy them onto a grid's selection or onto header cells. The default styles are read-only fields,
 * but their properties can still be set, so changing them affects every later caller that passes
 * them in.
 */
using System.Drawing;

using DevAge.Drawing;

using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Views;

using GridSelectionMode = SourceGrid3.GridSelectionMode;
using RectangleBorder = DevAge.Drawing.RectangleBorder;
using GridSelection = SourceGrid3.Selection;

namespace ZENBELIO.Style.Grids {

    public static class SourceGridStyler {

        /// <summary>
        /// Row mode selects whole rows. The focused color has alpha 128 of 255 (about half opaque)
        /// and the unfocused one alpha 48 (about 19%), so the selection shows stronger while the
        /// grid has focus.
        /// </summary>
        public static readonly SourceGridSelectionStyle DefaultSelectionStyle = new SourceGridSelectionStyle {
            SelectionMode = GridSelectionMode.Row,
            EnableMultiSelection = false,
            SelectionBorder = RectangleBorder.NoBorder,
            SelectionFocusBackColor = Color.FromArgb(128, Color.SteelBlue),
            SelectionBackColor = Color.FromArgb(48, Color.SteelBlue)
        };

        /// <summary>
        /// Mode and multi-selection are written through grid.Selection directly. Border and colors
        /// are copied only when the captured selection is non-null.
        /// </summary>
        public static void ApplySelectionStyle(Grid grid, SourceGridSelectionStyle selectionStyle) {
            GridSelection gridSelection = grid.Selection;
            grid.Selection.SelectionMode = selectionStyle.SelectionMode;
            grid.Selection.EnableMultiSelection = selectionStyle.EnableMultiSelection;
            if (gridSelection != null) {
                gridSelection.Border = selectionStyle.SelectionBorder;
                gridSelection.FocusBackColor = selectionStyle.SelectionFocusBackColor;
                gridSelection.BackColor = selectionStyle.SelectionBackColor;
            }
        }

        public static readonly SourceGridHeaderStyle DefaultHeaderStyle = new SourceGridHeaderStyle() {
            BackColor = Color.SteelBlue,
            TextColor = Color.White,
            Border = RectangleBorder.NoBorder,
            TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter,
            WordWrap = true
        };

        /// <summary>
        /// Adds the Unselectable controller so the header cell cannot be selected, then assigns a
        /// view. Returns the same cell so calls can be chained.
        /// </summary>
        public static ICell ApplyHeaderStyle(ICell cell, SourceGridHeaderStyle headerStyle) {
            cell.AddController(Unselectable.Default);
            IView view = headerStyle.View;
            // Without a prepared View, a new Cell view is built on every call, so each header cell
            // gets its own view instance.
            if (view == null) {
                SourceGrid3.Cells.Views.Cell headerView = new SourceGrid3.Cells.Views.Cell();
                headerView.BackColor = headerStyle.BackColor;
                headerView.ForeColor = headerStyle.TextColor;
                headerView.Border = headerStyle.Border;
                headerView.TextAlignment = headerStyle.TextAlignment;
                headerView.WordWrap = headerStyle.WordWrap;
                view = headerView;
            }
            cell.View = view;
            return cell;
        }

    }

    public class SourceGridHeaderStyle {

        public Color BackColor { get; set; }

        public Color TextColor { get; set; }

        public RectangleBorder Border { get; set; }

        public DevAge.Drawing.ContentAlignment TextAlignment { get; set; }

        public bool WordWrap { get; set; }

        /// <summary>
        /// Internal, so only this assembly can supply a prebuilt view, which makes ApplyHeaderStyle
        /// ignore the other properties.
        /// </summary>
        internal IView View { get; set; }

    }

    public class SourceGridSelectionStyle {

        public GridSelectionMode SelectionMode { get; set; }

        public bool EnableMultiSelection { get; set; }

        public RectangleBorder SelectionBorder { get; set; }

        public Color SelectionFocusBackColor { get; set; }

        public Color SelectionBackColor { get; set; }

    }

}
