using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Commons.FormManagement;
using Commons.FormManagement.ControlRepository;
using Commons.FormManagement.DockPanelSuite;
using Commons.FormManagement.Navigation;
using Ionic.Zip;
using Xunit;
using ZENBELIO.Core;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Managers;
using ZENBELIO.NavigationHandlers;
using ZENBELIO.Tests.Converter;
using ZENBELIO.Tools.Converter;
using ZENBELIO.UI;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Start-up and help-menu jobs (3, 6, 72, 77; 6 and 77 also through the status window) through the
    /// program's own classes and the program's container.
    /// </summary>
    public class StartUpTests
    {
        private static IClientManager ClientManager => ProgramContainer.Shared.Resolve<IClientManager>();

        // Program.sendAppError sends the error through the container's CrashManager to the
        // "www_crash" receiver (here the local stand-in, which logs what it is posted).
        [Fact]
        public void CrashReportIsPostedToTheReceiver()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zbcrash-" + Guid.NewGuid().ToString("N"))).FullName;
            var server = LocalServers.Program.Start(18089, folder);
            try
            {
                ProgramContainer.Shared.Resolve<CrashManager>().SendReport(new InvalidOperationException("Rapport d'essai"));
                // The report is only written: the receiver logs it once the body has arrived.
                for (int i = 0; i < 50 && !File.Exists(Path.Combine(folder, "crash-reports.log")); i++)
                    Thread.Sleep(100);
                Assert.Contains("erreur=Rapport d'essai&stack=", File.ReadAllText(Path.Combine(folder, "crash-reports.log")));
            }
            finally
            {
                server.Stop();
            }
        }

        // The start page's folder-name box lists the clients of the clients folder and maps
        // a typed folder name to its file, as WorkingFolder does for StartPage.OpenClientFile.
        [Fact]
        public void ClientIsFoundByItsFolderName()
        {
            var container = ProgramContainer.Shared;
            var clientManager = ClientManager;
            string name = "SU" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string file = Path.Combine(ProgramContainer.ClientsDirectory, name + clientManager.FileExtension);
            clientManager.New(file);
            try
            {
                clientManager.Save();
                Type workingFolderType = typeof(RecentClientManager).Assembly.GetType("ZENBELIO.WorkingFolder");
                object workingFolder = Activator.CreateInstance(workingFolderType, BindingFlags.Public | BindingFlags.Instance, null,
                    new object[] { container.Resolve<IGEFConfigManager>(), container.Resolve<ConvertManager>(), container.Resolve<IActiveYearProvider>(), clientManager }, null);

                var list = (List<string>)workingFolderType.GetMethod("GetFullClientList").Invoke(workingFolder, null);
                Assert.Contains(name, list);
                Assert.Equal(file, (string)workingFolderType.GetMethod("MapClientFileNameToFilePath").Invoke(workingFolder, new object[] { name }));
                Assert.Equal(string.Empty, (string)workingFolderType.GetMethod("MapClientFileNameToFilePath").Invoke(workingFolder, new object[] { name + "X" }));
            }
            finally
            {
                clientManager.Close();
            }
        }

        // A client picked from the start page's "Choisir le nom du dossier" list is
        // the name the open icon reads, the first one too, which the list keeps selected under the
        // box the page empties once shown.
        [Fact]
        public void ClientPickedFromTheStartPageListIsTheNameTheOpenIconReads()
        {
            var container = ProgramContainer.Shared;
            var clientManager = ClientManager;
            clientManager.New(Path.Combine(ProgramContainer.ClientsDirectory, "SU" + Guid.NewGuid().ToString("N").Substring(0, 8) + clientManager.FileExtension));
            clientManager.Save();
            clientManager.Close();
            var formManager = new FormManager(new BasicControlRepositoryFactory(), new DockPanelFormInitializer());
            // No recent clients.
            var recentClients = (RecentClientManager)FormatterServices.GetUninitializedObject(typeof(RecentClientManager));
            typeof(RecentClientManager).GetField("recentClients", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(recentClients, new RecentClientCollection());
            using (formManager.MainForm)
            using (var startPage = new StartPage(container.Resolve<IGEFConfigManager>(), container.Resolve<ConvertManager>(), container.Resolve<IActiveYearProvider>(),
                clientManager, formManager, null, recentClients, container.Resolve<IApplicationStateChanger>()))
            {
                startPage.Show();
                for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
                var box = (ComboBox)startPage.Controls.Find("comboBoxExNomDossierClient", true).Single();
                Assert.Equal(string.Empty, box.Text);

                // The first row of the open list clicked (the list Mono's combo box drops down).
                box.DroppedDown = true;
                object list = typeof(ComboBox).GetField("listbox_ctrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                list.GetType().GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Assert.Equal(box.GetItemText(box.Items[0]), box.Text);
            }
        }

        // Opening a client or preparing it for support runs behind the status window
        // shown over the main window; once the worker hides it, the main window and the start page
        // it owns take input again.
        [Fact]
        public void WindowsTakeInputAgainOnceTheWorkerHidesTheStatusWindow()
        {
            using (var main = new Form())
            using (var startPage = new Form())
            using (var reporter = new FormStatusReporter())
            {
                main.Show();
                startPage.Show(main);
                ThreadPool.QueueUserWorkItem(state => reporter.Invoke((MethodInvoker)reporter.Hide));
                reporter.ShowDialog(main);

                Assert.False(reporter.Visible);
                Assert.True(main.Enabled);
                Assert.True(startPage.Enabled);
            }
        }

        // "Envoyer le dossier courant" attaches the archive CreateArchive makes: the whole
        // data folder under the client's name and the client file at the root.
        [Fact]
        public void ArchiveForSupportHoldsTheDataFolderAndTheClientFile()
        {
            var clientManager = ClientManager;
            string name = "SU" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string file = Path.Combine(ProgramContainer.ClientsDirectory, name + clientManager.FileExtension);
            clientManager.New(file);
            try
            {
                string archive = clientManager.CreateArchive();
                using (var zip = ZipFile.Read(archive))
                {
                    string[] entries = zip.Entries.Select(entry => entry.FileName).ToArray();
                    Assert.Contains(name + clientManager.FileExtension, entries);
                    Assert.Contains(entries, entry => entry.StartsWith(name + "/") && entry.EndsWith("/client.data"));
                }
                File.Delete(archive);
            }
            finally
            {
                clientManager.Close();
            }
        }

        private sealed class NavigationList : INavigationListAppender
        {
            public readonly List<NavigationItem> Items = new List<NavigationItem>();

            public void Add(NavigationItem item) => Items.Add(item);
        }

        // The F5 "Navigation" list holds the codes of the handlers in the order the main form
        // configurator registers them; FormManager.Navigate gives a code to the first handler that
        // accepts it, which must be the handler that lists it (the chiffrier lines take the rest).
        [Fact]
        public void EveryNavigationCodeGoesToTheHandlerThatListsIt()
        {
            // The notes handler makes its "all notes" action at construction, which needs the client
            // file and firm managers; listing and matching codes use nothing else.
            var actionManager = (IGEFActionManager)FormatterServices.GetUninitializedObject(typeof(ZENBELIOActionManager));
            typeof(ZENBELIOActionManager).GetField("clientFileManager", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(actionManager, FormatterServices.GetUninitializedObject(typeof(ZENBELIOActionManager).Assembly.GetType("ZENBELIO.Managers.ClientFileManager")));
            typeof(ZENBELIOActionManager).GetField("entrepriseClientManager", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(actionManager, ProgramContainer.Shared.Resolve<IEntrepriseClientManager>());
            INavigationHandler[] handlers = new[] { "Identification", "Etat", "Lettre", "Formulaire", "NotesComplementaires", "Cedule", "MissionExamen", "LigneChiffrier" }
                .Select(name => (INavigationHandler)Activator.CreateInstance(typeof(ZENBELIOActionManager).Assembly.GetType("ZENBELIO.NavigationHandlers." + name + "NavigationHandler"),
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { actionManager }, null))
                .ToArray();

            var codes = new List<string>();
            foreach (INavigationHandler handler in handlers)
            {
                var list = new NavigationList();
                handler.AppendItems(list);
                foreach (NavigationItem item in list.Items)
                {
                    codes.Add(item.Abreviation);
                    Assert.Same(handler, handlers.First(first => first.CanHandle(item.Abreviation)));
                }
            }
            Assert.Contains("B", codes);
            Assert.Contains("Id", codes);
            Assert.True(handlers.Last().CanHandle("100100"));
        }
    }
}
