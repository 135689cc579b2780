// Stands in for SourceGrid3.Cells.Editors (value conversion, editing through a hosted control), written from the
// project's calls.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevAge.ComponentModel;

namespace SourceGrid3.Cells.Editors
{
    /// <summary>Converts between a cell's value and what the user types, and writes edits to the cell.
    /// Conversions raise ConvertingObjectToValue / ConvertingValueToObject first; a handler that leaves the
    /// status Standard (or Converting) lets the standard conversion (TypeConverter) run afterwards.</summary>
    public class EditorBase
    {
        public EditorBase(Type valueType)
        {
            ValueType = valueType;
        }

        public Type ValueType { get; }
        public bool EnableEdit { get; set; } = true;
        public ICollection StandardValues { get; set; }
        public bool StandardValuesExclusive { get; set; }

        public event ConvertingObjectEventHandler ConvertingObjectToValue;
        public event ConvertingObjectEventHandler ConvertingValueToObject;

        protected virtual void OnConvertingObjectToValue(ConvertingObjectEventArgs e) => ConvertingObjectToValue?.Invoke(this, e);
        protected virtual void OnConvertingValueToObject(ConvertingObjectEventArgs e) => ConvertingValueToObject?.Invoke(this, e);

        /// <summary>The cell being edited, or null.</summary>
        internal CellContext EditCellContext { get; private protected set; }
        public bool IsEditing => EditCellContext != null;

        /// <summary>The type the editing control works with.</summary>
        internal virtual Type EditObjectType => typeof(string);

        /// <summary>Converts what the user entered into a value of ValueType; false when it is not valid.</summary>
        public bool IsValidObject(object obj, out object value)
        {
            value = null;
            var e = new ConvertingObjectEventArgs(obj, ValueType);
            try
            {
                OnConvertingObjectToValue(e);
            }
            catch (Exception)
            {
                return false;
            }
            if (e.ConvertingStatus == ConvertingStatus.Error) return false;
            value = e.Value;
            if (e.ConvertingStatus != ConvertingStatus.Completed && !StandardConvert(e.Value, ValueType, out value)) return false;
            if (StandardValuesExclusive && StandardValues != null && value != null)
            {
                foreach (var standard in StandardValues)
                    if (Equals(standard, value)) return true;
                return false;
            }
            return true;
        }

        private static bool StandardConvert(object obj, Type type, out object result)
        {
            result = obj;
            if (obj == null || type == null || type.IsInstanceOfType(obj)) return true;
            var underlying = Nullable.GetUnderlyingType(type);
            if (obj is string s && s.Trim().Length == 0 && (!type.IsValueType || underlying != null))
            {
                result = null;
                return true;
            }
            try
            {
                var converter = TypeDescriptor.GetConverter(underlying ?? type);
                result = converter.CanConvertFrom(obj.GetType())
                    ? converter.ConvertFrom(null, CultureInfo.CurrentCulture, obj)
                    : Convert.ChangeType(obj, underlying ?? type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception)
            {
                result = null;
                return false;
            }
        }

        /// <summary>Converts a cell value into the type the editing control shows.</summary>
        internal object ValueToObject(object value, Type destinationType)
        {
            if (value == null) return destinationType == typeof(string) ? string.Empty : null;
            var e = new ConvertingObjectEventArgs(value, destinationType);
            try
            {
                OnConvertingValueToObject(e);
            }
            catch (Exception)
            {
                e.ConvertingStatus = ConvertingStatus.Error;
            }
            if (e.ConvertingStatus == ConvertingStatus.Completed) return e.Value;
            if (destinationType != typeof(string) || value is string) return value;
            var converter = TypeDescriptor.GetConverter(value.GetType());
            return converter.CanConvertTo(typeof(string)) ? converter.ConvertToString(null, CultureInfo.CurrentCulture, value) : value.ToString();
        }

        internal string ValueToDisplayString(object value) => ValueToObject(value, typeof(string))?.ToString() ?? string.Empty;

        /// <summary>Writes the value through the cell's value model.</summary>
        public virtual bool SetCellValue(CellContext cellContext, object newValue)
        {
            if (cellContext.Cell == null) return false;
            cellContext.Cell.Model.ValueModel.SetValue(cellContext, newValue);
            return true;
        }

        /// <summary>Empties the cell, when an empty entry is a valid value for this editor.</summary>
        public void ClearCell(CellContext cellContext)
        {
            if (EnableEdit && IsValidObject(null, out object value)) SetCellValue(cellContext, value);
        }

        internal virtual bool StartEdit(CellContext cellContext, char? key) => false;
        public virtual bool ApplyEdit() => false;
        internal virtual bool EndEdit(bool cancel) => true;
    }

