// Theme for DockPanelSuite 3.1.1, which ships no public theme: plain docked panes, captions and
// document tabs, painted with system colours. End-user docking is off, so no dock indicators.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using static WeifenLuo.WinFormsUI.Docking.DockPanelExtender;

namespace Commons.FormManagement.DockPanelSuite
{
    /// <summary>
    /// A theme built from one factory and small subclasses of the library's base types; all
    /// painting uses SystemBrushes, SystemColors and SystemPens, so the colours follow the system
    /// colour scheme.
    /// </summary>
    internal sealed class BasicDockTheme : ThemeBase
    {
        public BasicDockTheme()
        {
            // Each of the thirteen Extender factory slots below gets this same Factory instance,
            // so every pane, window, caption, strip and outline the dock panel creates comes from
            // the nested classes of this theme.
            var f = new Factory();
            Extender.DockPaneFactory = f; Extender.FloatWindowFactory = f; Extender.DockWindowFactory = f;
            Extender.DockPaneCaptionFactory = f; Extender.DockPaneStripFactory = f; Extender.AutoHideStripFactory = f;
            Extender.AutoHideWindowFactory = f; Extender.DockPaneSplitterControlFactory = f; Extender.WindowSplitterControlFactory = f;
            Extender.DockOutlineFactory = f; Extender.PaneIndicatorFactory = f; Extender.PanelIndicatorFactory = f; Extender.DockIndicatorFactory = f;
        }

