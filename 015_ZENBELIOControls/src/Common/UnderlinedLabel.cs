/*
 * Label that paints a horizontal gradient line under its text, fading from the panel text colour
 * to fully transparent across the control's width.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DevComponents.DotNetBar;

namespace ZENBELIO.Controls.Common
{
    public class UnderlinedLabel : LabelX
    {
        public UnderlinedLabel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.TextChanged += UnderlinedLabel_TextChanged;
        }

        /// <summary>
        /// Forces a repaint after the text changes so the custom underline is drawn again together
        /// with the new text.
        /// </summary>
        private void UnderlinedLabel_TextChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Alpha 0 at the right end makes the line fade out over the width of the client
            // rectangle.
            using (Brush pen = new LinearGradientBrush(this.ClientRectangle, ColorScheme.PanelText, Color.FromArgb(0, ColorScheme.PanelText), LinearGradientMode.Horizontal))
            {
                using (var myPen = new Pen(pen))
                {
                    // Drawn on the bottom pixel row of the control.
                    e.Graphics.DrawLine(myPen, 0, this.ClientRectangle.Height - 1, this.Width, this.ClientRectangle.Height - 1);
                }
            }
        }
    }
}
