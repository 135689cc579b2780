// Stands in for SourceGrid3.Cells.Views (cell views: background, border, image and text drawing, measuring),
// written from the project's calls.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevAge.Drawing;
using ContentAlignment = DevAge.Drawing.ContentAlignment;

namespace SourceGrid3.Cells.Views
{
    /// <summary>Draws and measures a cell.</summary>
    public interface IView
    {
        Color BackColor { get; set; }
        Color ForeColor { get; set; }
        Font Font { get; set; }
        RectangleBorder Border { get; set; }
        ContentAlignment TextAlignment { get; set; }
        bool WordWrap { get; set; }
        /// <summary>True when the view draws the selection border itself, so the grid does not.</summary>
        bool OwnerDrawSelectionBorder { get; set; }
        void DrawCell(CellContext cellContext, PaintEventArgs e, Rectangle rectangle);
        Font GetDrawingFont(GridVirtual grid);
        Size Measure(CellContext cellContext, Size maxLayoutArea);
    }

    /// <summary>Background, then content, then border; the content is the cell's text.</summary>
    public class ViewBase : IView, ICloneable
    {
        public static readonly Padding TextPadding = new Padding(2, 1, 2, 1);

        public ViewBase()
        {
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            Border = RectangleBorder.NoBorder;
            TextAlignment = ContentAlignment.MiddleLeft;
        }

