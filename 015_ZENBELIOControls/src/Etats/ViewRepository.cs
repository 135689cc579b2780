/*
 * Builds and caches SourceGrid cell views from report styles, so each style is turned into a font,
 * colours, text alignment and borders only once. GetView picks one of four caches by the editable
 * and checkbox flags and builds a view on a miss. An editable view is derived from the read-only
 * view of the same style, which is built and cached first. Read-only views take the style's
 * background and borders, while editable ones get a white background and make zero-width borders
 * visible. Returned views are shared, so every cell asking with the same style and flags gets the
 * same instance.
 */
using System.Collections.Generic;
using System.Drawing;
using SourceGrid3.Cells.Views;
using DevAge.Drawing;
using ContentAlignment = DevAge.Drawing.ContentAlignment;

namespace ZENBELIO.Controls.Etats
{
    #region ViewRepository
    internal class ViewRepository
    {
        /// <summary>
        /// Each cache is keyed by style, so lookups depend on how the style type defines equality
        /// and hashing.
        /// </summary>
        private readonly Dictionary<ZENBELIO.Documents.Etats.Styles.Style, IView> _views;
        private readonly Dictionary<ZENBELIO.Documents.Etats.Styles.Style, IView> _viewsCheckbox;
        private readonly Dictionary<ZENBELIO.Documents.Etats.Styles.Style, IView> _editableViews;
        private readonly Dictionary<ZENBELIO.Documents.Etats.Styles.Style, IView> _editableViewsCheckbox;

        internal ViewRepository()
        {
            _views = new Dictionary<ZENBELIO.Documents.Etats.Styles.Style, IView>();
            _viewsCheckbox = new Dictionary<ZENBELIO.Documents.Etats.Styles.Style, IView>();
            _editableViews = new Dictionary<ZENBELIO.Documents.Etats.Styles.Style, IView>();
            _editableViewsCheckbox = new Dictionary<ZENBELIO.Documents.Etats.Styles.Style, IView>();
        }

        public IView GetView(ZENBELIO.Documents.Etats.Styles.Style style, bool editable, bool isCheckbox)
        {
            IView v;
            // Picks the cache for the flag pair; for example, editable = true and isCheckbox =
            // false selects _editableViews.
            var collection = isCheckbox ? (editable ? _editableViewsCheckbox : _viewsCheckbox) : (editable ? _editableViews : _views);
            if (!collection.TryGetValue(style, out v))
                collection.Add(style, v = editable ? BuildEditableView(style, GetView(style, false, isCheckbox), isCheckbox) : BuildView(style, isCheckbox));
            return v;
        }

