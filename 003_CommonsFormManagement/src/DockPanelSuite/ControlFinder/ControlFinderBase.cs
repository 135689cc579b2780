namespace Commons.FormManagement.DockPanelSuite.ControlFinder
{
    #region Using Directives

    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// Shared tab handling for the zone finders. Every tab they create refuses to close unless its
    /// input validates.
    /// </summary>
    internal abstract class ControlFinderBase : IControlFinder
    {
        #region IControlFinder Members

        public abstract bool IsAvailable(Control control);

        public abstract ContentTab GetContent(Control control, bool inNewTab);

        public abstract IEnumerable<ContentTab> Tabs { get; }

        protected abstract ContentTab ActiveContent { get; }

        public abstract void Clear();

        public virtual void SetControl(ContentTab content, Control control, string displayName)
        {
            content.Control = control;
            content.DisplayName = displayName;
        }
        #endregion

        public string test = "";

        protected virtual void Remove(ContentTab content)
        {
        }

        /// <summary>
        /// All tabs must be created here so that the closing check is attached to them.
        /// </summary>
        protected ContentTab getNewContent()
        {
            var newTab = new ContentTab();
            newTab.FormClosing += onContentClosing;

            return newTab;
        }

        protected virtual void onContentClosing(object sender, CancelEventArgs e)
        {
            var tab = (ContentTab)sender;
            // Cancels the close when validation fails, or when this is the last content in the
            // pane, which keeps the pane alive.
            if (!tab.Validate() || tab.Pane.Contents.Count == 1)
            {
                e.Cancel = true;
            }
            else
            {
                // Once the close goes ahead, the handler is detached and the control released
                // before the tab is dropped from tracking. The control is hidden first, as it is
                // once parked off screen: Mono still paints a shown control with no parent, and it
                // would draw data its client no longer holds.
                tab.FormClosing -= onContentClosing;
                tab.Control.Hide();
                tab.Controls.Clear();

                Remove(tab);
            }
        }
    }
}
