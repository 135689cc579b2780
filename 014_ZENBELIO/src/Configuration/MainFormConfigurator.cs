/*
 * Builds the main window: it sets a minimum size, registers the views and editors the form manager
 * can open, assembles the menu bar and toolbar, and installs a state callback that turns items on
 * or off as a client file is opened, closed or opened read-only. Configure is the only entry
 * point. The constructor just stores the services that the menu and toolbar closures capture and
 * call later, on click. The questionnaire submenus use the mouse-down and paint handlers at the
 * end of the class. These copy embedded document bytes into the active year's folder, launch or
 * delete those files, and relabel each item every time it is drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Managers;
using Commons.FormManagement;
using ZENBELIO.Core.Managers;
using System.Windows.Forms;
using Form = System.Windows.Forms.Form;
using Commons.FormManagement.Screen;
using ZENBELIO.Configuration;
using ZENBELIO.Core.Config;

using Commons.FormManagement.Menu;
using Commons.FormManagement.Shortcut;
using Commons.FormManagement.Navigation;
using Commons.FormManagement.Action;
using Commons.FormManagement.ObjectManipulation;
using ZENBELIO.UI.Finder;
using ZENBELIO.Editors;
using ZENBELIO.UI.LinkedFiles;
using ZENBELIO.Core.Diagnostics;
using System.Drawing;
using System.IO;
using ZENBELIO.Properties;
using System.Drawing.Text;
using System.Reflection;
using Commons;
using ZENBELIO.Core;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Config.UI;
using System.Diagnostics;
using ZENBELIO.Documents.Questionnaires;
using Commons.Activation;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.UI.Fiscal;
using ZENBELIO.Data.Chiffrier.Dette;
using ZENBELIO.Controls.Entreprises.Clients;
using ZENBELIO.NavigationHandlers;
using ZENBELIO.Documents.MissionExamen.UI;
using ZENBELIO.Documents.MissionExamen;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.ValueFinder;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.ImportExport.Import.TrialBalance;
using ZENBELIO.Core.ImportExport.Export.IGRF;
using ZENBELIO.UI.Export;
using ZENBELIO.Core.Print;
using ZENBELIO.Core.Documents;
using ZENBELIO.Controls;
using Commons.Print;
using System.Threading;

using ZENBELIO.Core.Print.FeuillesTravail.BalanceVerification;

namespace ZENBELIO.Configuration
{
    /// <summary>
    /// Supplies the form manager with its configuration through Configure. Every service arrives
    /// through the constructor because the menu and toolbar lambdas built in Configure keep using
    /// them long after Configure returns.
    /// </summary>
    class MainFormConfigurator : IFormManagerConfigurationProvider
    {
        /// <summary>
        /// Creates the action objects bound to menu items and toolbar buttons. It also provides
        /// getChiffrierPath and getCommonDataManager, which the questionnaire handlers call to
        /// build file paths and read the firm name.
        /// </summary>
        readonly IGEFActionManager actionManager;
        /// <summary>
        /// Owns the main window. Its MainForm is the parent of every modal dialog opened here, and
        /// its Navigate and CloseAll methods are called by the F5 action, the Atteindre button and
        /// the state delegate.
        /// </summary>
        readonly IFormManager formManager;
        /// <summary>
        /// Gives access to the live configuration object. The print toggles read and flip flags in
        /// its Print section, and the T2042/2125 export reads its Export section and its
        /// application paths.
        /// </summary>
        readonly ZENBELIOConfigManager zenbelioConfigManager;
        /// <summary>
        /// Used only by the trial-balance import action, which reads its saved task configurations
        /// and default user id before opening the import dialogs.
        /// </summary>
        readonly ImportManager importManager;
        /// <summary>
        /// Runs the IGRF, T2, notes and TEDF exports. Each call is reached only after the
        /// activation check written into its menu lambda.
        /// </summary>
        readonly ExportManager exportManager;
        /// <summary>
        /// Produces the balancing actions that the "Faire balancer le bilan" toolbar button passes
        /// to formManager.Modify.
        /// </summary>
        readonly BilanBalanceManager bilanBalanceManager;
        /// <summary>
        /// Supplies the active year as a string. It is a path segment for every questionnaire file,
        /// for the per-client T2042/2125 export folder, and for the licence checks.
        /// </summary>
        readonly IActiveYearProvider activeYearProvider;
        /// <summary>
        /// Holds the open client. Its legal entity, activity nature, owners and IDDossier decide
        /// the T2042/2125 declaration type, the owner count, the export folder and whether that
        /// export item is enabled.
        /// </summary>
        readonly IEntrepriseClientManager entrepriseClientManager;
        /// <summary>
        /// Kept only so it can be passed to the import view when the trial-balance import runs.
        /// </summary>
        readonly IChiffrierManager chiffrierManager;
        /// <summary>
        /// Created in the constructor rather than injected, so it is tied to the form manager's
        /// MainForm as it exists when this object is built.
        /// </summary>
        readonly TitleBarConfigurator titleBarConfigurator;
        /// <summary>
        /// Passed to the TEDF export wizard along with the export and action managers.
        /// </summary>
        readonly DiagnosticManager diagnosticManager;
        /// <summary>
        /// Its Activated flag gates every export entry and the forced update, and it drives the
        /// questionnaire menu and licence-activation item through their paint handlers.
        /// </summary>
        readonly IActivationManager activationManager;
        readonly ZENBELIO.Tools.Converter.ConvertManager convertManager;
        /// <summary>
        /// Writes the T2042/2125 data from the configuration returned by the export dialog, after
        /// this class has set the folder and filename options.
        /// </summary>
        readonly ZENBELIO.Core.ImportExport.Export.IGRF.TaxprepT1Exporter taxprepT1Exporter;
        /// <summary>
        /// Handed unchanged to the import view, together with the balance verification print
        /// factory below, when the import action runs.
        /// </summary>
        readonly IPrintProvider printManager;
        readonly BalanceVerificationPrintFactory balanceVerificationPrintFactory;

        /// <summary>
        /// Only stores its arguments, except IApplicationStateChanger: it is not kept in a field
        /// and goes only to the title bar configurator. The form manager's MainForm must already
        /// exist when this constructor runs, because it is read here.
        /// </summary>
        public MainFormConfigurator(
            IGEFActionManager actionManager,
            IFormManager formManager,
            ZENBELIOConfigManager zenbelioConfigManager,
            ImportManager importManager,
            ExportManager exportManager,
            BilanBalanceManager bilanBalanceManager,
            IActiveYearProvider activeYearProvider,
            IApplicationStateChanger applicationStateChanger,
            IEntrepriseClientManager entrepriseClientManager,
            IChiffrierManager chiffrierManager,
            DiagnosticManager diagnosticManager,
            IActivationManager activationManager,
            ZENBELIO.Tools.Converter.ConvertManager convertManager,
            ZENBELIO.Core.ImportExport.Export.IGRF.TaxprepT1Exporter taxprepT1Exporter,
            IPrintProvider printManager,
            BalanceVerificationPrintFactory balanceVerificationPrintFactory)
        {
            this.actionManager = actionManager;
            this.formManager = formManager;
            this.zenbelioConfigManager = zenbelioConfigManager;
            this.importManager = importManager;
            this.exportManager = exportManager;
            this.bilanBalanceManager = bilanBalanceManager;
            this.activeYearProvider = activeYearProvider;

            this.entrepriseClientManager = entrepriseClientManager;
            this.chiffrierManager = chiffrierManager;
            // The title bar configurator gets the same year provider and client manager that the
            // menus use, plus the state changer, which no other member of this class receives.
            this.titleBarConfigurator = new TitleBarConfigurator(activeYearProvider, formManager.MainForm, applicationStateChanger, entrepriseClientManager);
            this.diagnosticManager = diagnosticManager;
            this.activationManager = activationManager;

            this.convertManager = convertManager;
            this.taxprepT1Exporter = taxprepT1Exporter;

            this.printManager = printManager;
            this.balanceVerificationPrintFactory = balanceVerificationPrintFactory;
        }

        #region IFormManagerConfigurationProvider Membres

        /// <summary>
        /// Runs once against the configurable manager. Every menu item and button is a local
        /// variable. They stay reachable after this method ends only through the closures that
        /// capture them, above all the state delegate, which toggles dozens of them by name.
        /// </summary>
        public void Configure(IConfigurableFormManager manager)
        {
            #region Taille minimum

            // Sets a floor of 800 by 600 pixels on the main window before any view, menu or
            // toolbar is attached.
            formManager.MainForm.MinimumSize = new Size(800, 600);

            #endregion

            #region Zones

            // Every view registered below goes into this single document zone. Each registration
            // passes a label string and false as its last argument.
            var mainZone = new Zone(ZoneLocation.Document, true);
            var navigationZone = new Zone(ZoneLocation.Left);


            // These registered types are the ones that menu items and toolbar buttons later pass
            // to ShowClient<T> or Show<T>, for example ChiffrierView for both the Chiffrier menu
            // entry and its toolbar button.
            manager.RegisterControl<ZENBELIO.UI.Chiffrier.ChiffrierView>(mainZone, "Chiffrier", false);
            manager.RegisterControl<ZENBELIO.UI.Diagnostics.DiagnosticsView>(mainZone, "Diagnostics", false);
            manager.RegisterControl<ZENBELIO.Controls.ZENBELIOWebBrowser>(mainZone, "Web", false);

            manager.RegisterControl<ZENBELIO.UI.Chiffrier.RegularisationsView>(mainZone, "Écritures", false);
            // IdentificationClientWrapper is opened from the Feuilles menu and from the
            // identification toolbar button. The IdentificationClientView2 registration further
            // down is a separate type with its own label.
            manager.RegisterControl<ZENBELIO.UI.Entreprises.IdentificationClientWrapper>(mainZone, "Identification du client", false);
            // CabinetWrapper is the target of the "Profil du cabinet" item in the File menu, which
            // uses Show rather than ShowClient.
            manager.RegisterControl<ZENBELIO.UI.Entreprises.CabinetWrapper>(mainZone, "Cabinet", false);

            manager.RegisterControl<ZENBELIO.Controls.Lettres.LettreView>(mainZone, "Lettre", false);
            manager.RegisterControl<ZENBELIO.Controls.Etats.EtatView>(mainZone, "État", false);

            manager.RegisterControl<ZENBELIO.Documents.MissionExamen.UI.FormView>(mainZone, "Formulaire", false);
            manager.RegisterControl<ZENBELIO.UI.Fiscal.CeduleView>(mainZone, "Cédule fiscale", false);
            manager.RegisterControl<ZENBELIO.UI.FeuillesMaitresses.FeuillesMaitressesView>(mainZone, "Feuilles maîtresses", false);
            manager.RegisterControl<ZENBELIO.UI.Chiffrier.ImmobilisationsView>(mainZone, "Immobilisations", false);
            manager.RegisterControl<ZENBELIO.UI.Chiffrier.DettesView>(mainZone, "Description des dettes", false);
            manager.RegisterControl<ZENBELIO.Controls.Entreprises.Clients.IdentificationClientView2>(mainZone, "Identification du client 2", false);

            #endregion

            //Bind.Selectors
            manager.AddSelectorSingle<ZENBELIO.Data.Chiffrier.Regularisations.IRegularisable, ZENBELIO.UI.Chiffrier.IRegularisableSelector>("Ligne du chiffrier");
            // Each selector pairs a data interface with the control type registered to pick it,
            // labelled by the string argument. Two are registered: one for regularisable items and
            // one for chiffrier items.
            manager.AddSelectorSingle<ZENBELIO.Data.Chiffrier.IChiffrierItem, ZENBELIO.UI.Chiffrier.ChiffrierItemSelector>("chiffrierItemSelector");

            //Bind.Modifiers
            manager.AddModifier<ZENBELIO.Data.Chiffrier.Dette.DettePortionCourtTerme, ZENBELIO.UI.Chiffrier.DettePortionCourtTermeCalculator>("Portion court terme");
            // Each modifier pairs a data type with the editor type registered for it. The Options
            // item calls formManager.Modify with the configuration type, and the balance button
            // calls it with BilanBalanceManager.BalanceActions. Both types appear in this list.
            manager.AddModifier<ZENBELIO.Data.Personnes.IPersonne, ZENBELIO.UI.PersonneEditor>("Personne");
            manager.AddModifier<ZENBELIO.Data.Personnes.IComptable, ZENBELIO.UI.ComptableEditor>("Comptable");
            manager.AddModifier<ZENBELIO.Data.Personnes.Appellation, ZENBELIO.UI.Personnes.AppellationEditor>("Appellation");
            manager.AddModifier<ZENBELIO.Core.Config.ZENBELIOConfig, ZENBELIO.Config.UI.ZENBELIOConfigView>("Options et paramètres");
            manager.AddModifier<ZENBELIO.Data.Entreprises.Clients.EntrepriseClient, ZENBELIO.UI.Entreprises.IdentificationClientCreator>("Identification du client");
            manager.AddModifier<ZENBELIO.Data.Fiscal.Partie, ZENBELIO.UI.Fiscal.PartiePersonnelleEditor>("Partie personnelle");
            manager.AddModifier<ZENBELIO.Editors.LinkedFilesWrapper, ZENBELIO.UI.LinkedFiles.LinkedFilesView>("Fichiers liés");
            // BalanceActions is a nested type of BilanBalanceManager. The toolbar button's Modify
            // call further down passes the value returned by bilanBalanceManager.Balance().
            manager.AddModifier<BilanBalanceManager.BalanceActions, ZENBELIO.UI.Chiffrier.BalanceBilanPreviewer>("Faire balancer le bilan");
            manager.AddModifier<Result<Montant>, MontantFinderView>("Trouver un montant");

            // Menu items are created first and attached to their parents later. The order of the
            // DropDownItems.Add calls, not the order of declaration, sets what appears on screen.
            // Adding the string "-" to a dropdown makes a separator.
            ToolStripMenuItem menuFichier = new ToolStripMenuItem("&Fichier");
            // The ampersand marks the mnemonic letter. Ctrl shortcuts for these items are attached
            // separately through RegisterMenuItemShortcut near the end of Configure.
            FormActionMenuItem nouveau = new FormActionMenuItem("&Nouveau", null, actionManager.New());
            FormActionMenuItem ouvrir = new FormActionMenuItem("&Ouvrir", null, actionManager.Open());
            FormActionMenuItem menuFichierSave = new FormActionMenuItem("&Enregistrer", null, actionManager.Save());
            FormActionMenuItem menuFichierSaveAs = new FormActionMenuItem("&Enregistrer sous (renommer)...", null, actionManager.SaveAs());
            FormActionMenuItem menuFichierSaveAsClone = new FormActionMenuItem("&Cloner...", null, actionManager.SaveAsClone());
            // versionFinale is a plain submenu for the final-version save and load items. Only
            // this parent appears in the state delegate, so disabling it blocks both children at
            // once.
            ToolStripMenuItem versionFinale = new ToolStripMenuItem("Version finale");
            FormActionMenuItem menuFichierConversion = new FormActionMenuItem("&Conversion même année...", null, actionManager.SaveAsConvert());
            // The import uses CustomClient. In this file, CustomClient wraps the import, exports,
            // print toggles, batch print and folder sending, while Custom wraps options, start
            // page, about, activation, help, forced update and navigation.
            FormActionMenuItem menuFichierImport = new FormActionMenuItem("&Importer une balance de vérification...", null, actionManager.CustomClient(() =>
            {
                // A fresh task configuration gets the import manager's default user id. When at
                // least one saved configuration exists, the first one replaces it completely,
                // including its own UserId. Saved configurations after the first are never read
                // here.
                ImportTaskConfig taskConfig = new ImportTaskConfig();
                taskConfig.UserId = importManager.DefaultUserId;
                if (importManager.ImportTaskConfigs.Count > 0)
                {
                    taskConfig = importManager.ImportTaskConfigs[0];
                }

                // The editor opens only when no trial balance file is named or the named file no
                // longer exists. A saved configuration pointing at a deleted file goes through the
                // editor first; one whose file exists goes straight to the import view.
                if (string.IsNullOrEmpty(taskConfig.TrialBalanceFileName) || !File.Exists(taskConfig.TrialBalanceFileName))
                {
                    using (var trc = new ZENBELIO.UI.Import.ImportTaskConfigEditor(false, taskConfig, importManager))
                    {
                        trc.StartPosition = FormStartPosition.CenterParent;
                        // Any result other than OK, including closing the window, ends the action
                        // before the import view opens. The using block disposes the editor on
                        // both paths.
                        if (trc.ShowDialog(formManager.MainForm) != DialogResult.OK) return;
                    }
                }

                // The import view gets the import, chiffrier and form managers plus both print
                // services held by this class. It is shown modally over the main window and
                // disposed when it closes, and its dialog result is not read.
                using (ZENBELIO.UI.Import.ImportViewWrapper iv = new ZENBELIO.UI.Import.ImportViewWrapper(importManager, chiffrierManager, formManager, printManager, balanceVerificationPrintFactory))
                {
                    iv.StartPosition = FormStartPosition.CenterParent;
                    iv.ShowDialog(formManager.MainForm);
                }
            }));
            // A plain submenu. Its five children, the IGRF, T2042/2125, annex, TEDF and notes
            // entries, are built next and attached in that order further down.
            ToolStripMenuItem menuFichierExport = new ToolStripMenuItem("E&xporter");
            FormActionMenuItem menuFichierProfil = new FormActionMenuItem("&Profil du cabinet", null, actionManager.Show<ZENBELIO.UI.Entreprises.CabinetWrapper>());
            // Hands the configuration object held by the config manager to Modify, typed as the
            // configuration class that has the "Options et paramètres" modifier registered above.
            FormActionMenuItem menuFichierOptions = new FormActionMenuItem("&Options et paramètres", null, actionManager.Custom(() =>
            {
                this.formManager.Modify<ZENBELIOConfig>(this.zenbelioConfigManager.Config);
            }));

            FormActionMenuItem menuFichierFermer = new FormActionMenuItem("&Fermer", null, actionManager.Close());
            FormActionMenuItem menuFichierQuit = new FormActionMenuItem("&Quitter", null, actionManager.Quit());

            // Shows the start page with true. The NoClientOpened state in the delegate below calls
            // the same method with false.
            FormActionMenuItem menuFichierAccueil = new FormActionMenuItem("&Accueil", null, actionManager.Custom(() =>
            {
                actionManager.ShowStartPage(true);
            }));

            // Both final-version items are attached only under versionFinale, so their
            // availability follows that submenu's Enabled value in every state.
            FormActionMenuItem menuFichierPFSave = new FormActionMenuItem("Enregistrement", null, actionManager.SaveAsFinal());
            FormActionMenuItem menuFichierPFLoad = new FormActionMenuItem("Récupération", null, actionManager.LoadFinal());


            // Every export entry starts with the same guard. When the activation manager reports
            // no activation, a modal message owned by the main window says the feature is
            // unavailable in the demonstration version, and the export is never called.
            FormActionMenuItem menuFichierExoprterIGRF = new FormActionMenuItem("IGRF", null, actionManager.CustomClient(() =>
            {
                if (!activationManager.Activated)
                {
                    MessageBox.Show(formManager.MainForm, "Cette fonctionnalité n'est pas disponible dans la version de démonstration.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                exportManager.ExportIGRF();
            }));

            FormActionMenuItem menuFichierExportT2042 = new FormActionMenuItem("T2042/2125", null, actionManager.CustomClient(() =>
            {
                if (!activationManager.Activated)
                {
                    MessageBox.Show(formManager.MainForm, "Cette fonctionnalité n'est pas disponible dans la version de démonstration.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Farm clients get T2042. Every other activity type gets T2125.
                DeclarationType type = this.entrepriseClientManager.EntrepriseClient.NatureActivites == NatureActivites.Agricole ?
                    DeclarationType.T2042 : DeclarationType.T2125;

                // Counts the client's owners so the export dialog can be built for that number. A
                // client with no owners gives 0, which is passed unchanged.
                int nbProprietaires = this.entrepriseClientManager.EntrepriseClient.Proprietaires.GetProprietaires().Count();

                // The dialog receives the owner count and the declaration type chosen above. Only
                // an OK result leads to export, and its Configuration object is then adjusted in
                // place before it reaches the exporter.
                using (ZENBELIO.UI.Export.TaxprepExportForm taxprepExportForm = new ZENBELIO.UI.Export.TaxprepExportForm(nbProprietaires, type))
                {
                    taxprepExportForm.StartPosition = FormStartPosition.CenterParent;
                    if (taxprepExportForm.ShowDialog(formManager.MainForm) == DialogResult.OK)
                    {
                        T1ExportConfiguration config = taxprepExportForm.Configuration;
                        // With the unique-file option on, UseUniqueFilename is set to false. The
                        // folder becomes the directory of IGRFUniquePath, or the user's desktop
                        // when that path is null or empty. Without the option, UseUniqueFilename
                        // is true and the folder is built per client.
                        if (this.zenbelioConfigManager.Config.Export.IGRFUnique)
                        {
                            config.UseUniqueFilename = false;
                            if (!string.IsNullOrEmpty(this.zenbelioConfigManager.Config.Export.IGRFUniquePath))
                            {
                                // Path.GetDirectoryName removes the file name, so a configured
                                // path such as <folder>\out.xml gives <folder> as the export
                                // folder.
                                config.ExportFolderPath = Path.GetDirectoryName(this.zenbelioConfigManager.Config.Export.IGRFUniquePath);
                            }
                            else
                            {
                                config.ExportFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                            }
                        }
                        else
                        {
                            config.UseUniqueFilename = true;
                            // Nests three segments: the Clients application path, then the
                            // client's IDDossier, then the active year. For example <Clients> with
                            // D1 and <year> gives <Clients>\D1\<year>. Path.Combine throws if any
                            // segment is null.
                            config.ExportFolderPath = Path.Combine(Path.Combine(this.zenbelioConfigManager.Config.AppPaths[AppPaths.Clients], this.entrepriseClientManager.EntrepriseClient.IDDossier), this.activeYearProvider.Year);
                        }

                        // The folder path goes to the clipboard before the export, so the
                        // completion message can tell the user it is there. The empty-string test
                        // matters because Clipboard.SetText throws on a null or empty string.
                        if (!string.IsNullOrEmpty(config.ExportFolderPath))
                        {
                            Clipboard.SetText(config.ExportFolderPath);
                        }
                        // Runs only after the dialog returned OK and the folder and filename
                        // options were set. An exception here skips the completion message.
                        this.taxprepT1Exporter.Export(config);

                        // This message box has no owner argument, unlike the activation messages.
                        // It shows the final ExportFolderPath, which is the same value already
                        // placed on the clipboard.
                        MessageBox.Show(string.Format("Exportation des données T2042/2125 terminée.\r\nLe fichier est situé dans le répertoire :\r\n\r\n{0}\r\n\r\nNOTE: Le chemin du répertoire a été placé dans le presse-papier pour faciliter l'accès dans votre logiciel d'impôt.", config.ExportFolderPath),
                            "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }));


            // This submenu holds a single item, Annexe 1, which calls ExportT2 behind the same
            // activation guard as the other exports.
            ToolStripMenuItem menuFichierExportTaxPrep20 = new ToolStripMenuItem("TaxPrep");
            FormActionMenuItem menuFichierExportAnnexe1 = new FormActionMenuItem("Annexe 1", null, actionManager.CustomClient(() =>
            {
                if (!activationManager.Activated)
                {
                    MessageBox.Show(formManager.MainForm, "Cette fonctionnalité n'est pas disponible dans la version de démonstration.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                exportManager.ExportT2();
            }));

            menuFichierExportTaxPrep20.DropDownItems.Add(menuFichierExportAnnexe1);


            // Groups two routes for the complementary notes: the Texte item calls ExportNC, and
            // the Presse-papier item calls ExportNCClipboard. Each repeats the activation guard.
            ToolStripMenuItem menuFichierExportNC = new ToolStripMenuItem("Notes Complémentaires");
            FormActionMenuItem menuFichierExportNCTexte = new FormActionMenuItem("Texte...", null, actionManager.CustomClient(() =>
                {
                    if (!activationManager.Activated)
                    {
                        MessageBox.Show(formManager.MainForm, "Cette fonctionnalité n'est pas disponible dans la version de démonstration.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    exportManager.ExportNC();
                }));
            FormActionMenuItem menuFichierExportNCClipboard = new FormActionMenuItem("Presse-papier...", null, actionManager.CustomClient(() =>
            {
                if (!activationManager.Activated)
                {
                    MessageBox.Show(formManager.MainForm, "Cette fonctionnalité n'est pas disponible dans la version de démonstration.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                exportManager.ExportNCClipboard();
            }));
            menuFichierExportNC.DropDownItems.Add(menuFichierExportNCTexte);
            menuFichierExportNC.DropDownItems.Add(menuFichierExportNCClipboard);

            //----------------------------------
            ToolStripMenuItem menuFichierExportTEDF = new ToolStripMenuItem("TEDF");
            // A plain ToolStripMenuItem is used here. The action manager's return value fills the
            // standard EventHandler parameter, just as it does for the toolbar buttons and the
            // other plain items.
            ToolStripMenuItem menuFichierExportTEDFDclaration = new ToolStripMenuItem("Déclaration...", null, actionManager.CustomClient(() =>
            {
                if (!activationManager.Activated)
                {
                    MessageBox.Show(formManager.MainForm, "Cette fonctionnalité n'est pas disponible dans la version de démonstration.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The TEDF wizard gets the export, diagnostic and action managers. It runs modally
                // over the main window and is disposed afterward, and its dialog result is
                // ignored.
                using (ZENBELIO.UI.Export.TEDFExportWizard ewf = new ZENBELIO.UI.Export.TEDFExportWizard(this.exportManager, diagnosticManager, actionManager))
                {
                    ewf.ShowDialog(formManager.MainForm);
                }
            }));

            // Equations and the two compilation items are ready-made print actions with no
            // activation guard in this file. They are attached under the TEDF submenu after the
            // declaration wizard.
            ToolStripMenuItem menuFichierExportTEDFEquations = new ToolStripMenuItem("Équations", null, actionManager.PrintEquationsTEDF());
            ToolStripMenuItem menuFichierExportTEDFCompileStocks = new ToolStripMenuItem("Compilation stocks", null, actionManager.PrintCompileStocks());
            ToolStripMenuItem menuFichierExportTEDFCompileMontant = new ToolStripMenuItem("Compilation montants", null, actionManager.PrintCompileMontant());


            menuFichierExportTEDF.DropDownItems.Add(menuFichierExportTEDFDclaration);
            menuFichierExportTEDF.DropDownItems.Add(menuFichierExportTEDFEquations);
            menuFichierExportTEDF.DropDownItems.Add(menuFichierExportTEDFCompileStocks);
            menuFichierExportTEDF.DropDownItems.Add(menuFichierExportTEDFCompileMontant);

            //----------------------------------
            menuFichierExport.DropDownItems.Add(menuFichierExoprterIGRF);
            menuFichierExport.DropDownItems.Add(menuFichierExportT2042);
            menuFichierExport.DropDownItems.Add(menuFichierExportTaxPrep20);
            menuFichierExport.DropDownItems.Add(menuFichierExportTEDF);
            menuFichierExport.DropDownItems.Add(menuFichierExportNC);

            // The final-version submenu holds the save entry first and the load entry second.
            versionFinale.DropDownItems.Add(menuFichierPFSave);
            versionFinale.DropDownItems.Add(menuFichierPFLoad);


            // Sets the File menu order. New, open, the save variants, conversion, the
            // final-version submenu and close come first, then the start page, then import and
            // export, then options and firm profile, then quit. The "-" entries separate these
            // groups.
            menuFichier.DropDownItems.Add(nouveau);
            menuFichier.DropDownItems.Add(ouvrir);
            menuFichier.DropDownItems.Add(menuFichierSave);
            menuFichier.DropDownItems.Add(menuFichierSaveAs);
            menuFichier.DropDownItems.Add(menuFichierSaveAsClone);
            menuFichier.DropDownItems.Add(menuFichierConversion);
            menuFichier.DropDownItems.Add(versionFinale);
            menuFichier.DropDownItems.Add(menuFichierFermer);
            menuFichier.DropDownItems.Add("-");
            menuFichier.DropDownItems.Add(menuFichierAccueil);
            menuFichier.DropDownItems.Add("-");
            menuFichier.DropDownItems.Add(menuFichierImport);
            menuFichier.DropDownItems.Add(menuFichierExport);
            menuFichier.DropDownItems.Add("-");
            menuFichier.DropDownItems.Add(menuFichierOptions);
            menuFichier.DropDownItems.Add(menuFichierProfil);
            menuFichier.DropDownItems.Add("-");
            menuFichier.DropDownItems.Add(menuFichierQuit);

            // The same ShowNotesComplementaires action also backs a toolbar button. This menu
            // entry is switched on by both client-open states of the delegate.
            FormActionMenuItem menuEtatToutesNotesComplementaires = new FormActionMenuItem("Notes complémentaires", null, actionManager.ShowNotesComplementaires());

            // Each État entry takes its label from the EtatTypes value's Name and opens that same
            // value through ShowEtat, so the menu text and the target come from one object.
            ToolStripMenuItem menuEtat = new ToolStripMenuItem("&États");
            FormActionMenuItem etatResultat = new FormActionMenuItem(EtatTypes.Resultat.Name, null, actionManager.ShowEtat(EtatTypes.Resultat));
            FormActionMenuItem etatResultatEtendu = new FormActionMenuItem(EtatTypes.ResultatEtendu.Name, null, actionManager.ShowEtat(EtatTypes.ResultatEtendu));
            FormActionMenuItem etatCapitalProprietaire = new FormActionMenuItem(EtatTypes.CapitalProprietaire.Name, null, actionManager.ShowEtat(EtatTypes.CapitalProprietaire));
            FormActionMenuItem etatCapitalAssocies = new FormActionMenuItem(EtatTypes.CapitalAssocies.Name, null, actionManager.ShowEtat(EtatTypes.CapitalAssocies));
            FormActionMenuItem etatBNR = new FormActionMenuItem(EtatTypes.BNR.Name, null, actionManager.ShowEtat(EtatTypes.BNR));
            FormActionMenuItem etatActifsNets = new FormActionMenuItem(EtatTypes.EvolutionActifsNets.Name, null, actionManager.ShowEtat(EtatTypes.EvolutionActifsNets));
            FormActionMenuItem etatBilan = new FormActionMenuItem(EtatTypes.Bilan.Name, null, actionManager.ShowEtat(EtatTypes.Bilan));
            FormActionMenuItem etatFluxTresorerie = new FormActionMenuItem(EtatTypes.FluxTresorerie.Name, null, actionManager.ShowEtat(EtatTypes.FluxTresorerie));
            FormActionMenuItem etatChiffreAffaire = new FormActionMenuItem(EtatTypes.ChiffreAffaire.Name, null, actionManager.ShowEtat(EtatTypes.ChiffreAffaire));
            FormActionMenuItem etatFraisVariables = new FormActionMenuItem(EtatTypes.FraisVariables.Name, null, actionManager.ShowEtat(EtatTypes.FraisVariables));
            FormActionMenuItem etatFraisFixes = new FormActionMenuItem(EtatTypes.FraisFixes.Name, null, actionManager.ShowEtat(EtatTypes.FraisFixes));
            FormActionMenuItem etatFraisVentes = new FormActionMenuItem(EtatTypes.FraisDeVente.Name, null, actionManager.ShowEtat(EtatTypes.FraisDeVente));
            FormActionMenuItem etatFraisAdmin = new FormActionMenuItem(EtatTypes.FraisExploitation.Name, null, actionManager.ShowEtat(EtatTypes.FraisExploitation));
            FormActionMenuItem etatFraisAdministratifs = new FormActionMenuItem(EtatTypes.FraisAdministratifs.Name, null, actionManager.ShowEtat(EtatTypes.FraisAdministratifs));
            FormActionMenuItem etatFraisFinanciers = new FormActionMenuItem(EtatTypes.FraisFinanciers.Name, null, actionManager.ShowEtat(EtatTypes.FraisFinanciers));
            FormActionMenuItem etatFaitsSaillants = new FormActionMenuItem(EtatTypes.FaitsSaillants.Name, null, actionManager.ShowEtat(EtatTypes.FaitsSaillants));
            FormActionMenuItem etatResultatsLocatifs = new FormActionMenuItem(EtatTypes.ResultatsLocatifs.Name, null, actionManager.ShowEtat(EtatTypes.ResultatsLocatifs));
            FormActionMenuItem etatDebDebiteurCrediteur = new FormActionMenuItem(EtatTypes.DebiteursCrediteurs.Name, null, actionManager.ShowEtat(EtatTypes.DebiteursCrediteurs));

            // Separators group the États entries: results, then capital and net-asset changes,
            // balance sheet and cash flow, complementary notes, expense breakdowns, rental
            // results, debtors and creditors, and finally highlights.
            menuEtat.DropDownItems.Add(etatResultat);
            menuEtat.DropDownItems.Add(etatResultatEtendu);
            menuEtat.DropDownItems.Add("-");
            menuEtat.DropDownItems.Add(etatCapitalProprietaire);
            menuEtat.DropDownItems.Add(etatCapitalAssocies);
            menuEtat.DropDownItems.Add(etatBNR);
            menuEtat.DropDownItems.Add(etatActifsNets);
            menuEtat.DropDownItems.Add("-");
            menuEtat.DropDownItems.Add(etatBilan);
            menuEtat.DropDownItems.Add(etatFluxTresorerie);
            menuEtat.DropDownItems.Add("-");
            menuEtat.DropDownItems.Add(menuEtatToutesNotesComplementaires);
            menuEtat.DropDownItems.Add("-");
            menuEtat.DropDownItems.Add(etatChiffreAffaire);
            menuEtat.DropDownItems.Add(etatFraisVariables);
            menuEtat.DropDownItems.Add(etatFraisFixes);
            menuEtat.DropDownItems.Add(etatFraisVentes);
            menuEtat.DropDownItems.Add(etatFraisAdmin);
            menuEtat.DropDownItems.Add(etatFraisAdministratifs);
            menuEtat.DropDownItems.Add(etatFraisFinanciers);
            menuEtat.DropDownItems.Add("-");
            menuEtat.DropDownItems.Add(etatResultatsLocatifs);
            menuEtat.DropDownItems.Add("-");
            menuEtat.DropDownItems.Add(etatDebDebiteurCrediteur);
            menuEtat.DropDownItems.Add("-");
            menuEtat.DropDownItems.Add(etatFaitsSaillants);

            // The Feuilles menu mixes direct view entries, which open registered views through
            // ShowClient, with nested submenus for letters, reports, resolutions and, under the
            // domain flag, questionnaires.
            ToolStripMenuItem menuFeuille = new ToolStripMenuItem("Fe&uilles");
            FormActionMenuItem afficherIdentificationClient = new FormActionMenuItem("&Identification du client", null, actionManager.ShowClient<ZENBELIO.UI.Entreprises.IdentificationClientWrapper>());
            FormActionMenuItem afficherChiffrier = new FormActionMenuItem("&Chiffrier", null, actionManager.ShowClient<ZENBELIO.UI.Chiffrier.ChiffrierView>());
            FormActionMenuItem afficherEcritures = new FormActionMenuItem("&Écritures", null, actionManager.ShowClient<ZENBELIO.UI.Chiffrier.RegularisationsView>());
            ToolStripMenuItem lettresComplementaires = new ToolStripMenuItem("&Lettres complémentaires");
            ToolStripMenuItem avisEtRapports = new ToolStripMenuItem("&Avis et rapports");
            ToolStripMenuItem lettresResolutionAnnuelles = new ToolStripMenuItem("Lettres de &résolutions annuelles");
            ToolStripMenuItem assembleeAnnuelle = new ToolStripMenuItem("Assemblées annuelles");
            ToolStripMenuItem dividendeActionnaire = new ToolStripMenuItem("Déclaration d'un dividende");
            // Always built, because the questionnaire loops below fill it. It is attached to
            // Feuilles only when the SecurityUtils domain flag is set. Its enablement comes from
            // menuQuestionnaires_Paint, not from the state delegate.
            ToolStripMenuItem questionnairesMenu = new ToolStripMenuItem("Formulaires de mission (ICCA)");
            questionnairesMenu.ToolTipText = "Requis: MS Office (ou compatible)...";

            // Same pattern as the États: each LettreTypes value supplies both the Name shown and
            // the letter that ShowLettre opens.
            FormActionMenuItem lettreAffirmation = new FormActionMenuItem(LettreTypes.Affirmation.Name, null, actionManager.ShowLettre(LettreTypes.Affirmation));
            FormActionMenuItem lettreMission2017 = new FormActionMenuItem(LettreTypes.Mission2017.Name, null, actionManager.ShowLettre(LettreTypes.Mission2017));
            FormActionMenuItem lettreMissionAvisLecteur = new FormActionMenuItem(LettreTypes.MissionAvisLecteur.Name, null, actionManager.ShowLettre(LettreTypes.MissionAvisLecteur));
            FormActionMenuItem lettreMissionCompilation = new FormActionMenuItem(LettreTypes.MissionCompilation.Name, null, actionManager.ShowLettre(LettreTypes.MissionCompilation));
            FormActionMenuItem lettreEnvoiEF = new FormActionMenuItem(LettreTypes.EnvoiDalteRio.Name, null, actionManager.ShowLettre(LettreTypes.EnvoiDalteRio));
            FormActionMenuItem lettreIndependance = new FormActionMenuItem(LettreTypes.Independance.Name, null, actionManager.ShowLettre(LettreTypes.Independance));
            FormActionMenuItem lettreExpert = new FormActionMenuItem(LettreTypes.Expert.Name, null, actionManager.ShowLettre(LettreTypes.Expert));
            FormActionMenuItem lettrePreparation = new FormActionMenuItem(LettreTypes.Preparation.Name, null, actionManager.ShowLettre(LettreTypes.Preparation));
            FormActionMenuItem lettreRecommandations = new FormActionMenuItem(LettreTypes.Recommandations.Name, null, actionManager.ShowLettre(LettreTypes.Recommandations));
            FormActionMenuItem lettreRenonciation = new FormActionMenuItem(LettreTypes.Renonciation.Name, null, actionManager.ShowLettre(LettreTypes.Renonciation));
            FormActionMenuItem avisLecteur = new FormActionMenuItem(LettreTypes.AvisLecteur.Name, null, actionManager.ShowLettre(LettreTypes.AvisLecteur));
            FormActionMenuItem lettreCompilation = new FormActionMenuItem(LettreTypes.Compilation.Name, null, actionManager.ShowLettre(LettreTypes.Compilation));
            FormActionMenuItem notesDalteRio = new FormActionMenuItem(LettreTypes.NotesDalteRio.Name, null, actionManager.ShowLettre(LettreTypes.NotesDalteRio));
            FormActionMenuItem missionExamenFinanciers = new FormActionMenuItem(LettreTypes.RapportMissionExamen2017.Name, null, actionManager.ShowLettre(LettreTypes.RapportMissionExamen2017));
            FormActionMenuItem missionExamenInfoFinancieres = new FormActionMenuItem(LettreTypes.RapportMissionExamenInfosFinancieres.Name, null, actionManager.ShowLettre(LettreTypes.RapportMissionExamenInfosFinancieres));
            FormActionMenuItem rapportVerificateurCA = new FormActionMenuItem(LettreTypes.RapportVerificateurCPA.Name, null, actionManager.ShowLettre(LettreTypes.RapportVerificateurCPA));
            FormActionMenuItem adoptionDalteRio = new FormActionMenuItem(LettreTypes.AdoptionDalteRio.Name, null, actionManager.ShowLettre(LettreTypes.AdoptionDalteRio));
            FormActionMenuItem resolutionActionnaires = new FormActionMenuItem(LettreTypes.ResolutionActionnaires.Name, null, actionManager.ShowLettre(LettreTypes.ResolutionActionnaires));
            FormActionMenuItem electionOfficiers = new FormActionMenuItem(LettreTypes.ElectionOfficiers.Name, null, actionManager.ShowLettre(LettreTypes.ElectionOfficiers));
            FormActionMenuItem dividendeActOrd = new FormActionMenuItem(LettreTypes.DividendeActOrdinaires.Name, null, actionManager.ShowLettre(LettreTypes.DividendeActOrdinaires));
            FormActionMenuItem dividendeActDet = new FormActionMenuItem(LettreTypes.DividendeActDetermines.Name, null, actionManager.ShowLettre(LettreTypes.DividendeActDetermines));
            FormActionMenuItem AvisDividendeActDet = new FormActionMenuItem(LettreTypes.AvisDividendeActDetermines.Name, null, actionManager.ShowLettre(LettreTypes.AvisDividendeActDetermines));
            FormActionMenuItem dividendeActOldetOrd = new FormActionMenuItem(LettreTypes.DividendeCategorieAOld.Name, null, actionManager.ShowLettre(LettreTypes.DividendeCategorieAOld));
            FormActionMenuItem adoptionDalteRioOld = new FormActionMenuItem(LettreTypes.AdoptionDalteRioOld.Name, null, actionManager.ShowLettre(LettreTypes.AdoptionDalteRioOld));
            FormActionMenuItem resolutionActionnairesOld = new FormActionMenuItem(LettreTypes.ResolutionActionnairesOld.Name, null, actionManager.ShowLettre(LettreTypes.ResolutionActionnairesOld));
            FormActionMenuItem electionOfficiersOld = new FormActionMenuItem(LettreTypes.ElectionOfficiersOld.Name, null, actionManager.ShowLettre(LettreTypes.ElectionOfficiersOld));
            // Diagnostics opens the registered DiagnosticsView. It is placed last in Feuilles,
            // after a separator, and the toolbar has a matching button.
            FormActionMenuItem afficherDiagnostics = new FormActionMenuItem("&Diagnostics", null, actionManager.ShowClient<ZENBELIO.UI.Diagnostics.DiagnosticsView>());

            menuFeuille.DropDownItems.Add(afficherIdentificationClient);
            menuFeuille.DropDownItems.Add("-");
            menuFeuille.DropDownItems.Add(afficherChiffrier);
            menuFeuille.DropDownItems.Add(afficherEcritures);
            menuFeuille.DropDownItems.Add("-");
            menuFeuille.DropDownItems.Add(lettresComplementaires);
            menuFeuille.DropDownItems.Add(avisEtRapports);
            menuFeuille.DropDownItems.Add(lettresResolutionAnnuelles);
            // The domain flag decides whether the questionnaire submenu appears at all. Without
            // it, the submenu and its handlers still exist but are never shown.
            if (SecurityUtils.IsDomainRenteza)
            {
                menuFeuille.DropDownItems.Add(questionnairesMenu);
            }

            menuFeuille.DropDownItems.Add("-");
            menuFeuille.DropDownItems.Add(afficherDiagnostics);

            // The complementary letters are attached in a fixed order, starting with the
            // affirmation letter and ending with the renunciation letter.
            lettresComplementaires.DropDownItems.Add(lettreAffirmation);
            lettresComplementaires.DropDownItems.Add(lettreMission2017);
            lettresComplementaires.DropDownItems.Add(lettreMissionAvisLecteur);
            lettresComplementaires.DropDownItems.Add(lettreMissionCompilation);
            lettresComplementaires.DropDownItems.Add(lettreEnvoiEF);
            lettresComplementaires.DropDownItems.Add(lettreIndependance);
            lettresComplementaires.DropDownItems.Add(lettreExpert);
            lettresComplementaires.DropDownItems.Add(lettrePreparation);
            lettresComplementaires.DropDownItems.Add(lettreRecommandations);
            lettresComplementaires.DropDownItems.Add(lettreRenonciation);

            // Reports are grouped by separators: compilation and reader notices first, then notes,
            // then the two examination reports, then the auditor report.
            avisEtRapports.DropDownItems.Add(lettreCompilation);
            avisEtRapports.DropDownItems.Add(avisLecteur);
            avisEtRapports.DropDownItems.Add("-");
            avisEtRapports.DropDownItems.Add(notesDalteRio);
            avisEtRapports.DropDownItems.Add("-");
            avisEtRapports.DropDownItems.Add(missionExamenFinanciers);
            avisEtRapports.DropDownItems.Add(missionExamenInfoFinancieres);
            avisEtRapports.DropDownItems.Add("-");
            avisEtRapports.DropDownItems.Add(rapportVerificateurCA);

            // The domain flag picks one of two layouts. With the flag set, the annual meeting
            // letters and the dividend letters sit in two nested submenus. Without it, the four
            // Old letter types go directly under the resolutions submenu.
            if (SecurityUtils.IsDomainRenteza)
            {
                lettresResolutionAnnuelles.DropDownItems.Add(assembleeAnnuelle);
                lettresResolutionAnnuelles.DropDownItems.Add(dividendeActionnaire);
                assembleeAnnuelle.DropDownItems.Add(adoptionDalteRio);
                assembleeAnnuelle.DropDownItems.Add(resolutionActionnaires);
                assembleeAnnuelle.DropDownItems.Add(electionOfficiers);
                dividendeActionnaire.DropDownItems.Add(dividendeActOrd);
                dividendeActionnaire.DropDownItems.Add(dividendeActDet);
                dividendeActionnaire.DropDownItems.Add(AvisDividendeActDet);
            }
            else
            {
                lettresResolutionAnnuelles.DropDownItems.Add(adoptionDalteRioOld);
                lettresResolutionAnnuelles.DropDownItems.Add(resolutionActionnairesOld);
                lettresResolutionAnnuelles.DropDownItems.Add(electionOfficiersOld);
                lettresResolutionAnnuelles.DropDownItems.Add(dividendeActOldetOrd);
            }

            // Display order under the questionnaire menu is audits, examinations, RIF900, a
            // separator, then compilations and prospective information. This follows the Add
            // calls, not the order of declaration.
            ToolStripMenuItem engagementM = new ToolStripMenuItem("Audits");
            ToolStripMenuItem engagementQ = new ToolStripMenuItem("Compilations");
            ToolStripMenuItem engagementX = new ToolStripMenuItem("Examens");
            ToolStripMenuItem engagementIFP = new ToolStripMenuItem("Informations financières prospectives");
            ToolStripMenuItem engagementRIF900 = new ToolStripMenuItem("Référentiel d’information financière");
            questionnairesMenu.DropDownItems.Add(engagementM);
            questionnairesMenu.DropDownItems.Add(engagementX);
            questionnairesMenu.DropDownItems.Add(engagementRIF900);
            questionnairesMenu.DropDownItems.Add(new ToolStripSeparator());
            questionnairesMenu.DropDownItems.Add(engagementQ);
            questionnairesMenu.DropDownItems.Add(engagementIFP);

            // Each key from AuditsList becomes one item, except the marker "---", which becomes a
            // separator. The key is stored in Tag so the handlers can find both the display name
            // and the embedded bytes. The visible text is rewritten on every paint.
            foreach (string element in AuditsList.GetNames())
            {
                if (element == "---")
                {
                    ToolStripSeparator menuOffice = new ToolStripSeparator();
                    engagementM.DropDownItems.Add(menuOffice);
                    continue;
                }
                ToolStripMenuItem questionnaireAuditDocument = new ToolStripMenuItem(AuditsList.GetName(element));
                questionnaireAuditDocument.Tag = element;
                questionnaireAuditDocument.Paint += new PaintEventHandler(this.questionnaireAuditDocument_Paint);
                questionnaireAuditDocument.MouseDown += new MouseEventHandler(this.auditForm_MouseDown);
                engagementM.DropDownItems.Add(questionnaireAuditDocument);
            }

            // Unlike the other four loops, this one turns every key into an item without testing
            // for the "---" marker.
            foreach (string element in CompilationsList.getNames())
            {
                ToolStripMenuItem questionnaireCompilationDocument = new ToolStripMenuItem(CompilationsList.getName(element));
                questionnaireCompilationDocument.Tag = element;
                questionnaireCompilationDocument.Paint += new PaintEventHandler(this.questionnaireCompilationDocument_Paint);
                questionnaireCompilationDocument.MouseDown += new MouseEventHandler(this.compilationForm_MouseDown);
                engagementQ.DropDownItems.Add(questionnaireCompilationDocument);
            }

            // Examination items are wired to the 2017 paint and mouse-down handlers. Both take
            // their names and file bytes from ExamensList.
            foreach (string element in ExamensList.getNames())
            {
                if (element == "---")
                {
                    ToolStripSeparator menuOffice = new ToolStripSeparator();
                    engagementX.DropDownItems.Add(menuOffice);
                    continue;
                }
                ToolStripMenuItem questionnaireExamen2017Document = new ToolStripMenuItem(ExamensList.getName(element));
                questionnaireExamen2017Document.Tag = element;
                questionnaireExamen2017Document.Paint += new PaintEventHandler(this.questionnaireExamen2017Document_Paint);
                questionnaireExamen2017Document.MouseDown += new MouseEventHandler(this.examen2017Form_MouseDown);
                engagementX.DropDownItems.Add(questionnaireExamen2017Document);
            }

            // Prospective-information items follow the same pattern, with IFPList supplying names
            // and bytes to the IPF paint handler and the ifp mouse-down handler.
            foreach (string element in IFPList.getNames())
            {
                if (element == "---")
                {
                    ToolStripSeparator menuOffice = new ToolStripSeparator();
                    engagementIFP.DropDownItems.Add(menuOffice);
                    continue;
                }
                ToolStripMenuItem questionnaireIPFDocument = new ToolStripMenuItem(IFPList.getName(element));
                questionnaireIPFDocument.Tag = element;
                questionnaireIPFDocument.Paint += new PaintEventHandler(this.questionnaireIPFDocument_Paint);
                questionnaireIPFDocument.MouseDown += new MouseEventHandler(this.ifpForm_MouseDown);
                engagementIFP.DropDownItems.Add(questionnaireIPFDocument);
            }

            // RIF900 items follow the same pattern, with RIF900List supplying names and bytes to
            // their own paint and mouse-down handlers.
            foreach (string element in RIF900List.getNames())
            {
                if (element == "---")
                {
                    ToolStripSeparator menuOffice = new ToolStripSeparator();
                    engagementRIF900.DropDownItems.Add(menuOffice);
                    continue;
                }
                ToolStripMenuItem questionnaireRIF900Document = new ToolStripMenuItem(RIF900List.getName(element));
                questionnaireRIF900Document.Tag = element;
                questionnaireRIF900Document.Paint += new PaintEventHandler(this.questionnaireRIF900Document_Paint);
                questionnaireRIF900Document.MouseDown += new MouseEventHandler(this.RIF900Form_MouseDown);
                engagementRIF900.DropDownItems.Add(questionnaireRIF900Document);
            }

            // Because Paint is hooked on the parent, its enablement and tooltip, and the
            // enablement and visibility of its direct children, are recomputed every time it is
            // drawn.
            questionnairesMenu.Paint += new PaintEventHandler(this.menuQuestionnaires_Paint);

            // A top-level entry with a click action and no dropdown. Clicking the menu bar item
            // opens the master sheets view directly.
            ToolStripMenuItem menuFeuilleMaitresse = new ToolStripMenuItem("Feuilles &maîtresses", null, actionManager.ShowClient<ZENBELIO.UI.FeuillesMaitresses.FeuillesMaitressesView>());

            // The tax notes menu lists tax summaries, capital gains and dispositions, automobile,
            // depreciation recapture, and finally the four schedules, with federal and provincial
            // rental variants in their own group.
            ToolStripMenuItem menuNoteFiscale = new ToolStripMenuItem("&Notes fiscales");
            FormActionMenuItem noteFiscaleSommaireRevenus = new FormActionMenuItem(EtatTypes.Fisc_Sommaire_Revenus.Name, null, actionManager.ShowEtat(EtatTypes.Fisc_Sommaire_Revenus));
            FormActionMenuItem etatSommaireRevenusLocation = new FormActionMenuItem(EtatTypes.Fisc_Sommaire_Revenus_Location.Name, null, actionManager.ShowEtat(EtatTypes.Fisc_Sommaire_Revenus_Location));
            FormActionMenuItem noteFiscaleRevenu = new FormActionMenuItem(EtatTypes.Fisc_Etablissement_Revenu.Name, null, actionManager.ShowEtat(EtatTypes.Fisc_Etablissement_Revenu));
            FormActionMenuItem noteFiscale = new FormActionMenuItem(EtatTypes.Fisc_Gain_Capital.Name, null, actionManager.ShowEtat(EtatTypes.Fisc_Gain_Capital));
            FormActionMenuItem noteFiscaleResidence = new FormActionMenuItem(EtatTypes.Fisc_Gain_Capital_Residence.Name, null, actionManager.ShowEtat(EtatTypes.Fisc_Gain_Capital_Residence));
            FormActionMenuItem noteFiscaleDisposition = new FormActionMenuItem(EtatTypes.Fisc_Disposition_BIA.Name, null, actionManager.ShowEtat(EtatTypes.Fisc_Disposition_BIA));
            FormActionMenuItem noteFiscaleAutomobile = new FormActionMenuItem(EtatTypes.Fisc_Disposition_Auto.Name, null, actionManager.ShowEtat(EtatTypes.Fisc_Disposition_Auto));
            FormActionMenuItem noteFiscaleRecupAmortissement = new FormActionMenuItem(EtatTypes.Fisc_Recup_Amortissement.Name, null, actionManager.ShowEtat(EtatTypes.Fisc_Recup_Amortissement));
            FormActionMenuItem noteFiscaleRecupAmortissementLocation = new FormActionMenuItem(EtatTypes.Fisc_Recup_Amortissement_Location.Name, null, actionManager.ShowEtat(EtatTypes.Fisc_Recup_Amortissement_Location));
            FormActionMenuItem afficherCeduleFiscaleFederale = new FormActionMenuItem("Cédule fiscale - Fédérale", null, actionManager.ShowCeduleFederale());
            FormActionMenuItem afficherCeduleFiscaleProvinciale = new FormActionMenuItem("Cédule fiscale - Provinciale", null, actionManager.ShowCeduleProvinciale());
            FormActionMenuItem afficherCeduleFiscaleFederaleLocation = new FormActionMenuItem("Cédule fiscale - Féd. Location", null, actionManager.ShowCeduleFederaleLocation());
            FormActionMenuItem afficherCeduleFiscaleProvincialeLocation = new FormActionMenuItem("Cédule fiscale - Prov. Location", null, actionManager.ShowCeduleProvincialeLocation());
            menuNoteFiscale.DropDownItems.Add(noteFiscaleSommaireRevenus);
            menuNoteFiscale.DropDownItems.Add(etatSommaireRevenusLocation);
            menuNoteFiscale.DropDownItems.Add(noteFiscaleRevenu);
            menuNoteFiscale.DropDownItems.Add("-");
            menuNoteFiscale.DropDownItems.Add(noteFiscale);
            menuNoteFiscale.DropDownItems.Add(noteFiscaleResidence);
            menuNoteFiscale.DropDownItems.Add(noteFiscaleDisposition);
            menuNoteFiscale.DropDownItems.Add("-");
            menuNoteFiscale.DropDownItems.Add(noteFiscaleAutomobile);
            menuNoteFiscale.DropDownItems.Add("-");
            menuNoteFiscale.DropDownItems.Add(noteFiscaleRecupAmortissement);
            menuNoteFiscale.DropDownItems.Add(noteFiscaleRecupAmortissementLocation);
            menuNoteFiscale.DropDownItems.Add("-");
            menuNoteFiscale.DropDownItems.Add(afficherCeduleFiscaleFederale);
            menuNoteFiscale.DropDownItems.Add(afficherCeduleFiscaleProvinciale);
            menuNoteFiscale.DropDownItems.Add("-");
            menuNoteFiscale.DropDownItems.Add(afficherCeduleFiscaleFederaleLocation);
            menuNoteFiscale.DropDownItems.Add(afficherCeduleFiscaleProvincialeLocation);

            // A flag shared by the Impression menu lambdas. A mouse-down on either toggle sets it
            // to true, so the dropdown's next Closing is cancelled and both options can be flipped
            // without the menu collapsing. Any other item's mouse-down, or the pointer leaving the
            // dropdown, resets it.
            bool cancelClose = false;

            ToolStripMenuItem menuImpression = new ToolStripMenuItem("&Impression");
            // Resetting the flag when the pointer leaves the dropdown means a toggle click
            // followed by a click outside the menu still lets it close.
            menuImpression.DropDown.MouseLeave += new EventHandler((object sender, EventArgs e) =>
            {
                cancelClose = false;
            });
            // Cancels closing whenever the flag is set. Every path that closes the menu after a
            // toggle depends on some handler clearing the flag first.
            menuImpression.DropDown.Closing += new ToolStripDropDownClosingEventHandler((object sender, ToolStripDropDownClosingEventArgs e) =>
            {
                e.Cancel = cancelClose;
            });
            // The initial label and check mark both come from the stored PdfPrintActivated value.
            // The action flips the stored value, CheckOnClick flips the check mark, and the Click
            // handler below rewrites the label from the stored value.
            var checkImpressionPdf = new FormActionMenuItem(this.zenbelioConfigManager.Config.Print.PdfPrintActivated ? "Désactiver l'impression PDF" :
                "Activer l'impression PDF", null, this.actionManager.CustomClient(() =>
                {
                    this.zenbelioConfigManager.Config.Print.PdfPrintActivated = !this.zenbelioConfigManager.Config.Print.PdfPrintActivated;
                }))
            { CheckOnClick = true, Checked = this.zenbelioConfigManager.Config.Print.PdfPrintActivated };
            // Marks the next dropdown Closing for cancellation so the menu stays open after this
            // toggle is clicked.
            checkImpressionPdf.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = true;
            });
            // Picks the label from the stored flag, offering "Désactiver" when printing to PDF is
            // active and "Activer" when it is not.
            checkImpressionPdf.Click += new EventHandler((object sender, EventArgs e) =>
            {
                checkImpressionPdf.Text = this.zenbelioConfigManager.Config.Print.PdfPrintActivated ? "Désactiver l'impression PDF" :
                "Activer l'impression PDF";
            });

            // Same mechanism as the PDF toggle, applied to the SignatureNumeriqueActivated flag in
            // the Print configuration.
            var checkSignatureNumerique = new FormActionMenuItem(this.zenbelioConfigManager.Config.Print.SignatureNumeriqueActivated ? "Désactiver la signature numérique" :
                "Activer la signature numérique", null, this.actionManager.CustomClient(() =>
                {
                    this.zenbelioConfigManager.Config.Print.SignatureNumeriqueActivated = !this.zenbelioConfigManager.Config.Print.SignatureNumeriqueActivated;
                }))
            { CheckOnClick = true, Checked = this.zenbelioConfigManager.Config.Print.SignatureNumeriqueActivated };
            // Evaluated once, during Configure. The state delegate never sets this item's Enabled
            // value.
            checkSignatureNumerique.Enabled = SecurityUtils.IsAllowedToPrintSignature();
            checkSignatureNumerique.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = true;
            });
            checkSignatureNumerique.Click += new EventHandler((object sender, EventArgs e) =>
            {
                checkSignatureNumerique.Text = this.zenbelioConfigManager.Config.Print.SignatureNumeriqueActivated ? "Désactiver la signature numérique" :
                "Activer la signature numérique";
            });

            // Every print action resets the flag on mouse-down. Choosing one closes the dropdown
            // normally, even right after a toggle was clicked.
            FormActionMenuItem printComptable = new FormActionMenuItem("Impression &comptable", null, actionManager.PrintComptable());
            printComptable.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printInstitutionsFinancieres = new FormActionMenuItem("Impression &institutions financières", null, actionManager.PrintInstitutionsFinancieres());
            printInstitutionsFinancieres.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printInstitutionsFinancieresWithSignature = new FormActionMenuItem("Impression institutions financières avec &signature", null, actionManager.PrintInstitutionsFinancieres());
            printInstitutionsFinancieresWithSignature.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printFiscaleFederale = new FormActionMenuItem("&fédérale", null, actionManager.PrintFiscaleFederale());
            printFiscaleFederale.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printFiscaleProvinciale = new FormActionMenuItem("&provinciale", null, actionManager.PrintFiscaleProvinciale());
            printFiscaleProvinciale.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printLocationSimplifieFederale = new FormActionMenuItem("Simplifiée - fé&dérale", null, actionManager.PrintLocationSimplifieFederale());
            printLocationSimplifieFederale.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printLocationSimplifieProvinciale = new FormActionMenuItem("Simplifiée - pro&vinciale", null, actionManager.PrintLocationSimplifieProvinciale());
            printLocationSimplifieProvinciale.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printLocationSimplifieClient = new FormActionMenuItem("Simplifiée - client", null, actionManager.PrintLocationSimplifieClient());
            printLocationSimplifieClient.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printFeuillesPrincipales = new FormActionMenuItem("Chiffrier, réguls. et feuilles de travail", null, actionManager.PrintFeuillesPrincipales());
            printFeuillesPrincipales.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printFeuillesMajClient = new FormActionMenuItem("Impression client", null, actionManager.PrintFeuillesMAJClient());
            printFeuillesMajClient.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });

            FormActionMenuItem printFeuillesSecondaires = new FormActionMenuItem("Feuilles travail secondaires", null, actionManager.PrintFeuillesSecondaires());
            printFeuillesSecondaires.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printFeuillesImmos = new FormActionMenuItem("Feuilles immobilisations", null, actionManager.PrintFeuillesImmobilisations());
            printFeuillesImmos.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            // Runs PrintBatch inside a CustomClient wrapper instead of using a ready-made print
            // action like its neighbours.
            FormActionMenuItem printBatch = new FormActionMenuItem("Impression multiples...", null, actionManager.CustomClient(() =>
            {
                actionManager.PrintBatch();
            }));
            printBatch.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            // The consent submenu resets the flag on mouse-down like the items. Its three children
            // are attached through AddRange, in the order bank, TEDF, FADQ.
            var lettresDeConsentement = new ToolStripMenuItem("Lettres de consentement");
            lettresDeConsentement.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printConsentementBancaire = new FormActionMenuItem("Consentement bancaire", null, actionManager.PrintConsentementBancaire());
            printConsentementBancaire.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printConsentementTEDF = new FormActionMenuItem("Consentement TEDF", null, actionManager.PrintConsentementTEDF());
            printConsentementTEDF.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem printConsentementFadq = new FormActionMenuItem("Consentement FADQ", null, actionManager.PrintConsentementFADQ());
            printConsentementFadq.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            lettresDeConsentement.DropDownItems.AddRange(new FormActionMenuItem[] { printConsentementBancaire, printConsentementTEDF, printConsentementFadq });
            // A plain ToolStripMenuItem carrying the PrintFournisseurs action. The state delegate
            // still enables it in both client-open states.
            var printFournisseurs = new ToolStripMenuItem("Frais de main d'oeuvre", null, actionManager.PrintFournisseurs());
            printFournisseurs.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            // The fiscal and rental print entries are grouped into two submenus. Each parent
            // resets the flag on mouse-down so that opening it does not keep the outer dropdown
            // pinned.
            ToolStripMenuItem menuImpressionFiscale = new ToolStripMenuItem("Impression &fiscale");
            menuImpressionFiscale.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            menuImpressionFiscale.DropDownItems.AddRange(new FormActionMenuItem[] { printFiscaleFederale, printFiscaleProvinciale });
            ToolStripMenuItem menuImpressionLocation = new ToolStripMenuItem("Impression &location");
            menuImpressionLocation.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            menuImpressionLocation.DropDownItems.AddRange(new FormActionMenuItem[]{ printLocationSimplifieFederale, printLocationSimplifieProvinciale, printLocationSimplifieClient });

            // The notary submenu opens two EtatTypes documents through ShowEtat, not through print
            // actions.
            ToolStripMenuItem notaier = new ToolStripMenuItem("&Notaire");
            notaier.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            FormActionMenuItem docNotaire = new FormActionMenuItem(EtatTypes.DocumentsNotaire.Name, null, actionManager.ShowEtat(EtatTypes.DocumentsNotaire));
            FormActionMenuItem docNotaireVide = new FormActionMenuItem(EtatTypes.DocumentsNotaireVide.Name, null, actionManager.ShowEtat(EtatTypes.DocumentsNotaireVide));
            notaier.DropDownItems.AddRange(new FormActionMenuItem[] { docNotaire, docNotaireVide });

            // The label is also stored in Tag. The handler attached next ignores the sender and
            // always opens the same fixed document.
            string stylePointageLabel = "Marques de pointage standard";
            var stylesPointage = new ToolStripMenuItem(stylePointageLabel);
            stylesPointage.Tag = stylePointageLabel;
            // Handlers run in subscription order: the first hands a fixed web address to
            // Process.Start, and the second clears the flag.
            stylesPointage.MouseDown += new MouseEventHandler(printMarquages_MouseDown);
            stylesPointage.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });

            string toolRC4088 = "Index général des renseignements financiers (IGRF)";
            var stylesTool = new ToolStripMenuItem(toolRC4088);
            stylesTool.Tag = toolRC4088;
            // Same two-handler pattern as the previous item, with its own fixed address for the
            // financial information index reference.
            stylesTool.MouseDown += new MouseEventHandler(lienRC4088_MouseDown);
            stylesTool.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            var menuDocRef = new ToolStripMenuItem("Documents de référence");
            menuDocRef.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
            {
                cancelClose = false;
            });
            // With the domain flag set, only the index reference link is shown. Without it, the
            // standard marks document comes first, followed by the index link.
            menuDocRef.DropDownItems.AddRange(SecurityUtils.IsDomainRenteza ? new ToolStripMenuItem[] { stylesTool } : new ToolStripMenuItem[] { stylesPointage, stylesTool });

            // The two toggles head the Impression menu, followed by separator-delimited groups:
            // accounting and institutions, fiscal, rental, worksheets, labour costs and consents,
            // batch and client printing, then notary and references.
            menuImpression.DropDownItems.Add(checkImpressionPdf);
            menuImpression.DropDownItems.Add(checkSignatureNumerique);
            menuImpression.DropDownItems.Add("-");

            menuImpression.DropDownItems.Add(printComptable);
            menuImpression.DropDownItems.Add(printInstitutionsFinancieres);
            menuImpression.DropDownItems.Add("-");
            menuImpression.DropDownItems.Add(menuImpressionFiscale);
            menuImpression.DropDownItems.Add("-");
            menuImpression.DropDownItems.Add(menuImpressionLocation);
            menuImpression.DropDownItems.Add("-");
            menuImpression.DropDownItems.Add(printFeuillesPrincipales);
            menuImpression.DropDownItems.Add(printFeuillesSecondaires);
            menuImpression.DropDownItems.Add(printFeuillesImmos);
            menuImpression.DropDownItems.Add("-");
            menuImpression.DropDownItems.Add(printFournisseurs);
            menuImpression.DropDownItems.Add(lettresDeConsentement);
            menuImpression.DropDownItems.Add("-");
            menuImpression.DropDownItems.Add(printBatch);
            menuImpression.DropDownItems.Add(printFeuillesMajClient);
            menuImpression.DropDownItems.Add("-");
            menuImpression.DropDownItems.Add(notaier);
            menuImpression.DropDownItems.Add(menuDocRef);

            // The help menu titled "?" collects about, activation, folder sending, remote help,
            // forced update and, under the domain flag, questionnaire licence activation.
            ToolStripMenuItem menuAPropos = new ToolStripMenuItem("?");
            menuAPropos.DropDownItems.Add(new FormActionMenuItem("À propos...", null, actionManager.Custom(() => { actionManager.ShowAbout(); })));
            menuAPropos.DropDownItems.Add(new FormActionMenuItem("Activation...", null, actionManager.Custom(() => { actionManager.ShowActivation(); })));

            // Kept in a variable because the state delegate turns it off when no client is open
            // and on in both client-open states.
            FormActionMenuItem envoyerDossier = new FormActionMenuItem("Envoyer le dossier courant", null, actionManager.CustomClient(() => { actionManager.EnvoyerDossier(); }));
            menuAPropos.DropDownItems.Add(envoyerDossier);
            FormActionMenuItem aide = new FormActionMenuItem("Aide à distance", null, actionManager.Custom(() => { actionManager.Aide(); }));
            menuAPropos.DropDownItems.Add(aide);

            // The forced update goes through Custom, not CustomClient, and has its own activation
            // guard before calling MAJ.
            FormActionMenuItem forcerMAJ = new FormActionMenuItem("Forcer la mise-à-jour", null, actionManager.Custom(() =>
            {
                if (!activationManager.Activated)
                {
                    MessageBox.Show(formManager.MainForm, "Cette fonctionnalité n'est pas disponible dans la version de démonstration.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                actionManager.MAJ();
            }));
            menuAPropos.DropDownItems.Add(forcerMAJ);

            // A plain click handler rather than an action object. It reads the firm's
            // RaisonSociale by casting the common data manager's Cabinet to IEntreprise, then
            // opens the licence input modally with the common data path, the firm name, the active
            // year and the config manager.
            ToolStripMenuItem menuQuestionnairesActivation = new ToolStripMenuItem("Activer Formulaires de mission (ICCA)", null, (sender, e) =>
            {
                string nomCabinetRC522 = (((ZENBELIO.Data.Entreprises.IEntreprise)actionManager.getCommonDataManager().Cabinet).RaisonSociale);
                MELicenceInput finputs = new MELicenceInput(this.zenbelioConfigManager.Config.AppPaths.GetPath(AppPaths.CommonData), nomCabinetRC522, this.activeYearProvider.Year, this.zenbelioConfigManager);
                ((Form)finputs).ShowDialog();
            });
            // Each paint sets this item's Enabled value to the current activation state.
            menuQuestionnairesActivation.Paint += new PaintEventHandler(this.questionnairesActivation_Paint);

            // Like the questionnaire submenu, the licence activation entry is added only when the
            // domain flag is set.
            if (SecurityUtils.IsDomainRenteza)
            {
                menuAPropos.DropDownItems.Add(menuQuestionnairesActivation);
            }

            // Top-level order on the menu bar: File, États, Feuilles, master sheets, tax notes,
            // Impression, then "?".
            manager.MainMenu.Items.Add(menuFichier);
            manager.MainMenu.Items.Add(menuEtat);
            manager.MainMenu.Items.Add(menuFeuille);
            manager.MainMenu.Items.Add(menuFeuilleMaitresse);
            manager.MainMenu.Items.Add(menuNoteFiscale);
            manager.MainMenu.Items.Add(menuImpression);
            manager.MainMenu.Items.Add(menuAPropos);

            // Shortcuts are registered against the existing menu items, so each key runs the same
            // action as its item: Ctrl+N, Ctrl+O, Ctrl+S, Ctrl+F4, F12 for the start page, and
            // Ctrl+Q.
            manager.RegisterMenuItemShortcut(nouveau, new ActionShortcut("Nouveau", Keys.Control | Keys.N));
            manager.RegisterMenuItemShortcut(ouvrir, new ActionShortcut("Ouvrir", Keys.Control | Keys.O));
            manager.RegisterMenuItemShortcut(menuFichierSave, new ActionShortcut("Enregistrer", Keys.Control | Keys.S));
            manager.RegisterMenuItemShortcut(menuFichierFermer, new ActionShortcut("Fermer", Keys.Control | Keys.F4));
            manager.RegisterMenuItemShortcut(menuFichierAccueil, new ActionShortcut("Accueil", Keys.F12));
            manager.RegisterMenuItemShortcut(menuFichierQuit, new ActionShortcut("Quitter", Keys.Control | Keys.Q));

            // F8 is the only shortcut outside the File menu, bound to the item that opens the
            // chiffrier view.
            manager.RegisterMenuItemShortcut(afficherChiffrier, new ActionShortcut("Chiffrier", Keys.F8));

            // F5 has no menu item. It calls formManager.Navigate directly, the same call the
            // Atteindre toolbar button makes.
            manager.AddHiddenAction(new ActionShortcut("Navigation", Keys.F5), actionManager.Custom(() =>
            {
                formManager.Navigate();
            }));

            #region ToolStrip

            // A separate ToolStrip is built here. Each button pairs a resource image with an
            // action from the action manager, several of them the same actions as menu entries.
            ToolStrip formToolStrip = new ToolStrip();

            ToolStripButton toolStripNouveau = new ToolStripButton("Nouveau",
                Resources.Nouveau,
                actionManager.New());
            ToolStripButton toolStripOpen = new ToolStripButton("Ouvrir",
                Resources.Ouvrir,
                actionManager.Open());
            ToolStripButton toolStripSave = new ToolStripButton("Enregistrer",
                Resources.Enregistrer,
                actionManager.Save());
            ToolStripButton toolStripClose = new ToolStripButton("Fermer",
                Resources.Fermer_fichier,
                actionManager.Close());

            ToolStripButton toolStripIdentification = new ToolStripButton("Identification du client",
                Resources.IdClient,
                actionManager.ShowClient<ZENBELIO.UI.Entreprises.IdentificationClientWrapper>());
            ToolStripButton toolStripChiffrier = new ToolStripButton("Chiffrier",
                Resources.Chiffrier,
                actionManager.ShowClient<ZENBELIO.UI.Chiffrier.ChiffrierView>());
            ToolStripButton toolStripRegularisations = new ToolStripButton("Écritures",
                Resources.Reguls,
                actionManager.ShowClient<ZENBELIO.UI.Chiffrier.RegularisationsView>());

            ToolStripButton toolStripDettes = new ToolStripButton("Dettes",
                Resources.Dettes,
                actionManager.ShowClient<ZENBELIO.UI.Chiffrier.DettesView>());
            ToolStripButton toolStripImmoComptables = new ToolStripButton("Immobilisations comptables",
                Resources.Immo_comptable,
                actionManager.ShowClient<ZENBELIO.UI.Chiffrier.ImmobilisationsView>());

            ToolStripButton toolStripCeduleFederale = new ToolStripButton("Cédule fiscale fédérale",
                Resources.Cdule_Fiscale_Fdrale,
                actionManager.ShowCeduleFederale());
            ToolStripButton toolStripCeduleProvinciale = new ToolStripButton("Cédule fiscale provinciale",
                Resources.Cdule_Fiscale_Provinciale,
                actionManager.ShowCeduleProvinciale());
 
            ToolStripButton toolStripEtatToutesNotesComplementaires = new ToolStripButton("Notes complémentaires",
                Resources.Notes_complmentaires,
                actionManager.ShowNotesComplementaires());
            // Calls bilanBalanceManager.Balance() when clicked and passes the result to Modify.
            // The balancing actions are computed at click time, not during Configure.
            ToolStripButton toolStripBalancerBilan = new ToolStripButton("Faire balancer le bilan",
                Resources.Balancer,
                actionManager.CustomClient(() =>
                {
                    this.formManager.Modify<BilanBalanceManager.BalanceActions>(bilanBalanceManager.Balance());
                }));
            ToolStripButton toolStripDiagnostic = new ToolStripButton("Diagnostiques",
                Resources.Diagnostic,
                actionManager.ShowClient<ZENBELIO.UI.Diagnostics.DiagnosticsView>());
            ToolStripButton toolStripTransmissionElectronique = new ToolStripButton("Transmission électronique",
                Resources.TEDF,
                null);
            ToolStripButton toolStripNavigate = new ToolStripButton("Atteindre",
                Resources.Aller,
                actionManager.Custom(() =>
                {
                    formManager.Navigate();
                }));
            ToolStripButton toolStripFindMontant = new ToolStripButton("Trouver un montant", Resources.Montant, actionManager.FindMontant());

            // The array order is the on-screen order. Two separators in a row follow the close
            // button.
            formToolStrip.Items.AddRange(new ToolStripItem[] { 
                toolStripNouveau, 
                toolStripOpen, 
                toolStripSave, 
                toolStripClose,
                new ToolStripSeparator(),
                new ToolStripSeparator(),
                toolStripIdentification,
                new ToolStripSeparator(),
                toolStripChiffrier, 
                toolStripRegularisations, 
                toolStripDettes, 
                toolStripImmoComptables,
                toolStripCeduleFederale, 
                toolStripCeduleProvinciale, 
                toolStripEtatToutesNotesComplementaires,
                new ToolStripSeparator(),
                toolStripBalancerBilan, 
                toolStripDiagnostic, 
                toolStripTransmissionElectronique,
                new ToolStripSeparator(),
                toolStripNavigate, 
                new ToolStripSeparator(), 
                toolStripFindMontant});
            // All items, separators included, switch to image-only display, so each button shows
            // only its resource image and not the text passed to its constructor.
            foreach (ToolStripItem item in formToolStrip.Items)
            {
                item.DisplayStyle = ToolStripItemDisplayStyle.Image;
            }

            // The finished toolbar is added through the Controls collection of the manager's
            // ToolStrip.
            manager.ToolStrip.Controls.Add(formToolStrip);

            #endregion

            // The icon resource name must match the embedded resource exactly, for example
            // "ZENBELIO.icone.ico". When it is not found, the stream is null and the default icon
            // stays.
            var iconStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ZENBELIO.icone.ico");
            if (iconStream != null)
            {
                manager.ProgramIcon = new Icon(iconStream);
            }

            //Le code lié au changement d'état de l'application.
            manager.StateChangedDelegate = stateId =>
            {
                // stateId is cast to ApplicationState, and an id matching no case changes nothing.
                // Each case sets only the items it names, so any item it does not name keeps the
                // value left by the previous state.
                switch ((ApplicationState)stateId)
                {
                    case ApplicationState.Opening:
                        {
                            // Opening closes every open form first. It then disables save,
                            // save-as, clone, conversion and close, while enabling the
                            // final-version submenu. The toolbar save and close buttons are not
                            // set in this case.
                            formManager.CloseAll();

                            menuFichierSave.Enabled = false;
                            menuFichierSaveAs.Enabled = false;
                            menuFichierSaveAsClone.Enabled = false;
                            menuFichierConversion.Enabled = false;
                            versionFinale.Enabled = true;
                            menuFichierFermer.Enabled = false;

                            break;
                        }
                    case ApplicationState.NoClientOpened:
                        {
                            // With no client open, all forms close and the start page is shown
                            // with false. File actions, the final-version submenu, the toolbar
                            // save and close buttons, and folder sending are disabled. Views,
                            // letters, prints and exports are not listed in this case.
                            formManager.CloseAll();
                            actionManager.ShowStartPage(false);

                            menuFichierSave.Enabled = false;
                            menuFichierSaveAs.Enabled = false;
                            menuFichierSaveAsClone.Enabled = false;
                            menuFichierConversion.Enabled = false;
                            menuFichierFermer.Enabled = false;
                            versionFinale.Enabled = false;

                            toolStripSave.Enabled = false;
                            toolStripClose.Enabled = false;

                            envoyerDossier.Enabled = false;

                            break;
                        }
                    case ApplicationState.ClientOpened:
                        {
                            // A writable client enables the file actions, the final-version
                            // submenu, every view entry, letter, schedule, print and export named
                            // below, and every toolbar button.
                            menuFichierSave.Enabled = true;
                            menuFichierSaveAs.Enabled = true;
                            menuFichierSaveAsClone.Enabled = true;
                            menuFichierConversion.Enabled = true;
                            versionFinale.Enabled = true;
                            menuFichierFermer.Enabled = true;

                            afficherIdentificationClient.Enabled = true;
                            afficherChiffrier.Enabled = true;
                            afficherEcritures.Enabled = true;
                            menuFeuilleMaitresse.Enabled = true;
                            menuFichierImport.Enabled = true;
                            menuFichierExoprterIGRF.Enabled = true;
                            // Enabled only when EntiteJuridique is one of five values:
                            // Particulier_En_Affaires, Societe_Commandite, Societe_Nom_Collectif,
                            // Societe_Participation or Fiducie. For example, Fiducie enables it,
                            // and any other value disables it.
                            menuFichierExportT2042.Enabled = this.entrepriseClientManager.EntrepriseClient.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires ||
                                this.entrepriseClientManager.EntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Commandite ||
                                this.entrepriseClientManager.EntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Nom_Collectif ||
                                this.entrepriseClientManager.EntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Participation ||
                                this.entrepriseClientManager.EntrepriseClient.EntiteJuridique == EntiteJuridique.Fiducie;
                            menuFichierExportNCTexte.Enabled = true;
                            menuFichierExportTEDF.Enabled = true;
                            menuEtatToutesNotesComplementaires.Enabled = true;
                            lettreEnvoiEF.Enabled = true;
                            lettreIndependance.Enabled = true;
                            lettreExpert.Enabled = true;
                            lettrePreparation.Enabled = true;
                            lettreRecommandations.Enabled = true;
                            lettreRenonciation.Enabled = true;
                            lettreAffirmation.Enabled = true;
                            lettreMissionAvisLecteur.Enabled = true;
                            lettreMissionCompilation.Enabled = true;
                            avisLecteur.Enabled = true;
                            notesDalteRio.Enabled = true;
                            lettreMission2017.Enabled = true;
                            missionExamenInfoFinancieres.Enabled = true;
                            rapportVerificateurCA.Enabled = true;
                            adoptionDalteRio.Enabled = true;
                            resolutionActionnaires.Enabled = true;
                            electionOfficiers.Enabled = true;
                            dividendeActOrd.Enabled = true;
                            dividendeActDet.Enabled = true;
                            AvisDividendeActDet.Enabled = true;
                            afficherCeduleFiscaleFederale.Enabled = true;
                            afficherCeduleFiscaleFederaleLocation.Enabled = true;
                            afficherCeduleFiscaleProvinciale.Enabled = true;
                            afficherCeduleFiscaleProvincialeLocation.Enabled = true;
                            printBatch.Enabled = true;
                            printComptable.Enabled = true;
                            printConsentementBancaire.Enabled = true;
                            printConsentementFadq.Enabled = true;
                            printConsentementTEDF.Enabled = true;
                            printFeuillesImmos.Enabled = true;
                            printFeuillesPrincipales.Enabled = true;
                            printFeuillesSecondaires.Enabled = true;
                            printFiscaleFederale.Enabled = true;
                            printFiscaleProvinciale.Enabled = true;
                            printFournisseurs.Enabled = true;
                            printInstitutionsFinancieres.Enabled = true;
                            printLocationSimplifieClient.Enabled = true;
                            printLocationSimplifieFederale.Enabled = true;
                            printLocationSimplifieProvinciale.Enabled = true;

                            toolStripSave.Enabled = true;
                            toolStripClose.Enabled = true;

                            toolStripIdentification.Enabled = true;
                            toolStripChiffrier.Enabled = true;
                            toolStripRegularisations.Enabled = true;
                            toolStripDettes.Enabled = true;
                            toolStripImmoComptables.Enabled = true;
                            toolStripCeduleFederale.Enabled = true;
                            toolStripCeduleProvinciale.Enabled = true;
                            toolStripEtatToutesNotesComplementaires.Enabled = true;
                            toolStripBalancerBilan.Enabled = true;
                            toolStripDiagnostic.Enabled = true;
                            toolStripTransmissionElectronique.Enabled = true;
                            toolStripNavigate.Enabled = true;
                            toolStripFindMontant.Enabled = true;

                            envoyerDossier.Enabled = true;

                            break;
                        }
                    case ApplicationState.ReadOnlyClientOpened:
                        {
                            // Read-only disables save and save-as, in both the menu and the
                            // toolbar, and the final-version submenu, but keeps clone, conversion
                            // and close. The other items match ClientOpened, except that the
                            // T2042/2125 export is enabled without the legal-entity test.
                            menuFichierSave.Enabled = false;
                            menuFichierSaveAs.Enabled = false;
                            menuFichierSaveAsClone.Enabled = true;
                            menuFichierConversion.Enabled = true;
                            menuFichierFermer.Enabled = true;
                            versionFinale.Enabled = false;

                            afficherIdentificationClient.Enabled = true;
                            afficherChiffrier.Enabled = true;
                            afficherEcritures.Enabled = true;
                            menuFeuilleMaitresse.Enabled = true;
                            menuFichierImport.Enabled = true; menuFichierExoprterIGRF.Enabled = true;
                            menuFichierExportT2042.Enabled = true;
                            menuFichierExportNCTexte.Enabled = true;
                            menuFichierExportTEDF.Enabled = true;
                            menuEtatToutesNotesComplementaires.Enabled = true;
                            lettreEnvoiEF.Enabled = true;
                            lettreIndependance.Enabled = true;
                            lettreExpert.Enabled = true;
                            lettrePreparation.Enabled = true;
                            lettreRecommandations.Enabled = true;
                            lettreRenonciation.Enabled = true;
                            lettreAffirmation.Enabled = true;
                            lettreMissionAvisLecteur.Enabled = true;
                            lettreMissionCompilation.Enabled = true;
                            avisLecteur.Enabled = true;
                            notesDalteRio.Enabled = true;
                            lettreMission2017.Enabled = true;
                            missionExamenInfoFinancieres.Enabled = true;
                            rapportVerificateurCA.Enabled = true;
                            adoptionDalteRio.Enabled = true;
                            resolutionActionnaires.Enabled = true;
                            electionOfficiers.Enabled = true;
                            dividendeActOrd.Enabled = true;
                            dividendeActDet.Enabled = true;
                            AvisDividendeActDet.Enabled = true;
                            afficherCeduleFiscaleFederale.Enabled = true;
                            afficherCeduleFiscaleFederaleLocation.Enabled = true;
                            afficherCeduleFiscaleProvinciale.Enabled = true;
                            afficherCeduleFiscaleProvincialeLocation.Enabled = true;
                            printBatch.Enabled = true;
                            printComptable.Enabled = true;
                            printConsentementBancaire.Enabled = true;
                            printConsentementFadq.Enabled = true;
                            printConsentementTEDF.Enabled = true;
                            printFeuillesImmos.Enabled = true;
                            printFeuillesPrincipales.Enabled = true;
                            printFeuillesSecondaires.Enabled = true;
                            printFiscaleFederale.Enabled = true;
                            printFiscaleProvinciale.Enabled = true;
                            printFournisseurs.Enabled = true;
                            printInstitutionsFinancieres.Enabled = true;
                            printLocationSimplifieClient.Enabled = true;
                            printLocationSimplifieFederale.Enabled = true;
                            printLocationSimplifieProvinciale.Enabled = true;

                            toolStripSave.Enabled = false;
                            toolStripClose.Enabled = true;

                            toolStripIdentification.Enabled = true;
                            toolStripChiffrier.Enabled = true;
                            toolStripRegularisations.Enabled = true;
                            toolStripDettes.Enabled = true;
                            toolStripImmoComptables.Enabled = true;
                            toolStripCeduleFederale.Enabled = true;
                            toolStripCeduleProvinciale.Enabled = true;
                            toolStripEtatToutesNotesComplementaires.Enabled = true;
                            toolStripBalancerBilan.Enabled = true;
                            toolStripDiagnostic.Enabled = true;
                            toolStripTransmissionElectronique.Enabled = true;
                            toolStripNavigate.Enabled = true;
                            toolStripFindMontant.Enabled = true;

                            envoyerDossier.Enabled = true;

                            break;
                        }
                }
            };
            // Runs the delegate once immediately with id 0, so items take the enablement of
            // whichever state 0 casts to before the first real change. If 0 matches no case,
            // nothing changes.
            manager.StateChangedDelegate(0);

            #region Navigation Handlers

            // Each navigation handler receives the same action manager and is registered in this
            // order.
            manager.AddNavigationHandler(new IdentificationNavigationHandler(this.actionManager));
            manager.AddNavigationHandler(new EtatNavigationHandler(this.actionManager));
            manager.AddNavigationHandler(new LettreNavigationHandler(this.actionManager));
            manager.AddNavigationHandler(new FormulaireNavigationHandler(this.actionManager));
            manager.AddNavigationHandler(new NotesComplementairesNavigationHandler(this.actionManager));
            manager.AddNavigationHandler(new CeduleNavigationHandler(this.actionManager));
            manager.AddNavigationHandler(new MissionExamenNavigationHandler(this.actionManager));
            manager.AddNavigationHandler(new LigneChiffrierNavigationHandler(this.actionManager));
            #endregion

            #region résolution temporaire du bug d'affichage de l'application d'accueil à résolution corrigée

            // The whole command line is tested first, then each argument. An argument such as
            // -Display:1024X768 splits on ':' to 1024X768, then on the capital X to 1024 and 768,
            // which become the window's width and height. A lowercase x is not a separator, and
            // when several such arguments appear, the last one wins.
            if (Environment.CommandLine.Contains("-Display:"))
            {
                string[] args = Environment.GetCommandLineArgs();
                foreach (string item in args)
                {
                    if (item.Contains("-Display:"))
                    {
                        string[] imageDim = item.Split(new char[] { ':' })[1].Split(new char[] { 'X' });
                        formManager.MainForm.Width = int.Parse(imageDim[0]);
                        formManager.MainForm.Height = int.Parse(imageDim[1]);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds the path from the chiffrier folder, the active year and the document name, then
        /// passes it to Process.Start. It takes object because it is the ParameterizedThreadStart
        /// target for the mouse-down handlers, which pass the Tag string.
        /// </summary>
        void launchQuestionnaireDocumentOffice(object documentName)
        {
            Process.Start(Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName.ToString()));
        }

        /// <summary>
        /// Ignores the sender and the button, so any mouse button on the item hands the same fixed
        /// web address to Process.Start.
        /// </summary>
        void printMarquages_MouseDown(object sender, MouseEventArgs e)
        {
            Process.Start("www.vendor.example/download/doc/pointage.pdf");
        }

        /// <summary>
        /// Same as the marks handler: any mouse button opens one fixed web address through
        /// Process.Start.
        /// </summary>
        void lienRC4088_MouseDown(object sender, MouseEventArgs e)
        {
            Process.Start("http://www.cra-arc.gc.ca/F/pub/tg/rc4088/LISEZ-MOI.html");
        }

        /// <summary>
        /// The file path is the chiffrier folder, then the year, then the Tag key, for example
        /// &lt;chiffrier&gt;\&lt;year&gt;\&lt;key&gt;. A left click creates the file from
        /// AuditsList bytes when it is absent and opens it. A right click deletes an existing file
        /// and shows a deletion notice until the next paint recomputes the label.
        /// </summary>
        void auditForm_MouseDown(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (e.Button == MouseButtons.Left)
            {
                if (!File.Exists(declarationFile))
                {
                    // File.Create runs only when the file is absent, so an existing copy, possibly
                    // edited by the user, is never replaced. The stream is closed before the
                    // launch thread starts.
                    FileStream fs = File.Create(declarationFile);
                    byte[] buf = AuditsList.GetResource(documentName);
                    fs.Write(buf, 0, buf.Length);
                    fs.Flush();
                    fs.Close();
                }
                // A new thread per click, so the mouse-down handler returns at once while
                // Process.Start runs on that thread with the Tag key as its argument.
                Thread documentThread = new Thread(launchQuestionnaireDocumentOffice);
                documentThread.Start(documentName);
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (File.Exists(declarationFile))
                {
                    try
                    {
                        File.Delete(declarationFile);
                    }
                    catch (Exception)
                    {
                    }
                    // The paint handler rewrites this text on the next draw, based on whether the
                    // file still exists.
                    item.Text = "En suppression...";
                }
            }
        }

        /// <summary>
        /// Same flow as the audit handler, with bytes from CompilationsList.getResource and files
        /// in the same chiffrier-and-year folder.
        /// </summary>
        void compilationForm_MouseDown(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (e.Button == MouseButtons.Left)
            {
                if (!File.Exists(declarationFile))
                {
                    FileStream fs = File.Create(declarationFile);
                    byte[] buf = CompilationsList.getResource(documentName);
                    fs.Write(buf, 0, buf.Length);
                    fs.Flush();
                    fs.Close();
                }
                Thread documentThread = new Thread(launchQuestionnaireDocumentOffice);
                documentThread.Start(documentName);
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (File.Exists(declarationFile))
                {
                    try
                    {
                        File.Delete(declarationFile);
                    }
                    catch (Exception)
                    {
                    }
                    item.Text = "En suppression...";
                }
            }
        }

        void examenForm_MouseDown(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (e.Button == MouseButtons.Left)
            {
                if (!File.Exists(declarationFile))
                {
                    FileStream fs = File.Create(declarationFile);
                    byte[] buf = ExamensList.getResource(documentName);
                    fs.Write(buf, 0, buf.Length);
                    fs.Flush();
                    fs.Close();
                }
                Thread documentThread = new Thread(launchQuestionnaireDocumentOffice);
                documentThread.Start(documentName);
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (File.Exists(declarationFile))
                {
                    try
                    {
                        File.Delete(declarationFile);
                    }
                    catch (Exception)
                    {
                    }
                    item.Text = "En suppression...";
                }
            }
        }

        /// <summary>
        /// Same flow as the audit handler, with bytes from ExamensList.getResource. This is the
        /// handler the examination items are wired to.
        /// </summary>
        void examen2017Form_MouseDown(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (e.Button == MouseButtons.Left)
            {
                if (!File.Exists(declarationFile))
                {
                    FileStream fs = File.Create(declarationFile);
                    byte[] buf = ExamensList.getResource(documentName);
                    fs.Write(buf, 0, buf.Length);
                    fs.Flush();
                    fs.Close();
                }
                Thread documentThread = new Thread(launchQuestionnaireDocumentOffice);
                documentThread.Start(documentName);
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (File.Exists(declarationFile))
                {
                    try
                    {
                        File.Delete(declarationFile);
                    }
                    catch (Exception)
                    {
                    }
                    item.Text = "En suppression...";
                }
            }
        }

        /// <summary>
        /// Same flow as the audit handler, with bytes from IFPList.getResource for the
        /// prospective-information items.
        /// </summary>
        void ifpForm_MouseDown(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (e.Button == MouseButtons.Left)
            {
                if (!File.Exists(declarationFile))
                {
                    FileStream fs = File.Create(declarationFile);
                    byte[] buf = IFPList.getResource(documentName);
                    fs.Write(buf, 0, buf.Length);
                    fs.Flush();
                    fs.Close();
                }
                Thread documentThread = new Thread(launchQuestionnaireDocumentOffice);
                documentThread.Start(documentName);
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (File.Exists(declarationFile))
                {
                    try
                    {
                        File.Delete(declarationFile);
                    }
                    catch (Exception)
                    {
                    }
                    item.Text = "En suppression...";
                }
            }
        }

        /// <summary>
        /// Same flow as the audit handler, with bytes from RIF900List.getResource for the RIF900
        /// items.
        /// </summary>
        void RIF900Form_MouseDown(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (e.Button == MouseButtons.Left)
            {
                if (!File.Exists(declarationFile))
                {
                    FileStream fs = File.Create(declarationFile);
                    byte[] buf = RIF900List.getResource(documentName);
                    fs.Write(buf, 0, buf.Length);
                    fs.Flush();
                    fs.Close();
                }
                Thread documentThread = new Thread(launchQuestionnaireDocumentOffice);
                documentThread.Start(documentName);
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (File.Exists(declarationFile))
                {
                    try
                    {
                        File.Delete(declarationFile);
                    }
                    catch (Exception)
                    {
                    }
                    item.Text = "En suppression...";
                }
            }
        }
        void questionnairesImpression_Paint(object sender, PaintEventArgs e)
        {

            string nomCabinet = (((ZENBELIO.Data.Entreprises.IEntreprise)actionManager.getCommonDataManager().Cabinet).RaisonSociale);
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            if (actionManager.getChiffrierPath().Length > 0)
            {
                item.Enabled = MELicenceTool.isLicenced(this.zenbelioConfigManager.Config.AppPaths.GetPath(AppPaths.CommonData), nomCabinet, this.activeYearProvider.Year);
            }
            else
            {
                item.Enabled = false;
            }
        }

        /// <summary>
        /// Runs on every paint, so the licence activation entry becomes usable as soon as the
        /// activation manager reports activation.
        /// </summary>
        private void questionnairesActivation_Paint(object sender, PaintEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            item.Enabled = activationManager.Activated;
        }

        /// <summary>
        /// Recomputed on every paint. Not activated: disabled with an activation tooltip.
        /// Activated, with a chiffrier path and a licence from MELicenceTool.isLicenced: enabled
        /// with an empty tooltip. Licence missing: disabled with a licence tooltip. Empty chiffrier
        /// path: Enabled and the tooltip keep their previous values.
        /// </summary>
        private void menuQuestionnaires_Paint(object sender, PaintEventArgs e)
        {
            ToolStripMenuItem tmsQuestionnaires = (ToolStripMenuItem)sender;
            // The firm name is read on every paint before any branch, even when the activation
            // test then fails and the name is never used.
            string nomCabinet = (((ZENBELIO.Data.Entreprises.IEntreprise)actionManager.getCommonDataManager().Cabinet).RaisonSociale);

            if (activationManager.Activated)
            {
                if (actionManager.getChiffrierPath().Length > 0)
                {
                    if (MELicenceTool.isLicenced(this.zenbelioConfigManager.Config.AppPaths.GetPath(AppPaths.CommonData), nomCabinet, this.activeYearProvider.Year))
                    {
                        tmsQuestionnaires.Enabled = true;
                        tmsQuestionnaires.ToolTipText = "";
                    }
                    else
                    {
                        tmsQuestionnaires.Enabled = false;
                        tmsQuestionnaires.ToolTipText = "Vous devez activer avec la licence Formulaires de mission (ICCA)...";
                    }
                }
            }
            else
            {
                tmsQuestionnaires.Enabled = false;
                tmsQuestionnaires.ToolTipText = "ZENBELIO doit avoir été activé pour utiliser Formulaires de mission (ICCA)";
            }
            // Each direct child, meaning the five category submenus and the separator, is enabled
            // and visible exactly when the parent is enabled, so a disabled parent also hides its
            // entries.
            foreach (ToolStripItem item in tmsQuestionnaires.DropDownItems)
            {
                item.Enabled = tmsQuestionnaires.Enabled;
                item.Visible = tmsQuestionnaires.Enabled;
            }
        }

        /// <summary>
        /// Relabels the item on each paint. An existing file shows the plain name and a tooltip
        /// with its full path and a right-click hint. A missing file gets "* " before the name, for
        /// example "* " followed by AuditsList.GetName of the key, and a not-yet-created tooltip.
        /// </summary>
        void questionnaireAuditDocument_Paint(object sender, PaintEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (File.Exists(declarationFile))
            {
                item.Text = AuditsList.GetName(documentName);
                item.ToolTipText = declarationFile + "\r\nCliquez bouton droit pour supprimer...";
            }
            else
            {
                item.Text = "* " + AuditsList.GetName(documentName);
                item.ToolTipText = "Le fichier n'a pas encore été créé...";
            }
        }

        /// <summary>
        /// Same relabelling as the audit paint, using CompilationsList.getName. The "* " prefix
        /// marks a compilation document not yet copied into the year folder.
        /// </summary>
        void questionnaireCompilationDocument_Paint(object sender, PaintEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (File.Exists(declarationFile))
            {
                item.Text = CompilationsList.getName(documentName);
                item.ToolTipText = declarationFile + "\r\nCliquez bouton droit pour supprimer...";
            }
            else
            {
                item.Text = "* " + CompilationsList.getName(documentName);
                item.ToolTipText = "Le fichier n'a pas encore été créé...";
            }
        }

        void questionnaireExamenDocument_Paint(object sender, PaintEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (File.Exists(declarationFile))
            {
                item.Text = ExamensList.getName(documentName);
                item.ToolTipText = declarationFile + "\r\nCliquez bouton droit pour supprimer...";
            }
            else
            {
                item.Text = "* " + ExamensList.getName(documentName);
                item.ToolTipText = "Le fichier n'a pas encore été créé...";
            }
        }

        /// <summary>
        /// Same relabelling as the audit paint, using ExamensList.getName. This is the paint
        /// handler attached to the examination items.
        /// </summary>
        void questionnaireExamen2017Document_Paint(object sender, PaintEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (File.Exists(declarationFile))
            {
                item.Text = ExamensList.getName(documentName);
                item.ToolTipText = declarationFile + "\r\nCliquez bouton droit pour supprimer...";
            }
            else
            {
                item.Text = "* " + ExamensList.getName(documentName);
                item.ToolTipText = "Le fichier n'a pas encore été créé...";
            }
        }

        /// <summary>
        /// Same relabelling as the audit paint, using IFPList.getName for the
        /// prospective-information items.
        /// </summary>
        void questionnaireIPFDocument_Paint(object sender, PaintEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (File.Exists(declarationFile))
            {
                item.Text = IFPList.getName(documentName);
                item.ToolTipText = declarationFile + "\r\nCliquez bouton droit pour supprimer...";
            }
            else
            {
                item.Text = "* " + IFPList.getName(documentName);
                item.ToolTipText = "Le fichier n'a pas encore été créé...";
            }
        }

        /// <summary>
        /// Same relabelling as the audit paint, using RIF900List.getName for the RIF900 items.
        /// </summary>
        void questionnaireRIF900Document_Paint(object sender, PaintEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string documentName = item.Tag.ToString();
            string declarationFile = Path.Combine(actionManager.getChiffrierPath(), activeYearProvider.Year, documentName);
            if (File.Exists(declarationFile))
            {
                item.Text = RIF900List.getName(documentName);
                item.ToolTipText = declarationFile + "\r\nCliquez bouton droit pour supprimer...";
            }
            else
            {
                item.Text = "* " + RIF900List.getName(documentName);
                item.ToolTipText = "Le fichier n'a pas encore été créé...";
            }
        }

        #endregion
    }
}
