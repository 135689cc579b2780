/*
 * Routes every cell event of the IController interface to one of two inner controllers, picking
 * one on each call by evaluating a condition delegate. The condition is evaluated again for every
 * event and its result is not cached. Related events such as OnEditStarting and OnEditEnded, or
 * OnMouseDown and OnMouseUp, can therefore reach different controllers if the condition changes
 * between them. The constructors make sure both controllers and the condition are non-null, so no
 * member checks for null. Each member passes the same sender and event-argument object through
 * unchanged and adds no behaviour of its own.
 */
using System;
using SourceGrid3;
using SourceGrid3.Cells.Controllers;

namespace Commons.SourceGridExtensions.Cells.Controllers
{
    /// <summary>
    /// Allows easy creation of a controller which executes different actions of a controller based on a bool/lambda
    /// </summary>
    public class ConditionnalControllerWrapper : IController
    {
        /// <summary>
        /// Receives events while the condition returns true. It is required, and the constructor
        /// throws if it is null.
        /// </summary>
        private readonly IController _innerControllerTrue;
        /// <summary>
        /// Receives events while the condition returns false. When none is supplied, a new
        /// CustomEvents instance takes its place, so the false branch always has a target.
        /// </summary>
        private readonly IController _innerControllerFalse;
        /// <summary>
        /// Invoked exactly once per forwarded event, immediately before dispatch.
        /// </summary>
        private readonly Func<bool> _condition;

        /// <summary>
        /// Passes null as the false controller, so events taken by the false branch go to a fresh
        /// CustomEvents instance.
        /// </summary>
        public ConditionnalControllerWrapper(IController innerControllerTrue, Func<bool> condition)
            : this(innerControllerTrue, null, condition)
        {
        }

        public ConditionnalControllerWrapper(IController innerControllerTrue, IController innerControllerFalse, Func<bool> condition)
        {
            // A missing true controller fails here, at construction, instead of on the first
            // routed event.
            if (innerControllerTrue == null) throw new ArgumentNullException("innerControllerTrue");
            _innerControllerTrue = innerControllerTrue;
            // Substituting a controller here is what lets every method below call the false branch
            // without a null check.
            _innerControllerFalse = innerControllerFalse ?? new CustomEvents();
            // A null condition becomes a delegate that always returns true, so every event goes to
            // the true controller and the wrapper acts as a plain pass-through.
            _condition = condition ?? (() => true);
        }


        /// <summary>
        /// Returns the focus answer of whichever controller the condition selects at the moment of
        /// the query. When the condition is false and no false controller was given, the
        /// CustomEvents fallback decides.
        /// </summary>
        public bool CanReceiveFocus(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                return _innerControllerTrue.CanReceiveFocus(sender, e);
            }
            else
            {
                return _innerControllerFalse.CanReceiveFocus(sender, e);
            }
        }

