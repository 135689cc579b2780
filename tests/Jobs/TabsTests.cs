using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Commons.DependencyInjection;
using Commons.FormManagement;
using Commons.FormManagement.ControlRepository;
using Commons.FormManagement.DockPanelSuite;
using Commons.FormManagement.Screen;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using ZENBELIO.Controls.Chiffrier;
using ZENBELIO.Controls.Chiffrier.Details;
using ZENBELIO.Controls.Etats;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Managers;
using ZENBELIO.Tests.Converter;
using ZENBELIO.UI.Chiffrier;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Views of the main window's tabs (the form manager's document zone, as MainFormConfigurator
    /// registers them) reached again by their tab or by a go-to, on a new client file.
    /// </summary>
    public class TabsTests
    {
        /// <summary>
        /// The worksheet's screen (shown first) and a statement screen as two tabs of one zone,
        /// built by the container as Program.Main builds the views (the action manager is called
        /// only by the screens' buttons and links).
        /// </summary>
        private static void WithTabs(Action<IContainer, FormManager, ChiffrierView> job)
        {
            IContainer container = ProgramContainer.Shared;
            new StaticDependenciesInjector(container).InjectDependencies<DetailDetteLongTermeView>();
            var clientManager = container.Resolve<IClientManager>();
            clientManager.New(Path.Combine(ProgramContainer.ClientsDirectory, "TB" + Guid.NewGuid().ToString("N").Substring(0, 8) + clientManager.FileExtension));
            var views = new DependencyInjectionContainer(container);
            var formManager = new FormManager(new DependencyInjectionControlRepositoryFactory(views), new DockPanelFormInitializer());
            views.Register(formManager, "formManager");
            views.Register(FormatterServices.GetUninitializedObject(typeof(ZENBELIOActionManager)), "actionManager");
            views.Register<PrintManager>("printManager");
            views.Register<BilanBalanceManager>("bilanBalanceManager");
            formManager.Configure(new ReviewTests.Configuration(manager =>
            {
                var zone = new Zone(ZoneLocation.Document, true);
                manager.RegisterControl<ChiffrierView>(zone, "Chiffrier", false);
                manager.RegisterControl<EtatView>(zone, "État", false);
            }));
            var chiffrierManager = container.Resolve<IChiffrierManager>();
            ChiffrierView worksheet = null;
            try
            {
                formManager.MainForm.Show();
                formManager.Show<ChiffrierView>();
                worksheet = CloseTests.Find<ChiffrierView>(formManager.MainForm);
                CloseTests.Pump();
                // A click in the worksheet's grid.
                CloseTests.Find<SourceGrid3.Grid>(CloseTests.Find<ChiffrierGrid>(worksheet)).Focus();
                CloseTests.Pump();
                job(container, formManager, worksheet);
            }
            finally
            {
                // The screen follows the container's worksheet for the program's lifetime: it lets go of it here.
                if (worksheet != null)
                {
                    var follow = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), worksheet, "OnChiffrierChanged");
                    chiffrierManager.ChiffrierChanged -= follow;
                    chiffrierManager.ContraintesChanged -= follow;
                }
                formManager.MainForm.Dispose();
                clientManager.Close();
            }
        }

        private static void Debit(IContainer container, string noLigne, double montant)
        {
            container.Resolve<IChiffrierManager>().Chiffrier.Lignes[noLigne].SousLignes.First().BalanceVerificationDebit = new Montant(montant);
        }

        private static IEnumerable<string> Texts(SourceGrid3.Grid grid)
        {
            return Enumerable.Range(0, grid.RowsCount).SelectMany(r => Enumerable.Range(0, grid.ColumnsCount).Select(c => grid[r, c]))
                .Where(c => c != null).Select(c => c.DisplayText);
        }

        // The Bilan tab, left open while 120100 goes from 15,000 to 16,000 on the worksheet's
        // tab, shows 16,000 once its tab is clicked again.
        [Fact]
        public void StatementTabFollowsTheTrialBalanceChangedOnAnotherTab()
        {
            WithTabs((container, formManager, worksheet) =>
            {
                var conversions = container.Resolve<IObjectConvertionManager>();
                Debit(container, "120100", 15000);
                formManager.Show<EtatView>();
                var view = CloseTests.Find<EtatView>(formManager.MainForm);
                // As ZENBELIOActionManager.ShowEtat hands it the statement.
                view.Etat = new DocumentEtat { Document = EtatTypes.Bilan, Etat = container.Resolve<IEtatsManager>().GetEtat(EtatTypes.Bilan) };
                CloseTests.Pump();
                var statement = CloseTests.Find<SourceGrid3.Grid>(view);
                Assert.Contains(conversions.GetConvertToString(typeof(Montant))(new Montant(15000)), Texts(statement));

                formManager.Show<ChiffrierView>();
                CloseTests.Pump();
                Debit(container, "120100", 16000);
                // As a click on its tab.
                ((DockContent)view.Parent).Activate();
                CloseTests.Pump();

                Assert.Contains(conversions.GetConvertToString(typeof(Montant))(new Montant(16000)), Texts(statement));
            });
        }

        // A go-to (F5 with a line number, Atteindre of Trouver un montant) started on
        // another tab brings the worksheet's tab up on the line asked for, as ChiffrierView's
        // displayer does: the line first, then the tab.
        [Fact]
        public void GoToFromAnotherTabLandsOnTheWorksheetLine()
        {
            WithTabs((container, formManager, worksheet) =>
            {
                formManager.Show<EtatView>();
                CloseTests.Pump();

                worksheet.ScrollToLigne("600100");
                formManager.Show<ChiffrierView>();
                CloseTests.Pump();

                var grid = CloseTests.Find<SourceGrid3.Grid>(CloseTests.Find<ChiffrierGrid>(worksheet));
                // Column 1 holds the line numbers.
                Assert.Equal("600100", grid[grid.Selection.ActivePosition.Row, 1].DisplayText);
            });
        }
    }
}
