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

        // Jobs 1 and 4: Program.Main builds the container, configures the form manager and opens the
        // main window (menus, toolbar) with the start page over it; closing the window ends Main.
        // Main runs in an application domain of its own, so the static set-up it makes (controllers'
        // providers, crash handlers) stays out of the other tests.
        [Fact]
        public void MainOpensTheMainWindowWithItsMenusToolbarAndStartPage()
        {
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(Zenbelio.Location) };
            AppDomain domain = AppDomain.CreateDomain("ZENBELIO", null, setup);
            string[] report;
            try
            {
                var run = (StartUp)domain.CreateInstanceAndUnwrap(typeof(StartUp).Assembly.FullName, typeof(StartUp).FullName);
                report = run.Run(19000 + new Random().Next(1000));
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            Assert.Equal("", report[0]);
            Assert.Contains("&Fichier", report[1].Split('|'));
            Assert.True(int.Parse(report[2]) > 10, "toolbar buttons: " + report[2]);
            Assert.Equal("True", report[3]);
        }

        /// <summary>
        /// Runs in the program's own domain: the shipped settings (the update and activation host on
        /// a local stand-in), Program.Main on a UI thread, then what the main window shows.
        /// </summary>
        private class StartUp : MarshalByRefObject
        {
            public string[] Run(int port)
            {
                var server = LocalServers.Program.Start(port, Path.GetTempPath());
                try
                {
                    var settings = (System.Configuration.ApplicationSettingsBase)Zenbelio.GetType("ZENBELIO.Properties.Settings")
                        .GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null, null);
                    // The values of the shipped ZENBELIO.exe.config, as the program reads them when
                    // started as ZENBELIO.exe.
                    foreach (XElement setting in XDocument.Load(Zenbelio.Location + ".config")
                                 .Descendants("ZENBELIO.Properties.Settings").Elements("setting"))
                        settings[(string)setting.Attribute("name")] = setting.Element("value").Value;
                    string host = (string)settings["www_upd"];
                    if (!host.StartsWith("http://127.0.0.1:8089/"))
                        return new[] { "www_upd is " + host, "", "0", "False" };
                    settings["www_upd"] = host.Replace(":8089/", ":" + port + "/");

                    Type program = Zenbelio.GetType("ZENBELIO.Program");
                    FieldInfo formManagerField = program.GetField("formManager", BindingFlags.NonPublic | BindingFlags.Static);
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
                    if (main == null)
                        return new[] { "no main window: " + failure, "", "0", "False" };

                    string[] report = null;
                    main.Invoke((MethodInvoker)(() =>
                    {
                        report = new[]
                        {
                            "",
                            string.Join("|", main.MainMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text)),
                            AllControls(main).OfType<ToolStrip>().Where(strip => !(strip is MenuStrip)).Sum(strip => strip.Items.Count).ToString(),
                            Application.OpenForms.Cast<Form>().Any(form => form is StartPage && form.Visible).ToString()
                        };
                        main.Close();
                    }));
                    if (!ui.Join(TimeSpan.FromSeconds(60)) || failure != null)
                        report[0] = "Main did not end once the main window was closed: " + failure;
                    return report;
                }
                finally
                {
                    server.Stop();
                }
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
