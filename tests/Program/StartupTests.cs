/*
 * Starts the program's real Main on a background STA thread, with a local update server on a
 * random port, and checks that the main window shows with its menus, toolbar and start page, and
 * that Main returns once that window is closed. Before Main runs, the shipped config's settings
 * are loaded with the update host moved to the test port, and the data controllers' static
 * providers are saved and cleared so Main can inject its own. Afterwards the server is stopped,
 * the saved providers are restored and Main's process-wide exception handlers are removed, so
 * tests run later in the process find the state earlier tests left.
 */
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
    public class StartupTests
    {
        /// <summary>
        /// The program's assembly, reached through a type it contains; the non-public members used
        /// below are looked up in it by reflection.
        /// </summary>
        private static readonly Assembly Zenbelio = typeof(RecentClientManager).Assembly;

        /// <summary>
        /// The settings of the shipped ZENBELIO.exe.config, as the program reads them when started
        /// from its folder; the update/activation host is moved to the given port.
        /// </summary>
        private static void LoadShippedSettings(int port)
        {
            // The public static Default property gives the settings object that the program itself
            // reads.
            var settings = (System.Configuration.ApplicationSettingsBase)Zenbelio.GetType("ZENBELIO.Properties.Settings")
                .GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null, null);
            // The config file sits beside the assembly under the assembly's file name plus
            // ".config".
            XDocument config = XDocument.Load(Zenbelio.Location + ".config");
            foreach (XElement setting in config.Descendants("ZENBELIO.Properties.Settings").Elements("setting"))
                settings[(string)setting.Attribute("name")] = setting.Element("value").Value;
            // The shipped value must point at port 8089 on the loopback host, else the Replace
            // below would leave it unchanged.
            Assert.StartsWith("http://127.0.0.1:8089/", (string)settings["www_upd"]);
            settings["www_upd"] = ((string)settings["www_upd"]).Replace(":8089/", ":" + port + "/");
        }

        // Program.Main builds the container, configures the form manager and opens the
        // main window (menus, toolbar) with the start page over it; closing the window ends Main.
        [Fact]
        public void MainOpensTheMainWindowWithItsMenusToolbarAndStartPage()
        {
            // A random port from 19000 to 19999.
            int port = 19000 + new Random().Next(1000);
            var server = LocalServers.Program.Start(port, Path.GetTempPath());
            Type program = Zenbelio.GetType("ZENBELIO.Program");
            FieldInfo formManagerField = program.GetField("formManager", BindingFlags.NonPublic | BindingFlags.Static);
            var controllerProviders = PutAsideControllerProviders();
            try
            {
                LoadShippedSettings(port);
                Exception failure = null;
                var ui = new Thread(() =>
                {
                    // Main is non-public and static; whatever it throws, wrapped by Invoke, is
                    // kept in failure for the test thread to assert on.
                    try { program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null); }
                    catch (Exception e) { failure = e; }
                }) { IsBackground = true };
                // Windows Forms needs a single-threaded apartment, which must be set before the
                // thread starts.
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();

                Form main = null;
                // Polls at most 600 times 200 ms, about two minutes, stopping once the main window
                // is shown or the UI thread has ended.
                for (int i = 0; i < 600 && main == null && ui.IsAlive; i++)
                {
                    Thread.Sleep(200);
                    var formManager = (IFormManager)formManagerField.GetValue(null);
                    // The static field is read anew on each pass because Main assigns it while
                    // starting.
                    if (formManager != null && formManager.MainForm.IsHandleCreated && formManager.MainForm.Visible)
                        main = formManager.MainForm;
                }
                Assert.Null(failure);
                Assert.NotNull(main);

                string[] menus = null;
                int toolbarButtons = 0;
                bool startPageShown = false;
                // Invoke runs this on the UI thread that owns the window and waits; closing the
                // window there is what lets Main return.
                main.Invoke((MethodInvoker)(() =>
                {
                    menus = main.MainMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
                    // Counts the items of every ToolStrip in the whole control tree, menus left
                    // out.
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
                foreach (var provider in controllerProviders)
                    provider.Item1.SetValue(null, provider.Item2);
                // Main hooked its crash handlers for the whole process: unhook them for the other tests.
                Application.ThreadException -= (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler),
                    program.GetMethod("ApplicationThreadException", BindingFlags.NonPublic | BindingFlags.Static));
                // A delegate built from the same static method and delegate type compares equal to
                // the one Main added, which is what lets -= remove it.
                AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler),
                    program.GetMethod("CurrentDomainUnhandledException", BindingFlags.NonPublic | BindingFlags.Static));
            }
        }

        /// <summary>
        /// The data controllers take their providers once per process and Main injects them: the
        /// values set by the tests run before are put aside while Main runs, then given back.
        /// </summary>
        private static System.Collections.Generic.List<Tuple<FieldInfo, object>> PutAsideControllerProviders()
        {
            // For each public static writable property in the data assembly, every non-readonly
            // non-public static field of the same type in that type is saved, then set to null.
            var saved = new System.Collections.Generic.List<Tuple<FieldInfo, object>>();
            foreach (Type type in typeof(ZENBELIO.Data.Controllers.Coordonnees.AdresseController).Assembly.GetTypes())
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.CanWrite))
                    foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static)
                                 .Where(f => !f.IsInitOnly && f.FieldType == property.PropertyType))
                    {
                        saved.Add(Tuple.Create(field, field.GetValue(null)));
                        field.SetValue(null, null);
                    }
            return saved;
        }

        /// <summary>
        /// Depth-first: each child is yielded before its own descendants; the parent itself is not
        /// yielded.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }
    }
}
