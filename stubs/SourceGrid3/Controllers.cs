// Stands in for SourceGrid3.Cells.Controllers (controller interface, base, container, stock controllers),
// written from the project's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevAge.ComponentModel;

namespace SourceGrid3.Cells.Controllers
{
    /// <summary>Receives the events of a cell (or, added to the grid's controller, of every cell).</summary>
    public interface IController
    {
        bool CanReceiveFocus(CellContext sender, EventArgs e);
        void OnSelectionAdding(CellContext sender, RangeRegionChangingEventArgs e);
        void OnSelectionAdded(CellContext sender, RangeRegionEventArgs e);
        void OnSelectionRemoving(CellContext sender, RangeRegionChangingEventArgs e);
        void OnSelectionRemoved(CellContext sender, RangeRegionEventArgs e);
        void OnClick(CellContext sender, EventArgs e);
        void OnDoubleClick(CellContext sender, EventArgs e);
        void OnDragDrop(CellContext sender, DragEventArgs e);
        void OnDragEnter(CellContext sender, DragEventArgs e);
        void OnDragLeave(CellContext sender, EventArgs e);
        void OnDragOver(CellContext sender, DragEventArgs e);
        void OnEditEnded(CellContext sender, EventArgs e);
        void OnEditStarted(CellContext sender, EventArgs e);
        void OnEditStarting(CellContext sender, CancelEventArgs e);
        void OnFocusEntered(CellContext sender, EventArgs e);
        void OnFocusEntering(CellContext sender, CancelEventArgs e);
        void OnFocusLeaving(CellContext sender, CancelEventArgs e);
        void OnFocusLeft(CellContext sender, EventArgs e);
        void OnGiveFeedback(CellContext sender, GiveFeedbackEventArgs e);
        void OnKeyDown(CellContext sender, KeyEventArgs e);
        void OnKeyPress(CellContext sender, KeyPressEventArgs e);
        void OnKeyUp(CellContext sender, KeyEventArgs e);
        void OnContextMenuPopUp(CellContext sender, ContextMenuEventArgs e);
        void OnMouseDown(CellContext sender, MouseEventArgs e);
        void OnMouseEnter(CellContext sender, EventArgs e);
        void OnMouseLeave(CellContext sender, EventArgs e);
        void OnMouseMove(CellContext sender, MouseEventArgs e);
        void OnMouseUp(CellContext sender, MouseEventArgs e);
        void OnValueChanged(CellContext sender, EventArgs e);
        void OnValueChanging(CellContext sender, ValueEventArgs e);
    }

    /// <summary>A controller that does nothing; derived controllers override what they need.</summary>
    public class ControllerBase : IController
    {
        public virtual bool CanReceiveFocus(CellContext sender, EventArgs e) => true;
        public virtual void OnSelectionAdding(CellContext sender, RangeRegionChangingEventArgs e) { }
        public virtual void OnSelectionAdded(CellContext sender, RangeRegionEventArgs e) { }
        public virtual void OnSelectionRemoving(CellContext sender, RangeRegionChangingEventArgs e) { }
        public virtual void OnSelectionRemoved(CellContext sender, RangeRegionEventArgs e) { }
        public virtual void OnClick(CellContext sender, EventArgs e) { }
        public virtual void OnDoubleClick(CellContext sender, EventArgs e) { }
        public virtual void OnDragDrop(CellContext sender, DragEventArgs e) { }
        public virtual void OnDragEnter(CellContext sender, DragEventArgs e) { }
        public virtual void OnDragLeave(CellContext sender, EventArgs e) { }
        public virtual void OnDragOver(CellContext sender, DragEventArgs e) { }
        public virtual void OnEditEnded(CellContext sender, EventArgs e) { }
        public virtual void OnEditStarted(CellContext sender, EventArgs e) { }
        public virtual void OnEditStarting(CellContext sender, CancelEventArgs e) { }
        public virtual void OnFocusEntered(CellContext sender, EventArgs e) { }
        public virtual void OnFocusEntering(CellContext sender, CancelEventArgs e) { }
        public virtual void OnFocusLeaving(CellContext sender, CancelEventArgs e) { }
        public virtual void OnFocusLeft(CellContext sender, EventArgs e) { }
        public virtual void OnGiveFeedback(CellContext sender, GiveFeedbackEventArgs e) { }
        public virtual void OnKeyDown(CellContext sender, KeyEventArgs e) { }
        public virtual void OnKeyPress(CellContext sender, KeyPressEventArgs e) { }
        public virtual void OnKeyUp(CellContext sender, KeyEventArgs e) { }
        public virtual void OnContextMenuPopUp(CellContext sender, ContextMenuEventArgs e) { }
        public virtual void OnMouseDown(CellContext sender, MouseEventArgs e) { }
        public virtual void OnMouseEnter(CellContext sender, EventArgs e) { }
        public virtual void OnMouseLeave(CellContext sender, EventArgs e) { }
        public virtual void OnMouseMove(CellContext sender, MouseEventArgs e) { }
        public virtual void OnMouseUp(CellContext sender, MouseEventArgs e) { }
        public virtual void OnValueChanged(CellContext sender, EventArgs e) { }
        public virtual void OnValueChanging(CellContext sender, ValueEventArgs e) { }
    }