        /// <summary>
        /// Each Create method passes its arguments straight to the matching constructor of a nested
        /// class or of a library base class.
        /// </summary>
        private sealed class Factory : IDockPaneFactory, IFloatWindowFactory, IDockWindowFactory, IDockPaneCaptionFactory, IDockPaneStripFactory,
            IAutoHideStripFactory, IAutoHideWindowFactory, IDockPaneSplitterControlFactory, IWindowSplitterControlFactory, IDockOutlineFactory,
            IPaneIndicatorFactory, IPanelIndicatorFactory, IDockIndicatorFactory
        {
            public DockPane CreateDockPane(IDockContent content, DockState visibleState, bool show) { return new Pane(content, visibleState, show); }
            public DockPane CreateDockPane(IDockContent content, FloatWindow floatWindow, bool show) { return new Pane(content, floatWindow, show); }
            public DockPane CreateDockPane(IDockContent content, DockPane previousPane, DockAlignment alignment, double proportion, bool show) { return new Pane(content, previousPane, alignment, proportion, show); }
            public DockPane CreateDockPane(IDockContent content, Rectangle floatWindowBounds, bool show) { return new Pane(content, floatWindowBounds, show); }
            public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane) { return new Float(dockPanel, pane); }
            public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds) { return new Float(dockPanel, pane, bounds); }
            public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState) { return new Window(dockPanel, dockState); }
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new Caption(pane); }
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new Strip(pane); }
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new AutoHideStrip(panel); }
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) { return new DockPanel.AutoHideWindowControl(panel); }
            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) { return new DockPane.SplitterControlBase(pane); }
            /// <summary>
            /// The host argument is not used; every window splitter is a plain SplitterBase.
            /// </summary>
            public SplitterBase CreateSplitterControl(ISplitterHost host) { return new SplitterBase(); }
            public DockOutlineBase CreateDockOutline() { return new Outline(); }
            /// <summary>
            /// The three indicator factories throw, so any request for a dock indicator fails with
            /// NotSupportedException and nothing is drawn.
            /// </summary>
            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) { throw new NotSupportedException("End-user docking is off."); }
            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) { throw new NotSupportedException("End-user docking is off."); }
            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler) { throw new NotSupportedException("End-user docking is off."); }
        }

        /// <summary>
        /// Pane only changes how the active content is switched; its constructors forward to
        /// DockPane unchanged.
        /// </summary>
        private sealed class Pane : DockPane
        {
            public Pane(IDockContent content, DockState visibleState, bool show) : base(content, visibleState, show) { }
            public Pane(IDockContent content, FloatWindow floatWindow, bool show) : base(content, floatWindow, show) { }
            public Pane(IDockContent content, DockPane previousPane, DockAlignment alignment, double proportion, bool show) : base(content, previousPane, alignment, proportion, show) { }
            public Pane(IDockContent content, Rectangle floatWindowBounds, bool show) : base(content, floatWindowBounds, show) { }

            // The tab shown or clicked takes the focus from the tab left, as the dock panel's focus
            // manager does on Windows; under Mono, which runs no focus manager, the controls of the
            // tab left raised no Leave and those of a tab shown again no Enter.
            public override IDockContent ActiveContent
            {
                get { return base.ActiveContent; }
                set
                {
                    // The checks skip null, the content already active, and a form that is not
                    // inside this pane, since ContainerControl rejects a control outside it. Focus
                    // moves before the base setter switches the shown content.
                    if (value != null && value != ActiveContent && Contains(value.DockHandler.Form)) ActiveControl = value.DockHandler.Form;
                    base.ActiveContent = value;
                }
            }
        }

        private sealed class Float : FloatWindow
        {
            public Float(DockPanel dockPanel, DockPane pane) : base(dockPanel, pane) { }
            public Float(DockPanel dockPanel, DockPane pane, Rectangle bounds) : base(dockPanel, pane, bounds) { }
        }

        private sealed class Window : DockWindow
        {
            public Window(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState) { }
        }

        /// <summary>
        /// Both overrides are empty, so no drag outline is ever shown or hidden.
        /// </summary>
        private sealed class Outline : DockOutlineBase
        {
            protected override void OnShow() { }
            protected override void OnClose() { }
        }

        /// <summary>Caption of a docked pane: its title on the caption colour.</summary>
        private sealed class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane) { }
            /// <summary>
            /// For example, a font 13 pixels high gives a caption 19 pixels high.
            /// </summary>
            protected override int MeasureHeight() { return Font.Height + 6; }
            /// <summary>
            /// Invalidating is enough because OnPaint reads the caption text and activation state
            /// again each time.
            /// </summary>
            protected override void OnRefreshChanges() { Invalidate(); }

            protected override void OnPaint(PaintEventArgs e)
            {
                // DockPane.IsActivated chooses both the fill and the text colour; EndEllipsis cuts
                // a long title with an ellipsis instead of wrapping it.
                e.Graphics.FillRectangle(DockPane.IsActivated ? SystemBrushes.ActiveCaption : SystemBrushes.InactiveCaption, ClientRectangle);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle,
                    DockPane.IsActivated ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>Tabs of a pane, side by side; a click on a tab activates its content.</summary>
        private sealed class Strip : DockPaneStripBase
        {
            /// <summary>
            /// ResizeRedraw repaints the whole strip on resize, and double buffering hides the
            /// Clear done before the tabs are drawn.
            /// </summary>
            public Strip(DockPane pane) : base(pane) { SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true); }
            protected override int MeasureHeight() { return Font.Height + 8; }
            /// <summary>
            /// Empty, so nothing scrolls: tabs past the right edge stay clipped.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) { }
            protected override void OnRefreshChanges() { Invalidate(); }

            /// <summary>
            /// The caller owns the returned GraphicsPath and disposes of it; index must be a valid
            /// position in Tabs.
            /// </summary>
            public override GraphicsPath GetOutline(int index)
            {
                var path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }

            /// <summary>
            /// Tabs sit left to right at full strip height, each as wide as its text plus 16
            /// pixels. Texts 40 and 60 pixels wide give tab 0 at x 0 with width 56 and tab 1 at x
            /// 56 with width 76. A tab not in Tabs gets Rectangle.Empty.
            /// </summary>
            protected override Rectangle GetTabBounds(Tab tab)
            {
                int x = 0;
                foreach (Tab t in Tabs)
                {
                    int width = TextRenderer.MeasureText(t.Content.DockHandler.TabText, Font).Width + 16;
                    if (t == tab) return new Rectangle(x, 0, width, Height);
                    x += width;
                }
                return Rectangle.Empty;
            }

            protected override int HitTest(Point point)
            {
                // Bounds are measured again for each tab, so the cost grows with the square of the
                // tab count; the result is the first tab containing the point, or -1.
                for (int i = 0; i < Tabs.Count; i++)
                    if (GetTabBounds(Tabs[i]).Contains(point)) return i;
                return -1;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // Only the active tab gets the window fill; the border is drawn one pixel short on
                // the right and bottom so it stays inside the tab bounds.
                e.Graphics.Clear(SystemColors.Control);
                foreach (Tab tab in Tabs)
                {
                    Rectangle r = GetTabBounds(tab);
                    if (tab.Content == DockPane.ActiveContent) e.Graphics.FillRectangle(SystemBrushes.Window, r);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, r, SystemColors.ControlText);
                }
            }
        }

        /// <summary>The zones never auto-hide, so this strip holds no tabs.</summary>
        private sealed class AutoHideStrip : AutoHideStripBase
        {
            public AutoHideStrip(DockPanel panel) : base(panel) { }
            protected override int MeasureHeight() { return Font.Height + 8; }
            /// <summary>
            /// With empty bounds and a null hit test, this strip never shows or finds a tab.
            /// </summary>
            protected override Rectangle GetTabBounds(Tab tab) { return Rectangle.Empty; }
            protected override IDockContent HitTest(Point point) { return null; }
        }
    }
}