    /// <summary>An editor that shows a control over the cell while editing. The control is made once by
    /// CreateControl; its PreviewKeyDown, and that of the controls inside it, goes to the grid (Enter applies, Escape cancels, Tab moves on) and
    /// leaving it applies the edit.</summary>
    public abstract class EditorControlBase : EditorBase
    {
        private Control _control;
        private object _originalValue;
        private bool _undone, _ending;

        protected EditorControlBase(Type valueType) : base(valueType) { }

        public Control Control
        {
            get
            {
                if (_control == null)
                {
                    _control = CreateControl();
                    _control.Visible = false;
                    HookKeys(_control);
                    _control.Leave += (sender, e) => EndEdit(false);
                }
                return _control;
            }
        }

        /// <summary>The keys of the control and of every control inside it (a text box in a panel) go to the grid.</summary>
        private void HookKeys(Control control)
        {
            control.PreviewKeyDown += ControlPreviewKeyDown;
            control.ControlAdded += (sender, e) => HookKeys(e.Control);
            foreach (Control child in control.Controls) HookKeys(child);
        }

        protected abstract Control CreateControl();
        public abstract object GetEditedValue();
        public abstract void SetEditValue(object editValue);

        /// <summary>Puts a typed character into the control when typing starts an edit.</summary>
        public virtual void SendCharToEditor(char key) { }

        /// <summary>Called once the control holds the value, before it shows over the cell.</summary>
        protected virtual void OnStartingEdit(CellContext cellContext, Control editorControl)
        {
            var view = cellContext.Cell?.View;
            if (view != null) editorControl.Font = view.GetDrawingFont(cellContext.Grid);
        }

        /// <summary>Puts the cell's value back into the control; an edit applied afterwards leaves the cell unchanged.</summary>
        public virtual void UndoEditValue()
        {
            _undone = true;
            if (IsEditing) SetEditValue(ValueToObject(_originalValue, EditObjectType));
        }

        internal override bool StartEdit(CellContext cellContext, char? key)
        {
            var grid = cellContext.Grid;
            if (!EnableEdit || IsEditing || grid == null || cellContext.Cell == null) return false;
            var cancel = new CancelEventArgs();
            grid.Controller.OnEditStarting(cellContext, cancel);
            if (cancel.Cancel) return false;
            var control = Control;
            if (control.Parent != grid)
            {
                control.Parent?.Controls.Remove(control);
                grid.Controls.Add(control);
            }
            EditCellContext = cellContext;
            _undone = false;
            _originalValue = cellContext.Value;
            SetEditValue(ValueToObject(_originalValue, EditObjectType));
            OnStartingEdit(cellContext, control);
            grid.PlaceEditor(this);
            control.Visible = true;
            control.BringToFront();
            if (key != null) SendCharToEditor(key.Value);
            // A control inside the editor may have taken the focus already (while the typed key was put in).
            if (!control.ContainsFocus && !control.Focus()) control.SelectNextControl(null, true, true, true, true);
            grid.Controller.OnEditStarted(cellContext, EventArgs.Empty);
            return true;
        }

        public override bool ApplyEdit()
        {
            if (!IsEditing || !Validates(Control)) return false;
            _undone = false;
            object edited;
            try
            {
                edited = GetEditedValue();
            }
            catch (Exception)
            {
                return false;
            }
            if (!IsValidObject(edited, out object value)) return false;
            if (_undone) return true;
            return SetCellValue(EditCellContext, value);
        }

