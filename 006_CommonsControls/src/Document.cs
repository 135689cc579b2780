/*
 * Draws a page-like surface over a dark scrolling background. The Document holds a transparent
 * spacer whose padding forms the margin around a white, bordered page, and the page holds a
 * filling content panel that receives user controls. The page size and spacing setters both resize
 * the spacer so that the docked page comes out at the intended size. Resizing recentres the spacer
 * horizontally, painting adds a shadow, and a hidden zero-size marker in the content panel lets
 * callers scroll to a vertical offset.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Commons.Controls
{
    [Docking(DockingBehavior.Ask)]
    [Designer(typeof(DocumentDesigner))]
    [DefaultProperty("Content")]
    public class Document : UserControl
    {
        /// <summary>
        /// Hidden from the property grid because scrolling depends on it staying true, as
        /// InitializeComponent sets it.
        /// </summary>
        [Browsable(false)]
        public override bool AutoScroll { get => base.AutoScroll; set => base.AutoScroll = value; }
        
        /// <summary>
        /// Zero-size marker inside the content panel; ScrollToPositionY moves it and scrolls it
        /// into view to reach an arbitrary y offset.
        /// </summary>
        private readonly Panel scrollPanel;

        public Document()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the content panel; being zero-sized,
            // the marker occupies no visible area.
            scrollPanel = new Panel { Height = 0, Width = 0 };
            content.Controls.Add(scrollPanel);
        }

        /// <summary>
        /// Serialized as Content so the designer writes out the controls placed inside the panel;
        /// DocumentDesigner exposes this same panel for editing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Control Content => content;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Size PageSize
        {
            get => page.Size;
            set
            {
                // The page fills the spacer inside its padding, so adding the padding back makes
                // the page exactly the requested size; with the default 50 padding, 444x240 gives
                // a 544x340 spacer.
                spacer.Size = new Size(
                    value.Width + spacer.Padding.Left + spacer.Padding.Right,
                    value.Height + spacer.Padding.Top + spacer.Padding.Bottom);
                Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Padding PageSpacing {
            get => spacer.Padding;
            set
            {
                // Read before the padding changes, because new padding resizes the docked page;
                // the spacer is then resized so the page keeps its former size.
                var p_size = page.Size;
                spacer.Padding = value;
                spacer.Size = new Size(
                    p_size.Width + spacer.Padding.Left + spacer.Padding.Right,
                    p_size.Height + spacer.Padding.Top + spacer.Padding.Bottom);
                Invalidate();
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color PageBackCokor { get => page.BackColor; set => page.BackColor = value; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Padding PageMargins { get => page.Padding; set => page.Padding = value; }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Centres the spacer horizontally, clamping at 0 when the control is narrower than the
            // spacer so the page starts at the left and scrolls; width 644 with spacer 544 gives
            // left 50.
            spacer.Left = Math.Max(0, (Width - spacer.Width) / 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Fills a page-sized black rectangle offset 3 pixels right and down from the page's
            // position in this control's coordinates, visible as a shadow where the transparent
            // spacer shows this control's painting.
            e.Graphics.FillRectangle(Brushes.Black, new Rectangle(new Point(spacer.Location.X + page.Location.X + 3, spacer.Location.Y + page.Location.Y + 3), page.Size));
        }
        public void ScrollToPositionY(int y)
        {
            // Uses the private helper because the ScrollToControl override below no longer
            // scrolls.
            scrollPanel.Location = new Point(0, y);
            scrollControlIntoView(scrollPanel);
        }

        protected override Point ScrollToControl(Control activeControl)
        {
            // Returning the current position stops focus changes from auto-scrolling the view to
            // the focused child.
            return DisplayRectangle.Location;
        }
        /// <summary>
        /// Does the scrolling the override suppresses: it asks the base implementation for the
        /// position that shows the control, clears the user-has-scrolled flag and moves the display
        /// rectangle there.
        /// </summary>
        private void scrollControlIntoView(Control activeControl)
        {
            Rectangle clientRectangle = ClientRectangle;

            if (AutoScroll)
            {
                if (HScroll || VScroll)
                {
                    // Skipped for a null control or an empty client area, where no position can be
                    // computed.
                    if (activeControl != null && clientRectangle.Width > 0 && clientRectangle.Height > 0)
                    {
                        Point displayPosition = base.ScrollToControl(activeControl);
                        SetScrollState(ScrollStateUserHasScrolled, false);
                        SetDisplayRectLocation(displayPosition.X, displayPosition.Y);
                    }
                }
            }

            ScrollControlIntoView(activeControl);
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private Panel page;
        private ContentPanel content;
        private Panel spacer;

        private void InitializeComponent()
        {
            this.page = new System.Windows.Forms.Panel();
            this.content = new ContentPanel();
            this.spacer = new System.Windows.Forms.Panel();
            this.page.SuspendLayout();
            this.spacer.SuspendLayout();
            this.SuspendLayout();
            // 
            // page
            // 
            this.page.BackColor = System.Drawing.Color.White;
            this.page.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.page.Controls.Add(this.content);
            this.page.Dock = System.Windows.Forms.DockStyle.Fill;
            this.page.Location = new System.Drawing.Point(50, 50);
            this.page.Margin = new System.Windows.Forms.Padding(0);
            this.page.Name = "page";
            this.page.Padding = new System.Windows.Forms.Padding(10);
            this.page.Size = new System.Drawing.Size(444, 240);
            this.page.TabIndex = 1;
            // 
            // content
            // 
            this.content.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // spacer
            // 
            this.spacer.BackColor = System.Drawing.Color.Transparent;
            this.spacer.Controls.Add(this.page);
            this.spacer.Location = new System.Drawing.Point(0, 0);
            this.spacer.Name = "spacer";
            this.spacer.Padding = new System.Windows.Forms.Padding(50);
            this.spacer.Size = new System.Drawing.Size(544, 340);
            this.spacer.TabIndex = 2;
            // 
            // Document
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.spacer);
            this.Name = "Document";
            this.Size = new System.Drawing.Size(544, 340);
            this.page.ResumeLayout(false);
            this.spacer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Hides the inner panel's layout and identity properties from the property grid and code
        /// serialization, so designer users can add controls to it but cannot move, resize, rename
        /// or undock it.
        /// </summary>
        [Docking(DockingBehavior.Never)]
        private class ContentPanel : Panel
        {
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override AnchorStyles Anchor { get => base.Anchor; set => base.Anchor = value; }
 
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override Color BackColor { get => base.BackColor; set => base.BackColor = value; }
        
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool AutoSize { get { return base.AutoSize; } set { base.AutoSize = value; } }
        
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public new Point Location { get => base.Location; set => base.Location = value; }
        
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public new string Name { get => base.Name; set => base.Name = value; }
            
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public new Size Size { get { return base.Size; } set { base.Size = value; } }
        
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public new int TabIndex { get => base.TabIndex; set => base.TabIndex = value; }
        
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override DockStyle Dock { get => base.Dock; set => base.Dock = value; }
        }
    }
}