    /// <summary>A list of controllers that passes every call to each of them in order. A cell can receive
    /// the focus only when all of them agree.</summary>
    public class ControllerContainer : IController
    {
        private readonly List<IController> _controllers = new List<IController>();

        public void AddController(IController controller)
        {
            if (controller != null && !_controllers.Contains(controller)) _controllers.Add(controller);
        }

        protected virtual void Each(CellContext sender, Action<IController> call)
        {
            foreach (var c in _controllers.ToArray()) call(c);
        }

        public virtual bool CanReceiveFocus(CellContext sender, EventArgs e)
        {
            foreach (var c in _controllers.ToArray())
                if (!c.CanReceiveFocus(sender, e)) return false;
            return true;
        }

        public void OnSelectionAdding(CellContext sender, RangeRegionChangingEventArgs e) => Each(sender, c => c.OnSelectionAdding(sender, e));
        public void OnSelectionAdded(CellContext sender, RangeRegionEventArgs e) => Each(sender, c => c.OnSelectionAdded(sender, e));
        public void OnSelectionRemoving(CellContext sender, RangeRegionChangingEventArgs e) => Each(sender, c => c.OnSelectionRemoving(sender, e));
        public void OnSelectionRemoved(CellContext sender, RangeRegionEventArgs e) => Each(sender, c => c.OnSelectionRemoved(sender, e));
        public void OnClick(CellContext sender, EventArgs e) => Each(sender, c => c.OnClick(sender, e));
        public void OnDoubleClick(CellContext sender, EventArgs e) => Each(sender, c => c.OnDoubleClick(sender, e));
        public void OnDragDrop(CellContext sender, DragEventArgs e) => Each(sender, c => c.OnDragDrop(sender, e));
        public void OnDragEnter(CellContext sender, DragEventArgs e) => Each(sender, c => c.OnDragEnter(sender, e));
        public void OnDragLeave(CellContext sender, EventArgs e) => Each(sender, c => c.OnDragLeave(sender, e));
        public void OnDragOver(CellContext sender, DragEventArgs e) => Each(sender, c => c.OnDragOver(sender, e));
        public void OnEditEnded(CellContext sender, EventArgs e) => Each(sender, c => c.OnEditEnded(sender, e));
        public void OnEditStarted(CellContext sender, EventArgs e) => Each(sender, c => c.OnEditStarted(sender, e));
        public void OnEditStarting(CellContext sender, CancelEventArgs e) => Each(sender, c => { if (!e.Cancel) c.OnEditStarting(sender, e); });
        public void OnFocusEntered(CellContext sender, EventArgs e) => Each(sender, c => c.OnFocusEntered(sender, e));
        public void OnFocusEntering(CellContext sender, CancelEventArgs e) => Each(sender, c => { if (!e.Cancel) c.OnFocusEntering(sender, e); });
        public void OnFocusLeaving(CellContext sender, CancelEventArgs e) => Each(sender, c => { if (!e.Cancel) c.OnFocusLeaving(sender, e); });
        public void OnFocusLeft(CellContext sender, EventArgs e) => Each(sender, c => c.OnFocusLeft(sender, e));
        public void OnGiveFeedback(CellContext sender, GiveFeedbackEventArgs e) => Each(sender, c => c.OnGiveFeedback(sender, e));
        public void OnKeyDown(CellContext sender, KeyEventArgs e) => Each(sender, c => c.OnKeyDown(sender, e));
        public void OnKeyPress(CellContext sender, KeyPressEventArgs e) => Each(sender, c => c.OnKeyPress(sender, e));
        public void OnKeyUp(CellContext sender, KeyEventArgs e) => Each(sender, c => c.OnKeyUp(sender, e));
        public void OnContextMenuPopUp(CellContext sender, ContextMenuEventArgs e) => Each(sender, c => c.OnContextMenuPopUp(sender, e));
        public void OnMouseDown(CellContext sender, MouseEventArgs e) => Each(sender, c => c.OnMouseDown(sender, e));
        public void OnMouseEnter(CellContext sender, EventArgs e) => Each(sender, c => c.OnMouseEnter(sender, e));
        public void OnMouseLeave(CellContext sender, EventArgs e) => Each(sender, c => c.OnMouseLeave(sender, e));
        public void OnMouseMove(CellContext sender, MouseEventArgs e) => Each(sender, c => c.OnMouseMove(sender, e));
        public void OnMouseUp(CellContext sender, MouseEventArgs e) => Each(sender, c => c.OnMouseUp(sender, e));
        public void OnValueChanged(CellContext sender, EventArgs e) => Each(sender, c => c.OnValueChanged(sender, e));
        public void OnValueChanging(CellContext sender, ValueEventArgs e) => Each(sender, c => c.OnValueChanging(sender, e));
    }

