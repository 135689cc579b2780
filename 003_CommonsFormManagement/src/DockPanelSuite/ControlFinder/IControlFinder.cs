/*
 * Declares how a zone finds or creates the tab for a control, binds a control and title to a tab,
 * lists tabs and forgets them.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Commons.FormManagement.DockPanelSuite.ControlFinder
{
    internal interface IControlFinder
    {
        bool IsAvailable(Control control);

        ContentTab GetContent(Control control, bool inNewTab);

        void SetControl(ContentTab content, Control control, string displayName);

        void Clear();

        IEnumerable<ContentTab> Tabs { get; }
    }
}