        /// <summary>Raises Validating on the control and the controls inside it, as losing the focus does; false when one cancels.</summary>
        private static bool Validates(Control control)
        {
            var e = new CancelEventArgs();
            typeof(Control).GetMethod("OnValidating", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
            return !e.Cancel && control.Controls.Cast<Control>().All(Validates);
        }

        internal override bool EndEdit(bool cancel)
        {
            if (!IsEditing || _ending) return true;
            _ending = true;
            try
            {
                var context = EditCellContext;
                if (cancel || !ApplyEdit()) UndoEditValue();
                EditCellContext = null;
                bool hadFocus = Control.ContainsFocus;
                Control.Visible = false;
                if (hadFocus) context.Grid.Focus();
                context.Grid.Controller.OnEditEnded(context, EventArgs.Empty);
                context.Grid.InvalidateCell(context.Position);
                return true;
            }
            finally
            {
                _ending = false;
            }
        }

        private static Control Focused(Control control)
        {
            if (control.Focused) return control;
            foreach (Control child in control.Controls)
            {
                var found = Focused(child);
                if (found != null) return found;
            }
            return null;
        }

        private void ControlPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (!IsEditing) return;
            var context = EditCellContext;
            var keys = context.Grid.SpecialKeys;
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    if ((keys & GridSpecialKeys.Enter) == 0) return;
                    if (Focused(Control) is System.Windows.Forms.TextBoxBase box && box.Multiline && !e.Control) return;
                    e.IsInputKey = true;
                    EndEdit(false);
                    break;
                case Keys.Escape:
                    if ((keys & GridSpecialKeys.Escape) == 0) return;
                    e.IsInputKey = true;
                    EndEdit(true);
                    break;
                case Keys.Tab:
                    if ((keys & GridSpecialKeys.Tab) == 0) return;
                    e.IsInputKey = true;
                    EndEdit(false);
                    context.Grid.MoveTab(context.Position, !e.Shift);
                    break;
            }
        }
    }

    /// <summary>Edits the value as text in a text box.</summary>
    public class TextBox : EditorControlBase
    {
        public TextBox(Type valueType) : base(valueType) { }

        public DevAge.Windows.Forms.TextBoxBase Control => (DevAge.Windows.Forms.TextBoxBase)base.Control;

        protected override Control CreateControl() => new DevAge.Windows.Forms.TextBoxBase();
        public override object GetEditedValue() => Control.Text;
        public override void SetEditValue(object editValue) => Control.Text = editValue?.ToString() ?? string.Empty;

        public override void SendCharToEditor(char key)
        {
            Control.Text = key.ToString();
            Control.SelectionStart = Control.Text.Length;
        }

        protected override void OnStartingEdit(CellContext cellContext, Control editorControl)
        {
            base.OnStartingEdit(cellContext, editorControl);
            var view = cellContext.Cell?.View;
            if (view == null) return;
            Control.BackColor = view.BackColor.A == 255 ? view.BackColor : System.Drawing.SystemColors.Window;
            Control.TextAlign = DevAge.Drawing.Utilities.IsRight(view.TextAlignment) ? HorizontalAlignment.Right
                : DevAge.Drawing.Utilities.IsLeft(view.TextAlignment) ? HorizontalAlignment.Left : HorizontalAlignment.Center;
        }
    }

    /// <summary>Chooses the value in a drop-down list of StandardValues; with StandardValuesExclusive only
    /// those values can be chosen, otherwise text can be typed too.</summary>
    public class ComboBox : EditorControlBase
    {
        public ComboBox(Type valueType) : base(valueType) { }

        public System.Windows.Forms.ComboBox Control => (System.Windows.Forms.ComboBox)base.Control;

        internal override Type EditObjectType => ValueType;

        protected override Control CreateControl() => new System.Windows.Forms.ComboBox();

        public override object GetEditedValue() => Control.SelectedItem ?? (StandardValuesExclusive ? null : Control.Text);

        public override void SetEditValue(object editValue)
        {
            Control.DropDownStyle = StandardValuesExclusive ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            Control.Items.Clear();
            if (StandardValues != null)
                foreach (var value in StandardValues) Control.Items.Add(value);
            int index = editValue == null ? -1 : Control.Items.IndexOf(editValue);
            Control.SelectedIndex = index;
            if (index < 0 && !StandardValuesExclusive) Control.Text = editValue?.ToString() ?? string.Empty;
        }

        public override void SendCharToEditor(char key)
        {
            if (StandardValuesExclusive) return;
            Control.Text = key.ToString();
            Control.SelectionStart = Control.Text.Length;
        }
    }
}