        private static IView BuildView(ZENBELIO.Documents.Etats.Styles.Style style, bool isCheckbox)
        {
            // Non-checkbox views are border views that may draw a second bottom line when the
            // style's bottom border is double-dashed.
            var view = isCheckbox ? (IView)new CheckBox() : new DoubleLineBorderView(style.BottomBorder.DoubleDash);
            // Always Tahoma at 1.5 points below the style's size, so a 10-point style gives 8.5
            // points. A style size of 1.5 points or less gives a non-positive size, which the Font
            // constructor rejects.
            view.Font = new Font("Tahoma", style.Font.SizeInPoints - 1.5f, style.FontStyle);
            view.ForeColor = style.Color;

            if (view is Cell)
                (view as Cell).ImageAlignment = ContentAlignment.MiddleLeft;
            if (view is CheckBox)
                (view as CheckBox).CheckBoxAlignment = ContentAlignment.MiddleLeft;

            // The vertical flags are tested in the order Haut, Centre, Bas, and the first that is
            // set wins. Within each branch, the horizontal flags are tested in the order Bord,
            // Droite, Gauche, Centre. If no tested flag matches, TextAlignment keeps the view's
            // default.
            if ((style.VerticalAlignement & ZENBELIO.Documents.Etats.Styles.VerticalAlignement.Haut) == ZENBELIO.Documents.Etats.Styles.VerticalAlignement.Haut)
            {
                if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Bord) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Bord)
                    view.TextAlignment = ContentAlignment.TopLeft;
                else if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Droite) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Droite)
                    view.TextAlignment = ContentAlignment.TopCenter;
                else if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Gauche) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Gauche)
                    view.TextAlignment = ContentAlignment.TopLeft;
                else if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Centre) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Centre)
                    view.TextAlignment = ContentAlignment.TopRight;
            }
            else if ((style.VerticalAlignement & ZENBELIO.Documents.Etats.Styles.VerticalAlignement.Centre) == ZENBELIO.Documents.Etats.Styles.VerticalAlignement.Centre)
            {
                if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Bord) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Bord)
                    view.TextAlignment = ContentAlignment.MiddleLeft;
                else if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Droite) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Droite)
                    view.TextAlignment = ContentAlignment.MiddleCenter;
                else if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Gauche) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Gauche)
                    view.TextAlignment = ContentAlignment.MiddleLeft;
                else if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Centre) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Centre)
                    view.TextAlignment = ContentAlignment.MiddleRight;
            }
            else if ((style.VerticalAlignement & ZENBELIO.Documents.Etats.Styles.VerticalAlignement.Bas) == ZENBELIO.Documents.Etats.Styles.VerticalAlignement.Bas)
            {
                if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Bord) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Bord)
                    view.TextAlignment = ContentAlignment.MiddleLeft;
                else if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Droite) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Droite)
                    view.TextAlignment = ContentAlignment.BottomCenter;
                else if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Gauche) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Gauche)
                    view.TextAlignment = ContentAlignment.BottomLeft;
                else if ((style.HorizontalAlignement & ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Centre) == ZENBELIO.Documents.Etats.Styles.HorizontalAlignement.Centre)
                    view.TextAlignment = ContentAlignment.BottomRight;
            }

            view.Border = GetBorder(style, false);
            view.BackColor = ConvertToGridColor(style.BackColor);
            view.WordWrap = true;
            return view;
        }

        private static Color ConvertToGridColor(Color color)
        {
            // Both fully transparent black (all four components zero) and Color.White are shown as
            // LightSteelBlue, so non-editable cells with no real background stand out from
            // editable ones, which are white.
            if ((color.A == 0 && color.R == 0 && color.G == 0 && color.B == 0) || color == Color.White)
                return Color.LightSteelBlue;
            return color;
        }

        private static IView BuildEditableView(ZENBELIO.Documents.Etats.Styles.Style style, IView view, bool isCheckbox)
        {
            // Copies the read-only view through the copy constructors, then replaces only the
            // border and background.
            var cell = isCheckbox ? (IView)new CheckBox(view as CheckBox) : new Cell(view as Cell);
            cell.Border = GetBorder(style, true);
            cell.BackColor = Color.White;
            return cell;
        }

        private class DoubleLineBorderView : Cell
        {
            private readonly bool _doubleBottom;

            public DoubleLineBorderView(bool doubleBottom)
            {
                _doubleBottom = doubleBottom;
            }

            public DoubleLineBorderView(Cell source, bool doubleBottom)
                : base(source)
            {
                _doubleBottom = doubleBottom;
            }

            /// <summary>
            /// Draws the ordinary border first, so the extra bottom line is painted over it.
            /// </summary>
            protected override void DrawCell_Border(SourceGrid3.CellContext cellContext, System.Windows.Forms.PaintEventArgs e, Rectangle p_ClientRectangle)
            {
                base.DrawCell_Border(cellContext, e, p_ClientRectangle);

                if (_doubleBottom)
                    Utilities.DrawBorderDoubleBottom(e.Graphics, p_ClientRectangle, Border);
            }
        }

        private static RectangleBorder GetBorder(ZENBELIO.Documents.Etats.Styles.Style style, bool forEditable)
        {
            return new RectangleBorder(GetBorderLine(forEditable, style.TopBorder),
                                       GetBorderLine(forEditable, style.BottomBorder),
                                       GetBorderLine(forEditable, style.LeftBorder),
                                       GetBorderLine(forEditable, style.RightBorder));
        }

        private static Border GetBorderLine(bool forEditable, ZENBELIO.Documents.Etats.Styles.BorderLineStyle border)
        {
            // Only for editable views, a zero-width line becomes a 1-pixel solid light gray line
            // so the cell outline stays visible. Otherwise the style's colour and dash style are
            // kept, and the width is truncated to an int, so 2.5 becomes 2.
            return new Border(forEditable && border.Width == 0 ? Color.LightGray : border.Color,
                              forEditable && border.Width == 0 ? 1 : (int)border.Width,
                              forEditable && border.Width == 0 ? System.Drawing.Drawing2D.DashStyle.Solid : border.DashStyle);
        }
    } 
    #endregion
}