    /// <summary>Turns the controller calls into events whose sender is the CellContext.</summary>
    public class CustomEvents : ControllerBase
    {
        /// <summary>
        /// This stub exposes only these six events, whereas SourceGrid's CustomEvents also raises
        /// events for the other controller calls, such as the mouse, key-press and focus-leaving
        /// ones.
        /// </summary>
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event KeyEventHandler KeyDown;
        public event EventHandler ValueChanged;
        public event EventHandler EditEnded;
        public event EventHandler FocusEntered;

        public override void OnClick(CellContext sender, EventArgs e) => Click?.Invoke(sender, e);
        public override void OnDoubleClick(CellContext sender, EventArgs e) => DoubleClick?.Invoke(sender, e);
        public override void OnKeyDown(CellContext sender, KeyEventArgs e) => KeyDown?.Invoke(sender, e);
        public override void OnValueChanged(CellContext sender, EventArgs e) => ValueChanged?.Invoke(sender, e);
        public override void OnEditEnded(CellContext sender, EventArgs e) => EditEnded?.Invoke(sender, e);
        public override void OnFocusEntered(CellContext sender, EventArgs e) => FocusEntered?.Invoke(sender, e);
    }

    /// <summary>Keeps the focus and the selection away from the cell.</summary>
    public class Unselectable : ControllerBase
    {
        public static readonly Unselectable Default = new Unselectable();

        public override bool CanReceiveFocus(CellContext sender, EventArgs e) => false;
    }

    /// <summary>Lets the user drag the right edge of the cell to change the column width.</summary>
    public class Resizable : ControllerBase
    {
        /// <summary>
        /// This stub offers only column-width resizing, whereas SourceGrid's Resizable also has
        /// shared instances for row height and for both directions.
        /// </summary>
        public static readonly Resizable ResizeWidth = new Resizable();
        private const int Grip = 4;
        private ColumnInfo _resizing;
        private int _startX, _startWidth;

