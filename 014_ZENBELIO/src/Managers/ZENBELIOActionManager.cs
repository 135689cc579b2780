/*
 * Turns the application's menu and toolbar commands into action objects and runs the dialogs
 * behind them. Most client-related commands are built around the shared client and file managers
 * and passed through the base class's GetValidatingAction, while print commands are returned
 * directly as CompositePrintAction wrappers. A few commands (batch printing, about, activation,
 * support archive, remote help, update) run at once instead of returning an action. The class
 * tracks the start page window, whose current reference is handed to new, save and save-as actions
 * when they are built. It also hooks the main form's closing so an open client is closed before
 * the window can go away.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Commons;
using Commons.Activation;
using Commons.FormManagement;
using Commons.FormManagement.Action;
using Commons.Utils;
using ZENBELIO.Actions;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Diagnostics.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print.Formulaires;
using ZENBELIO.Core.Print.Formulaires.TEDF;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Documents.MissionExamen;
using ZENBELIO.Tools.Converter;
using ZENBELIO.UI;
using ZENBELIO.UI.Files;
using Commons.Print;
using ZENBELIO.Controls.Print;
using System.Linq;
using System.Diagnostics;
using ZENBELIO.Data;

namespace ZENBELIO.Managers
{
    /// <summary>
    /// Every collaborator arrives through the constructor and is kept read-only; only the start
    /// page reference changes after construction.
    /// </summary>
    public class ZENBELIOActionManager : ActionManager, IGEFActionManager
    {
        private readonly IFormManager formManager;
        private readonly IClientManager clientManager;
        private readonly ZENBELIOConfigManager configManager;
        private readonly ICommonDataManager commonDataManager;
        private readonly IApplicationStateChanger applicationStateChanger;
        private readonly IActiveYearProvider activeYearProvider;
        private readonly IFiscalManager fiscalManager;
        private readonly IDocumentsOrderManager notesOrderManager;
        private readonly ICompositePrintManager compositePrintManager;
        private readonly IPrintProvider printProvider;
        private readonly IPrintTasksProvider printTasksProvider;
        private readonly IFormulairesPrintFactory formulairesPrintFactory;
        private readonly TEDFPrintFactory tedfPrintFactory;
        private readonly ILettresManager lettresManager;
        private readonly IEtatsManager etatsManager;
        private readonly IEntrepriseClientManager entrepriseClientManager;
        private readonly IClientFileManager clientFileManager;
        private readonly ConvertManager convertManager;
        private readonly IRegulAutoProvider regulAutoProvider;
        private readonly IRecentClientManager recentClientManager;
        private readonly MissionExamenManager missionExamenManager;
        private readonly IActivationManager activationManager;
        /// <summary>
        /// Null whenever no start page window is open; StartPageClosed resets it so the next
        /// ShowStartPage call builds a fresh window.
        /// </summary>
        private StartPage startPage;
        private bool firstload = true;

        public ZENBELIOActionManager(IFormManager formManager, IClientManager clientManager,
            ICommonDataManager commonDataManager, IApplicationStateChanger applicationStateChanger,
            IActiveYearProvider activeYearProvider, IFiscalManager fiscalManager, IDocumentsOrderManager notesOrderManager,
            ZENBELIOConfigManager configManager, ICompositePrintManager compositePrintManager, IPrintProvider printProvider,
            TEDFPrintFactory tedfPrintFactory, IPrintTasksProvider printTasksProvider, IFormulairesPrintFactory formulairesPrintFactory,
            ILettresManager lettresManager, IEtatsManager etatsManager, IEntrepriseClientManager entrepriseClientManager,
            IClientFileManager clientFileManager, ConvertManager convertManager, IRegulAutoProvider regulAutoProvider,
            IRecentClientManager recentClientManager, MissionExamenManager missionExamenManager, IActivationManager activationManager)
            : base(formManager)
        {
            // Each guarded dependency fails at construction with ArgumentNullException naming the
            // parameter, rather than later when a command first uses it.
            if (formManager == null) throw new ArgumentNullException("formManager");
            if (clientManager == null) throw new ArgumentNullException("clientManager");
            if (commonDataManager == null) throw new ArgumentNullException("commonDataManager");
            if (applicationStateChanger == null) throw new ArgumentNullException("applicationStateChanger");
            if (activeYearProvider == null) throw new ArgumentNullException("activeYearProvider");
            if (fiscalManager == null) throw new ArgumentNullException("fiscalManager");
            if (notesOrderManager == null) throw new ArgumentNullException("notesOrderManager");
            if (configManager == null) throw new ArgumentNullException("configManager");
            if (compositePrintManager == null) throw new ArgumentNullException("compositePrintManager");
            if (printProvider == null) throw new ArgumentNullException("printProvider");
            if (printTasksProvider == null) throw new ArgumentNullException("printTasksProvider");
            if (formulairesPrintFactory == null) throw new ArgumentNullException("formulairesPrintFactory");
            if (lettresManager == null) throw new ArgumentNullException("lettresManager");
            if (etatsManager == null) throw new ArgumentNullException("etatsManager");
            if (entrepriseClientManager == null) throw new ArgumentNullException("entrepriseClientManager");
            if (tedfPrintFactory == null) throw new ArgumentNullException("tedfPrintFactory");
            if (recentClientManager == null) throw new ArgumentNullException("recentClientManager");
            if (activationManager == null) throw new ArgumentNullException("activationManager");

            this.formManager = formManager;
            this.clientFileManager = clientFileManager;
            this.entrepriseClientManager = entrepriseClientManager;
            this.formulairesPrintFactory = formulairesPrintFactory;
            this.compositePrintManager = compositePrintManager;
            this.printProvider = printProvider;

            this.clientManager = clientManager;
            this.commonDataManager = commonDataManager;
            this.applicationStateChanger = applicationStateChanger;
            this.activeYearProvider = activeYearProvider;
            this.fiscalManager = fiscalManager;
            this.notesOrderManager = notesOrderManager;
            this.configManager = configManager;
            this.printTasksProvider = printTasksProvider;
            this.lettresManager = lettresManager;
            this.etatsManager = etatsManager;
            this.tedfPrintFactory = tedfPrintFactory;
            this.convertManager = convertManager;
            this.regulAutoProvider = regulAutoProvider;
            this.recentClientManager = recentClientManager;
            this.missionExamenManager = missionExamenManager;
            this.activationManager = activationManager;

            // The subscription needs formManager.MainForm to already exist when this manager is
            // constructed.
            this.formManager.MainForm.FormClosing += MainForm_FormClosing;
        }

        /// <summary>
        /// Runs when the main window is about to close and makes the close wait on the open client
        /// being closed first.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While the application is still opening, the close goes ahead with no client
            // handling.
            if (applicationStateChanger.CurrentState == ApplicationState.Opening) return; //return if loading

            // With no client open there is nothing to close, so the window closes normally.
            if (clientManager.ClientOpened)
            {
                Close().Execute();
            }
            else
            {
                return;
            }

            // Polls at most 20 times with a 500 ms pause, so the UI thread waits up to about 10
            // seconds for the client to close and the form to validate; the loop stops early once
            // both hold.
            for (int i = 0; (!formManager.MainForm.Validate() || clientManager.ClientOpened) && i < 20; i++)
            {
                Thread.Sleep(500);
            }

            // If after the wait the form still fails validation or a client is still open, the
            // window stays open, which covers the user cancelling the close action.
            e.Cancel = !formManager.MainForm.Validate() || clientManager.ClientOpened;
        }

        public FormAction New()
        {
            // The start page reference is read now, so a start page opened after this call is not
            // seen by this action.
            return GetValidatingAction(new NewAction(clientManager, this, configManager, formManager, startPage));
        }

        public FormAction Open()
        {
            var openAction = new OpenAction(clientManager, configManager, convertManager, formManager, this, activeYearProvider,
                applicationStateChanger);
            // The open dialog is shown only when the action asks for input; on Cancel InputValue
            // stays unset, and on OK the chosen file name is handed back to the action.
            openAction.UserInputRequired += (sender, e) =>
            {
                using (var dial = new ZenbelioOpenDialog(configManager, convertManager, activeYearProvider, clientManager, this, formManager))
                {
                    if (dial.ShowDialog(formManager.MainForm) == DialogResult.Cancel)
                    {
                        return;
                    }

                    e.InputValue = dial.FileName;
                }
            };
            return GetValidatingAction(openAction);
        }

        public FormAction Save()
        {
            return GetValidatingAction(new SaveAction(clientManager, configManager, formManager, startPage));
        }

        public FormAction SaveAs()
        {
            // Rename, clone and convert share SaveAsAction and differ only by the dialog type
            // passed in.
            return GetValidatingAction(new SaveAsAction(clientManager, configManager, startPage, ZenbelioSaveDialog.SaveDialogType.RENAME));
        }

        public FormAction SaveAsFinal()
        {
            return GetValidatingAction(new SaveAsFinalAction(clientManager));
        }

        public FormAction LoadFinal()
        {
            return GetValidatingAction(new LoadFinalAction(clientManager));
        }

        public FormAction SaveAsClone()
        {
            return GetValidatingAction(new SaveAsAction(clientManager, configManager, startPage, ZenbelioSaveDialog.SaveDialogType.CLONE));
        }

        public FormAction SaveAsConvert()
        {
            return GetValidatingAction(new SaveAsAction(clientManager, configManager, startPage, ZenbelioSaveDialog.SaveDialogType.CONVERT));
        }

        public FormAction Close()
        {
            return GetValidatingAction(new CloseAction(clientManager, formManager, this, applicationStateChanger));
        }

        public FormAction SaveCabinet()
        {
            return GetValidatingAction(new SaveCabinetAction(commonDataManager));
        }

        public FormAction ShowClient<TForm>()
        {
            return GetValidatingAction(new ClientShowAction<TForm>(formManager, clientFileManager));
        }

        public FormAction PrepareShowClient<TDisplayer>(Action<TDisplayer> action)
            where TDisplayer : FormDisplayer, new()
        {
            return GetValidatingAction(new ClientPrepareShowAction<TDisplayer>(formManager, action, clientFileManager));
        }

        public FormAction ShowLettre(Document type)
        {
            // The letter is fetched through a lambda, so lettresManager is queried only when the
            // action asks for it, not when the command is built.
            return GetValidatingAction(new ShowLettreAction(formManager, type, () => lettresManager.GetLettre(type), clientFileManager));
        }

        public FormAction ShowEtat(Document type)
        {
            // The DocumentEtat is built lazily from the document type and the etat that
            // etatsManager returns for it; the document name serves as the display title.
            return GetValidatingAction(
                               new ShowEtatAction(formManager, () => new DocumentEtat()
                               {
                                   Document = type,
                                   Etat = etatsManager.GetEtat(type)
                               }, type.Name, entrepriseClientManager, clientFileManager));
        }

        public FormAction ShowForm(Document type)
        {
            // Same shape as ShowEtat, but the etat comes from the mission-examen form for the
            // document instead of from etatsManager.
            return GetValidatingAction(
                               new ShowFormAction(formManager, () => new DocumentEtat()
                               {
                                   Document = type,
                                   Etat = missionExamenManager.GetForm(type).Document
                               }, type.Name, entrepriseClientManager, clientFileManager));
        }

        public FormAction ShowNotesComplementaires()
        {
            return GetValidatingAction(
                               new ShowNotesComplementaires(formManager, notesOrderManager, entrepriseClientManager, clientFileManager));
        }

        /// <summary>
        /// Overload that targets one given note instead of the full set of complementary notes.
        /// </summary>
        public FormAction ShowNotesComplementaires(Document note)
        {
            return GetValidatingAction(
                               new ShowNotesComplementaires(formManager, notesOrderManager, note, entrepriseClientManager, clientFileManager));
        }

        public FormAction ShowCeduleProvinciale()
        {
            // Each cédule command differs only by the fiscalManager property it reads and the
            // title shown; the property is read when the action calls the lambda.
            return GetValidatingAction(new ShowCeduleFiscaleAction(formManager, () => fiscalManager.CeduleProvinciale, "Cédule fiscale - Provinciale", clientFileManager));
        }

        public FormAction ShowCeduleFederale()
        {
            return GetValidatingAction(new ShowCeduleFiscaleAction(formManager, () => fiscalManager.CeduleFederale, "Cédule fiscale - Fédérale", clientFileManager));
        }

        public FormAction ShowCeduleProvincialeLocation()
        {
            return GetValidatingAction(new ShowCeduleFiscaleAction(formManager, () => fiscalManager.CeduleProvincialeLocation, "Cédule fiscale - Prov. Location", clientFileManager));
        }

        public FormAction ShowCeduleFederaleLocation()
        {
            return GetValidatingAction(new ShowCeduleFiscaleAction(formManager, () => fiscalManager.CeduleFederaleLocation, "Cédule fiscale - Féd. Location", clientFileManager));
        }

        public FormAction PrintComptable()
        {
            // Print commands return CompositePrintAction directly rather than through
            // GetValidatingAction; the lambda receives the composite print manager and prints the
            // task it returns.
            return new CompositePrintAction(compositePrintManager, m =>
            {
                // Printing stops when CheckBilan returns false, that is when a balance sheet does
                // not balance and the user declines.
                if (!CheckBilan()) return;
                var task = m.PrintComptable();
                printProvider.Print(task);
            }, clientFileManager);
        }

        public FormAction PrintComptablePdf()
        {
            return new CompositePrintAction(compositePrintManager, m =>
             {
                 // The explicit cast requires the returned task to be an IPdfPrintTask; after
                 // printing, its FilePath is opened through the shell, which shows the generated
                 // PDF in the default viewer. No balance check is made here.
                 var task = (IPdfPrintTask)m.PrintComptablePdf();
                 printProvider.Print(task);
                 Process.Start(task.FilePath);
             }, clientFileManager);
        }

        /// <summary>
        /// Asks the user before printing an unbalanced balance sheet; returns true to print, false
        /// to stop.
        /// </summary>
        private bool CheckBilan()
        {
            var diag = new BilanDiagnostics(new EtatFormulas(etatsManager));
            // The current year is checked first; if it fails and the user answers Yes, the method
            // returns true at once and the previous year is never checked.
            if (!diag.BilanCourantBalance())
            {
                if (MessageBox.Show(formManager.MainForm, "Le bilan de l'année courante ne balance pas.\r\n\r\nVoulez-vous quand même procéder à l'impression?", "ZENBELIO", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    return true;
                }
                return false;
            }
            // Reached only when the current year balances, so for example a current year that
            // balances and a previous year that does not shows only the second warning.
            if (!diag.BilanComparatifBalance())
            {
                if (MessageBox.Show(formManager.MainForm, "Le bilan de l'année précédente ne balance pas.\r\n\r\nVoulez-vous quand même procéder à l'impression?", "ZENBELIO", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        public FormAction PrintInstitutionsFinancieres()
        {
            return new CompositePrintAction(compositePrintManager, m =>
            {
                if (!CheckBilan()) return;
                // Only the paper version checks the balance; the PDF variant below prints without
                // asking.
                printProvider.Print(m.PrintInstitutionsFinancieres());
            }, clientFileManager);
        }

        public FormAction PrintInstitutionsFinancieresPdf()
        {
            return new CompositePrintAction(compositePrintManager, m =>
            {
                printProvider.Print(m.PrintInstitutionsFinancieresPdf());
            }, clientFileManager);
        }

        public FormAction PrintFiscaleFederale()
        {
            return new CompositePrintAction(compositePrintManager, m =>
                { printProvider.Print(m.PrintFiscaleFederale()); }, clientFileManager);
        }

        public FormAction PrintFiscaleProvinciale()
        {
            return new CompositePrintAction(compositePrintManager, m =>
                { printProvider.Print(m.PrintFiscaleProvinciale()); }, clientFileManager);
        }

        public FormAction PrintLocationSimplifieFederale()
        {
            return new CompositePrintAction(compositePrintManager, m =>
                { printProvider.Print(m.PrintLocationSimplifieFederale()); }, clientFileManager);
        }

        public FormAction PrintLocationSimplifieProvinciale()
        {
            return new CompositePrintAction(compositePrintManager, m =>
                { printProvider.Print(m.PrintLocationSimplifieProvinciale()); }, clientFileManager);
        }

        public FormAction PrintLocationSimplifieClient()
        {
            return new CompositePrintAction(compositePrintManager, m =>
                { printProvider.Print(m.PrintLocationSimplifieClient()); }, clientFileManager);
        }

        public FormAction PrintFeuillesPrincipales()
        {
            return new CompositePrintAction(compositePrintManager, m =>
            {
                // The sheet tasks are properties of the concrete PrintTasksProvider, so with any
                // other implementation of the interface this action prints nothing.
                if (printTasksProvider is PrintTasksProvider)
                {
                    var provider = (printTasksProvider as PrintTasksProvider);
                    // Initialize is called before the task properties are read, on every run of
                    // the action.
                    provider.Initialize();
                    // All tasks go to one Print call, in the order they are listed here.
                    printProvider.Print(provider.Chiffrier, provider.Ecritures, provider.Sommaire, provider.SommaireDesReguls, provider.Immobilisations, provider.Dettes);
                }
            }, clientFileManager);
        }

        public FormAction PrintFeuillesMAJClient()
        {
            return new CompositePrintAction(compositePrintManager, m =>
            {
                if (printTasksProvider is PrintTasksProvider)
                {
                    var provider = (printTasksProvider as PrintTasksProvider);
                    provider.Initialize();
                    printProvider.Print(
                        provider.Chiffrier,
                        provider.EcritureRenversees,
                        provider.EcrituresReclassement,
                        provider.EcrituresRegularisation,
                        provider.SommaireDesReguls);
                }
            }, clientFileManager);
        }

        public FormAction PrintFeuillesSecondaires()
        {
            return new CompositePrintAction(compositePrintManager, m =>
            {
                if (printTasksProvider is PrintTasksProvider)
                {
                    var provider = (printTasksProvider as PrintTasksProvider);
                    provider.Initialize();
                    printProvider.Print(provider.Encaisse, provider.Placements, provider.DetailsImmobilisations, provider.EmpruntsBancaires);
                }
            }, clientFileManager);
        }

        public FormAction PrintFeuillesImmobilisations()
        {
            return new CompositePrintAction(compositePrintManager, m =>
            {
                if (printTasksProvider is PrintTasksProvider)
                {
                    var provider = (printTasksProvider as PrintTasksProvider);
                    provider.Initialize();
                    printProvider.Print(provider.ImmobilisationsCorporelles, provider.ActifsIncorporels, provider.AutresElementsActifs);
                }
            }, clientFileManager);
        }

        /// <summary>
        /// Runs at once instead of returning an action; the provider is initialized before the
        /// dialog gets it so the dialog lists current tasks.
        /// </summary>
        public void PrintBatch()
        {
            using (var dial = new PrintBatchDialog())
            {
                printTasksProvider.Initialize();
                dial.Provider = printTasksProvider;
                dial.StartPosition = FormStartPosition.CenterParent;
                // Only the tasks the user selected are printed, and only when the dialog closes
                // with OK.
                if (dial.ShowDialog(formManager.MainForm) == DialogResult.OK)
                {
                    var tasks = dial.SelectedTasks;
                    printProvider.Print(tasks.ToArray());
                }
            }
        }

        public FormAction PrintFournisseurs()
        {
            // CustomClient wraps the delegate in a client action, so printing runs when that
            // action executes.
            return CustomClient(() =>
                printProvider.Print(formulairesPrintFactory.PrintFournisseurs())
            );
        }

        public FormAction PrintEquationsTEDF()
        {
            return CustomClient(() => printProvider.Print(tedfPrintFactory.PrintEquations()));
        }

        public FormAction PrintCompileStocks()
        {
            return CustomClient(() => printProvider.Print(tedfPrintFactory.PrintCompileStocks()));
        }

        public FormAction PrintCompileMontant()
        {
            return CustomClient(() => printProvider.Print(tedfPrintFactory.PrintCompileMontant()));
        }

        public FormAction PrintConsentementBancaire()
        {
            return CustomClient(() =>
            {
                // The dialog is filled from the client's bank accounts and the cabinet's
                // institutions, and prints a consent only for the account selected when it closes
                // with OK.
                using (var dial = new UI.Print.Clients.ComptesBancaires.PrintCompteBancaireDialog())
                {
                    dial.Comptes = entrepriseClientManager.EntrepriseClient.ComptesBancaires;
                    dial.Institutions = commonDataManager.Cabinet.InstitutionsFinancieres;
                    if (dial.ShowDialog() == DialogResult.OK)
                    {
                        printProvider.Print(formulairesPrintFactory.PrintConsentementBancaire(dial.SelectedCompte));
                    }
                }
            });
        }

        public FormAction PrintConsentementTEDF()
        {
            return CustomClient(() => printProvider.Print(formulairesPrintFactory.PrintConsentementTEDF()));
        }

        public FormAction PrintConsentementFADQ()
        {
            return CustomClient(() => printProvider.Print(formulairesPrintFactory.PrintConsentementFadq()));
        }

        public FormAction FindMontant()
        {
            return new FindMontant(formManager, clientFileManager);
        }

        /// <summary>
        /// The config flag is checked before the open window is looked at, so with the option off
        /// and forceShow false even an open start page is left as it is.
        /// </summary>
        public void ShowStartPage(bool forceShow)
        {
            if (!configManager.Config.InterfaceOptionsConfig.ShowStartPage && !forceShow) return;
            // A second call while the start page is open closes it instead of opening another;
            // StartPageClosed then clears the reference.
            if (startPage != null)
            {
                startPage.Close();
                return;
            }
            startPage = new StartPage(configManager, convertManager, activeYearProvider, clientManager, formManager, this, recentClientManager, applicationStateChanger);
            // The Closed handler is attached before Show so closing by any path disposes the
            // window and resets the field.
            startPage.Closed += StartPageClosed;
            startPage.Show(formManager.MainForm);
        }

        /// <summary>
        /// Disposes the closed start page and nulls the field, which lets ShowStartPage create a
        /// new one next time.
        /// </summary>
        private void StartPageClosed(object sender, EventArgs e)
        {
            if (startPage != null) startPage.Dispose();
            startPage = null;
        }

        public void ShowAbout()
        {
            using (var dial = new AboutDialog(activeYearProvider))
            {
                dial.ShowDialog();
            }
        }

        public FormAction ShowWeb(string url)
        {
            return new ShowWebAction(formManager, url);
        }

        public void ShowActivation()
        {
            using (var dial = new ActivationForm(activationManager))
            {
                dial.StartPosition = FormStartPosition.CenterParent;
                dial.ShowDialog(formManager.MainForm);
            }
        }

        /// <summary>
        /// Builds the client archive on a worker thread behind a modal status window, then opens a
        /// mail draft with it attached.
        /// </summary>
        public void EnvoyerDossier()
        {
            // Both locals are captured by the worker lambda and read after ShowDialog returns.
            var path = string.Empty;
            Exception error = null;

            using (var formStatusReporter = new FormStatusReporter())
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(obj =>
                {
                    try
                    {
                        // CreateArchive runs off the UI thread so the status window stays
                        // responsive; any exception is stored instead of escaping the worker
                        // thread.
                        path = clientManager.CreateArchive();
                    }
                    catch (Exception exc)
                    {
                        error = exc;
                    }
                    finally
                    {
                        // Hide goes through Invoke because the reporter belongs to the UI thread;
                        // hiding it ends the modal ShowDialog below and lets the method continue.
                        formStatusReporter.Invoke(new MethodInvoker(formStatusReporter.Hide));
                    }
                }));
                formStatusReporter.SetStatus("Création du fichier à mettre en pièce jointe...");
                formStatusReporter.ShowDialog(formManager.MainForm);
            }

            // This runs after the dialog has closed, so path holds the archive created by the
            // worker. If CreateArchive threw, the error is reported and nothing is sent.
            if (error != null)
            {
                MessageBox.Show(formManager.MainForm, string.Format("Impossible de créer le fichier pour la demande d'assistance [{0}].", error.Message), "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only a Win32Exception from preparing the mail is caught here and shown to the user.
            MapiUtils msg = new MapiUtils();
            try
            {
                msg.AddRecipientTo("assistance@support.example");
                msg.AddAttachment(path);
                // The popup lets the user review the draft before sending; the body starts empty.
                msg.SendMailPopup("Demande d'assistance", "");
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show(formManager.MainForm, string.Format("Impossible de préparer le courriel pour la demande d'assistance [{0}].\r\n\r\nVeuillez nous contacter par téléphone au 1-800-555-0100.", ex.Message), "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts the remote-assistance tool found under the Windows directory, or opens a web page
        /// when it is missing or fails to start.
        /// </summary>
        public void Aide()
        {
            try
            {
                // When SystemRoot is not set, the empty string makes this the relative path
                // system32\quickassist.exe, checked against the current directory.
                var quickassist = System.IO.Path.Combine(Environment.GetEnvironmentVariable("SystemRoot") ?? string.Empty, "system32\\quickassist.exe");
                var url_fallback = "https://get.teamviewer.com/example-support";
                if (System.IO.File.Exists(quickassist))
                {
                    try
                    {
                        // Any exception from starting the tool falls through to the web page.
                        System.Diagnostics.Process.Start("quickassist.exe");
                    }
                    catch
                    {
                        System.Diagnostics.Process.Start(url_fallback);
                    }
                }
                else
                {
                    System.Diagnostics.Process.Start(url_fallback);
                }
            }
            catch (System.ComponentModel.Win32Exception exc)
            {
                // Only a Win32Exception from starting the tool or the web page reaches this
                // handler.
                MessageBox.Show(formManager.MainForm, string.Format("Impossible d'ouvrir l'aide à distance.\r\n\r\nVeuillez nous contacter par téléphone au 1-800-555-0100.", exc.Message), "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Forces an update only when UpdateTools reports the install as updatable; otherwise
        /// nothing happens.
        /// </summary>
        public void MAJ()
        {
            if (UpdateTools.IsUpdateable())
            {
                UpdateTools.ForceUpdate(DateTime.MinValue);
            }
        }

        /// <summary>
        /// Both overloads wrap the given delegate in a client action built with clientFileManager
        /// and pass it through GetValidatingAction.
        /// </summary>
        public FormAction CustomClient(FormAction<EventArgs>.VoidMethod method)
        {
            return GetValidatingAction(new SimpleMethodInvokerClientAction(method, clientFileManager));
        }

        public FormAction CustomClient(EventHandler handler)
        {
            return GetValidatingAction(new CustomClientAction(handler, clientFileManager));
        }

        public string getChiffrierPath()
        {
            // Returns the same client data directory as getClientPath.
            return clientManager.ClientDataDirectory.ToString();
        }

        public string getClientPath()
        {
            return clientManager.ClientDataDirectory.ToString();
        }

        public string getCommonFolderPath()
        {
            // Path.GetDirectoryName drops the file name, leaving the folder that holds the common
            // data file.
            return System.IO.Path.GetDirectoryName(commonDataManager.CommonDataFile);
        }
        public ICommonDataManager getCommonDataManager()
        {
            return commonDataManager;
        }
    }
}
