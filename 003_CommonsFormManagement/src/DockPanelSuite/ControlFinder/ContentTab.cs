/*
 * A docking tab that hosts one control stretched to fill it, uses its title as DisplayName, and
 * raises ContentChanged each time its control is replaced.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Commons.FormManagement.DockPanelSuite.ControlFinder
{
    internal class ContentTab : DockContent
    {
        public Control Control
        {
            // The hosted control is the first child, or null when the tab is empty.
            get { return Controls.Count > 0 ? Controls[0] : null; }
            set
            {
                // Earlier children are removed first, so assigning null empties the tab and still
                // raises ContentChanged.
                Controls.Clear();

                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    Controls.Add(value);
                    // A control hidden when an earlier tab let go of it is shown again.
                    value.Show();
                }
                fireContentChanged();
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }

        public string DisplayName
        {
            get { return this.Text; }
            set { this.Text = StringUtils.Default(value); }
        }

        public event EventHandler ContentChanged;

        protected void fireContentChanged()
        {
            if (ContentChanged != null)
            {
                ContentChanged(this, EventArgs.Empty);
            }
        }
    }
}
