/*
 * Reports whether the loaded client has at most one signatory for shareholder resolutions, and
 * raises ResultChanged when that answer may have changed. It keeps a chain of subscriptions: the
 * manager's client-changed event, then the current client's legal-form event, then the add and
 * remove events of that client's Proprietaires collection. Each level unhooks the old object
 * before it reads and hooks the new one, so one client and one owners collection are hooked at a
 * time.
 */
using System;
using System.Linq;
using Commons;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Lettres.Conditions
{
    internal class ActionnaireUniqueCondition : ICondition
    {
        private IEntrepriseClient currentEntrepriseClient;
        /// <summary>
        /// Owners collection currently hooked. It is null when no client is loaded or the client
        /// exposes none, and GetResult then answers false.
        /// </summary>
        private IProprietaires currentProprietaires;
        private readonly IEntrepriseClientManager entrepriseClientManager;

        public ActionnaireUniqueCondition(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }
            this.entrepriseClientManager = entrepriseClientManager;
            // The client already loaded at construction is hooked here, because the manager's
            // changed event only reports later switches.
            if ((currentEntrepriseClient = this.entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(currentEntrepriseClient);
            }
            this.entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerClientChanged;
        }

        ~ActionnaireUniqueCondition()
        {
            entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerClientChanged;
        }

        private void EntrepriseClientManagerClientChanged(object sender, EventArgs e)
        {
            if (currentEntrepriseClient != null)
            {
                UnregisterEventsEntrepriseClient(currentEntrepriseClient);
            }
            if ((currentEntrepriseClient = entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(currentEntrepriseClient);
            }
            ResultChanged.Raise(this);
        }

        private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged += EntrepriseClientEntiteJuridiqueChanged;

            if ((currentProprietaires = entrepriseClient.Proprietaires) != null)
            {
                RegisterEventsProprietaires(currentProprietaires);
            }
        }

        /// <summary>
        /// Clears currentProprietaires after unhooking it, so a client switch does not leave the
        /// previous client's owners cached for GetResult.
        /// </summary>
        private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged -= EntrepriseClientEntiteJuridiqueChanged;
            if (currentProprietaires != null)
            {
                UnregisterEventsProprietaires(currentProprietaires);
            }
            currentProprietaires = null;
        }

        private void EntrepriseClientEntiteJuridiqueChanged(object sender, EventArgs e)
        {
            if (currentProprietaires != null)
            {
                UnregisterEventsProprietaires(currentProprietaires);
            }
            // The owners collection is read again after a legal-form change, because the client
            // may now expose a different collection or none.
            if ((currentProprietaires = currentEntrepriseClient.Proprietaires) != null)
            {
                RegisterEventsProprietaires(currentProprietaires);
            }
            ResultChanged.Raise(this);
        }

        private void RegisterEventsProprietaires(ISignataires proprietaires)
        {
            proprietaires.ProprietaireAdded += ProprietairesChanged;
            proprietaires.ProprietaireRemoved += ProprietairesChanged;
        }

        private void UnregisterEventsProprietaires(ISignataires proprietaires)
        {
            proprietaires.ProprietaireAdded -= ProprietairesChanged;
            proprietaires.ProprietaireRemoved -= ProprietairesChanged;
        }

        private void ProprietairesChanged(object sender, ProprietairesEventArgs e)
        {
            ResultChanged.Raise(this);
        }

        public bool GetResult(Document document)
        {
            if (currentProprietaires == null)
            {
                return false;
            }

            // Counts the signatories for the ResolutionActionnaires letter type. Zero or one gives
            // true, so an empty list also passes; three signatories give 3 <= 1, which is false.
            return currentProprietaires.GetSignataires(LettreTypes.ResolutionActionnaires).Count() <= 1;
        }

        public event EventHandler ResultChanged;
    }
}
