// Stands in for DevComponents DotNetBar (commercial, not served): the bar items (BaseItem,
// ButtonItem, CheckBoxItem, LabelItem, ComboBoxItem, ItemContainer), their SubItems collection and
// the Bar that shows them. Each item is shown by a WinForms ToolStripItem that it creates when it
// is placed: on a Bar a ButtonItem with sub items is a split button (its Click is the button part),
// in a drop-down it is a menu item; a CheckBoxItem toggles when clicked.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Something that shows a list of items and rebuilds its visuals when the list changes.</summary>
    internal interface IItemHost
    {
        void RebuildItems();
    }

    public class SubItemsCollection : Collection<BaseItem>
    {
        private readonly IItemHost owner;

        internal SubItemsCollection(IItemHost owner) { this.owner = owner; }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items) { item.Host = owner; Items.Add(item); }
            owner.RebuildItems();
        }

        protected override void InsertItem(int index, BaseItem item) { item.Host = owner; base.InsertItem(index, item); owner.RebuildItems(); }
        protected override void SetItem(int index, BaseItem item) { item.Host = owner; base.SetItem(index, item); owner.RebuildItems(); }
        protected override void RemoveItem(int index) { this[index].Host = null; base.RemoveItem(index); owner.RebuildItems(); }
        protected override void ClearItems() { foreach (BaseItem item in this) item.Host = null; base.ClearItems(); owner.RebuildItems(); }

        /// <summary>The ToolStripItems showing these items (an ItemContainer contributes its children's).</summary>
        internal IEnumerable<ToolStripItem> Visuals(bool onBar) => this.SelectMany(i => i.Visuals(onBar)).ToList();

        internal void FillInto(ToolStripItemCollection target, bool onBar)
        {
            target.Clear();
            foreach (ToolStripItem visual in Visuals(onBar)) target.Add(visual);
        }
    }

    public class BaseItem : Component, IItemHost
    {
        private string text, name;
        private object tag;
        private bool enabled = true;
        private AccessibleRole accessibleRole = AccessibleRole.Default;
        private eItemAlignment itemAlignment;
        private ToolStripItem visual;
        private bool visualOnBar;
        internal IItemHost Host;

        public BaseItem() { SubItems = new SubItemsCollection(this); }

        public SubItemsCollection SubItems { get; }
        public string Text { get => text; set { text = value; Apply(); } }
        public string Name { get => name; set { name = value; Apply(); } }
        public object Tag { get => tag; set => tag = value; }
        public bool Enabled { get => enabled; set { enabled = value; Apply(); } }
        public AccessibleRole AccessibleRole { get => accessibleRole; set { accessibleRole = value; Apply(); } }
        public eItemAlignment ItemAlignment { get => itemAlignment; set { itemAlignment = value; Apply(); } }
        public bool GlobalItem { get; set; } = true;

        public event EventHandler Click;

        protected virtual void OnClick(EventArgs e) => Click?.Invoke(this, e);

        /// <summary>The ToolStripItem showing this item now (null while the item is not placed).</summary>
        protected ToolStripItem Visual => visual;

        internal virtual IEnumerable<ToolStripItem> Visuals(bool onBar)
        {
            if (visual == null || visualOnBar != onBar || !Fits(visual, onBar))
            {
                if (visual != null) Unhook(visual);
                visual = CreateVisual(onBar);
                visualOnBar = onBar;
                Hook(visual);
                Apply();
                FillDropDown();
            }
            yield return visual;
        }

        protected virtual ToolStripItem CreateVisual(bool onBar) => new ToolStripMenuItem();

        protected virtual bool Fits(ToolStripItem current, bool onBar) => true;

        protected virtual void Hook(ToolStripItem v)
        {
            if (v is ToolStripSplitButton split) split.ButtonClick += VisualClick;
            else v.Click += VisualClick;
        }

        protected virtual void Unhook(ToolStripItem v)
        {
            if (v is ToolStripSplitButton split) split.ButtonClick -= VisualClick;
            else v.Click -= VisualClick;
        }

        private void VisualClick(object sender, EventArgs e) => OnClick(e);

        /// <summary>Copies the item's state to its visual.</summary>
        protected virtual void Apply()
        {
            if (visual == null) return;
            visual.Text = text;
            visual.Name = name;
            visual.Enabled = enabled;
            visual.AccessibleRole = accessibleRole;
            visual.Alignment = itemAlignment == eItemAlignment.Far ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
        }

        private void FillDropDown()
        {
            if (visual is ToolStripDropDownItem dropDown) SubItems.FillInto(dropDown.DropDownItems, false);
        }

        /// <summary>SubItems changed: refill the drop-down, or let the host re-place this item when its visual no longer fits.</summary>
        void IItemHost.RebuildItems() => RebuildItems();

        internal virtual void RebuildItems()
        {
            if (visual == null) return;
            if (!Fits(visual, visualOnBar) && Host != null) Host.RebuildItems();
            else FillDropDown();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) visual?.Dispose();
            base.Dispose(disposing);
        }
    }

    public class ButtonItem : BaseItem
    {
        private Image image;
        private bool isChecked;
        private eButtonStyle buttonStyle;

        public ButtonItem() { }

        public ButtonItem(string name, string text) { Name = name; Text = text; }

        public bool AutoExpandOnClick { get; set; }
        public eButtonStyle ButtonStyle { get => buttonStyle; set { buttonStyle = value; Apply(); } }
        public Image Image { get => image; set { image = value; Apply(); } }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Apply();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CheckedChanged;

        private Type VisualType(bool onBar) =>
            !onBar ? typeof(ToolStripMenuItem)
            : SubItems.Count == 0 ? typeof(ToolStripButton)
            : AutoExpandOnClick ? typeof(ToolStripDropDownButton) : typeof(ToolStripSplitButton);

        protected override ToolStripItem CreateVisual(bool onBar) => (ToolStripItem) Activator.CreateInstance(VisualType(onBar));

        protected override bool Fits(ToolStripItem current, bool onBar) => current.GetType() == VisualType(onBar);

        protected override void Apply()
        {
            base.Apply();
            if (Visual == null) return;
            Visual.Image = image;
            Visual.DisplayStyle = image != null && buttonStyle != eButtonStyle.ImageAndText && !(Visual is ToolStripMenuItem)
                ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            if (Visual is ToolStripMenuItem menuItem) menuItem.Checked = isChecked;
            else if (Visual is ToolStripButton button) button.Checked = isChecked;
        }
    }

    public class CheckBoxItem : BaseItem
    {
        private bool isChecked;

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Apply();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public CheckState CheckState
        {
            get => isChecked ? CheckState.Checked : CheckState.Unchecked;
            set => Checked = value != CheckState.Unchecked;
        }

        public event EventHandler CheckedChanged;

        protected override ToolStripItem CreateVisual(bool onBar) =>
            onBar ? (ToolStripItem) new ToolStripButton { CheckOnClick = true } : new ToolStripMenuItem { CheckOnClick = true };

        protected override bool Fits(ToolStripItem current, bool onBar) => current is ToolStripButton == onBar;

        protected override void Hook(ToolStripItem v)
        {
            base.Hook(v);
            if (v is ToolStripButton button) button.CheckedChanged += VisualCheckedChanged;
            else ((ToolStripMenuItem) v).CheckedChanged += VisualCheckedChanged;
        }

        protected override void Unhook(ToolStripItem v)
        {
            base.Unhook(v);
            if (v is ToolStripButton button) button.CheckedChanged -= VisualCheckedChanged;
            else ((ToolStripMenuItem) v).CheckedChanged -= VisualCheckedChanged;
        }

        private void VisualCheckedChanged(object sender, EventArgs e) =>
            Checked = sender is ToolStripButton button ? button.Checked : ((ToolStripMenuItem) sender).Checked;

        protected override void Apply()
        {
            base.Apply();
            if (Visual is ToolStripButton button) button.Checked = isChecked;
            else if (Visual is ToolStripMenuItem menuItem) menuItem.Checked = isChecked;
        }
    }

    public class LabelItem : BaseItem
    {
        private StringAlignment textAlignment;

        public StringAlignment TextAlignment { get => textAlignment; set { textAlignment = value; Apply(); } }

        protected override ToolStripItem CreateVisual(bool onBar) => new ToolStripLabel();

        protected override void Apply()
        {
            base.Apply();
            if (Visual != null)
                Visual.TextAlign = textAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter
                    : textAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
        }
    }

    /// <summary>A combo box on a bar; its events are raised with the item as sender.</summary>
    public class ComboBoxItem : BaseItem
    {
        private readonly ToolStripComboBox combo = new ToolStripComboBox();
        private bool opening;

        public ComboBoxItem()
        {
            combo.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e);
            // Mono raises DropDown before DroppedDown turns true, so the list counts as expanded
            // from DropDown until DropDownClosed.
            combo.DropDown += (s, e) => { opening = true; ExpandChange?.Invoke(this, e); };
            combo.DropDownClosed += (s, e) => { opening = false; ExpandChange?.Invoke(this, e); };
            combo.GotFocus += (s, e) => GotFocus?.Invoke(this, e);
            // Rows are drawn here: Mono's own drawing leaves out a row's text when the row is lower
            // than the bar's font, as ItemHeight 17 is under Mono's tool bar font.
            combo.ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            combo.ComboBox.DrawItem += (s, e) => Controls.ComboBoxEx.DrawItemText(combo.ComboBox, e);
        }

        public int ComboWidth { get => combo.Width; set => combo.Width = value; }
        public int DropDownHeight { get => combo.DropDownHeight; set => combo.DropDownHeight = value; }
        public int DropDownWidth { get => combo.DropDownWidth; set => combo.DropDownWidth = value; }
        public int ItemHeight { get => combo.ComboBox.ItemHeight; set => combo.ComboBox.ItemHeight = value; }
        public ComboBox.ObjectCollection Items => combo.Items;
        public int SelectedIndex { get => combo.SelectedIndex; set => combo.SelectedIndex = value; }
        public object SelectedItem { get => combo.SelectedItem; set => combo.SelectedItem = value; }
        public bool Expanded => opening || combo.DroppedDown;
        public bool PreventEnterBeep { get; set; }
        /// <summary>
        /// WatermarkText is only stored in this stub. In DotNetBar it is drawn as a grey hint while
        /// the combo box is empty; here it is never shown.
        /// </summary>
        public string WatermarkText { get; set; }

        public event EventHandler SelectedIndexChanged;
        public event EventHandler ExpandChange;
        public event EventHandler GotFocus;

        protected override ToolStripItem CreateVisual(bool onBar) => combo;
    }

    /// <summary>Groups items; in a drop-down its items are shown in place, one under the other.</summary>
    public class ItemContainer : BaseItem
    {
        /// <summary>
        /// LayoutOrientation is only stored in this stub. In DotNetBar it sets whether the
        /// container lays its items out side by side or one under the other; here they always go
        /// wherever their host puts them.
        /// </summary>
        public eOrientation LayoutOrientation { get; set; }

        internal override IEnumerable<ToolStripItem> Visuals(bool onBar) => SubItems.Visuals(onBar);

        internal override void RebuildItems() => Host?.RebuildItems();
    }

    /// <summary>A tool bar showing BaseItems over a ToolStrip.</summary>
    public class Bar : ToolStrip, ISupportInitialize, IItemHost
    {
        private bool initializing;

        public Bar()
        {
            Items = new SubItemsCollection(this);
            GripStyle = ToolStripGripStyle.Hidden;
        }

        public new SubItemsCollection Items { get; }
        /// <summary>
        /// AntiAlias and ItemSpacing (below) are only stored in this stub. In DotNetBar they set
        /// whether the bar draws anti-aliased and how much gap lies between items; here the
        /// ToolStrip's own rendering and spacing apply.
        /// </summary>
        public bool AntiAlias { get; set; }
        public bool CanDockTab { get; set; }
        public bool CanReorderTabs { get; set; }
        public bool CanUndock { get; set; }
        public eDockSide DockSide { get; set; }
        public int ItemSpacing { get; set; }
        public eDotNetBarStyle Style { get; set; }

        void IItemHost.RebuildItems()
        {
            if (!initializing) Items.FillInto(base.Items, true);
        }

        public void BeginInit() { initializing = true; }

        public void EndInit() { initializing = false; ((IItemHost) this).RebuildItems(); }
    }
}