        private static bool NearRightEdge(CellContext sender, MouseEventArgs e)
        {
            var r = sender.Grid.PositionToDisplayRect(sender.Position);
            return e.X >= r.Right - Grip && e.X <= r.Right + 1;
        }

        public override void OnMouseDown(CellContext sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !NearRightEdge(sender, e)) return;
            var cell = sender.Cell as ICell;
            int col = sender.Position.Column + (cell != null ? cell.ColumnSpan - 1 : 0);
            _resizing = sender.Grid.Columns[col];
            _startX = e.X;
            _startWidth = _resizing.Width;
        }

        public override void OnMouseMove(CellContext sender, MouseEventArgs e)
        {
            if (_resizing != null && e.Button == MouseButtons.Left)
                _resizing.Width = Math.Max(4, _startWidth + e.X - _startX);
            else
                sender.Grid.Cursor = NearRightEdge(sender, e) ? Cursors.VSplit : Cursors.Default;
        }

        public override void OnMouseUp(CellContext sender, MouseEventArgs e) => _resizing = null;

        public override void OnMouseLeave(CellContext sender, EventArgs e)
        {
            if (_resizing == null) sender.Grid.Cursor = Cursors.Default;
        }
    }

    /// <summary>Shows a cursor while the mouse is over the cell; with onlyWhenFocusable, only over cells that can take the focus.</summary>
    public class MouseCursor : ControllerBase
    {
        private readonly Cursor _cursor;
        private readonly bool _onlyWhenFocusable;

        public MouseCursor(Cursor cursor, bool onlyWhenFocusable)
        {
            _cursor = cursor;
            _onlyWhenFocusable = onlyWhenFocusable;
        }

        public override void OnMouseEnter(CellContext sender, EventArgs e)
        {
            if (!_onlyWhenFocusable || sender.Grid.Controller.CanReceiveFocus(sender, e))
                sender.Grid.Cursor = _cursor;
        }

        public override void OnMouseLeave(CellContext sender, EventArgs e) => sender.Grid.Cursor = Cursors.Default;
    }

    /// <summary>Raises Executed when the cell is clicked or Space is pressed on it.</summary>
    public class Button : ControllerBase
    {
        public event EventHandler Executed;

        public override void OnClick(CellContext sender, EventArgs e) => Executed?.Invoke(sender, e);

        public override void OnKeyDown(CellContext sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space && !e.Handled)
            {
                e.Handled = true;
                Executed?.Invoke(sender, e);
            }
        }
    }

    /// <summary>Toggles a boolean cell value on click or Space.</summary>
    public class CheckBox : ControllerBase
    {
        public static readonly CheckBox Default = new CheckBox();

        private static void Toggle(CellContext sender)
        {
            var model = sender.Cell?.Model.ValueModel;
            if (model == null || (sender.Cell.Editor != null && !sender.Cell.Editor.EnableEdit)) return;
            model.SetValue(sender, !(model.GetValue(sender) is bool b && b));
            sender.Grid?.InvalidateCell(sender.Position);
        }

        public override void OnClick(CellContext sender, EventArgs e) => Toggle(sender);

        public override void OnKeyDown(CellContext sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space && !e.Handled)
            {
                e.Handled = true;
                Toggle(sender);
            }
        }
    }
}

namespace SourceGrid3
{
    using SourceGrid3.Cells.Controllers;

    /// <summary>The grid's controller: every event goes first to the cell's own controllers, then to the
    /// controllers added to the grid.</summary>
    public class GridController : ControllerContainer
    {
        protected override void Each(CellContext sender, Action<IController> call)
        {
            var cell = sender?.Cell;
            if (cell != null) call(cell.Controller);
            base.Each(sender, call);
        }

        public override bool CanReceiveFocus(CellContext sender, EventArgs e)
        {
            var cell = sender?.Cell;
            if (cell == null) return false;
            return cell.Controller.CanReceiveFocus(sender, e) && base.CanReceiveFocus(sender, e);
        }
    }
}
