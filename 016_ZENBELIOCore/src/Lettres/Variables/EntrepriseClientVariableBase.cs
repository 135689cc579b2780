using System;
using Commons;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
    /// <summary>
    /// Base for letter variables that read the current client company. It follows the manager's
    /// current company: the old one is released and the new one subscribed when it changes.
    /// </summary>
    public abstract class EntrepriseClientVariableBase : IVariable
    {
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        private IEntrepriseClient _currentEntrepriseClient;

        protected EntrepriseClientVariableBase(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
                throw new ArgumentNullException(nameof(entrepriseClientManager));

            _entrepriseClientManager = entrepriseClientManager;

            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);

            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;
        }

        protected abstract void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient);
        protected abstract void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient);

        /// <summary>
        /// The company the variable is subscribed to; null while no client is loaded.
        /// </summary>
        public IEntrepriseClient EntrepriseClient
        {
            get { return _currentEntrepriseClient; }
        }

        private void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
        {
            if (_currentEntrepriseClient != null)
                UnregisterEventsEntrepriseClient(_currentEntrepriseClient);

            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);

            OnTextChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// A date written in full in French, "1er janvier 2021".
        /// </summary>
        protected static string ToLongDateStringOrdinal(DateTime date)
        {
            return string.Format(new LongDateStringFormatter(), "{0:LDO}", date);
        }

        protected void OnTextChanged()
        {
            OnTextChanged(this, EventArgs.Empty);
        }

        protected virtual void OnTextChanged(object sender, EventArgs e)
        {
            TextChanged.Raise(sender, e);
        }

        public event EventHandler TextChanged;

        public abstract string GetText(Document document);
    }
}
