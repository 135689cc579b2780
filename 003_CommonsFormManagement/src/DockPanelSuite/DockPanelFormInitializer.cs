/*
 * Builds a DockPanelSuite layout inside a host control and hands out one DockPanelZoneManager per
 * zone. InitializeContainer must run first, since InitializeZone throws while no dock panel
 * exists. Calling it again disposes the earlier panel and forgets its zone managers, so zones must
 * then be initialized again. Each zone gets a placeholder DockContent, shown and then hidden,
 * whose pane later receives that zone's tabs. A nested zone splits its parent's placeholder pane,
 * so parents must be initialized before their children.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Commons.FormManagement.Screen;
using WeifenLuo.WinFormsUI.Docking;

#endregion

namespace Commons.FormManagement.DockPanelSuite
{
    public class DockPanelFormInitializer : IFormInitializer
    {
        /// <summary>
        /// Keyed by zone so that nested zones can find their parent's placeholder. Initializing one
        /// zone twice throws from Dictionary.Add.
        /// </summary>
        private readonly IDictionary<Zone, DockPanelZoneManager> managers;

        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel;
        /// <summary>
        /// The tab last allowed to become active; it is validated before the user may leave it.
        /// </summary>
        private IDockContent activeContent;

        public DockPanelFormInitializer()
        {
            managers = new Dictionary<Zone, DockPanelZoneManager>();
        }

        #region IFormInitializer Members

        public void InitializeContainer(Control container)
        {
            container.Controls.Clear();

            if (dockPanel != null)
            {
                dockPanel.Controls.Clear();
                dockPanel.Dispose();
                dockPanel = null;
                managers.Clear();
                activeContent = null;
            }

            // End-user docking is off, so users cannot drag panes out of the layout that the zones
            // define.
            dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel
            {
                Theme = new BasicDockTheme(),
                Dock = DockStyle.Fill,
                DocumentStyle = DocumentStyle.DockingWindow,
                AllowEndUserDocking = false,
            };

            dockPanel.ActiveDocumentChanged += dockPanel_ActiveContentChanged;

            container.Controls.Add(dockPanel);
        }

        private void dockPanel_ActiveContentChanged(object sender, EventArgs e)
        {
            // If the tab being left fails ValidateChildren, showing it again brings it back to the
            // front, and activeContent stays unchanged so the same check runs at the next switch.
            // Only a valid tab lets the new active content be recorded.
            if (activeContent != null && !((ControlFinder.ContentTab)activeContent).ValidateChildren())
            {
                ((ControlFinder.ContentTab)activeContent).Show();
            }
            else
            {
                activeContent = dockPanel.ActiveContent;
            }
        }

        public IZoneManager InitializeZone(Zone zone)
        {
            if (dockPanel == null)
            {
                throw new InvalidOperationException("InitializeContainer has not been called yet.");
            }

            DockContent dummyContent = zone.ParentZone != null
                                           ? BuildNestedContent(zone)
                                           : BuildContent(zone);
            // Hiding the placeholder right after showing it leaves the pane it created, which
            // DockPanelZoneManager uses as the parent of the zone's real tabs.
            dummyContent.Hide();

            var dockManager = new DockPanelZoneManager(dummyContent, zone.IsMultiTab);

            managers.Add(zone, dockManager);
            return dockManager;
        }

        private DockContent BuildNestedContent(Zone zone)
        {
            if (!managers.ContainsKey(zone.ParentZone))
            {
                throw new ArgumentException("Parent zone not found.");
            }

            DockContent parentDummyContent = managers[zone.ParentZone].DummyContent;

            DockAlignment alignment;
            // Document and Float are rejected here because splitting the parent pane needs a side.
            switch (zone.Location)
            {
                case ZoneLocation.Bottom:
                    alignment = DockAlignment.Bottom;
                    break;
                case ZoneLocation.Left:
                    alignment = DockAlignment.Left;
                    break;
                case ZoneLocation.Right:
                    alignment = DockAlignment.Right;
                    break;
                case ZoneLocation.Top:
                    alignment = DockAlignment.Top;
                    break;
                default:
                    throw new ArgumentException("Location type invalid for a nested zone.");
            }

            var nestedContent = new DockContent();

            // The new content splits the parent's placeholder pane on the chosen side, with
            // zone.Proportions converted to double as the split ratio.
            nestedContent.Show(parentDummyContent.Pane, alignment, (double)zone.Proportions);

            return nestedContent;
        }

        private DockContent BuildContent(Zone zone)
        {
            DockState state;
            switch (zone.Location)
            {
                case ZoneLocation.Bottom:
                    state = DockState.DockBottom;
                    break;
                case ZoneLocation.Document:
                    state = DockState.Document;
                    break;
                case ZoneLocation.Float:
                    state = DockState.Float;
                    break;
                case ZoneLocation.Left:
                    state = DockState.DockLeft;
                    break;
                case ZoneLocation.Right:
                    state = DockState.DockRight;
                    break;
                case ZoneLocation.Top:
                    state = DockState.DockTop;
                    break;
                default:
                    throw new ArgumentException("Unknown zone location");
            }

            var dummyContent = new DockContent();
            dummyContent.Show(dockPanel, state);

            return dummyContent;
        }

        #endregion
    }
}