        /// <summary>
        /// The same argument object is handed on, so any change the chosen controller makes to e is
        /// visible to the caller after return.
        /// </summary>
        public void OnSelectionAdding(CellContext sender, RangeRegionChangingEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnSelectionAdding(sender, e);
            }
            else
            {
                _innerControllerFalse.OnSelectionAdding(sender, e);
            }
        }

        /// <summary>
        /// Goes to the controller selected now, which is not necessarily the one that handled the
        /// matching OnSelectionAdding call.
        /// </summary>
        public void OnSelectionAdded(CellContext sender, RangeRegionEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnSelectionAdded(sender, e);
            }
            else
            {
                _innerControllerFalse.OnSelectionAdded(sender, e);
            }
        }

        /// <summary>
        /// Routed on its own, like the adding notification.
        /// </summary>
        public void OnSelectionRemoving(CellContext sender, RangeRegionChangingEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnSelectionRemoving(sender, e);
            }
            else
            {
                _innerControllerFalse.OnSelectionRemoving(sender, e);
            }
        }

        public void OnSelectionRemoved(CellContext sender, RangeRegionEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnSelectionRemoved(sender, e);
            }
            else
            {
                _innerControllerFalse.OnSelectionRemoved(sender, e);
            }
        }

        /// <summary>
        /// Click and double-click are routed independently. If the condition flips in between, a
        /// double click can reach a different controller than the preceding click.
        /// </summary>
        public void OnClick(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnClick(sender, e);
            }
            else
            {
                _innerControllerFalse.OnClick(sender, e);
            }
        }

        public void OnDoubleClick(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnDoubleClick(sender, e);
            }
            else
            {
                _innerControllerFalse.OnDoubleClick(sender, e);
            }            
        }

        /// <summary>
        /// Each drag event (enter, over, drop, leave) is routed separately. The condition must stay
        /// stable for the whole drag if one controller is to see the complete sequence.
        /// </summary>
        public void OnDragDrop(CellContext sender, System.Windows.Forms.DragEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnDragDrop(sender, e);
            }
            else
            {
                _innerControllerFalse.OnDragDrop(sender, e);
            }     
        }

        public void OnDragEnter(CellContext sender, System.Windows.Forms.DragEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnDragEnter(sender, e);
            }
            else
            {
                _innerControllerFalse.OnDragEnter(sender, e);
            }     
        }

        public void OnDragLeave(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnDragLeave(sender, e);
            }
            else
            {
                _innerControllerFalse.OnDragLeave(sender, e);
            }     
        }

        /// <summary>
        /// The chosen controller can set the drop effect on e, and the caller reads it back from
        /// the same object.
        /// </summary>
        public void OnDragOver(CellContext sender, System.Windows.Forms.DragEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnDragOver(sender, e);
            }
            else
            {
                _innerControllerFalse.OnDragOver(sender, e);
            }     
        }

        /// <summary>
        /// If the condition changed after OnEditStarted, the end notification goes to the other
        /// controller.
        /// </summary>
        public void OnEditEnded(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnEditEnded(sender, e);
            }
            else
            {
                _innerControllerFalse.OnEditEnded(sender, e);
            }     
        }

        public void OnEditStarted(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnEditStarted(sender, e);
            }
            else
            {
                _innerControllerFalse.OnEditStarted(sender, e);
            }     
        }

        /// <summary>
        /// The CancelEventArgs object is passed through, so setting Cancel in the chosen controller
        /// stops the edit for the caller.
        /// </summary>
        public void OnEditStarting(CellContext sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnEditStarting(sender, e);
            }
            else
            {
                _innerControllerFalse.OnEditStarting(sender, e);
            }     
        }

        public void OnFocusEntered(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnFocusEntered(sender, e);
            }
            else
            {
                _innerControllerFalse.OnFocusEntered(sender, e);
            }     
        }

        /// <summary>
        /// As with OnEditStarting, a Cancel set on e by the chosen controller reaches the caller.
        /// </summary>
        public void OnFocusEntering(CellContext sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnFocusEntering(sender, e);
            }
            else
            {
                _innerControllerFalse.OnFocusEntering(sender, e);
            }     
        }

        /// <summary>
        /// Cancel set on e by the inner controller is kept, so the selected controller can keep
        /// focus on the cell.
        /// </summary>
        public void OnFocusLeaving(CellContext sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnFocusLeaving(sender, e);
            }
            else
            {
                _innerControllerFalse.OnFocusLeaving(sender, e);
            }     
        }

        public void OnFocusLeft(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnFocusLeft(sender, e);
            }
            else
            {
                _innerControllerFalse.OnFocusLeft(sender, e);
            }     
        }

        /// <summary>
        /// Any cursor or feedback setting the inner controller puts on e is preserved for the
        /// caller.
        /// </summary>
        public void OnGiveFeedback(CellContext sender, System.Windows.Forms.GiveFeedbackEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnGiveFeedback(sender, e);
            }
            else
            {
                _innerControllerFalse.OnGiveFeedback(sender, e);
            }     
        }

        /// <summary>
        /// The same KeyEventArgs is forwarded, so Handled set by the chosen controller stays on e.
        /// </summary>
        public void OnKeyDown(CellContext sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnKeyDown(sender, e);
            }
            else
            {
                _innerControllerFalse.OnKeyDown(sender, e);
            }     
        }

        /// <summary>
        /// Handled on the KeyPressEventArgs survives the hand-off in the same way.
        /// </summary>
        public void OnKeyPress(CellContext sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnKeyPress(sender, e);
            }
            else
            {
                _innerControllerFalse.OnKeyPress(sender, e);
            }     
        }

        public void OnKeyUp(CellContext sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnKeyUp(sender, e);
            }
            else
            {
                _innerControllerFalse.OnKeyUp(sender, e);
            }     
        }

        /// <summary>
        /// Routed like every other event, with no special handling.
        /// </summary>
        public void OnContextMenuPopUp(CellContext sender, ContextMenuEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnContextMenuPopUp(sender, e);
            }
            else
            {
                _innerControllerFalse.OnContextMenuPopUp(sender, e);
            }     
        }

        /// <summary>
        /// Mouse down, move and up are each routed on their own, so a press and its release can
        /// reach different controllers.
        /// </summary>
        public void OnMouseDown(CellContext sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnMouseDown(sender, e);
            }
            else
            {
                _innerControllerFalse.OnMouseDown(sender, e);
            }     
        }

        public void OnMouseEnter(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnMouseEnter(sender, e);
            }
            else
            {
                _innerControllerFalse.OnMouseEnter(sender, e);
            }     
        }

        public void OnMouseLeave(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnMouseLeave(sender, e);
            }
            else
            {
                _innerControllerFalse.OnMouseLeave(sender, e);
            }     
        }

        public void OnMouseMove(CellContext sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnMouseMove(sender, e);
            }
            else
            {
                _innerControllerFalse.OnMouseMove(sender, e);
            }     
        }

        public void OnMouseUp(CellContext sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnMouseUp(sender, e);
            }
            else
            {
                _innerControllerFalse.OnMouseUp(sender, e);
            }     
        }

        /// <summary>
        /// Value notifications follow the condition as it stands when each one fires.
        /// </summary>
        public void OnValueChanged(CellContext sender, EventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnValueChanged(sender, e);
            }
            else
            {
                _innerControllerFalse.OnValueChanged(sender, e);
            }     
        }

        /// <summary>
        /// The same ValueEventArgs is passed through, so the inner controller sees exactly what the
        /// caller supplied.
        /// </summary>
        public void OnValueChanging(CellContext sender, DevAge.ComponentModel.ValueEventArgs e)
        {
            if (_condition())
            {
                _innerControllerTrue.OnValueChanging(sender, e);
            }
            else
            {
                _innerControllerFalse.OnValueChanging(sender, e);
            }     
        }
    }
}
