// Stands in for DevComponents DotNetBar (commercial, not served): the input controls TextBoxX,
// TextBoxDropDown, CheckBoxX, ComboBoxEx, ListViewEx (namespace DevComponents.DotNetBar.Controls)
// and DoubleInput with its button settings (DevComponents.Editors). TextBoxX shows a grey
// watermark while empty and optional buttons inside its right edge that raise ButtonCustomClick;
// TextBoxDropDown opens its DropDownItems or DropDownControl from its drop-down button.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace DevComponents.Editors
{
    /// <summary>A button shown inside an input control's right edge.</summary>
    public class InputButtonSettings
    {
        private bool visible;
        private string text;
        private Image image;

        internal event EventHandler Changed;

        public bool Visible { get => visible; set { visible = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public string Text { get => text; set { text = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Image Image { get => image; set { image = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public DevComponents.DotNetBar.eShortcut Shortcut { get; set; }
    }

    /// <summary>The buttons of one input control, docked inside its right edge.</summary>
    internal sealed class InputButtons
    {
        private readonly Control host;
        private readonly List<KeyValuePair<InputButtonSettings, Action>> entries = new List<KeyValuePair<InputButtonSettings, Action>>();

        internal InputButtons(Control host) { this.host = host; }

        internal event EventHandler Changed;

        internal int VisibleWidth => entries.Count(e => e.Key.Visible) * ButtonWidth;
        private const int ButtonWidth = 20;

        internal void Add(InputButtonSettings settings, Action click)
        {
            entries.Add(new KeyValuePair<InputButtonSettings, Action>(settings, click));
            // A label, not a Button: Mono's button leaves no room for its text at this size.
            var button = new Label { Dock = DockStyle.Right, Width = ButtonWidth, Cursor = Cursors.Default, TextAlign = ContentAlignment.MiddleCenter, Visible = false };
            button.Click += (s, e) => click();
            settings.Changed += (s, e) =>
            {
                button.Visible = settings.Visible;
                button.Image = settings.Image;
                button.Text = settings.Image != null ? "" : settings.Text ?? "...";
                Changed?.Invoke(this, EventArgs.Empty);
            };
            host.Controls.Add(button);
        }

        /// <summary>Runs the button whose shortcut is this key; true when one did.</summary>
        internal bool HandleKey(Keys key)
        {
            foreach (var entry in entries)
            {
                if (entry.Key.Shortcut == DevComponents.DotNetBar.eShortcut.None || (Keys) entry.Key.Shortcut != key) continue;
                entry.Value();
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A numeric box holding a double between MinValue and MaxValue; Up/Down step it by Increment when ShowUpDown.
    /// Its text box and its buttons share its frame side by side: a text box lays its text out over its whole
    /// width, so buttons inside it would hide the right-aligned number.
    /// </summary>
    public class DoubleInput : UserControl, ISupportInitialize
    {
        private readonly TextBox box = new TextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, TextAlign = HorizontalAlignment.Right };
        private readonly InputButtons buttons;
        private double value, minValue = double.MinValue, maxValue = double.MaxValue;
        private bool showing;

        public DoubleInput()
        {
            BorderStyle = BorderStyle.Fixed3D;
            Controls.Add(box);
            buttons = new InputButtons(this);
            buttons.Add(ButtonCustom, () => ButtonCustomClick?.Invoke(this, EventArgs.Empty));
            box.TextChanged += (s, e) => ReadText();
            box.KeyDown += (s, e) => OnKeyDown(e);
            box.Leave += (s, e) => ShowValue();
            ShowValue();
        }

        public override Color BackColor { get => box.BackColor; set => box.BackColor = value; }
        public InputButtonSettings ButtonCustom { get; } = new InputButtonSettings();
        public DevComponents.DotNetBar.ElementStyle BackgroundStyle { get; } = new DevComponents.DotNetBar.ElementStyle();
        public InputButtonSettings ButtonFreeText { get; } = new InputButtonSettings();
        public double Increment { get; set; } = 1;
        public bool ShowUpDown { get; set; }
        public double MinValue { get => minValue; set { minValue = value; if (this.value < value) Value = value; } }
        public double MaxValue { get => maxValue; set { maxValue = value; if (this.value > value) Value = value; } }

        public double Value
        {
            get => value;
            set
            {
                double v = Math.Min(maxValue, Math.Max(minValue, value));
                bool changed = v != this.value;
                this.value = v;
                ShowValue();
                if (changed) ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ValueChanged;
        public event EventHandler ButtonCustomClick;

        private void ShowValue()
        {
            showing = true;
            box.Text = value.ToString(CultureInfo.CurrentCulture);
            showing = false;
        }

        /// <summary>Typed text that reads as a number within range becomes the value.</summary>
        private void ReadText()
        {
            if (showing || !double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double v)) return;
            if (v < minValue || v > maxValue || v == value) return;
            value = v;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The text box's keys: Up/Down step the value, a button's shortcut runs it, others reach KeyDown.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (ShowUpDown && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
            {
                Value += e.KeyCode == Keys.Up ? Increment : -Increment;
                e.Handled = true;
                return;
            }
            if (buttons.HandleKey(e.KeyCode)) { e.Handled = true; return; }
            base.OnKeyDown(e);
        }

        public void BeginInit() { }

        public void EndInit() => ShowValue();
    }
}

namespace DevComponents.DotNetBar.Controls
{
    using DevComponents.Editors;

    public class TextBoxX : TextBox
    {
        private readonly InputButtons buttons;
        private string watermarkText;
        private eWatermarkBehavior watermarkBehavior;

        public TextBoxX()
        {
            buttons = new InputButtons(this);
            buttons.Changed += (s, e) => UpdateWatermark();
            AddButton(ButtonCustom, () => ButtonCustomClick?.Invoke(this, EventArgs.Empty));
        }

        public ElementStyle Border { get; } = new ElementStyle();
        public InputButtonSettings ButtonCustom { get; } = new InputButtonSettings();
        public string WatermarkText { get => watermarkText; set { watermarkText = value; UpdateWatermark(); } }
        public eWatermarkBehavior WatermarkBehavior { get => watermarkBehavior; set { watermarkBehavior = value; UpdateWatermark(); } }

        public event EventHandler ButtonCustomClick;

        internal void AddButton(InputButtonSettings settings, Action click) => buttons.Add(settings, click);

        private void UpdateWatermark()
        {
            if (buttons == null) return; // still in TextBox's constructor
            Invalidate();
        }

        /// <summary>
        /// The watermark is drawn over the box once it has painted, so clicks and double-clicks
        /// reach the box itself.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg != 0x000F || buttons == null || string.IsNullOrEmpty(watermarkText) || TextLength != 0
                || (watermarkBehavior == eWatermarkBehavior.HideOnFocus && Focused)) return;
            using (Graphics g = CreateGraphics())
                TextRenderer.DrawText(g, watermarkText, Font, new Rectangle(1, 1, ClientSize.Width - buttons.VisibleWidth - 2, ClientSize.Height - 2),
                    SystemColors.GrayText, BackColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); UpdateWatermark(); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); UpdateWatermark(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); UpdateWatermark(); }
        protected override void OnResize(EventArgs e) { base.OnResize(e); UpdateWatermark(); }
        protected override void OnBackColorChanged(EventArgs e) { base.OnBackColorChanged(e); UpdateWatermark(); }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (buttons.HandleKey(e.KeyCode)) { e.Handled = true; return; }
            base.OnKeyDown(e);
        }
    }

    /// <summary>A text box whose drop-down button shows its DropDownItems, or its DropDownControl when one is set.</summary>
    public class TextBoxDropDown : TextBoxX, IItemHost
    {
        private readonly ContextMenuStrip itemsPopup = new ContextMenuStrip();
        private readonly ToolStripDropDown controlPopup = new ToolStripDropDown();
        private Control dropDownControl;
        private ToolStripControlHost dropDownHost;

        public TextBoxDropDown()
        {
            DropDownItems = new SubItemsCollection(this);
            AddButton(ButtonCustom2, () => ButtonCustom2Click?.Invoke(this, EventArgs.Empty));
            AddButton(ButtonDropDown, ShowDropDown);
            itemsPopup.Closed += (s, e) => PopupClose?.Invoke(this, EventArgs.Empty);
            controlPopup.Closed += (s, e) => PopupClose?.Invoke(this, EventArgs.Empty);
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public InputButtonSettings ButtonCustom2 { get; } = new InputButtonSettings();
        public InputButtonSettings ButtonDropDown { get; } = new InputButtonSettings();
        public SubItemsCollection DropDownItems { get; }

        public Control DropDownControl
        {
            get => dropDownControl;
            set
            {
                dropDownControl = value;
                controlPopup.Items.Clear();
                dropDownHost = value == null ? null : new ToolStripControlHost(value) { AutoSize = false, ControlAlign = ContentAlignment.TopLeft };
                if (value != null) controlPopup.Items.Add(dropDownHost);
            }
        }

        public event EventHandler ButtonCustom2Click;
        public event EventHandler PopupShowing;
        public event EventHandler PopupOpen;
        public event EventHandler PopupClose;

        void IItemHost.RebuildItems() => DropDownItems.FillInto(itemsPopup.Items, false);

        /// <summary>
        /// The control's size, grown when it is auto-sized to hold its children at their preferred
        /// sizes (Mono leaves children docked to the top out of the preferred width).
        /// </summary>
        private static Size DropDownSize(Control control)
        {
            Size size = control.Size;
            if (!control.AutoSize) return size;
            Size preferred = control.PreferredSize;
            int width = control.Controls.Cast<Control>().Select(c => c.PreferredSize.Width + c.Margin.Horizontal).DefaultIfEmpty(0).Max() + control.Padding.Horizontal;
            return new Size(Math.Max(size.Width, Math.Max(preferred.Width, width)), Math.Max(size.Height, preferred.Height));
        }

        private void ShowDropDown()
        {
            PopupShowing?.Invoke(this, EventArgs.Empty);
            if (dropDownControl != null)
            {
                // The popup keeps the control's own font (a control scaled by font is not scaled up
                // by the popup's), and takes the control's size as it is when opening: the control may
                // fill itself after being set (check boxes added later).
                controlPopup.Font = dropDownControl.Font;
                controlPopup.Show(this, 0, Height);
                dropDownHost.Size = DropDownSize(dropDownControl);
            }
            else if (DropDownItems.Count > 0) itemsPopup.Show(this, 0, Height);
            else return;
            PopupOpen?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A check box; with CheckBoxStyle RadioButton it acts as a radio button among its CheckBoxX siblings.</summary>
    public class CheckBoxX : CheckBox
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public eCheckBoxStyle CheckBoxStyle { get; set; }
        public bool FocusCuesEnabled { get; set; } = true;
        public eDotNetBarStyle Style { get; set; }
        public Color TextColor { get => ForeColor; set => ForeColor = value; }

        protected override bool ShowFocusCues => FocusCuesEnabled && base.ShowFocusCues;

        protected override void OnClick(EventArgs e)
        {
            if (CheckBoxStyle == eCheckBoxStyle.RadioButton && Checked) return;
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (CheckBoxStyle == eCheckBoxStyle.RadioButton && Checked && Parent != null)
                foreach (CheckBoxX other in Parent.Controls.OfType<CheckBoxX>().Where(c => c != this && c.CheckBoxStyle == eCheckBoxStyle.RadioButton))
                    other.Checked = false;
            base.OnCheckedChanged(e);
        }
    }

    /// <summary>A combo box that draws its own items when DrawMode is owner-draw.</summary>
    public class ComboBoxEx : ComboBox
    {
        public eDotNetBarStyle Style { get; set; }
        public string WatermarkText { get; set; }
        public eWatermarkBehavior WatermarkBehavior { get; set; }

        /// <summary>A row picked from the list writes its text into the box, as Windows does, also when it is
        /// the row still selected under a box cleared by code (Mono then leaves the box empty).</summary>
        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            if (DropDownStyle != ComboBoxStyle.DropDownList && SelectedIndex >= 0)
                Text = GetItemText(SelectedItem);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            DrawItemText(this, e);
            base.OnDrawItem(e);
        }

        /// <summary>Draws a row's text centred in its bounds, also when the row is lower than the font.</summary>
        internal static void DrawItemText(ComboBox box, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < box.Items.Count)
            {
                Color color = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : box.ForeColor;
                TextRenderer.DrawText(e.Graphics, box.GetItemText(box.Items[e.Index]), e.Font ?? box.Font, e.Bounds, color,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            e.DrawFocusRectangle();
        }
    }

    public class ListViewEx : ListView
    {
        public ElementStyle Border { get; } = new ElementStyle();
    }
}
