/*
 * Defines the application's menu actions on top of FormAction: opening views, printing, closing
 * and creating client files, and saving or restoring a file's final version. Most view actions
 * derive from ClientAction. Its Activated first asks the client file manager for a client and only
 * then defers to the base check. The final-version actions do their file checks on a thread-pool
 * worker behind a modal status form, and they marshal every message box back to the UI thread.
 * NewAction reports how it ended through ActionCompleted. The ActionCompletedEventArgs it carries
 * tells success, cancellation and error apart.
 */
using System;
using System.Windows.Forms;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Managers;
using Commons.FormManagement;
using Commons.FormManagement.Action;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Documents;
using ZENBELIO.UI;
using ZENBELIO.UI.Files;
using ZENBELIO.ValueFinder;
using Commons.Print;

namespace ZENBELIO.Actions
{
    /// <summary>
    /// Base for actions that require a client file. The constructor rejects a null manager, so
    /// Activated can call it without checking.
    /// </summary>
    public class ClientAction : FormAction
    {
        private readonly ZENBELIO.Managers.IClientFileManager _clientFileManager;

        public ClientAction(ZENBELIO.Managers.IClientFileManager clientFileManager)
        {
            if (clientFileManager == null) throw new ArgumentNullException("clientFileManager");
            _clientFileManager = clientFileManager;
        }

        public override bool Activated
        {
            get
            {
                // The && short-circuits: when AskForClient returns false, base.Activated is never
                // read and the action is not activated.
                return _clientFileManager.AskForClient() && base.Activated;
            }
        }
    }

    /// <summary>
    /// Has the same client requirement as ClientAction, for FormAction&lt;T&gt; actions whose
    /// handlers receive typed event arguments T.
    /// </summary>
    public class ClientAction<T> : FormAction<T>
        where T : EventArgs
    {
        private readonly ZENBELIO.Managers.IClientFileManager _clientFileManager;

        public ClientAction(ZENBELIO.Managers.IClientFileManager clientFileManager)
        {
            if (clientFileManager == null) throw new ArgumentNullException("clientFileManager");
            _clientFileManager = clientFileManager;
        }

        public override bool Activated
        {
            get
            {
                return _clientFileManager.AskForClient() && base.Activated;
            }
        }
    }

    /// <summary>
    /// Closes the open client file, offering first to save it unless the file was opened read-only.
    /// </summary>
    class CloseAction : Commons.FormManagement.Action.FormAction
    {
        private readonly ZENBELIO.Core.Managers.IClientManager clientManager;
        private readonly Commons.FormManagement.IFormManager formManager;
        private readonly ZENBELIO.Managers.IGEFActionManager actionManager;
        private readonly ZENBELIO.Core.Managers.IApplicationStateChanger applicationStateChanger;



        public CloseAction(ZENBELIO.Core.Managers.IClientManager clientManager, Commons.FormManagement.IFormManager formManager, ZENBELIO.Managers.IGEFActionManager actionManager,
            ZENBELIO.Core.Managers.IApplicationStateChanger applicationStateChanger)
        {
            this.actionManager = actionManager;
            this.clientManager = clientManager;
            this.formManager = formManager;
            this.applicationStateChanger = applicationStateChanger;
        }

        protected override void ExecuteInternal()
        {
            // There is no prompt when no client is open or the state is ReadOnlyClientOpened. In
            // those cases execution goes straight to clientManager.Close().
            if (clientManager.ClientOpened && applicationStateChanger.CurrentState != ZENBELIO.Core.Managers.ApplicationState.ReadOnlyClientOpened)
            {

                var result = MessageBox.Show(formManager.MainForm, "Voulez-vous enregister les changements effectués au dossier?", "ZENBELIO", MessageBoxButtons.YesNoCancel);
                // Yes saves through the Save action and then closes, and No closes without saving.
                // Cancel returns early and leaves the file open, which NewAction detects by
                // checking ClientOpened afterwards.
                switch (result)
                {
                    case DialogResult.No:
                        break;
                    case DialogResult.Yes:
                        actionManager.Save().Execute();
                        break;
                    case DialogResult.Cancel:
                        return;
                }

            }
            clientManager.Close();
        }
    }

