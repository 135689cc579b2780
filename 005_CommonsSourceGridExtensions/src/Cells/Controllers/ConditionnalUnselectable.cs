/*
 * Stops cells from taking focus while a condition holds, and otherwise keeps the inherited
 * Unselectable behaviour.
 */
using System;
using SourceGrid3;

namespace Commons.SourceGridExtensions.Cells.Controllers
{
    public class ConditionnalUnselectable : SourceGrid3.Cells.Controllers.Unselectable
    {
        private readonly Func<bool> _condition;
        
        public ConditionnalUnselectable(Func<bool> condition)
        {
            // A null condition is replaced by a delegate that always returns true, so the cell can
            // never take focus.
            _condition = condition ?? (() => true);
        }

        public override bool CanReceiveFocus(CellContext sender, EventArgs e)
        {
            // Focus is allowed only while the condition returns false.
            return !_condition();
        }


    }
}