        public ViewBase(ViewBase other) : this()
        {
            if (other == null) return;
            BackColor = other.BackColor;
            ForeColor = other.ForeColor;
            Font = other.Font;
            Border = other.Border;
            TextAlignment = other.TextAlignment;
            WordWrap = other.WordWrap;
            OwnerDrawSelectionBorder = other.OwnerDrawSelectionBorder;
        }

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public RectangleBorder Border { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public bool WordWrap { get; set; }
        public bool OwnerDrawSelectionBorder { get; set; }

        public virtual Font GetDrawingFont(GridVirtual grid) => Font ?? grid?.Font ?? Control.DefaultFont;

        public virtual void DrawCell(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
        {
            DrawCell_Background(cellContext, e, rectangle);
            DrawCell_Content(cellContext, e, ContentRectangle(rectangle));
            DrawCell_Border(cellContext, e, rectangle);
        }

        protected Rectangle ContentRectangle(Rectangle rectangle)
        {
            var r = Border.GetContentRectangle(rectangle);
            return Rectangle.FromLTRB(r.Left + TextPadding.Left, r.Top + TextPadding.Top, r.Right - TextPadding.Right, r.Bottom - TextPadding.Bottom);
        }

        protected virtual void DrawCell_Background(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
        {
            if (BackColor.A == 0) return;
            using (var brush = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(brush, rectangle);
        }

        protected virtual void DrawCell_Content(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
        {
            DrawText(cellContext, e.Graphics, rectangle, cellContext.GetDisplayText(), ForeColor);
        }

        protected void DrawText(CellContext cellContext, Graphics g, Rectangle rectangle, string text, Color color)
        {
            if (string.IsNullOrEmpty(text) || rectangle.Width <= 0 || rectangle.Height <= 0) return;
            using (var brush = new SolidBrush(color))
            using (var format = Utilities.StringFormat(TextAlignment, WordWrap))
                g.DrawString(text, GetDrawingFont(cellContext.Grid), brush, rectangle, format);
        }

        protected virtual void DrawCell_Border(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
        {
            Border.Draw(e.Graphics, rectangle);
        }

        /// <summary>Size the cell needs for its text within maxLayoutArea (width 0 = unlimited), borders and padding included.</summary>
        public virtual Size Measure(CellContext cellContext, Size maxLayoutArea)
        {
            var extra = new Size(Border.Left.Width + Border.Right.Width + TextPadding.Horizontal,
                                 Border.Top.Width + Border.Bottom.Width + TextPadding.Vertical);
            string text = cellContext.GetDisplayText();
            if (string.IsNullOrEmpty(text)) text = " ";
            int width = maxLayoutArea.Width > 0 ? Math.Max(1, maxLayoutArea.Width - extra.Width) : 100000;
            using (var bitmap = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bitmap))
            using (var format = Utilities.StringFormat(TextAlignment, WordWrap))
            {
                var size = g.MeasureString(text, GetDrawingFont(cellContext.Grid), WordWrap ? width : 100000, format);
                return new Size((int)Math.Ceiling(size.Width) + extra.Width, (int)Math.Ceiling(size.Height) + extra.Height);
            }
        }

        public virtual object Clone() => MemberwiseClone();
    }

    /// <summary>The ordinary cell view: an optional image (from the cell's Image model) and the text.</summary>
    public class Cell : ViewBase
    {
        public static readonly Cell Default = new Cell();

        public Cell() { ImageAlignment = ContentAlignment.MiddleLeft; }

        public Cell(Cell other) : base(other)
        {
            ImageAlignment = other?.ImageAlignment ?? ContentAlignment.MiddleLeft;
        }

        public ContentAlignment ImageAlignment { get; set; }

        protected override void DrawCell_Content(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
        {
            var image = cellContext.Cell == null ? null
                : (cellContext.Cell.Model.FindModel(typeof(Models.Image)) as Models.Image)?.GetImage(cellContext);
            if (image != null)
            {
                var imageRect = Utilities.Align(rectangle, image.Size, ImageAlignment);
                e.Graphics.DrawImage(image, imageRect);
                if (Utilities.IsLeft(ImageAlignment)) rectangle = Rectangle.FromLTRB(imageRect.Right + 2, rectangle.Top, rectangle.Right, rectangle.Bottom);
                else if (Utilities.IsRight(ImageAlignment)) rectangle = Rectangle.FromLTRB(rectangle.Left, rectangle.Top, imageRect.Left - 2, rectangle.Bottom);
            }
            base.DrawCell_Content(cellContext, e, rectangle);
        }
    }

    /// <summary>Header look: control colour, bold-less text, a darker line at the right and bottom.</summary>
    public class ColumnHeader : Cell
    {
        public new static readonly ColumnHeader Default = new ColumnHeader();

        public ColumnHeader()
        {
            BackColor = SystemColors.Control;
            ForeColor = SystemColors.ControlText;
            TextAlignment = ContentAlignment.MiddleCenter;
            var line = new DevAge.Drawing.Border(SystemColors.ControlDark, 1);
            Border = new RectangleBorder(DevAge.Drawing.Border.NoBorder, line, DevAge.Drawing.Border.NoBorder, line);
        }

        public ColumnHeader(ColumnHeader other) : base(other) { }
    }

    /// <summary>A check box (checked when the value is true) followed by the cell's caption.</summary>
    public class CheckBox : Cell
    {
        public new static readonly CheckBox Default = new CheckBox();

        public CheckBox() { CheckBoxAlignment = ContentAlignment.MiddleCenter; }

        public CheckBox(CheckBox other) : base(other)
        {
            CheckBoxAlignment = other?.CheckBoxAlignment ?? ContentAlignment.MiddleCenter;
        }

        public ContentAlignment CheckBoxAlignment { get; set; }

        protected override void DrawCell_Content(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
        {
            bool isChecked = cellContext.Value is bool b && b;
            var box = Utilities.Align(rectangle, new Size(13, 13), CheckBoxAlignment);
            ControlPaint.DrawCheckBox(e.Graphics, box, isChecked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Normal | ButtonState.Flat);
            string caption = (cellContext.Cell as Real.CheckBox)?.Caption;
            if (!string.IsNullOrEmpty(caption))
                DrawText(cellContext, e.Graphics, Rectangle.FromLTRB(box.Right + 3, rectangle.Top, rectangle.Right, rectangle.Bottom), caption, ForeColor);
        }
    }

    /// <summary>Text drawn as a hyperlink: blue and underlined.</summary>
    public class Link : Cell
    {
        public new static readonly Link Default = new Link();

        public Link() { ForeColor = Color.Blue; }

        public Link(Link other) : base(other) { }

        private Font _font, _underlined;

        public override Font GetDrawingFont(GridVirtual grid)
        {
            var font = base.GetDrawingFont(grid);
            if (font.Underline) return font;
            if (!ReferenceEquals(font, _font)) { _font = font; _underlined = new Font(font, font.Style | FontStyle.Underline); }
            return _underlined;
        }
    }

    /// <summary>Cell drawn as a push button with its text centred.</summary>
    public class Button : Cell
    {
        public new static readonly Button Default = new Button();

        public Button()
        {
            BackColor = SystemColors.Control;
            TextAlignment = ContentAlignment.MiddleCenter;
        }

        public Button(Button other) : base(other) { }

        protected override void DrawCell_Background(CellContext cellContext, PaintEventArgs e, Rectangle rectangle)
        {
            ControlPaint.DrawButton(e.Graphics, rectangle, ButtonState.Normal);
        }
    }
}
