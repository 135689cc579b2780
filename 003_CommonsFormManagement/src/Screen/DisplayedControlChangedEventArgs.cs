/*
 * Event data carrying the control shown before a display change and the control shown after it.
 */
using System;
using System.Windows.Forms;

namespace Commons.FormManagement.Screen
{
    /**
     * Arguments du changement de contrôle affiché.
     */
    public class DisplayedControlChangedEventArgs : EventArgs
    {
        public Control OldControl { get; private set; }
        public Control NewControl { get; private set; }

		public DisplayedControlChangedEventArgs(Control oldControl, Control newControl)
		{
            this.OldControl = oldControl;
            this.NewControl = newControl;
		}
    }
}