    /// <summary>
    /// Prints through a supplied delegate, so one class can run any print routine of the composite
    /// print manager. Both dependencies are checked for null at construction.
    /// </summary>
    class CompositePrintAction : ClientAction
    {
        private readonly Core.Managers.ICompositePrintManager _compositePrintManager;
        private readonly Action<Core.Managers.ICompositePrintManager> _printAction;

        public CompositePrintAction(Core.Managers.ICompositePrintManager compositePrintManager, Action<Core.Managers.ICompositePrintManager> printAction, ZENBELIO.Managers.IClientFileManager clientFileManager)
            : base(clientFileManager)
        {
            if (compositePrintManager == null) throw new ArgumentNullException("compositePrintManager");
            if (printAction == null) throw new ArgumentNullException("printAction");

            _compositePrintManager = compositePrintManager;
            _printAction = printAction;
        }

        protected override void ExecuteInternal()
        {
            _printAction(_compositePrintManager);
        }
    }

    /// <summary>
    /// Replaces the working version of the open client file with its saved final version, after the
    /// user confirms.
    /// </summary>
    class LoadFinalAction : Commons.FormManagement.Action.FormAction
    {
        private readonly IClientManager _clientManager;

        public LoadFinalAction(IClientManager clientManager)
        {
            _clientManager = clientManager;
        }

