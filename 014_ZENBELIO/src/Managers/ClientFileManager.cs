/*
 * Makes sure a client file is open before work that needs one, asking the user to create or open
 * one when none is open.
 */
using System;
using Commons.FormManagement;
using ZENBELIO.Core.Managers;
using ZENBELIO.UI;
using IFormManager = Commons.FormManagement.IFormManager;

namespace ZENBELIO.Managers
{
    internal class ClientFileManager : IClientFileManager
    {
        private readonly IClientManager _clientManager;
        private readonly IFormManager _formManager;
        private readonly IGEFActionManager _actionManager;

        public ClientFileManager(IClientManager clientManager, IFormManager formManager, IGEFActionManager actionManager)
        {
            if (clientManager == null) { throw new ArgumentNullException("clientManager"); }
            if (formManager == null) { throw new ArgumentNullException("formManager"); }
            if (actionManager == null) { throw new ArgumentNullException("actionManager"); }
            _clientManager = clientManager;
            _actionManager = actionManager;
            _formManager = formManager;
        }

        /// <summary>
        /// Returns true at once if a client is open. Otherwise Cancel gives false, and after New or
        /// Open runs the result is whether a client is now open, so an action that opens nothing
        /// still yields false.
        /// </summary>
        public bool AskForClient()
        {
            if (_clientManager.ClientOpened)
            {
                return true;
            }

            using (SelectClient selectClient = new SelectClient())
            {
                if (selectClient.ShowDialog(_formManager.MainForm) == System.Windows.Forms.DialogResult.Cancel)
                {
                    return false;
                }
                switch (selectClient.Result)
                {
                    case SelectClient.ResultType.New:
                        _actionManager.New().Execute();
                        break;
                    case SelectClient.ResultType.Open:
                        _actionManager.Open().Execute();
                        break;
                }
                return _clientManager.ClientOpened;
            }
        }

    }
}
