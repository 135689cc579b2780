/*
 * Shows controls inside one docking zone, letting a single-tab or multi-tab finder choose the
 * ContentTab for each control, and keeps a history of what was displayed. Every public Show
 * funnels into the private Show. That method reads the active tab's control, places and focuses
 * the new one, raises DisplayedControlChanged, and records the replaced control as a history item
 * that can show it again.
 */
namespace Commons.FormManagement.DockPanelSuite
{
    #region Using Directives

    using ControlFinder;
    using History;
    using Screen;
    using System;
    using System.Security;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;

    #endregion

    internal class DockPanelZoneManager : IZoneManager
    {
        #region DockPanelHistoryItem class

        /// <summary>
        /// Wraps a history item from the list with the control that was displayed, so restoring the
        /// item shows that control again before the inner item's own Restore runs.
        /// </summary>
        private class DockPanelHistoryItem : HistoryItemWrapper
        {
            private readonly DockPanelZoneManager manager;
            private readonly Control control;

            public DockPanelHistoryItem(IHistoryItem innerHistoryItem, DockPanelZoneManager manager, Control control)
                : base(innerHistoryItem)
            {
                this.manager = manager;
                this.control = control;
            }

            public override void Restore()
            {
                manager.Show(control, DisplayName, false, true);
                base.Restore();
            }
        }

        #endregion

        private readonly MutableHistoryList history;
        private readonly IControlFinder controlFinder;

        /// <summary>
        /// Tracks the active tab between pane events so onActivePaneChanged can report which
        /// control was left. The private Show declares a local of the same name and never writes
        /// this field.
        /// </summary>
        private ContentTab currentTab;

        public DockContent DummyContent { get; private set; }

        public DockPanelZoneManager(DockContent dummyContent, bool isMultiTab)
        {
            this.DummyContent = dummyContent;
            DummyContent.Pane.IsActiveDocumentPaneChanged += onActivePaneChanged;

            if (isMultiTab)
            {
                controlFinder = new MultiTabControlFinder(DummyContent);
            }
            else
            {
                controlFinder = new SingleTabControlFinder();
            }

            currentTab = null;

            history = new MutableHistoryList();
        }

        #region IZoneManager Members

        public void Show(Control control)
        {
            // The public overloads default to an empty display name and to reusing the current
            // tab, and never mark a call as a history restore.
            this.Show(control, string.Empty, false, false);
        }

        public void Show(Control control, bool inNewTab)
        {
            this.Show(control, string.Empty, inNewTab, false);
        }

        public void Show(Control control, string displayName)
        {
            this.Show(control, displayName, false, false);
        }

        public void Show(Control control, string displayName, bool inNewTab)
        {
            this.Show(control, displayName, inNewTab, false);
        }

        public void CloseAll()
        {
            // Tabs is copied first because a closing tab is removed from the finder while the loop
            // runs. Clear then runs whether or not each close was cancelled.
            var tabs = new System.Collections.Generic.List<ControlFinder.ContentTab>(controlFinder.Tabs);
            foreach (ControlFinder.ContentTab tab in tabs)
            {
                tab.Close();
            }
            controlFinder.Clear();

            history.Clear();
        }

        public IHistoryList History
        {
            get { return history; }
        }

        #endregion

        private void Show(Control control, string displayName, bool inNewTab, bool isHistoryRestore)
        {
            // CURRENT CONTROL
            // ---------------

            Control currentDisplayed;
            string currentName;

            ControlFinder.ContentTab currentTab = (ControlFinder.ContentTab)DummyContent.Pane.ActiveContent;
            if (currentTab != null)
            {
                currentDisplayed = currentTab.Control;
                currentName = currentTab.Text;
            }
            else
            {
                currentDisplayed = null;
                currentName = string.Empty;
            }

            // NEW CONTROL
            // -----------

            var isAvailable = controlFinder.IsAvailable(control);

            // isAvailable is read before SetControl registers the control, and below it decides
            // whether the tab still has to be docked into the pane.
            var content = controlFinder.GetContent(control, inNewTab);
            // Showing the control that is already in the active tab changes nothing: no event is
            // raised and no history is added.
            if (content == currentTab && currentDisplayed == control)
            {
                return;
            }

            controlFinder.SetControl(content, control, displayName);

            // DISPLAYED NEW CONTENT
            // ---------------------

            if (!isAvailable)
            {
                // A tab new to the finder is docked into the zone's pane next to the placeholder,
                // while a known tab is only brought forward. With the single-tab finder, only the
                // first Show in a zone takes this branch.
                content.Show(DummyContent.Pane, DummyContent);
            }
            else
            {
                content.Show();
            }

            // FOCUS
            control.Focus();
            

            // Raised before the history is updated; the old control is null when the pane had no
            // active tab.
            fireDisplayedControlChanged(currentDisplayed, control);

            // ADD TO HISTORY
            // --------------

            if (currentDisplayed != null)
            {
                // Example: showing B over A adds an item named after A's tab that shows A again.
                // Restoring that item shows A with the flag set, so the item for B goes through
                // AddNext instead of Add.
                if (isHistoryRestore)
                {
                    history.AddNext(new DockPanelHistoryItem(history.BuildHistoryItem(currentName), this, currentDisplayed));
                }
                else
                {
                    history.Add(new DockPanelHistoryItem(history.BuildHistoryItem(currentName), this, currentDisplayed));
                }
            }
        }

        protected virtual void onActivePaneChanged(object sender, EventArgs e)
        {
            Control oldControl = null;
            Control newControl = null;
            if (DummyContent.Pane != null)
            {
                var oldTab = currentTab;
                currentTab = (ContentTab)DummyContent.Pane.ActiveContent;
                oldControl = oldTab != null ? oldTab.Control : null;
                newControl = currentTab != null ? currentTab.Control : null;
            }

            fireDisplayedControlChanged(oldControl, newControl);
        }

        protected void fireDisplayedControlChanged(Control oldControl, Control newControl)
        {
            // The handler is copied to a local so that an unsubscribe between the check and the
            // call cannot leave it null.
            var handler = DisplayedControlChanged;
            if (handler != null)
            {
                handler(this, new DisplayedControlChangedEventArgs(oldControl, newControl));
            }
        }

        public event DisplayedControlChangedEventHandler DisplayedControlChanged;

    }
}
