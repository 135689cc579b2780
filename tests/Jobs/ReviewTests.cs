using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Commons.FormManagement;
using Commons.FormManagement.ControlRepository;
using Commons.FormManagement.DockPanelSuite;
using Commons.FormManagement.Shortcut;
using Xunit;
using ZENBELIO.Actions;
using ZENBELIO.Core;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Documents.MissionExamen;
using ZENBELIO.Documents.MissionExamen.UI;
using ZENBELIO.Documents.Questionnaires;
using ZENBELIO.Managers;
using ZENBELIO.Tests.Converter;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Keys and review engagement: F12, F8 and F5, the review forms' mandate rule
    /// (46), the ICCA questionnaire documents (47) and licence entry (48).
    /// </summary>
    public class ReviewTests
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        internal sealed class Configuration : IFormManagerConfigurationProvider
        {
            private readonly Action<IConfigurableFormManager> configure;

            public Configuration(Action<IConfigurableFormManager> configure) { this.configure = configure; }

            public void Configure(IConfigurableFormManager manager) => configure(manager);
        }

        private static bool PressKey(System.Windows.Forms.Form form, Keys key)
        {
            Message msg = Message.Create(form.Handle, 0x0100, (IntPtr)(int)key, IntPtr.Zero); // WM_KEYDOWN
            return form.PreProcessMessage(ref msg);
        }

        // MainFormConfigurator gives F12 (Accueil) and F8 (Chiffrier) to items of
        // the menus' drop-downs once the menus are built, and F5 (Navigation) to a hidden action;
        // a key pressed in the main window runs the item that holds it.
        [Fact]
        public void DropDownAndHiddenShortcutsRunFromTheMainWindow()
        {
            var formManager = new FormManager(new BasicControlRepositoryFactory(), new DockPanelFormInitializer());
            int accueil = 0, navigation = 0;
            formManager.Configure(new Configuration(manager =>
            {
                var fichier = new ToolStripMenuItem("&Fichier");
                var item = new ToolStripMenuItem("&Accueil", null, (s, e) => accueil++);
                fichier.DropDownItems.Add(item);
                manager.MainMenu.Items.Add(fichier);
                manager.RegisterMenuItemShortcut(item, new ActionShortcut("Accueil", Keys.F12));
                manager.AddHiddenAction(new ActionShortcut("Navigation", Keys.F5), (s, e) => navigation++);
            }));
            using (formManager.MainForm)
            {
                Assert.True(PressKey(formManager.MainForm, Keys.F12));
                Assert.True(PressKey(formManager.MainForm, Keys.F5));
                Assert.False(PressKey(formManager.MainForm, Keys.F7));
            }
            Assert.Equal(1, accueil);
            Assert.Equal(1, navigation);
        }

        // A letter typed in the main window where no control takes characters (a tab's container)
        // opens no menu without Alt: "F" left Fichier shut.
        [Fact]
        public void LetterWithoutAltOpensNoMenu()
        {
            var formManager = new FormManager(new BasicControlRepositoryFactory(), new DockPanelFormInitializer());
            var fichier = new ToolStripMenuItem("&Fichier");
            fichier.DropDownItems.Add(new ToolStripMenuItem("&Ouvrir"));
            formManager.Configure(new Configuration(manager => manager.MainMenu.Items.Add(fichier)));
            using (formManager.MainForm)
            {
                formManager.MainForm.Show();
                Message msg = Message.Create(formManager.MainForm.Handle, 0x0102, (IntPtr)'F', IntPtr.Zero); // WM_CHAR
                Assert.False(formManager.MainForm.PreProcessMessage(ref msg));
                Assert.False(fichier.DropDown.Visible);
            }
        }

        private static string NewClient(IClientManager clientManager)
        {
            string file = Path.Combine(ProgramContainer.ClientsDirectory, "RV" + Guid.NewGuid().ToString("N").Substring(0, 8) + clientManager.FileExtension);
            clientManager.New(file);
            return file;
        }

        // F5's MSS and MCN open the review forms only on a review or compilation
        // engagement; on a notice to reader the action stays off.
        [Fact]
        public void ReviewFormsOpenOnlyOnReviewAndCompilationEngagements()
        {
            var container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            var entreprise = container.Resolve<IEntrepriseClientManager>();
            NewClient(clientManager);
            try
            {
                var clientFileManager = (IClientFileManager)FormatterServices.GetUninitializedObject(
                    typeof(ZENBELIOActionManager).Assembly.GetType("ZENBELIO.Managers.ClientFileManager"));
                var action = new ShowFormAction(null, null, FormTypes.ImportanceRelative.Name, entreprise, clientFileManager);

                entreprise.EntrepriseClient.Mandat.TypeRapport = TypeRapport.Avis_Au_Lecteur;
                Assert.False(action.Enabled);
                entreprise.EntrepriseClient.Mandat.TypeRapport = TypeRapport.Mission_Examen;
                Assert.True(action.Enabled);
                entreprise.EntrepriseClient.Mandat.TypeRapport = TypeRapport.Compilation;
                Assert.True(action.Enabled);
            }
            finally
            {
                clientManager.Close();
            }
        }

        // A questionnaire's menu item reads its document in the client's year folder: a
        // star while it is not written, its name once it is, and a right click deletes it.
        [Fact]
        public void QuestionnaireItemFollowsItsDocumentInTheClientsYearFolder()
        {
            var container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            NewClient(clientManager);
            try
            {
                var actionManager = FormatterServices.GetUninitializedObject(typeof(ZENBELIOActionManager));
                typeof(ZENBELIOActionManager).GetField("clientManager", Private).SetValue(actionManager, clientManager);
                Type configuratorType = typeof(ZENBELIOActionManager).Assembly.GetType("ZENBELIO.Configuration.MainFormConfigurator");
                object configurator = FormatterServices.GetUninitializedObject(configuratorType);
                configuratorType.GetField("actionManager", Private).SetValue(configurator, actionManager);
                var year = container.Resolve<IActiveYearProvider>();
                configuratorType.GetField("activeYearProvider", Private).SetValue(configurator, year);
                MethodInfo paint = configuratorType.GetMethod("questionnaireAuditDocument_Paint", Private);
                var item = new ToolStripMenuItem { Tag = "A420.doc" };

                paint.Invoke(configurator, new object[] { item, null });
                Assert.Equal("* " + AuditsList.GetName("A420.doc"), item.Text);

                string document = Path.Combine(clientManager.ClientDataDirectory, year.Year, "A420.doc");
                File.WriteAllBytes(document, AuditsList.GetResource("A420.doc"));
                paint.Invoke(configurator, new object[] { item, null });
                Assert.Equal(AuditsList.GetName("A420.doc"), item.Text);
                Assert.StartsWith(document, item.ToolTipText);

                configuratorType.GetMethod("auditForm_MouseDown", Private).Invoke(configurator, new object[] { item, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0) });
                Assert.False(File.Exists(document));
            }
            finally
            {
                clientManager.Close();
            }
        }

        // The licence dialog, shown modally as the ? menu does, closes through Fermer and gives the
        // other windows back; Fermer keeps the key typed in as icca<year>.lic in the common data folder,
        // where the check reads it; a key that is not the firm's stays refused.
        [Fact]
        public void LicenceDialogKeepsTheKeyInTheCommonDataFolderAndTheCheckStaysInForce()
        {
            string commonData = Path.Combine(Path.GetTempPath(), "icca-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(commonData);
            try
            {
                var config = (ZENBELIOConfigManager)ProgramContainer.Shared.Resolve<IGEFConfigManager>();
                using (var mainWindow = new System.Windows.Forms.Form())
                using (var input = new MELicenceInput(commonData, "Cabinet Tremblay", "2026", config))
                using (var timer = new Timer { Interval = 300 })
                {
                    mainWindow.Show();
                    ((TextBox)typeof(MELicenceInput).GetField("txtLicence", Private).GetValue(input)).Text = "clé saisie";
                    timer.Tick += (s, e) => { timer.Stop(); ((Button)typeof(MELicenceInput).GetField("btnFermer", Private).GetValue(input)).PerformClick(); };
                    input.Shown += (s, e) => timer.Start();
                    input.ShowDialog();
                    Assert.True(mainWindow.Enabled);
                }
                Assert.Equal("clé saisie", File.ReadAllText(Path.Combine(commonData, "icca2026.lic")));
                Assert.False(MELicenceTool.isLicenced(commonData, "Cabinet Tremblay", "2026"));
            }
            finally
            {
                Directory.Delete(commonData, true);
            }
        }
    }
}