        protected override void ExecuteInternal()
        {
            // The confirmation box writes this on the UI thread, and it is read after the status
            // window closes. It stays false when no final exists, when the user answers No, or
            // when FinalExists throws.
            bool restore = false;
            using (var formStatusReporter = new FormStatusReporter())
            {
                // The check runs on a thread-pool worker while ShowDialog below holds the calling
                // thread in a modal loop. Each message box goes through formStatusReporter.Invoke
                // so that it runs on the UI thread.
                System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
                {
                    formStatusReporter.SetStatus(@"Ouverture du dossier final en cours...");
                    try
                    {
                        if (_clientManager.FinalExists())
                        {
                            // Invoke blocks the worker until the user answers.
                            formStatusReporter.Invoke(new Action(() =>
                            {
                                restore = MessageBox.Show("Cette action effacera la version de travail actuelle par la version finale." + Environment.NewLine + "Voulez-vous continuer?", "ZENBELIO", MessageBoxButtons.YesNo) == DialogResult.Yes;
                            }));
                        }
                        else
                        {
                            formStatusReporter.Invoke(new Action(() => { MessageBox.Show(@"Aucune sauvegarde de la version finale existe.", "ZENBELIO", MessageBoxButtons.OK); }));
                        }
                    }
                    catch (Exception)
                    {
                        formStatusReporter.Invoke(new Action(() => { MessageBox.Show("Erreur lors de l'enregistrement du fichier:" + Environment.NewLine + "Impossible d'enregistrer le fichier."); }));
                    }
                    finally
                    {
                        // Hiding the modal status form in finally ends the ShowDialog call in
                        // every case, errors included, so execution continues past the using
                        // block.
                        formStatusReporter.Invoke(new Action(formStatusReporter.Hide));
                    }
                });
                // Owner makes the status window modal over the action's owner form. The using
                // block disposes the window once the dialog returns.
                formStatusReporter.ShowDialog(Owner);
            }
            // Restored once the status window is gone: closing the working version closes its
            // views, which Mono refuses while a modal window disables the main form.
            if (!restore) return;
            try
            {
                // Errors from LoadArchiveFinal are shown in a message box and not rethrown.
                _clientManager.LoadArchiveFinal();
                MessageBox.Show(@"Récupération effectuée avec succès.", "ZENBELIO", MessageBoxButtons.OK);
            }
            catch (Exception)
            {
                MessageBox.Show("Erreur lors de l'enregistrement du fichier:" + Environment.NewLine + "Impossible d'enregistrer le fichier.");
            }
        }
    }

    /// <summary>
    /// Saves the open client file as its final version, asking before it overwrites an existing
    /// one.
    /// </summary>
    class SaveAsFinalAction : Commons.FormManagement.Action.FormAction
    {
        private readonly IClientManager _clientManager;

        public SaveAsFinalAction(IClientManager clientManager)
        {
            _clientManager = clientManager;
        }

        protected override void ExecuteInternal()
        {
            using (var formStatusReporter = new FormStatusReporter())
            {
                System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
                {
                    formStatusReporter.SetStatus(@"Sauvegarde du dossier final en cours...");
                    try
                    {
                        // When a final already exists, CreateArchiveFinal runs inside the Invoke
                        // call on the UI thread, and only after a Yes. When none exists, it runs
                        // directly on the worker thread with no prompt.
                        if (_clientManager.FinalExists())
                        {
                            formStatusReporter.Invoke(new Action(() =>
                            {
                                if (MessageBox.Show("Une sauvegarde de la version finale existe déjà." + Environment.NewLine + "Souhaitez-vous la remplacée?", "ZENBELIO", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                {
                                    _clientManager.CreateArchiveFinal();
                                }
                            }));
                        }
                        else
                        {
                            _clientManager.CreateArchiveFinal();
                        }
                    }
                    catch (Exception)
                    {
                        // This catches exceptions from FinalExists or CreateArchiveFinal on either
                        // thread. Invoke rethrows to the worker any exception raised inside the
                        // marshalled delegate.
                        formStatusReporter.Invoke(new Action(() => { MessageBox.Show("Erreur lors de l'enregistrement du fichier:" + Environment.NewLine + "Impossible d'enregistrer le fichier"); }));
                    }
                    finally
                    {
                        // As in LoadFinalAction, hiding the form ends the modal ShowDialog below,
                        // whether the save worked or failed.
                        formStatusReporter.Invoke(new Action(formStatusReporter.Hide));
                    }
                });
                formStatusReporter.ShowDialog(Owner);
            }
        }
    }

    /// <summary>
    /// action pour afficher une url sur le web
    /// </summary>
    public class ShowWebAction : Commons.FormManagement.Action.FormAction
    {
        private readonly Commons.FormManagement.IFormManager _formManager;
        private readonly string _Url;

        public ShowWebAction(Commons.FormManagement.IFormManager formManager, string _Url)
        {
            this._formManager = formManager;
            this._Url = _Url;
        }

        protected override void ExecuteInternal()
        {
            // Prepares a WebDisplayer, points it at the URL stored at construction and shows it.
            _formManager.PrepareShow<ZENBELIO.Displayers.WebDisplayer>().NavigateTo(_Url).Show();
        }

        /// <summary>
        /// vrai si l'action peut etre executée
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Overrides the base rule, so this action is enabled in every state, with or
                // without a client file.
                return true;
            }
        }
    }

    /// <summary>
    /// Wraps an EventHandler&lt;T&gt; as a client action, so any handler gets the client
    /// requirement of ClientAction&lt;T&gt;.
    /// </summary>
    class CustomClientAction<T> : ClientAction<T>
        where T : EventArgs
    {
        private readonly EventHandler<T> handler;

        public CustomClientAction(EventHandler<T> handler, ZENBELIO.Managers.IClientFileManager clientFileManager)
            : base(clientFileManager)
        {
            if (handler == null) throw new ArgumentNullException("handler");
            this.handler = handler;
        }

        protected override void ExecuteInternal(object sender, T e)
        {
            handler(sender, e);
        }
    }

    /// <summary>
    /// Non-generic counterpart of CustomClientAction&lt;T&gt;, for plain EventHandler delegates.
    /// </summary>
    public class CustomClientAction : ClientAction
    {
        private readonly EventHandler handler;

        public CustomClientAction(EventHandler handler, ZENBELIO.Managers.IClientFileManager clientFileManager)
            : base(clientFileManager)
        {
            if (handler == null) throw new ArgumentNullException("handler");
            this.handler = handler;
        }

        protected override void ExecuteInternal(object sender, System.EventArgs e)
        {
            handler(sender, e);
        }
    }

    public class FindMontant : ClientAction
    {
        private readonly Commons.FormManagement.IFormManager _formManager;

        public FindMontant(Commons.FormManagement.IFormManager formManager, ZENBELIO.Managers.IClientFileManager clientFileManager) : base(clientFileManager)
        {
            if (formManager == null) throw new ArgumentNullException("formManager");
            _formManager = formManager;
        }

        protected override void ExecuteInternal()
        {
            // A null result leaves the current view unchanged. Otherwise the form manager
            // navigates to the result's Source.
            var result = _formManager.Create<ZENBELIO.ValueFinder.Result<ZENBELIO.Data.Types.Montant>>();
            if (result != null)
            {
                _formManager.Navigate(result.Source);
            }
        }
    }

    /// <summary>
    /// Generic over the form type, so one class serves every form that needs only a client file and
    /// no extra setup.
    /// </summary>
    class ClientShowAction<TForm> : ClientAction
    {
        private readonly IFormManager formManager;

        public ClientShowAction(IFormManager formManager, ZENBELIO.Managers.IClientFileManager clientFileManager)
            : base(clientFileManager)
        {
            this.formManager = formManager;
        }

        protected override void ExecuteInternal()
        {
            formManager.Show<TForm>();
        }
    }

    class ClientPrepareShowAction<TDisplayer> : ClientAction
        where TDisplayer : FormDisplayer, new()
    {
        private readonly Commons.FormManagement.IFormManager _formManager;
        private readonly Action<TDisplayer> _action;

        public ClientPrepareShowAction(Commons.FormManagement.IFormManager formManager, Action<TDisplayer> action, ZENBELIO.Managers.IClientFileManager clientFileManager)
            : base(clientFileManager)
        {
            if (formManager == null) throw new ArgumentNullException("formManager");
            if (action == null) throw new ArgumentNullException("action");

            _formManager = formManager;
            _action = action;
        }

        protected override void ExecuteInternal()
        {
            // The order matters: the displayer is prepared, then configured by the supplied
            // action, and only then shown, so its settings are in place before the form appears.
            var displayer = _formManager.PrepareShow<TDisplayer>();
            _action(displayer);
            displayer.Show();
        }
    }

    public class ShowCeduleFiscaleAction : ClientAction
    {
        private readonly Commons.FormManagement.IFormManager _formManager;
        private readonly Func<ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations.CeduleFiscale> _ceduleFunc;
        private readonly string _ceduleName;

        public ShowCeduleFiscaleAction(Commons.FormManagement.IFormManager formManager, Func<ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations.CeduleFiscale> ceduleFunc, string ceduleName, ZENBELIO.Managers.IClientFileManager clientFileManager)
            : base(clientFileManager)
        {
            _formManager = formManager;
            _ceduleFunc = ceduleFunc;
            _ceduleName = ceduleName ?? String.Empty;
        }

        protected override void ExecuteInternal()
        {
            // _ceduleFunc is called twice, once for PrepareShow and once for ForCedule. The
            // constructor has already turned a null ceduleName into an empty string.
            _formManager.PrepareShow<ZENBELIO.Displayers.CeduleFiscaleDisplayer>(_ceduleFunc(), _ceduleName).ForCedule(_ceduleFunc()).Show();
        }
    }

    /// <summary>
    /// permet d'afficher un Etat
    /// </summary>
    public class ShowEtatAction : ClientAction
    {
        private readonly Commons.FormManagement.IFormManager _formManager;
        private readonly Func<ZENBELIO.Documents.DocumentEtat> _etatFunc;
        private readonly string _etatName;
        private readonly Core.Managers.IEntrepriseClientManager _entrepriseClientManager;

        public ShowEtatAction(Commons.FormManagement.IFormManager formManager, Func<ZENBELIO.Documents.DocumentEtat> etatFunc, string etatName, Core.Managers.IEntrepriseClientManager entrepriseClientManager, ZENBELIO.Managers.IClientFileManager clientFileManager)
            : base(clientFileManager)
        {
            if (entrepriseClientManager == null) throw new ArgumentNullException("entrepriseClientManager");
            this._formManager = formManager;
            this._entrepriseClientManager = entrepriseClientManager;
            this._etatFunc = etatFunc;
            this._etatName = etatName;
        }

        protected override void ExecuteInternal()
        {
            // The etat is fetched once and given to both PrepareShow and WithEtat, so both receive
            // the same instance.
            var etat = _etatFunc();
            _formManager.PrepareShow<ZENBELIO.Displayers.EtatViewDisplayer>(etat, _etatName).ForEntrepriseClient(_entrepriseClientManager.EntrepriseClient).WithEtat(etat).Show();
        }

        /// <summary>
        /// propriété indiquant si cette action peut etre executée ou non
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // The base rule is checked first, and when it disables the action neither the
                // client nor the etat is consulted.
                if (!base.Enabled) return false;

                var entreprise = _entrepriseClientManager.EntrepriseClient;
                // With no client loaded, every etat type counts as enabled.
                if (entreprise == null) return true;

                // Some etats apply only to certain clients. BNR is enabled only for
                // Fiducie or Societe_Capital_Action, and CapitalProprietaire only for
                // Particulier_En_Affaires. The frais and FaitsSaillants etats depend on
                // NatureActivites. Types not listed are always enabled, and _etatFunc is called on
                // every read of Enabled.
                var etat = _etatFunc().Document;
                if (etat == ZENBELIO.Core.Documents.Etats.EtatTypes.BNR) return entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Fiducie || entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Societe_Capital_Action;
                // CapitalAssocies is enabled for four legal forms, and EvolutionActifsNets only
                // for OSBL. For example, a Fiducie client gets BNR enabled but CapitalAssocies,
                // CapitalProprietaire and EvolutionActifsNets disabled.
                if (etat == ZENBELIO.Core.Documents.Etats.EtatTypes.CapitalAssocies) return entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Societe_Nom_Collectif || entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Societe_Commandite || entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Societe_Participation || entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Co_Exploitation;
                if (etat == ZENBELIO.Core.Documents.Etats.EtatTypes.CapitalProprietaire) return entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.Particulier_En_Affaires;
                if (etat == ZENBELIO.Core.Documents.Etats.EtatTypes.EvolutionActifsNets) return entreprise.EntiteJuridique == Data.Entreprises.Clients.EntiteJuridique.OSBL;
                // The three frais etats here require NatureActivites.Entreprise, while
                // FaitsSaillants, FraisFixes and FraisVariables require Agricole. Since a client
                // has one NatureActivites, it can be enabled for at most one of the two groups.
                if (etat == ZENBELIO.Core.Documents.Etats.EtatTypes.FraisDeVente) return entreprise.NatureActivites == Data.Entreprises.Clients.NatureActivites.Entreprise;
                if (etat == ZENBELIO.Core.Documents.Etats.EtatTypes.FraisExploitation) return entreprise.NatureActivites == Data.Entreprises.Clients.NatureActivites.Entreprise;
                if (etat == ZENBELIO.Core.Documents.Etats.EtatTypes.FraisAdministratifs) return entreprise.NatureActivites == Data.Entreprises.Clients.NatureActivites.Entreprise;
                if (etat == ZENBELIO.Core.Documents.Etats.EtatTypes.FaitsSaillants) return entreprise.NatureActivites == Data.Entreprises.Clients.NatureActivites.Agricole;
                if (etat == ZENBELIO.Core.Documents.Etats.EtatTypes.FraisFixes) return entreprise.NatureActivites == Data.Entreprises.Clients.NatureActivites.Agricole;
                if (etat == ZENBELIO.Core.Documents.Etats.EtatTypes.FraisVariables) return entreprise.NatureActivites == Data.Entreprises.Clients.NatureActivites.Agricole;
                return true;
            }
        }
    }

    /// <summary>
    /// affichage d'un form d'un document existant
    /// </summary>
    public class ShowFormAction : ClientAction
    {
        private readonly Commons.FormManagement.IFormManager formManager;
        private readonly Func<ZENBELIO.Documents.DocumentEtat> etatFunc;
        private readonly string etatName;
        private readonly Core.Managers.IEntrepriseClientManager entrepriseClientManager;

        public ShowFormAction(Commons.FormManagement.IFormManager formManager, Func<ZENBELIO.Documents.DocumentEtat> etatFunc, string etatName, Core.Managers.IEntrepriseClientManager entrepriseClientManager, ZENBELIO.Managers.IClientFileManager clientFileManager)
            : base(clientFileManager)
        {
            this.formManager = formManager;
            this.etatFunc = etatFunc;
            this.etatName = etatName;
            this.entrepriseClientManager = entrepriseClientManager;
        }

        protected override void ExecuteInternal()
        {
            // The etat is fetched once and passed to both PrepareShow and WithForm.
            var etat = etatFunc();
            formManager.PrepareShow<ZENBELIO.Documents.MissionExamen.UI.FormViewDisplayer>(etat, etatName).ForEntrepriseClient(entrepriseClientManager.EntrepriseClient).WithForm(etat).Show();
        }

        /// <summary>
        /// vrai si l'action peut etre executée
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled) return false;

                var entreprise = entrepriseClientManager.EntrepriseClient;
                // Unlike ShowEtatAction, having no client disables the action. Forms are offered
                // only when the mandate report type is Mission_Examen or Compilation.
                if (entreprise == null) return false;

                // For example, a client whose mandate is Mission_Examen or Compilation gets the
                // action, and any other TypeRapport disables it.
                return entreprise.Mandat.TypeRapport == Data.Entreprises.Clients.Mandats.TypeRapport.Mission_Examen || entreprise.Mandat.TypeRapport == Data.Entreprises.Clients.Mandats.TypeRapport.Compilation;
            }
        }
    }

    /// <summary>
    /// action pour cree un nouveau dossier ZENBELIO
    /// </summary>
    public class NewAction : Commons.FormManagement.Action.FormAction
    {
        /// <summary>
        /// Raised at most once per ExecuteInternal run, carrying success, cancellation or the
        /// access-rights error. Any other exception from New propagates without raising it.
        /// </summary>
        public event EventHandler<ActionCompletedEventArgs> ActionCompleted;

        /// <summary>
        /// The delegate is copied to a local first, so a handler removed between the null check and
        /// the call cannot cause a NullReferenceException.
        /// </summary>
        protected void OnActionCompleted(ActionCompletedEventArgs e)
        {
            var handler = ActionCompleted;
            if (handler != null) handler(this, e);
        }

        private readonly ZENBELIO.Core.Managers.IClientManager clientManager;
        private readonly ZENBELIO.Core.Config.IGEFConfigManager config;
        private readonly Commons.FormManagement.IFormManager formManager;
        private readonly ZENBELIO.UI.StartPage startPage;
        private readonly ZENBELIO.Managers.IGEFActionManager actionManager;

        public NewAction(ZENBELIO.Core.Managers.IClientManager clientManager, ZENBELIO.Managers.IGEFActionManager actionManager,  ZENBELIO.Core.Config.IGEFConfigManager configManager, Commons.FormManagement.IFormManager formManager, ZENBELIO.UI.StartPage startPage)
        {
            this.clientManager = clientManager;
            this.config = configManager;
            this.formManager = formManager;
            this.startPage = startPage;
            this.actionManager = actionManager;
        }

        /// <summary>
        /// Any open file is closed first through the Close action, which can prompt to save; a
        /// cancelled prompt cancels the new file.
        /// </summary>
        protected override void ExecuteInternal()
        {
            // Close prompts only for an editable file. A read-only file is closed without asking.
            if (clientManager.ClientOpened)
                actionManager.Close().Execute();
            // Cancel on the save prompt leaves the file open: no new file replaces it unsaved.
            if (clientManager.ClientOpened)
            {
                OnActionCompleted(new ActionCompletedEventArgs(true));
                return;
            }

            // The dialog's FileName is read only after OK and becomes the path given to
            // clientManager.New.
            using (var gsd = new ZenbelioSaveDialog(config, clientManager, startPage, ZenbelioSaveDialog.SaveDialogType.CLONE))
            {
                if (gsd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        clientManager.New(gsd.FileName);
                        // On OK, listeners get a successful completion once New has made the file.
                        OnActionCompleted(new ActionCompletedEventArgs());
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        // Missing access rights are reported to the user and not rethrown. The
                        // message shows the clients path. Listeners get the failure.
                        MessageBox.Show(formManager.MainForm, String.Format("Vous ne disposer pas des droits d'accès nécessaires pour créer un dossier à l'emplacement:\r\n\r\n{0}", config.Config.AppPaths[ZENBELIO.Core.Config.AppPaths.Clients]), "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        OnActionCompleted(new ActionCompletedEventArgs(e));
                    }
                    // Navigation to "ID" runs after both success and the access-rights failure,
                    // but only when the dialog returned OK.
                    formManager.Navigate("ID");
                }
                else
                {
                    // A dialog closed without OK completes as cancelled.
                    OnActionCompleted(new ActionCompletedEventArgs(true));
                }
            }
        }
    }

    /// <summary>
    /// Carries a request for one value. InputId is fixed at construction, while InputValue stays
    /// writable so event handlers can supply the answer.
    /// </summary>
    public class UserInputRequiredEventArgs : EventArgs
    {
        private readonly string inputId;

        public UserInputRequiredEventArgs(string inputId)
        {
            this.inputId = inputId;
        }

        public object InputValue { get; set; }
        public string InputId
        {
            get { return inputId; }
        }
    }

    /// <summary>
    /// Only the private constructor can combine cancellation with an error. Each public constructor
    /// produces exactly one of success, cancellation or error.
    /// </summary>
    public class ActionCompletedEventArgs : EventArgs
    {
        public ActionCompletedEventArgs()
            : this(false, null)
        {
        }

        public ActionCompletedEventArgs(bool isCancelled)
            : this(isCancelled, null)
        {
        }

        public ActionCompletedEventArgs(Exception error)
            : this(false, error)
        {
        }

        private ActionCompletedEventArgs(bool isCancelled, Exception error)
        {
            this.isCancelled = isCancelled;
            this.error = error;
        }

        private readonly Exception error;

        public Exception Error
        {
            get { return error; }
        }

        /// <summary>
        /// For example, new ActionCompletedEventArgs(true) gives IsCancelled true and IsSuccessful
        /// false. new ActionCompletedEventArgs(ex) sets Error and gives IsCancelled false and
        /// IsSuccessful false. Only the parameterless form is successful.
        /// </summary>
        public bool IsSuccessful
        {
            get { return !isCancelled && error == null; }
        }

        private readonly bool isCancelled;

        public bool IsCancelled
        {
            get { return isCancelled; }
        }
    }

}
