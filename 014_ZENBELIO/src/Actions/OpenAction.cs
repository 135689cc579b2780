/*
 * Groups form actions that open, save and display client files. Opening gets a file name from a
 * UserInputRequired subscriber, offers to save and close any open client, then runs OpenAndConvert
 * on a thread-pool thread while a modal FormStatusReporter holds the UI thread. The worker hides
 * the reporter when it is done, which is what lets ShowDialog return. OpenAndConvert handles
 * locked, unauthorized and old-platform files, converts the old-platform ones through
 * ConvertManager, and may shift the client's year before it reports success. The save actions use
 * the same queue-work-then-ShowDialog pattern, and saving falls back to save-as when no path is
 * set. The remaining actions either pass state along IFormManager.PrepareShow chains or call a
 * stored delegate.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Commons;
using Commons.FormManagement;
using Commons.FormManagement.Action;

using ZENBELIO.Actions;
using ZENBELIO.Core;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Exceptions;
using ZENBELIO.Managers;
using ZENBELIO.Tools.Converter;
using ZENBELIO.UI;


namespace ZENBELIO.Actions
{
    /// <summary>
    /// Opens a client file chosen through the UserInputRequired event, shows progress in a modal
    /// dialog while the blocking work runs off the UI thread, and reports the outcome through
    /// ActionCompleted.
    /// </summary>
    internal class OpenAction : FormAction
    {
        private readonly IClientManager clientManager;
        private readonly IGEFConfigManager configManager;
        private readonly ConvertManager convertManager;
        private readonly IFormManager formManager;
        private readonly IGEFActionManager actionManager;
        private readonly IActiveYearProvider activeYearProvider;
        private readonly IApplicationStateChanger applicationStateChanger;

        public OpenAction(IClientManager clientManager, IGEFConfigManager configManager, ConvertManager convertManager, IFormManager formManager, IGEFActionManager actionManager, IActiveYearProvider activeYearProvider, IApplicationStateChanger applicationStateChanger)
        {
            this.clientManager = clientManager;
            this.configManager = configManager;
            this.convertManager = convertManager;
            this.formManager = formManager;
            this.actionManager = actionManager;
            this.activeYearProvider = activeYearProvider;
            this.applicationStateChanger = applicationStateChanger;
        }

        #region Public Events

        /// <summary>
        /// A subscriber must put the chosen path in InputValue; ExecuteInternal treats a null value
        /// as a cancelled choice.
        /// </summary>
        public event EventHandler<UserInputRequiredEventArgs> UserInputRequired;
        /// <summary>
        /// Raised on every exit of ExecuteInternal except when an exception other than IOException
        /// escapes it.
        /// </summary>
        public event EventHandler<ActionCompletedEventArgs> ActionCompleted;

        #endregion Public Events

        #region Protected Methods

        /// <summary>
        /// The null check avoids a NullReferenceException when nobody subscribed; handlers run
        /// synchronously, so InputValue is already set when this returns.
        /// </summary>
        protected void OnUserInputRequired(UserInputRequiredEventArgs e)
        {
            if (UserInputRequired != null)
            {
                UserInputRequired(this, e);
            }
        }

        protected void OnActionCompleted(ActionCompletedEventArgs e)
        {
            if (ActionCompleted != null)
            {
                ActionCompleted(this, e);
            }
        }

        /// <summary>
        /// The order matters: first the file name is obtained, then any open client is saved or
        /// discarded and closed, and only then is the new one opened, so the previous client is
        /// closed before the next Open call.
        /// </summary>
        protected override void ExecuteInternal()
        {

            UserInputRequiredEventArgs args = new UserInputRequiredEventArgs("FileName");
            OnUserInputRequired(args);

            // A cancelled choice completes with the same (true) argument that every early exit
            // uses, while the success path uses the parameterless constructor and the IOException
            // path passes the exception.
            if (args.InputValue == null)
            {
                OnActionCompleted(new ActionCompletedEventArgs(true));
                return;
            }

            // The cast expects the subscriber to supply a string; any other type throws
            // InvalidCastException here, before the try.
            string fileName = (string)args.InputValue;

            // Pré-requis pour pouvoir continuer en toute sécurité l'ouverture d'un client
            try
            {
                // The prompt is skipped in the CrashClosing state; the open client is then closed
                // without being saved.
                if (clientManager.ClientOpened && applicationStateChanger.CurrentState != ApplicationState.CrashClosing)
                {
                    switch (MessageBox.Show(formManager.MainForm, "Voulez-vous enregister les changements effectués au dossier?", "ZENBELIO", MessageBoxButtons.YesNoCancel))
                    {
                        // Yes runs the action manager's save action and No skips it, and both
                        // continue to Close below; Cancel ends the action and leaves the current
                        // client open.
                        case DialogResult.Yes:
                            // Save
                            actionManager.Save().Execute();
                            break;
                        case DialogResult.Cancel:
                            OnActionCompleted(new ActionCompletedEventArgs(true));
                            return;
                        case DialogResult.No:
                            break;
                    }

                    clientManager.Close();
                }

                // The using disposes the reporter once ShowDialog returns, including on the early
                // return after a failed open.
                using (FormStatusReporter formStatusReporter = new FormStatusReporter())
                {
                    // Written by the worker and read only after ShowDialog returns; the worker
                    // hides the dialog, which ends ShowDialog, only once it is written, so the
                    // read comes after the write.
                    bool clientOpened = false;
                    // The worker runs all of OpenAndConvert, including its prompts, which it
                    // marshals through Invoke; the UI thread meanwhile pumps messages inside
                    // ShowDialog, which is what lets those Invoke calls run.
                    ThreadPool.QueueUserWorkItem(obj =>
                    {
                        try
                        {
                            clientOpened = OpenAndConvert(fileName, formStatusReporter);
                        }
                        finally
                        {
                            // Always hides the progress dialog, which lets ShowDialog return, even
                            // after a refusal or an exception.
                            formStatusReporter.Invoke((Action)(formStatusReporter.Hide));
                        }
                    });
                    // Blocks until the worker hides the reporter in its finally.
                    formStatusReporter.ShowDialog(formManager.MainForm);
                    // False covers user refusals as well as errors that OpenAndConvert has already
                    // shown; the action then completes the same way as a cancel.
                    if (!clientOpened)
                    {
                        OnActionCompleted(new ActionCompletedEventArgs(true));
                        return;
                    }
                }

                // Naviguer vers le chiffrier
                formManager.Navigate("Chiffrier");
                formManager.MainForm.BringToFront();

                OnActionCompleted(new ActionCompletedEventArgs());
            }
            catch (IOException e)
            {
                // Shows the inner exception's message when there is one, otherwise the
                // IOException's own. Only IOExceptions thrown on this thread, for example by the
                // save or close above, reach this handler.
                string message = e.InnerException != null ? e.InnerException.Message : e.Message;
                MessageBox.Show(string.Format("Erreur lors de l'ouverture du fichier: {0}", message), "ZENBELIO");
                OnActionCompleted(new ActionCompletedEventArgs(e));
            }
        }     
       

        #endregion Protected Methods

        /// <summary>
        /// Every prompt goes through MainForm.Invoke, which is synchronous, so the result captured
        /// in each closure can be read right after the call. Returns true only when a client was
        /// opened and every follow-up step finished; it returns false on each refusal or caught
        /// error.
        /// </summary>
        private bool OpenAndConvert(string fileName, FormStatusReporter formStatusReporter)
        {
            // An empty name throws ArgumentNullException before the try below, so it is not caught
            // there and ends up on the worker thread.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            bool converted = false;
            // Decided from the name alone, before opening: a name ending in LastYearFileExtension
            // makes the archive backup reload below run after a successful open.
            bool backupExists = Path.GetExtension(fileName) == clientManager.LastYearFileExtension;

            // The outer try turns any exception thrown below into an error box and a false result,
            // including exceptions from the retry Open calls inside the inner handlers, which
            // their sibling handlers do not catch.
            try
            {
                try
                {
                    // The first attempt passes true; the handlers below retry with false where
                    // their prompts offer opening in read-only mode.
                    clientManager.Open(fileName, true, formStatusReporter);
                }
                catch (FileLockedCurrentUserException ex)
                {
                    // Demander si l'on veut déverrouiller le client
                    DialogResult result = DialogResult.None;
                    // Yes releases the lock and retries with true; No retries with false. If
                    // either retry fails, the outer catch handles it.
                    formManager.MainForm.Invoke((MethodInvoker)delegate()
                        {
                            result = MessageBox.Show(formManager.MainForm,
                                string.Format(
                                    "{0}\r\n\r\nVoulez-vous le déverrouiller?\r\nSi non, il s'ouvrira en lecture uniquement",
                                    ex.Message), "ZENBELIO", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                        });
               
                    if (result == DialogResult.Yes)
                    {
                        clientManager.ReleaseFileLock(fileName);
                        clientManager.Open(fileName, true, formStatusReporter);
                    }
                    else
                        clientManager.Open(fileName, false, formStatusReporter);
                }
                catch (FileLockedException ex)
                {
                    // Demander si l'on veut ouvrir le client en mode lecture seule
                    DialogResult result = DialogResult.None;
                    // Only Yes goes on to a retry with false; No returns false with nothing
                    // opened.
                    formManager.MainForm.Invoke((MethodInvoker)delegate()
                    {
                        result = MessageBox.Show(formManager.MainForm,
                            string.Format(
                                "{0}\r\n\r\nVoulez-vous l'ouvrir en lecture seule?",
                                ex.Message), "ZENBELIO", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    });            
                    if (result != DialogResult.Yes)
                        return false;

                    clientManager.Open(fileName, false, formStatusReporter);
                }
                catch (UnauthorizedAccessException)
                {
                    // Message d'erreur
                    DialogResult result = DialogResult.None;
                    // The message shows the configured Clients path, not fileName, and the method
                    // then returns false.
                    formManager.MainForm.Invoke((MethodInvoker)delegate()
                    {
                    result = MessageBox.Show(formManager.MainForm,
                                               string.Format(
                                              "Vous ne disposer pas des droits d'accès nécessaires pour ouvrir un dossier à l'emplacement:\r\n\r\n{0}",
                                              configManager.Config.AppPaths[AppPaths.Clients]),
                                              "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    });
                    return false;
                }
                catch (Exception e)
                {
                    // S'il s'agit d'un dossier de l'ancienne plateforme alors on procède a la conversion
                    if (e is InvalidInfFileException)
                    {
                        // An InvalidInfFileException from Open is what marks an old-platform
                        // folder; any other exception is rethrown to the outer catch. The options
                        // combine the file name with the OldCabinet, OldCommonData and Clients
                        // paths.
                        ConvertOptions options = new ConvertOptions(fileName,
                            configManager.Config.AppPaths[AppPaths.OldCabinet],
                            configManager.Config.AppPaths[AppPaths.OldCommonData],
                            configManager.Config.AppPaths[AppPaths.Clients],
                            false);

                       // Set before the prompts. It only takes effect if the conversion finishes,
                       // and then the year-shift step further down runs without asking a second
                       // time.
                       converted = true;
                        string clientFileExtension = Path.GetExtension(fileName);

                        #region message dialog
                        DialogResult result = DialogResult.None;
                        // The extension picks the prompt. LastYearFileExtension asks about the
                        // year conversion plus the transfer and quotes LastYear and Year; any
                        // other extension asks only about the transfer and quotes Year.
                        if (clientFileExtension == clientManager.LastYearFileExtension)
                          formManager.MainForm.Invoke((MethodInvoker)delegate()
                        {
                            // Message d'informant de la conversion de dossier avec transfert d'année ascendentée
                            result = MessageBox.Show(formManager.MainForm,
                                string.Format(
                                    "Le client {0} existe dans l'ancienne plateforme ZENBELIO {1}.\r\n\r\nVoulez-vous procéder à la conversion d'année ainsi qu'au transfert du dossier dans la nouvelle plateforme ZENBELIO {2}?",
                                    Path.GetFileNameWithoutExtension(fileName), activeYearProvider.LastYear, activeYearProvider.Year), "ZENBELIO",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        });
                        else
                            formManager.MainForm.Invoke((MethodInvoker)delegate()
                            {
                                // Message d'informant de la conversion de dossier
                                result = MessageBox.Show(formManager.MainForm,
                                    string.Format(
                                        "Le client {0} existe dans l'ancienne plateforme ZENBELIO {1}.\r\n\r\nVoulez-vous procéder au transfert du dossier dans la nouvelle plateforme ZENBELIO {1}?",
                                        Path.GetFileNameWithoutExtension(fileName), activeYearProvider.Year, activeYearProvider.Year),
                                        "ZENBELIO", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            });

                        // Declining either prompt returns false before any conversion work starts.
                        if (result != DialogResult.Yes)
                            return false;
                        #endregion

                        // For the current extension only, the old clients folder must differ from
                        // Clients combined with Year. For example, Clients "C:\Data\Clients" with
                        // Year "2021" gives "C:\Data\Clients\2021", and an OldClients of
                        // "c:\data\clients\2021" matches case-insensitively and stops the
                        // conversion.
                        if (clientFileExtension == clientManager.FileExtension)
                        {
                            var oldClientDir = new DirectoryInfo(configManager.Config.AppPaths[AppPaths.OldClients]);
                            var newClientDir = new DirectoryInfo(Path.Combine(configManager.Config.AppPaths[AppPaths.Clients], activeYearProvider.Year));
                            if (oldClientDir.FullName.Equals(newClientDir.FullName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                formManager.MainForm.Invoke((MethodInvoker)delegate()
                                {
                                    result = MessageBox.Show(formManager.MainForm,
                                        string.Format("Le chemin par défaut pour les dossiers clients de ZENBELIO 3.0 est identique à celui de l'ancienne plateforme ce qui rend impossible la conversion.\r\n\r\nVeuillez modifier les chemins par défaut de ZENBELIO 3.0 et répéter l'opération."),
                                        "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                });
                                return false;
                            }
                        }
                        // Convert runs on this worker thread and reports progress through the
                        // reporter; Save and then LoadArchiveBackup follow, in that order.
                        formStatusReporter.SetStatus("Conversion de dossier en cours...");
                        convertManager.Convert(options, formStatusReporter);
                        clientManager.Save();
                        clientManager.LoadArchiveBackup();    
                    }
                    else
                        throw;
                }

                // The year shift applies only when a client is open and belongs to an earlier
                // year; a converted client is shifted without the question.
                if (clientManager.ClientOpened && clientManager.IsPreviousYear)
                {
                    if (!converted)
                    {
                        // Message d'informant du décalage d'année
                        DialogResult result = DialogResult.None;
                        formManager.MainForm.Invoke((MethodInvoker)delegate()
                        {
                            result = MessageBox.Show(formManager.MainForm,
                                string.Format(
                                    "Le client {0} que vous tentez d'ouvrir existe dans ZENBELIO {1}.\r\n\r\nVoulez-vous procéder à la conversion d'année?",
                                    Path.GetFileNameWithoutExtension(fileName), activeYearProvider.LastYear), "ZENBELIO",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        });

                        // Declining restores and deletes any existing archive backup before the
                        // client is closed, then returns false.
                        if (result != DialogResult.Yes)
                        {
                            if (clientManager.BackupExists())
                            {
                                clientManager.LoadArchiveBackup();
                                clientManager.BackupRemove();    
                            }
                            clientManager.Close();
                            return false;
                        } 
                    }
                    clientManager.DecalerAnnee(formStatusReporter);
                }
                if (backupExists)
                {
                    clientManager.LoadArchiveBackup();
                }
                // On success, any remaining backup is removed, after the reload above when
                // backupExists is set.
                if (clientManager.BackupExists())
                {
                    clientManager.BackupRemove();
                    
                }

                return true;
            }
            catch (Exception ex)
            {
                // Invoke blocks until the user dismisses the box, so false is returned only after
                // the message has been acknowledged.
                formManager.MainForm.Invoke((MethodInvoker)delegate()
                {
                    // Message d'erreur
                    MessageBox.Show(formManager.MainForm,
                                    ex.Message, "ZENBELIO",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                });
                return false;
            }
        }    
    }

    /// <summary>
    /// Saves the open client on a pool thread behind a modal progress dialog, or hands off to a
    /// CLONE save-as when the client has no file path.
    /// </summary>
    internal class SaveAction : FormAction
    {
        private readonly IClientManager _clientManager;
        private readonly ZENBELIOConfigManager _config;
        private readonly IFormManager formManager;
        private readonly StartPage startPage;

        public SaveAction(IClientManager clientManager, ZENBELIOConfigManager config, IFormManager formManager, StartPage startPage)
        {
            _clientManager = clientManager;
            _config = config;
            this.formManager = formManager;
            this.startPage = startPage;
        }

        protected override void ExecuteInternal()
        {
            // A null or empty path leaves nothing to save to, so the save-as dialog picks one.
            if (string.IsNullOrEmpty(_clientManager.FilePath))
            {
                new SaveAsAction(_clientManager, _config, startPage, UI.Files.ZenbelioSaveDialog.SaveDialogType.CLONE).Execute();
            }
            else
            {
                // Created outside a using; the finally below disposes it after ShowDialog returns.
                var formStatusReporter = new FormStatusReporter();
                try
                {
                    // The status is set before the work is queued, so the dialog already shows it
                    // when it opens.
                    formStatusReporter.SetStatus("Sauvegarde du dossier en cours...");
                    ThreadPool.QueueUserWorkItem(o =>
                    {
                        try
                        {
                            _clientManager.Save();
                        }
                        catch (IOException)
                        {
                            // The error box is marshalled through the reporter, and the finally
                            // then hides the reporter. Exception types other than IOException are
                            // not caught here.
                            formStatusReporter.Invoke((Action)(() =>
                                                               MessageBox.Show(
                                                                   string.Format(
                                                                       "Erreur lors de l'enregistrement du fichier"),
                                                                   "Impossible d'enregistrer le fichier")));
                        }
                        finally
                        {
                            formStatusReporter.Invoke((Action)(formStatusReporter.Hide));
                        }
                    }
                        );
                    formStatusReporter.ShowDialog(formManager.MainForm);
                }
                finally
                {
                    if (formStatusReporter != null)
                        formStatusReporter.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Shows the save dialog and then saves on a worker thread. In RENAME mode it may also remove the
    /// client's old folder and save again.
    /// </summary>
    internal class SaveAsAction : FormAction
    {
        private readonly IClientManager _clientManager;
        private readonly ZENBELIOConfigManager _config;
        /// <summary>
        /// Passed to the dialog, and also decides whether the RENAME cleanup runs after saving.
        /// </summary>
        private readonly ZENBELIO.UI.Files.ZenbelioSaveDialog.SaveDialogType _sdtType;
        private readonly StartPage startPage;

        public SaveAsAction(IClientManager clientManager, ZENBELIOConfigManager config, StartPage startPage, UI.Files.ZenbelioSaveDialog.SaveDialogType sdtType )
        {
            _clientManager = clientManager;
            _config = config;
            _sdtType = sdtType;
            this.startPage = startPage;
        }

        protected override void ExecuteInternal()
        {
            using (ZENBELIO.UI.Files.ZenbelioSaveDialog sfd = new ZENBELIO.UI.Files.ZenbelioSaveDialog(_config, _clientManager, startPage, _sdtType))
            {
                if (sfd.ShowDialog() == DialogResult.OK)
                {                  
                    using (var formStatusReporter = new FormStatusReporter())
                    {
                        // The worker reads sfd, which is still undisposed because the UI thread
                        // waits in ShowDialog inside the using until the worker hides the
                        // reporter.
                        ThreadPool.QueueUserWorkItem(delegate
                        {
                            formStatusReporter.SetStatus("Sauvegarde du dossier en cours...");

                            try
                            {
                                // The old path and year folder are read before SaveAs, so they
                                // still describe the earlier location when the RENAME cleanup uses
                                // them.
                                string oldFilePath = _clientManager.FilePath;
                                string oldFolderPath = _clientManager.ClientDataYearDirectory;
                                string newFolderPath = Directory.GetParent(oldFolderPath).FullName;

                                _clientManager.SaveAs(sfd.FileName);

                                // Set by the dialog; the year shift runs on the newly saved
                                // client, after SaveAs.
                                if (sfd.EffectuerConversionMemeAnnee)
                                {
                                    _clientManager.DecalerAnnee(formStatusReporter);
                                }

                                if (_sdtType == UI.Files.ZenbelioSaveDialog.SaveDialogType.RENAME)
                                {
                                    // The comparison trims both paths and is case-sensitive;
                                    // saving onto the same path skips the cleanup and the second
                                    // save.
                                    if (!oldFilePath.Trim().Equals(sfd.FileName.Trim()))
                                    {
                                        // Only the parent of the old year folder is checked. It is
                                        // deleted, with its subfolders, only when no file remains
                                        // anywhere below it; the client is then saved again.
                                        if(Directory.GetParent(oldFolderPath).GetFiles("*", SearchOption.AllDirectories).Length == 0)
                                            Directory.Delete(Directory.GetParent(oldFolderPath).FullName, true); //Si le dossier est vide alors on le supprimer (Problème lorsque l'on sauvegarde sur lui-même)
                                        _clientManager.Save();
                                    }
                                }
                            }
                            catch (FileLockedException)
                            {
                                // Lock failures get their own message, whose text says another
                                // workstation holds the file.
                                formStatusReporter.Invoke((Action)(() =>
                                    MessageBox.Show(
                                        string.Format(
                                            "Erreur lors de l'enregistrement du fichier:\n\rLe fichier est verrouillé par un autre poste"),
                                        "Impossible d'enregistrer le fichier")));
                            }
                            catch (IOException)
                            {
                                formStatusReporter.Invoke((Action)(() => MessageBox.Show(string.Format("Erreur lors de l'enregistrement du fichier"), "Impossible d'enregistrer le fichier")));

                            }
                            finally
                            {
                                formStatusReporter.Invoke((Action)(formStatusReporter.Hide));
                            }
                        });

                        // Parented to the action's Owner, whereas SaveAction parents its dialog to
                        // MainForm.
                        formStatusReporter.ShowDialog(Owner);                        
                    }
                }
            }
        }
    }

    #region SaveCabinetAction

    /// <summary>
    /// Saves the common data on the calling thread, with no progress dialog; exceptions from Save
    /// are not caught here.
    /// </summary>
    internal class SaveCabinetAction : FormAction
    {
        private readonly ICommonDataManager _manager;

        public SaveCabinetAction(ICommonDataManager manager)
        {
            _manager = manager;
        }

        protected override void ExecuteInternal()
        {
            _manager.Save();
        }
    }

    #endregion

  
    #region ShowLettreAction

    public class ShowLettreAction : ClientAction
    {
        private readonly IFormManager _formManager;
        private readonly ZENBELIO.Documents.Document _lettredoc;
        private readonly Func<ZENBELIO.Documents.Lettres.Lettre> _lettre;

        public ShowLettreAction(IFormManager formManager, ZENBELIO.Documents.Document lettredoc, Func<ZENBELIO.Documents.Lettres.Lettre> lettre, IClientFileManager clientFileManager)
            : base(clientFileManager)
        {
            _formManager = formManager;
            _lettredoc = lettredoc;
            _lettre = lettre;
        }

        protected override void ExecuteInternal()
        {
          // The factory is called on every run, so each showing uses the letter it returns at that
          // moment; the document serves as the first PrepareShow argument and as the source of the
          // title.
          _formManager.PrepareShow<Displayers.LettreViewDisplayer>(_lettredoc, _lettredoc.Name).
            WithLettre(_lettredoc, _lettre()).Show();
        }
    }

    #endregion

    #region ShowNotesComplementaires

    //Classe contenant les méthodes permettant d'afficher les notes complémentaires
    internal class ShowNotesComplementaires : ClientAction
    {
        private readonly IFormManager formManager;
        private readonly ZENBELIO.Documents.IDocumentsOrderManager notesOrderManager;
        private const string Titre = "Notes Complémentaires";
        private readonly ZENBELIO.Documents.Document documentToFocus;
        private readonly ZENBELIO.Core.Managers.IEntrepriseClientManager entrepriseClientManager;

        /// <summary>
        /// Static, so every instance passes the same object as PrepareShow's first argument.
        /// </summary>
        private static readonly object Tag = new object();

        public ShowNotesComplementaires(IFormManager formManager, ZENBELIO.Documents.IDocumentsOrderManager notesOrderManager, ZENBELIO.Core.Managers.IEntrepriseClientManager entrepriseClientManager, IClientFileManager clientFileManager) : base(clientFileManager)
        {
            // Only entrepriseClientManager is checked. The other constructor chains here, so the
            // check applies to it as well.
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");

            this.formManager = formManager;
            this.entrepriseClientManager = entrepriseClientManager;
            this.notesOrderManager = notesOrderManager;
        }

        /// <summary>
        /// Adds a document to focus; with the first constructor, documentToFocus stays null and
        /// Focus receives null.
        /// </summary>
        public ShowNotesComplementaires(IFormManager formManager, ZENBELIO.Documents.IDocumentsOrderManager notesOrderManager, ZENBELIO.Documents.Document documentToFocus, ZENBELIO.Core.Managers.IEntrepriseClientManager entrepriseClientManager, IClientFileManager clientFileManager)
            : this(formManager, notesOrderManager, entrepriseClientManager, clientFileManager)
        {
            this.documentToFocus = documentToFocus;
            this.entrepriseClientManager = entrepriseClientManager;
        }

        protected override void ExecuteInternal()
        {
            // The chain sets the enterprise client, then the ordered notes, then the focus, and
            // finally calls Show; the notes are read from notesOrderManager again on each run.
            formManager.
              PrepareShow<Displayers.EtatViewDisplayer>(Tag, Titre).
                ForEntrepriseClient(entrepriseClientManager.EntrepriseClient).
                WithEtats(notesOrderManager.OrderedNotes).
                Focus(documentToFocus).
                Show();
        }
    }
    #endregion

    #region SimpleMethodInvokerClientAction

    /// <summary>
    /// Wraps a parameterless delegate so that it can run as a client action.
    /// </summary>
    internal class SimpleMethodInvokerClientAction : ClientAction
    {
        private readonly FormAction<EventArgs>.VoidMethod method;

        public SimpleMethodInvokerClientAction(FormAction<EventArgs>.VoidMethod method, IClientFileManager clientFileManager)
            : base(clientFileManager)
        {
            // Rejected here so that ExecuteInternal can call the delegate without a check.
            if (method == null)
                throw new ArgumentNullException("method");

            this.method = method;
        }

        protected override void ExecuteInternal()
        {
            method();
        }
    }

    #endregion
}
