/*
 * Gives each shown control its own ContentTab and keeps the pairing in two dictionaries that
 * mirror each other, so showing a control again returns to its tab. GetContent prefers the
 * control's own tab, then the pane's active tab unless a new tab is requested, then a fresh tab.
 * SetControl rebinds a tab, and Remove drops both entries when the tab closes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Commons.FormManagement.DockPanelSuite.ControlFinder
{
    internal class MultiTabControlFinder : ControlFinderBase
    {
        private readonly DockContent dummyContent;

        private readonly Dictionary<Control, ContentTab> contents;
        /// <summary>
        /// Every pair is added to or removed from both dictionaries together, which keeps each tab
        /// bound to one control and each control to one tab.
        /// </summary>
        private readonly Dictionary<ContentTab, Control> controls;

        public MultiTabControlFinder(DockContent dummyContent)
        {
            this.dummyContent = dummyContent;

            contents = new Dictionary<Control, ContentTab>();
            controls = new Dictionary<ContentTab, Control>();
        }

        #region IControlFinder Members

        public override bool IsAvailable(Control control)
        {
            return contents.ContainsKey(control);
        }

        public override ContentTab GetContent(Control control, bool inNewTab)
        {
            if (IsAvailable(control))
            {
                return contents[control];
            }

            // Example: control B is untracked, tab A is active and inNewTab is false, so B goes
            // into A, and SetControl drops A's old control from tracking.
            if (!inNewTab && ActiveContent != null)
            {
                return ActiveContent;
            }
            return getNewContent();
        }

        public override void SetControl(ContentTab content, Control control, string displayName)
        {
            if (controls.ContainsKey(content))
            {
                Remove(content);
            }
            base.SetControl(content, control, displayName);

            controls.Add(content, control);
            contents.Add(control, content);
        }

        protected override void Remove(ContentTab content)
        {
            base.Remove(content);

            Control control;
            if (!controls.TryGetValue(content, out control))
            {
                return;
            }

            controls.Remove(content);
            contents.Remove(control);
        }

        protected override ContentTab ActiveContent
        {
            get { return (ContentTab)dummyContent.Pane.ActiveContent; }
        }

        public override IEnumerable<ContentTab> Tabs
        {
            get
            {
                // This is a live view of the dictionary, so callers that close tabs while
                // iterating copy it first.
                return controls.Keys;
            }
        }

        public override void Clear()
        {
            // Only the mappings are forgotten; the tabs themselves stay open.
            contents.Clear();
            controls.Clear();
        }

        #endregion

    }
}
