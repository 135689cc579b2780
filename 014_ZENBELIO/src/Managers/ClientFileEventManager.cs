/*
 * Connects client-file events to dialogs shown over the main window. RegisterEvents must be called
 * after construction to attach handlers to the client manager's autosave-load request and the form
 * manager's navigation; until then none of them run. Navigating with no client file open first
 * asks the user to create or open one, and an autosave offer is answered through a warning box.
 * Each client-manager handler re-invokes itself on the main form's thread when called from another
 * thread, so its dialog or action runs on the UI thread.
 */
using System;
using Commons.FormManagement;
using ZENBELIO.Core.Managers;
using ZENBELIO.UI;
using IFormManager = Commons.FormManagement.IFormManager;

namespace ZENBELIO.Managers
{
    internal class ClientFileEventManager
    {
        private readonly IClientManager _clientManager;
        private readonly IGEFActionManager _actionManager;
        private readonly IFormManager _formManager;

        public ClientFileEventManager(IClientManager clientManager, IGEFActionManager actionManager, IFormManager formManager)
        {
            if (clientManager == null) { throw new ArgumentNullException("clientManager"); }
            if (actionManager == null) { throw new ArgumentNullException("actionManager"); }
            if (formManager == null) { throw new ArgumentNullException("formManager"); }
            _clientManager = clientManager;
            _formManager = formManager;
            _actionManager = actionManager;
        }

        /// <summary>
        /// Calling this more than once attaches the handlers again, so each event would then run
        /// them twice.
        /// </summary>
        public void RegisterEvents()
        {
            _clientManager.AutosaveLoadRequest += ClientManagerAutosaveLoadRequest;
            _formManager.Navigating += FormManagerNavigating;
        }

        /// <summary>
        /// With a client open, navigation goes ahead untouched; otherwise only a cancelled
        /// selection dialog cancels it, and after New or Open runs, navigation proceeds whether or
        /// not a client ended up open.
        /// </summary>
        private void FormManagerNavigating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_clientManager.ClientOpened)
            {
                return;
            }

            // The using block disposes the dialog form once its result has been read.
            using (SelectClient selectClient = new SelectClient())
            {
                if (selectClient.ShowDialog(_formManager.MainForm) == System.Windows.Forms.DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                // Any other result runs no action.
                switch (selectClient.Result)
                {
                    case SelectClient.ResultType.New:
                        _actionManager.New().Execute();
                        break;
                    case SelectClient.ResultType.Open:
                        _actionManager.Open().Execute();
                        break;
                }
            }
        }

        private void ClientManagerAutosaveLoadRequest(object sender, AutosaveLoadEventArgs e)
        {
            // Invoke blocks until the UI-thread call returns, so e.Cancel is already set when the
            // raising code continues.
            if (_formManager.MainForm.InvokeRequired)
            {
                _formManager.MainForm.Invoke(new System.Windows.Forms.MethodInvoker(() => ClientManagerAutosaveLoadRequest(sender, e)));
                return;
            }
            // The date and time shown come from the autosave file's creation time; answering No
            // cancels the recovery, and Yes leaves the event uncancelled.
            if (System.Windows.Forms.MessageBox.Show(_formManager.MainForm, string.Format("Une sauvegarde automatique à été détectée pour le dossier en ouverture.{0}ZENBELIO peut tenter de récuperer les données de cette sauvegarde effectuée le {1} à {2}{3}Voulez-vous récuperer ces données ?",
                Environment.NewLine,
                e.AutosaveFileInfo.CreationTime.ToShortDateString(),
                e.AutosaveFileInfo.CreationTime.ToLongTimeString(),
                Environment.NewLine),
                "ZENBELIO",
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
            {
                e.Cancel = true;
            }

        }

        private void ClientManagerMustSave(object sender, EventArgs e)
        {
            if (_formManager.MainForm.InvokeRequired)
            {
                _formManager.MainForm.Invoke(new System.Windows.Forms.MethodInvoker(() => ClientManagerMustSave(sender, e)));
                return;
            }
            // Runs the save action on the UI thread.
            _actionManager.Save().Execute();
        }

        private void ClientManagerSaveRequested(object sender, SaveEventArgs e)
        {
            if (_formManager.MainForm.InvokeRequired)
            {
                _formManager.MainForm.Invoke(new System.Windows.Forms.MethodInvoker(() => ClientManagerSaveRequested(sender, e)));
                return;
            }
            // Translates the three-button answer into the SaveOption passed back through
            // e.Response.
            switch (System.Windows.Forms.MessageBox.Show(_formManager.MainForm, "Voulez-vous enregister les changements effectués au dossier?", "ZENBELIO", System.Windows.Forms.MessageBoxButtons.YesNoCancel))
            {
                case System.Windows.Forms.DialogResult.Yes:
                    e.Response = SaveOption.Yes;
                    break;
                case System.Windows.Forms.DialogResult.No:
                    e.Response = SaveOption.No;
                    break;
                case System.Windows.Forms.DialogResult.Cancel:
                    e.Response = SaveOption.Cancel;
                    break;
            }
        }

    }
}
