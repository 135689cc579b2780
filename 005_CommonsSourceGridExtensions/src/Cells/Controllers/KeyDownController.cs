/*
 * Runs a given action when one key is pressed in a cell and leaves every other key to the base
 * controller.
 */
using System;
using System.Windows.Forms;
using SourceGrid3.Cells.Controllers;

namespace Commons.SourceGridExtensions.Cells.Controllers
{
    public class KeyDownController: ControllerBase
    {
        private readonly Keys _key;
        private readonly Action _action;

        public KeyDownController(Keys key, Action action)
        {
            // The action is checked at construction so a key press can never invoke a null
            // delegate.
            if(null== action) throw new ArgumentNullException("action");
            _key = key;
            _action = action;
        }
        
        public override void OnKeyDown(SourceGrid3.CellContext sender, KeyEventArgs e)
        {
            // Only KeyCode is compared, so modifiers are ignored. With key F2, Ctrl+F2 and
            // Shift+F2 also fire the action.
            if (e.KeyCode == _key)
            {
                // The key is marked handled before the action runs, and the base handler is not
                // called for it.
                e.Handled = true;
                _action();
                // Cells are repainted after the action, since it may change the values they show.
                sender.Grid.InvalidateCells();
            }
            else
            {
                base.OnKeyDown(sender, e);
            }
        }
    }    
}
