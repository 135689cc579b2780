using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZENBELIO.Controls.Lettres
{
    /// <summary>
    /// Thin strip drawn above a paragraph that starts on a new page: a dashed line across the
    /// control's width, at mid height.
    /// </summary>
    public class PageBreakLine : Control
    {
        public PageBreakLine()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dash })
            {
                var y = Height / 2;
                e.Graphics.DrawLine(pen, 0, y, Width, y);
            }
        }
    }
}
