/*
 * Keeps a single tab per zone. The first GetContent creates it, and every later call returns it
 * whatever the control or inNewTab, so each new control replaces the one shown. IsAvailable
 * becomes true as soon as that tab exists, whichever control is passed.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Commons.FormManagement.DockPanelSuite.ControlFinder
{
    internal class SingleTabControlFinder : ControlFinderBase
    {
        private ContentTab activeContent;

        #region IControlFinder Members

        public override bool IsAvailable(Control control)
        {
            return activeContent != null;
        }

        public override ContentTab GetContent(Control control, bool inNewTab)
        {
            if (activeContent == null)
            {
                activeContent = getNewContent();
            }

            return activeContent;
        }

        protected override ContentTab ActiveContent
        {
            get { return activeContent; }
        }

        public override IEnumerable<ContentTab> Tabs
        {
            get { return activeContent != null ? new[] { activeContent } : new ContentTab[0]; }
        }

        /// <summary>
        /// The single tab is kept, because nothing here resets activeContent.
        /// </summary>
        public override void Clear()
        {
        }

        #endregion
    }
}
