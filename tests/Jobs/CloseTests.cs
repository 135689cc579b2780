/*
 * Drives a real form manager built on the shared program container to check that closing a client,
 * while a cédule grid and a diagnostics view are open, raises no message-loop exceptions. The test
 * registers both views in one zone and hooks the application state change so that every view
 * closes. It then opens a new client, shows and wires the grid, switches views and closes the
 * client, pumping messages between steps. Exceptions routed to Application.ThreadException are
 * collected and must be empty. Handlers are removed and the main form disposed in the finally
 * block, even when a step throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Commons.DependencyInjection;
using Commons.FormManagement;
using Commons.FormManagement.ControlRepository;
using Commons.FormManagement.DockPanelSuite;
using Commons.FormManagement.Screen;
using Xunit;
using ZENBELIO.Controls.Fiscal;
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Tests.Converter;
using ZENBELIO.UI.Diagnostics;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Fichier > Fermer through the program's container and form manager.
    /// </summary>
    public class CloseTests
    {
        private sealed class Configuration : IFormManagerConfigurationProvider
        {
            public void Configure(IConfigurableFormManager manager)
            {
                var zone = new Zone(ZoneLocation.Document, true);
                manager.RegisterControl<DiagnosticsView>(zone, "Diagnostics", false);
                manager.RegisterControl<CeduleGrid>(zone, "Cédule fiscale", false);
            }
        }

        /// <summary>
        /// Depth-first search in which each child is tested before its own descendants, so the
        /// first match in Controls order wins; returns null when nothing matches.
        /// </summary>
        internal static T Find<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                var found = child as T ?? Find<T>(child);
                if (found != null) return found;
            }
            return null;
        }

        internal static void Pump()
        {
            // Runs 20 rounds of DoEvents with 10 ms sleeps, about 200 ms in all, so queued paint,
            // focus and layout messages run before the next step.
            for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
        }

        // Closing the client closes its views (MainFormConfigurator's NoClientOpened state
        // runs CloseAll); a shown cédule must not paint again once the client's period is gone, and the
        // Diagnostics tab behind it, entered as the cédule closes, runs no diagnostics on the closed client.
        [Fact]
        public void ClosingTheClientClosesItsViewsWithoutPaintingThemOnTheClearedClient()
        {
            IContainer container = ProgramContainer.Shared;
            new StaticDependenciesInjector(container).InjectDependencies<CeduleGrid>();
            var clientManager = container.Resolve<IClientManager>();
            var state = container.Resolve<IApplicationStateChanger>();
            var views = new DependencyInjectionContainer(container);
            var formManager = new FormManager(new DependencyInjectionControlRepositoryFactory(views), new DockPanelFormInitializer());
            views.Register(formManager, "formManager");
            formManager.Configure(new Configuration());
            // Reacts only when the change leaves no client opened; other state changes leave the
            // views alone.
            EventHandler closeViews = (s, e) => { if (state.CurrentState == ApplicationState.NoClientOpened) formManager.CloseAll(); };
            var errors = new List<Exception>();
            // Paint and event errors reaching the message loop are collected here instead of
            // showing the default error dialog, so the final assert can see them.
            ThreadExceptionEventHandler handler = (s, e) => errors.Add(e.Exception);
            state.StateChanged += closeViews;
            Application.ThreadException += handler;
            try
            {
                // A random 8-hex-character name keeps each run's client file from colliding with
                // earlier runs in the clients directory.
                clientManager.New(Path.Combine(ProgramContainer.ClientsDirectory, "CL" + Guid.NewGuid().ToString("N").Substring(0, 8) + clientManager.FileExtension));
                formManager.MainForm.Show();
                formManager.Show<CeduleGrid>();
                var grid = Find<CeduleGrid>(formManager.MainForm);
                // As CeduleView wires its grid.
                grid.CategoriesAmortissementProvider = container.Resolve<IFiscalManager>();
                grid.ObjectConvertionManager = container.Resolve<IObjectConvertionManager>();
                grid.Cedule = container.Resolve<IFiscalManager>().CeduleProvinciale;
                formManager.Show<DiagnosticsView>();
                Pump();
                // The cédule's tab is clicked again: it closes first, and the Diagnostics tab is entered.
                formManager.Show<CeduleGrid>();
                grid.Focus();
                Pump();
                // Raises the state change that runs closeViews; the following pump lets any
                // pending paint of the closing views run.
                clientManager.Close();
                Pump();
            }
            finally
            {
                // Unhooked so the shared, long-lived state changer keeps no handler pointing at
                // this test's form manager.
                Application.ThreadException -= handler;
                state.StateChanged -= closeViews;
                formManager.MainForm.Dispose();
            }
            // Checked after cleanup, so a failing assert still leaves the shared state unhooked.
            Assert.Empty(errors);
        }
    }
}
