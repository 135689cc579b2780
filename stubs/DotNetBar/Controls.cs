// Stands in for DevComponents DotNetBar (commercial, not served): LabelX, ButtonX, PanelEx,
// ExpandablePanel, SuperTooltip and the tab control, each over the WinForms control it resembles.
// ButtonX shows its SubItems in a drop-down (from its arrow part, or from any click when
// AutoExpandOnClick); ExpandablePanel collapses to its title when the title is clicked.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class LabelX : Label
    {
        private StringAlignment textAlignment = StringAlignment.Near, textLineAlignment = StringAlignment.Center;

        public LabelX() { ApplyAlignment(); }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public ColorScheme ColorScheme { get; } = new ColorScheme();
        public bool WordWrap { get; set; }
        public int PaddingLeft { get => Padding.Left; set => Padding = new Padding(value, Padding.Top, Padding.Right, Padding.Bottom); }
        public int PaddingTop { get => Padding.Top; set => Padding = new Padding(Padding.Left, value, Padding.Right, Padding.Bottom); }
        public StringAlignment TextAlignment { get => textAlignment; set { textAlignment = value; ApplyAlignment(); } }
        public StringAlignment TextLineAlignment { get => textLineAlignment; set { textLineAlignment = value; ApplyAlignment(); } }

        private void ApplyAlignment()
        {
            int column = (int) textAlignment, row = (int) textLineAlignment;
            // ContentAlignment: TopLeft=1, TopCenter=2, TopRight=4, then x16 per row.
            TextAlign = (ContentAlignment) ((1 << column) << (4 * row));
        }
    }

    public class ButtonX : Button, IItemHost
    {
        private const int ArrowWidth = 14;
        private readonly ContextMenuStrip popup = new ContextMenuStrip();
        private bool isChecked, paintingFrame;
        private int mouseDownX = -1;
        private eButtonTextAlignment textAlignment;

        public ButtonX() { SubItems = new SubItemsCollection(this); }

        public SubItemsCollection SubItems { get; }
        public bool AutoExpandOnClick { get; set; }
        public bool SplitButton { get; set; }
        public bool FocusCuesEnabled { get; set; } = true;
        public eButtonColor ColorTable { get; set; }
        public RoundRectangleShapeDescriptor Shape { get; set; }
        public eDotNetBarStyle Style { get; set; }

        public eButtonTextAlignment TextAlignment
        {
            get => textAlignment;
            set
            {
                textAlignment = value;
                TextAlign = value == eButtonTextAlignment.Left ? ContentAlignment.MiddleLeft
                    : value == eButtonTextAlignment.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
            }
        }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Invalidate();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CheckedChanged;

        void IItemHost.RebuildItems() => SubItems.FillInto(popup.Items, false);

        protected override bool ShowFocusCues => FocusCuesEnabled && base.ShowFocusCues;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouseDownX = e.X;
            base.OnMouseDown(e);
        }

        /// <summary>With sub items, a click on the arrow part (or any click when AutoExpandOnClick) opens them instead of clicking.</summary>
        protected override void OnClick(EventArgs e)
        {
            bool onArrow = mouseDownX >= Width - ArrowWidth;
            mouseDownX = -1;
            if (SubItems.Count > 0 && (AutoExpandOnClick || onArrow))
            {
                popup.Show(this, 0, Height);
                return;
            }
            base.OnClick(e);
        }

        /// <summary>Empty while the frame is painted, the caption being drawn after it.</summary>
        public override string Text { get => paintingFrame ? string.Empty : base.Text; set => base.Text = value; }

        /// <summary>
        /// A button without image draws its own caption, clipped to the button as DotNetBar does:
        /// Mono draws none that is taller than the button's inside (Supprimer, 20 px high).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            paintingFrame = Image == null;
            try { base.OnPaint(e); } finally { paintingFrame = false; }
            if (Image == null)
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter
                    | (textAlignment == eButtonTextAlignment.Left ? TextFormatFlags.Left : textAlignment == eButtonTextAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.HorizontalCenter));
            if (SubItems.Count > 0)
            {
                int x = Width - ArrowWidth / 2 - 3, y = Height / 2 - 1;
                e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, y), new Point(x + 6, y), new Point(x + 3, y + 3) });
            }
            if (isChecked)
                using (var pen = new Pen(SystemColors.Highlight, 2))
                    e.Graphics.DrawRectangle(pen, 1, 1, Width - 2, Height - 2);
        }
    }

    public delegate void MarkupLinkClickEventHandler(object sender, MarkupLinkClickEventArgs e);

    public class MarkupLinkClickEventArgs : EventArgs
    {
    }

    /// <summary>A panel painted from its Style: gradient background, border and its Text.</summary>
    public class PanelEx : Panel
    {
        internal readonly ColorScheme Scheme = new ColorScheme();

        public PanelEx()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public ItemStyle Style { get; } = new ItemStyle();
        public bool AntiAlias { get; set; }
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public event MarkupLinkClickEventHandler MarkupLinkClick;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintPanel(e.Graphics);
        }

        protected virtual void PaintPanel(Graphics g) => Style.Paint(g, ClientRectangle, Text, Font, Scheme);
    }

    /// <summary>A PanelEx with a title bar; clicking the title (or its arrow) collapses the panel to the title and back.</summary>
    public class ExpandablePanel : PanelEx
    {
        private const int ArrowWidth = 20;
        private bool expanded = true;
        private int expandedHeight, titleHeight = 26;
        private string titleText;

        public ExpandablePanel() { Padding = new Padding(0, titleHeight, 0, 0); }

        public ItemStyle TitleStyle { get; } = new ItemStyle();
        public bool ExpandOnTitleClick { get; set; }
        public string TitleText { get => titleText; set { titleText = value; Invalidate(); } }

        public int TitleHeight
        {
            get => titleHeight;
            set
            {
                titleHeight = value;
                Padding = new Padding(Padding.Left, value, Padding.Right, Padding.Bottom);
                Invalidate();
            }
        }

        public bool Expanded
        {
            get => expanded;
            set
            {
                if (expanded == value) return;
                expanded = value;
                if (!value) expandedHeight = Height;
                Height = value ? expandedHeight : titleHeight;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && e.Y < titleHeight && (ExpandOnTitleClick || e.X >= Width - ArrowWidth))
                Expanded = !Expanded;
        }

        protected override void PaintPanel(Graphics g)
        {
            Style.Paint(g, new Rectangle(0, titleHeight, Width, Math.Max(0, Height - titleHeight)), Text, Font, Scheme);
            TitleStyle.Paint(g, new Rectangle(0, 0, Width, titleHeight), titleText, Font, Scheme);
            int x = Width - ArrowWidth / 2 - 4, y = titleHeight / 2;
            Point[] arrow = expanded
                ? new[] { new Point(x, y + 2), new Point(x + 8, y + 2), new Point(x + 4, y - 2) }
                : new[] { new Point(x, y - 2), new Point(x + 8, y - 2), new Point(x + 4, y + 2) };
            g.FillPolygon(SystemBrushes.ControlText, arrow);
        }
    }

    public class SuperTooltip : ToolTip
    {
        public string LicenseKey { get; set; }
    }

    /// <summary>A tab page; its caption comes from the TabItem that names it as AttachedControl.</summary>
    public class TabControlPanel : TabPage
    {
        public TabItem TabItem { get; set; }
        public ItemStyle Style { get; } = new ItemStyle();

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Style.Paint(e.Graphics, ClientRectangle, null, Font, new ColorScheme());
        }
    }

    public class TabItem : Component
    {
        private Control attachedControl;
        private string text;

        public TabItem(IContainer container) { container?.Add(this); }

        public string Name { get; set; }

        public string Text
        {
            get => text;
            set { text = value; if (attachedControl != null) attachedControl.Text = value; }
        }

        public Control AttachedControl
        {
            get => attachedControl;
            set { attachedControl = value; if (value != null && text != null) value.Text = text; }
        }
    }

    public class TabsCollection : Collection<TabItem>
    {
        private readonly TabControl owner;

        internal TabsCollection(TabControl owner) { this.owner = owner; }

        protected override void InsertItem(int index, TabItem item) { base.InsertItem(index, item); owner.Arrange(); }
    }

    /// <summary>A WinForms TabControl whose pages follow the order of its Tabs.</summary>
    public class TabControl : System.Windows.Forms.TabControl, ISupportInitialize
    {
        private bool initializing;
        private int selectedTabIndex;

        public TabControl() { Tabs = new TabsCollection(this); }

        public TabsCollection Tabs { get; }
        public bool CanReorderTabs { get; set; }
        public Font SelectedTabFont { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }

        public int SelectedTabIndex
        {
            get => SelectedIndex;
            set { selectedTabIndex = value; if (!initializing && value < TabCount) SelectedIndex = value; }
        }

        internal void Arrange()
        {
            if (initializing) return;
            int index = 0;
            foreach (TabItem tab in Tabs)
            {
                if (!(tab.AttachedControl is TabPage page) || !TabPages.Contains(page)) continue;
                if (TabPages.IndexOf(page) != index)
                {
                    TabPages.Remove(page);
                    TabPages.Insert(index, page);
                }
                index++;
            }
        }

        public void BeginInit() { initializing = true; }

        public void EndInit()
        {
            initializing = false;
            Arrange();
            if (selectedTabIndex < TabCount) SelectedIndex = selectedTabIndex;
        }
    }
}
