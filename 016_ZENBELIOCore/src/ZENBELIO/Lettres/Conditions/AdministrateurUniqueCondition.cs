/*
 * Letter condition that is true when the current client company has at most one signer of the
 * AdoptionDalteRio type, and that raises ResultChanged whenever that answer may change. It follows
 * the manager's current client, that client's legal-entity changes and the add and remove events
 * of its owners, and it moves its handlers whenever the client or the owner collection is
 * replaced. The constructor hooks whichever client is set at that moment, and the finalizer
 * detaches from the manager.
 */
using Commons;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using System;
using System.Linq;

namespace ZENBELIO.Lettres.Conditions
{
    public class AdministrateurUniqueCondition
        : ZENBELIO.Data.Managers.Lettres.ICondition
    {
        /// <summary>
        /// _currentProprietaires is kept as the collection whose add and remove events are hooked,
        /// or null when none is. GetResult reads it.
        /// </summary>
        private IEntrepriseClient _currentEntrepriseClient;
        private IProprietaires _currentProprietaires;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        public AdministrateurUniqueCondition(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");

            _entrepriseClientManager = entrepriseClientManager;

            // The client already set before this object exists is hooked here, because the
            // manager's event only reports later switches.
            _currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient;
            if (_currentEntrepriseClient != null)
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);

            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerClientChanged;
        }

        ~AdministrateurUniqueCondition()
        {
            _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerClientChanged;
        }

        private void EntrepriseClientManagerClientChanged(object sender, EventArgs e)
        {
            // The old client is unhooked before the new one is read, so its events stop reaching
            // this condition. Unhooking also clears the owner collection, so a null new client
            // leaves GetResult returning false.
            if (_currentEntrepriseClient != null)
                UnregisterEventsEntrepriseClient(_currentEntrepriseClient);
            
            _currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient;
            if (_currentEntrepriseClient != null)
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);

            ResultChanged.Raise(this);
        }

        private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged += EntrepriseClientEntiteJuridiqueChanged;

            // The owner collection is read at registration, and its events are hooked only when it
            // is not null.
            _currentProprietaires = entrepriseClient.Proprietaires;
            if (_currentProprietaires != null)
                RegisterEventsProprietaires(_currentProprietaires);
        }

        private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged -= EntrepriseClientEntiteJuridiqueChanged;
            if (_currentProprietaires != null)
                UnregisterEventsProprietaires(_currentProprietaires);
            _currentProprietaires = null;
        }

        private void EntrepriseClientEntiteJuridiqueChanged(object sender, EventArgs e)
        {
            if (_currentProprietaires != null)
                UnregisterEventsProprietaires(_currentProprietaires);

            // The client's Proprietaires is read afresh here, so if it now returns another
            // collection, the handlers move from the old one to the new one.
            _currentProprietaires = _currentEntrepriseClient.Proprietaires;
            if (_currentProprietaires != null)
                RegisterEventsProprietaires(_currentProprietaires);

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
            // An owner added or removed may change the signer count, so listeners are told to
            // evaluate GetResult again.
            ResultChanged.Raise(this);
        }

        /// <summary>
        /// No owner list gives false. Zero or one signer for AdoptionDalteRio gives true, so
        /// an owner list with no such signer also counts.
        /// </summary>
        public bool GetResult(Document document)
        {
            if (_currentProprietaires == null)
                return false;

            // Example: two AdoptionDalteRio signers give 2 <= 1, which is false.
            return _currentProprietaires.GetSignataires(
                LettreTypes.AdoptionDalteRio).Count() <= 1;
        }

        public event EventHandler ResultChanged;
    }
}
