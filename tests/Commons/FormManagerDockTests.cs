/*
 * Checks that a FormManager, configured by a provider that registers two controls, builds a main
 * form whose DockPanel holds StartPage as its only document and Navigation in the left dock.
 */
using System.Windows.Forms;
using Commons.FormManagement;
using Commons.FormManagement.ControlRepository;
using Commons.FormManagement.DockPanelSuite;
using Commons.FormManagement.Screen;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace ZENBELIO.Tests.Base
{
    public class FormManagerDockTests
    {
        public class StartPage : UserControl { }
        public class Navigation : UserControl { }

        private class Provider : IFormManagerConfigurationProvider
        {
            public void Configure(IConfigurableFormManager manager)
            {
                // The zone built with no arguments is, by the assertions below, where StartPage
                // lands as the single document.
                Zone document = new Zone();
                // Both registrations pass true, and the test expects both controls to be present
                // once the form is shown.
                manager.RegisterControl<StartPage>(document, "Accueil", true);
                manager.RegisterControl<Navigation>(new Zone(ZoneLocation.Left, false), "Navigation", true);
            }
        }

        [Fact]
        public void FormManager_ShowsDefaultControlsInTheDockPanel()
        {
            var manager = new FormManager(new BasicControlRepositoryFactory(), new DockPanelFormInitializer());
            manager.Configure(new Provider());
            Form main = manager.MainForm;
            try
            {
                main.Show();
                // Lets the pending window messages run, so that the docking layout exists before
                // it is inspected.
                Application.DoEvents();

                var dockPanel = FindDockPanel(main);
                Assert.NotNull(dockPanel);
                Assert.Equal(1, dockPanel.DocumentsCount);

                var document = (DockContent)dockPanel.ActiveDocument;
                Assert.Equal("Accueil", document.Text);
                Assert.IsType<StartPage>(document.Controls[0]);
                Assert.True(document.Controls[0].Visible);

                // This is the first nested pane of the left dock window, which must hold the
                // Navigation control and be visible.
                var navigationPane = dockPanel.DockWindows[DockState.DockLeft].NestedPanes[0];
                Assert.IsType<Navigation>(((DockContent)navigationPane.ActiveContent).Controls[0]);
                Assert.True(navigationPane.Visible);
            }
            finally
            {
                // The form is disposed in finally so that a failed assertion does not leave it
                // open.
                main.Dispose();
            }
        }

        /// <summary>
        /// Searches depth-first through the child controls and returns the first DockPanel it
        /// finds, or null if there is none.
        /// </summary>
        private static DockPanel FindDockPanel(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is DockPanel panel) return panel;
                panel = FindDockPanel(c);
                if (panel != null) return panel;
            }
            return null;
        }
    }
}
