using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using Commons.FormManagement;
using Xunit;
using ZENBELIO.Managers;
using ZENBELIO.UI;

namespace ZENBELIO.Tests.Startup
{
    public class ProgramTests
    {
        private static readonly Assembly Zenbelio = typeof(RecentClientManager).Assembly;

        /// <summary>
        /// The settings of the shipped ZENBELIO.exe.config, as the program reads them when started
        /// from its folder; the update/activation host is moved to the given port.
        /// </summary>
        private static void LoadShippedSettings(int port)
        {
            var settings = (System.Configuration.ApplicationSettingsBase)Zenbelio.GetType("ZENBELIO.Properties.Settings")
                .GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null, null);
            XDocument config = XDocument.Load(Zenbelio.Location + ".config");
            foreach (XElement setting in config.Descendants("ZENBELIO.Properties.Settings").Elements("setting"))
                settings[(string)setting.Attribute("name")] = setting.Element("value").Value;
            Assert.StartsWith("http://127.0.0.1:8089/", (string)settings["www_upd"]);
            settings["www_upd"] = ((string)settings["www_upd"]).Replace(":8089/", ":" + port + "/");
        }

        // Jobs 1 and 4: Program.Main builds the container, configures the form manager and opens the
        // main window (menus, toolbar) with the start page over it; closing the window ends Main.
        [Fact]
        public void MainOpensTheMainWindowWithItsMenusToolbarAndStartPage()
        {
            int port = 19000 + new Random().Next(1000);
            var server = LocalServers.Program.Start(port, Path.GetTempPath());
            Type program = Zenbelio.GetType("ZENBELIO.Program");
            FieldInfo formManagerField = program.GetField("formManager", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                LoadShippedSettings(port);
                Exception failure = null;
                var ui = new Thread(() =>
                {
                    try { program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null); }
                    catch (Exception e) { failure = e; }
                }) { IsBackground = true };
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();

                Form main = null;
                for (int i = 0; i < 600 && main == null && ui.IsAlive; i++)
                {
                    Thread.Sleep(200);
                    var formManager = (IFormManager)formManagerField.GetValue(null);
                    if (formManager != null && formManager.MainForm.IsHandleCreated && formManager.MainForm.Visible)
                        main = formManager.MainForm;
                }
                Assert.Null(failure);
                Assert.NotNull(main);

                string[] menus = null;
                int toolbarButtons = 0;
                bool startPageShown = false;
                main.Invoke((MethodInvoker)(() =>
                {
                    menus = main.MainMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
                    toolbarButtons = AllControls(main).OfType<ToolStrip>().Where(strip => !(strip is MenuStrip))
                        .Sum(strip => strip.Items.Count);
                    startPageShown = Application.OpenForms.Cast<Form>().Any(form => form is StartPage && form.Visible);
                    main.Close();
                }));
                Assert.True(ui.Join(TimeSpan.FromSeconds(60)), "Main did not return once the main window was closed.");
                Assert.Null(failure);

                Assert.Contains("&Fichier", menus);
                Assert.True(toolbarButtons > 10, "toolbar buttons: " + toolbarButtons);
                Assert.True(startPageShown);
            }
            finally
            {
                server.Stop();
                // Main hooked its crash handlers for the whole process: unhook them for the other tests.
                Application.ThreadException -= (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler),
                    program.GetMethod("ApplicationThreadException", BindingFlags.NonPublic | BindingFlags.Static));
                AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler),
                    program.GetMethod("CurrentDomainUnhandledException", BindingFlags.NonPublic | BindingFlags.Static));
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        // Job 5: the recent-client list as RecentClientManager writes RecentClient.xml and reads it
        // back: the four most recently opened files, newest first, one entry per file.
        [Fact]
        public void RecentClientsKeepTheFourLatestFilesAcrossASaveAndLoad()
        {
            var clients = new RecentClientCollection();
            var start = new DateTime(2025, 3, 1, 9, 0, 0);
            for (int i = 0; i < 5; i++)
                clients.Add(new RecentClient("C" + i, "Client " + i, start.AddDays(i), "/clients/C" + i + ".g25"));
            clients.Add(new RecentClient("C1", "Client 1 renommé", start.AddDays(10), "/clients/C1.g25"));

            var serializer = new XmlSerializer(typeof(RecentClientCollection));
            var xml = new StringWriter();
            serializer.Serialize(xml, clients);
            var read = (RecentClientCollection)serializer.Deserialize(new StringReader(xml.ToString()));

            Assert.Equal(new[] { "C1", "C4", "C3", "C2" }, read.Select(c => c.FolderName).ToArray());
            Assert.Equal("Client 1 renommé", read.First().CorporateName);
            Assert.Equal(start.AddDays(10), read.First().LastOpened);
        }

        // Open and save run on a worker thread behind the status window: the worker reports its
        // progress and hides the window through Invoke, which ends ShowDialog.
        [Fact]
        public void StatusWindowClosesWhenTheWorkerHidesIt()
        {
            using (var reporter = new FormStatusReporter())
            {
                string shown = null;
                ThreadPool.QueueUserWorkItem(state =>
                {
                    reporter.SetStatus("Conversion de dossier en cours...");
                    reporter.ChangePercentageComplete(0.5);
                    reporter.Invoke((MethodInvoker)(() => shown = reporter.Controls.OfType<Label>().Single().Text));
                    reporter.Invoke((MethodInvoker)reporter.Hide);
                });
                reporter.ShowDialog();

                Assert.Equal("Conversion de dossier en cours...", shown);
                Assert.Equal(50, reporter.Controls.OfType<ProgressBar>().Single().Value);
            }
        }
    }
}
