/*
 * Produces the salutation that opens a letter, chosen from the client's legal-entity type and, for
 * share-capital companies, from the owner count and letter type. It stays subscribed to the
 * client's current owner collection, so adding or removing an owner raises TextChanged. When the
 * legal-entity type changes, it swaps its subscription to whatever collection the client then
 * exposes.
 */
using System;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Documents;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public class AppellationDestinatairesVariable : EntrepriseClientVariableBase
    {
        /// <summary>
        /// The owner collection whose events are attached, kept so the handlers can be detached
        /// from that same instance even after the client exposes a different one.
        /// </summary>
        IProprietaires _currentProprietaires;

        public AppellationDestinatairesVariable(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        /// <summary>
        /// Detaches from any previously held collection before taking the new one, so registering
        /// twice never leaves the handlers attached twice, which would double each TextChanged.
        /// </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged += EntrepriseClientEntiteJuridiqueChanged;

            if (_currentProprietaires != null)
            {
                _currentProprietaires.ProprietaireAdded -= CurrentProprietairesProprietaireAdded;
                _currentProprietaires.ProprietaireRemoved -= CurrentProprietairesProprietaireRemoved;
            }
            _currentProprietaires = entrepriseClient.Proprietaires;
            if (_currentProprietaires != null)
            {
                _currentProprietaires.ProprietaireAdded += CurrentProprietairesProprietaireAdded;
                _currentProprietaires.ProprietaireRemoved += CurrentProprietairesProprietaireRemoved;
            }
        }

        /// <summary>
        /// Clears the field after detaching so no reference to the old client's collection remains.
        /// </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged -= EntrepriseClientEntiteJuridiqueChanged;

            if (_currentProprietaires != null)
            {
                _currentProprietaires.ProprietaireAdded -= CurrentProprietairesProprietaireAdded;
                _currentProprietaires.ProprietaireRemoved -= CurrentProprietairesProprietaireRemoved;
                _currentProprietaires = null;
            }
        }

        /// <summary>
        /// Re-reads Proprietaires after a legal-entity change and attaches to it, then raises
        /// TextChanged even when there is no client, because the salutation depends on the entity
        /// type.
        /// </summary>
        private void EntrepriseClientEntiteJuridiqueChanged(object sender, EventArgs e)
        {
            if (_currentProprietaires != null)
            {
                _currentProprietaires.ProprietaireAdded -= CurrentProprietairesProprietaireAdded;
                _currentProprietaires.ProprietaireRemoved -= CurrentProprietairesProprietaireRemoved;
            }
            if (EntrepriseClient != null)
            {
                _currentProprietaires = EntrepriseClient.Proprietaires;

                if (_currentProprietaires != null)
                {
                    _currentProprietaires.ProprietaireAdded += CurrentProprietairesProprietaireAdded;
                    _currentProprietaires.ProprietaireRemoved += CurrentProprietairesProprietaireRemoved;
                }
            }

            OnTextChanged();
        }

        private void CurrentProprietairesProprietaireAdded(object sender, ProprietairesEventArgs e)
        {
            OnTextChanged();
        }

        private void CurrentProprietairesProprietaireRemoved(object sender, ProprietairesEventArgs e)
        {
            OnTextChanged();
        }

        /// <summary>
        /// Returns the empty string when there is no client or its entity type matches none of the
        /// cases.
        /// </summary>
        public override string GetText(Document document)
        {
            if (EntrepriseClient != null)
            {
                switch (EntrepriseClient.EntiteJuridique)
                {
                    case EntiteJuridique.Particulier_En_Affaires:
                        return "Au propriétaire de";
                    case EntiteJuridique.Societe_Capital_Action:
                        // Only the RapportMissionExamenInfosFinancieres letter type addresses
                        // administrators rather than shareholders. Both branches count owners: 0
                        // or 1 owner gives the singular form, e.g. "À l'actionnaire de", and 2
                        // gives "Aux actionnaires de".
                        if (!LettreTypes.RapportMissionExamenInfosFinancieres.Equals(document))
                            return EntrepriseClient.Proprietaires.GetProprietaires().Count() <= 1 ? "À l'actionnaire de" : "Aux actionnaires de";

                        return EntrepriseClient.Proprietaires.GetProprietaires().Count() <= 1 ? "À l'administrateur de" : "Aux administrateurs de";

                    // These four entity types share one plural phrase whatever the owner count.
                    case EntiteJuridique.Societe_Participation:
                    case EntiteJuridique.Societe_Commandite:
                    case EntiteJuridique.Societe_Nom_Collectif:
                    case EntiteJuridique.Co_Exploitation:
                        return "Aux associés de";

                    case EntiteJuridique.Succession:
                        return "Aux héritiers de la";
                    case EntiteJuridique.Fiducie:
                        return "Aux fiduciaires de la";
                }
            }
            return String.Empty;
        }
    }
}
