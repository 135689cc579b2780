/*
 * Tests startup behaviour. The recent-client list is round-tripped through XmlSerializer. The
 * new-file action is driven through its real save dialog by a WinForms timer that fills in and
 * confirms the dialog while Execute blocks. The status window is shown modally while a thread-pool
 * worker updates it and hides it through Invoke. The client test uses the shared program container
 * and closes any client it opened in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Commons.FormManagement;
using Commons.FormManagement.ControlRepository;
using Commons.FormManagement.DockPanelSuite;
using Xunit;
using ZENBELIO.Actions;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Tests.Converter;
using ZENBELIO.Tools.Converter;
using ZENBELIO.UI.Files;
using ZENBELIO.Managers;
using ZENBELIO.UI;

namespace ZENBELIO.Tests.Startup
{
    public class ProgramTests
    {
        // The recent-client list as RecentClientManager writes RecentClient.xml and reads it
        // back: the four most recently opened files, newest first, one entry per file.
        [Fact]
        public void RecentClientsKeepTheFourLatestFilesAcrossASaveAndLoad()
        {
            var clients = new RecentClientCollection();
            var start = new DateTime(2025, 3, 1, 9, 0, 0);
            for (int i = 0; i < 5; i++)
                clients.Add(new RecentClient("C" + i, "Client " + i, start.AddDays(i), "/clients/C" + i + ".g25"));
            // Reopening C1 after the five adds must leave a single C1 entry at the front, with the
            // new name and time. C0, the oldest, falls outside the four kept.
            clients.Add(new RecentClient("C1", "Client 1 renommé", start.AddDays(10), "/clients/C1.g25"));

            var serializer = new XmlSerializer(typeof(RecentClientCollection));
            var xml = new StringWriter();
            serializer.Serialize(xml, clients);
            var read = (RecentClientCollection)serializer.Deserialize(new StringReader(xml.ToString()));

            Assert.Equal(new[] { "C1", "C4", "C3", "C2" }, read.Select(c => c.FolderName).ToArray());
            Assert.Equal("Client 1 renommé", read.First().CorporateName);
            Assert.Equal(start.AddDays(10), read.First().LastOpened);
        }

        // "Nouveau dossier" from the start page: a name typed in the dialog and confirmed makes
        // the client file, and the listeners (the start page closes on success) hear of it once,
        // as a success, with the client open by then.
        [Fact]
        public void NewFileConfirmedInTheDialogCompletesOnceAsASuccessAfterTheClientIsMade()
        {
            var container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            var configManager = container.Resolve<IGEFConfigManager>();
            string name = "NA" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var formManager = new FormManager(new BasicControlRepositoryFactory(), new DockPanelFormInitializer());
            // The manager is created without running its constructor, and its private list is set
            // by reflection to an empty collection. The start page thus gets a recent-client
            // manager without any file being read.
            var recentClients = (RecentClientManager)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(RecentClientManager));
            typeof(RecentClientManager).GetField("recentClients", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(recentClients, new RecentClientCollection());
            using (formManager.MainForm)
            using (var startPage = new StartPage(configManager, container.Resolve<ConvertManager>(), container.Resolve<IActiveYearProvider>(),
                clientManager, formManager, null, recentClients, container.Resolve<IApplicationStateChanger>()))
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                startPage.Show();
                var completions = new System.Collections.Generic.List<string>();
                var action = new NewAction(clientManager, null, configManager, formManager, startPage);
                action.ActionCompleted += (sender, e) => completions.Add(e.IsSuccessful + "/" + clientManager.ClientOpened);
                // The save dialog runs modally inside Execute, so only the timer, ticking on the
                // UI message loop every 200 ms, can act on it. It waits for a visible dialog,
                // stops itself so the click happens once, then types the name and presses save.
                timer.Tick += (sender, e) =>
                {
                    var dialog = Application.OpenForms.OfType<ZenbelioSaveDialog>().FirstOrDefault(form => form.Visible);
                    if (dialog == null) return;
                    timer.Stop();
                    dialog.Controls.Find("textBoxXNomDossier", true).Single().Text = name;
                    ((DevComponents.DotNetBar.ButtonX)dialog.Controls.Find("buttonEnregistrer", true).Single()).PerformClick();
                };
                timer.Start();
                try
                {
                    action.Execute();

                    // Exactly one completion is expected: successful, and recorded when the client
                    // was already open.
                    Assert.Equal(new[] { "True/True" }, completions);
                }
                finally
                {
                    if (clientManager.ClientOpened) clientManager.Close();
                }
            }
        }

        // Open and save run on a worker thread behind the status window: the worker reports its
        // progress and hides the window through Invoke, which ends ShowDialog.
        [Fact]
        public void StatusWindowClosesWhenTheWorkerHidesIt()
        {
            using (var reporter = new FormStatusReporter())
            {
                string shown = null;
                // The worker runs off the UI thread, so it reads the label and calls Hide through
                // Invoke. Invoke waits, so shown is set before Hide ends ShowDialog.
                ThreadPool.QueueUserWorkItem(state =>
                {
                    reporter.SetStatus("Conversion de dossier en cours...");
                    reporter.ChangePercentageComplete(0.5);
                    reporter.Invoke((MethodInvoker)(() => shown = reporter.Controls.OfType<Label>().Single().Text));
                    reporter.Invoke((MethodInvoker)reporter.Hide);
                });
                // ShowDialog blocks here and pumps the messages that carry the worker's Invoke
                // calls.
                reporter.ShowDialog();

                Assert.Equal("Conversion de dossier en cours...", shown);
                // 0.5 complete shows as 50 on the progress bar.
                Assert.Equal(50, reporter.Controls.OfType<ProgressBar>().Single().Value);
            }
        }
    }
}
