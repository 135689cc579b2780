/*
 * Exposes the current enterprise client of an IEntrepriseClientManager as read-only values for
 * report formulas, and relays that client's change notifications as its own events. When the
 * manager reports a new client, the handler detaches seven relay handlers from the previous
 * client, its Mandat and its print options, then attaches them to the new one. Getters read
 * through _currentEntrepriseClient. Some fall back to a default when there is no client, and the
 * others need one to be set. Each relay copies its public event under _eventLock and raises it
 * outside the lock.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Documents.Etats.Formulas
{
    public class EntrepriseFormulas
    {
        /// <summary>
        /// Set only in EntrepriseClientManagerClientChanged. It stays null until the manager has a
        /// client, and after that it is never reset to null.
        /// </summary>
        private IEntrepriseClient _currentEntrepriseClient;
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        /// <summary>
        /// Guards only the delegate reads inside the relay handlers.
        /// </summary>
        private readonly object _eventLock = new object();


        /// <summary>
        /// Subscribers receive the original sender, such as the client, Mandat or print options,
        /// not this instance.
        /// </summary>
        public event EventHandler ImprimerRDChanged;
        public event EventHandler ImprimerAgriChanged;
        public event EventHandler NatureActivitesChanged;
        public event EventHandler EntiteJuridiqueChanged;
        public event EventHandler ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged;
        public event EventHandler TransformationFabricationChanged;
        public event EventHandler CoutMarchandisesVenduesChanged;

        public EntrepriseFormulas (IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");
            _entrepriseClientManager = entrepriseClientManager;
            // Subscribing before the initial call below means a client change reported from here
            // on rewires the relays.
            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerClientChanged;
            // Wires the relays to whatever client the manager already holds, since no change event
            // fired for it.
            EntrepriseClientManagerClientChanged(this, EventArgs.Empty);
        }

        ~EntrepriseFormulas()
        {
            // Removes the manager's reference to this instance's handler.
            _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerClientChanged;

        }

        /// <summary>
        /// Detaching before attaching keeps each handler on a client at most once, even when the
        /// manager reports the same client again.
        /// </summary>
        private void EntrepriseClientManagerClientChanged (object sender, EventArgs e)
        {
            if (_currentEntrepriseClient != null)
            {
                // The Mandat and its print options are read again here, so handlers are removed
                // from the objects the old client holds at this moment.
                _currentEntrepriseClient.EntiteJuridiqueChanged -=  EntrepriseClient_EntiteJuridiqueChanged;
                _currentEntrepriseClient.Mandat.TransformationFabricationChanged -= Mandat_TransformationFabricationChanged;
                _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged -= Mandat_ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged;
                _currentEntrepriseClient.Mandat.CoutMarchandisesVenduesChanged -= Mandat_CoutMarchandisesVenduesChanged;
                _currentEntrepriseClient.NatureActivitesChanged -= MandatNatureActivites;
                _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerRDChanged -= MandatImprimerRD;
                _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerAgriChanged -= MandatImprimerAgri;
            }
            // If the manager now has no client, the field keeps the previous client. Getters then
            // still read it, but its events are no longer relayed.
            if (_entrepriseClientManager.EntrepriseClient != null)
            {
                _currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient;
                _currentEntrepriseClient.EntiteJuridiqueChanged += EntrepriseClient_EntiteJuridiqueChanged;
                _currentEntrepriseClient.Mandat.TransformationFabricationChanged +=  Mandat_TransformationFabricationChanged;
                _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged += Mandat_ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged;
                _currentEntrepriseClient.Mandat.CoutMarchandisesVenduesChanged += Mandat_CoutMarchandisesVenduesChanged;
                _currentEntrepriseClient.NatureActivitesChanged += MandatNatureActivites;
                _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerRDChanged += MandatImprimerRD;
                _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerAgriChanged += MandatImprimerAgri;
            }
        }

        /// <summary>
        /// This and the getters down to IsDalteRioInterimaires have no null guard, so they throw
        /// NullReferenceException when no client has been set.
        /// </summary>
        public IComptable AccountingResponsable
        {
            get { return _currentEntrepriseClient.ComptableResponsable; }
        }

        public IComptable ComptableSignataire
        {
            get { return _currentEntrepriseClient.ComptableSignataire; }
        }

        public DateTime DateSignatureEtatFinancier
        {
            get { return _currentEntrepriseClient.SignatureDalteRio; }
        }

        public string RaisonSociale
        {
            get{ return _currentEntrepriseClient.RaisonSociale; }
        }

        public EntiteJuridique EntiteJuridique
        {
            get { return _currentEntrepriseClient.EntiteJuridique; }
        }
        
        public NatureActivites NatureActivites
        {
            get { return _currentEntrepriseClient.NatureActivites; }
        }

        public string ResumeExploitation
        {
            get { return _currentEntrepriseClient.ResumeExploitation; }
        }

        public DateTime DateCreation
        {
            get { return _currentEntrepriseClient.DateCreation; }
        }

        public DateTime DateImmatriculation
        {
            get { return _currentEntrepriseClient.NumerosProvinciaux.DateImmatriculation; }
        }

        public DateTime SignatureResolution
        {
            get { return _currentEntrepriseClient.SignatureResolutionsAnnuelles; }
        }

        /// <summary>
        /// Returns null when there is no client, unlike the bool getters below, which fall back to
        /// a value.
        /// </summary>
        public Periodes Periodes
        {
            get { return _currentEntrepriseClient != null ? _currentEntrepriseClient.Periodes : null; }
        }

        public bool IsDalteRioInterimaires
        {
            // Needs a client. Compares against the Mandat type directly rather than through the
            // TypeDalteRio getter with its default.
            get { return _currentEntrepriseClient.Mandat.TypeDalteRio == TypeDalteRio.Interimaires; }
        }

        /// <summary>
        /// Builds a new list on each read, so callers get a snapshot that later owner changes do
        /// not alter.
        /// </summary>
        public IEnumerable<IActionnaire> Actionnaires
        {
            get
            {
                var actionnaires = new List<IActionnaire>();
                foreach (var p in _currentEntrepriseClient.Proprietaires.GetProprietaires())
                {
                    // Owners that are not IActionnaire are skipped. With no owners the result is
                    // an empty list, not null.
                    if (p is IActionnaire)
                        actionnaires.Add(p as IActionnaire);
                }
                return actionnaires;
            }
        }

        public bool TransformationFabrication
        {
            // False when there is no client. Otherwise the Mandat flag is read directly.
            get { return _currentEntrepriseClient != null && _currentEntrepriseClient.Mandat.TransformationFabrication; }
        }

        public bool CoutMarchandisesVendues
        {
            get { return _currentEntrepriseClient != null && _currentEntrepriseClient.Mandat.CoutMarchandisesVendues; }
        }

        /// <summary>
        /// Defaults to Exercice without a client.
        /// </summary>
        public MethodeComptabilite MethodeComptabilite
        {
            get { return  _currentEntrepriseClient != null ? _currentEntrepriseClient.Mandat.MethodeComptabilite : MethodeComptabilite.Exercice; }
        }

        /// <summary>
        /// Defaults to Compilation without a client.
        /// </summary>
        public TypeRapport TypeRapport
        {
            get { return _currentEntrepriseClient != null ? _currentEntrepriseClient.Mandat.TypeRapport : TypeRapport.Compilation; }
        }

        public TypeDalteRio TypeDalteRio
        {
            // With no client, this defaults to FinanciersImpression, which has no case in
            // GetTypeDalteRioText and so yields an empty text.
            get { return _currentEntrepriseClient != null ? _currentEntrepriseClient.Mandat.TypeDalteRio : TypeDalteRio.Standard; }
        }

        /// <summary>
        /// Returns a qualifier with a leading space, meant to be appended to a noun. For example,
        /// Consolides with pluriel true gives " consolidés".
        /// </summary>
        public string GetTypeDalteRioText(bool pluriel)
        {
            var result = string.Empty;
            // Goes through the TypeDalteRio property, so without a client the value is Standard.
            // Standard has no case below, so the text is empty.
            switch (TypeDalteRio)
            {
                case TypeDalteRio.Consolides:
                    result = " consolidé";
                    break;
                case TypeDalteRio.NonConsolides:
                    result = " non consolidé";
                    break;
                case TypeDalteRio.Cumules:
                    result = " cumulé";
                    break;
                case TypeDalteRio.Amendes:
                    result = " amendé";
                    break;
                case TypeDalteRio.Interimaires:
                    result = " intérimaire";
                    break;
            }
            // The plural "s" is added only to a non-empty qualifier, so an unmatched type gives an
            // empty string for both values of pluriel.
            if (!string.IsNullOrEmpty(result) && pluriel)
                result += "s";
            return result;
        }

        /// <summary>
        /// Constant false, whatever the client holds.
        /// </summary>
        public bool ResultatEtendu
        {
            get { return false; }
        }

        /// <summary>
        /// ImprimerBilan, ImprimerFlux, ImprimerBnr, BilanOuverture and ImprimerAgri read false
        /// when there is no client.
        /// </summary>
        public bool ImprimerBilan
        {
            get { return _currentEntrepriseClient != null && _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerBilan; }
        }

        public bool ImprimerFlux
        {
            get { return _currentEntrepriseClient != null && _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerFlux; }
        }

        public bool ImprimerBnr
        {
            get { return _currentEntrepriseClient != null && _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerBnr; }
        }

        public bool BilanOuverture
        {
            get { return _currentEntrepriseClient != null && _currentEntrepriseClient.Mandat.MandatOptionsImpression.BilanOuverture; }
        }

        /// <summary>
        /// Unlike the options above, this one reads true when there is no client, as do ImprimerRD
        /// and ImprimerChiffreAffaireDansAnnexeChiffreAffaire.
        /// </summary>
        public bool ImprimerAnnexeChiffreAffaire
        {
            get { return _currentEntrepriseClient == null || _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerAnnexeChiffreAffaire; }
        }

        public bool ImprimerRD
        {
            get
            {
                return _currentEntrepriseClient == null || _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerRD;
            }
        }

        public bool ImprimerAgri
        {
            get
            {
                return _currentEntrepriseClient != null && _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerAgri;
            }
        }

        public bool ImprimerChiffreAffaireDansAnnexeChiffreAffaire
        {
            get { return _currentEntrepriseClient == null || _currentEntrepriseClient.Mandat.MandatOptionsImpression.ImprimerChiffreAffaireDansAnnexeChiffreAffaire; }
        }

        /// <summary>
        /// Each relay handler below follows the same pattern, differing only in which public event
        /// it raises.
        /// </summary>
        private void MandatImprimerRD(object sender, EventArgs e)
        {
            EventHandler handler;
            // Copying the delegate to a local under the lock means a subscriber removed during the
            // call cannot leave a null to be invoked, and the handlers run without the lock held.
            lock (_eventLock)
            {
                handler = ImprimerRDChanged;
            }
            if (handler != null)
            {
                // The sender and args from the source object are passed through unchanged.
                handler(sender, e);
            }
        }

        private void MandatImprimerAgri(object sender, EventArgs e)
        {
            EventHandler handler;
            lock (_eventLock)
            {
                handler = ImprimerAgriChanged;
            }
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Attached to the client itself rather than to its Mandat.
        /// </summary>
        private void EntrepriseClient_EntiteJuridiqueChanged(object sender, EventArgs e)
        {
            EventHandler handler;
            lock (_eventLock)
            {
                handler = EntiteJuridiqueChanged;
            }
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Attached to the client's NatureActivitesChanged, despite its Mandat prefix.
        /// </summary>
        private void MandatNatureActivites(object sender, EventArgs e)
        {
            EventHandler handler;
            lock (_eventLock)
            {
                handler = NatureActivitesChanged;
            }
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Attached to the Mandat's print options, like the ImprimerRD and ImprimerAgri relays.
        /// </summary>
        private void Mandat_ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged(object sender, EventArgs e)
        {
            EventHandler handler;
            lock (_eventLock)
            {
                handler = ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged;
            }
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void Mandat_TransformationFabricationChanged(object sender, EventArgs e)
        {
            EventHandler handler;
            lock (_eventLock)
            {
                handler = TransformationFabricationChanged;
            }
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Attached directly to the Mandat, like the TransformationFabrication relay.
        /// </summary>
        private void Mandat_CoutMarchandisesVenduesChanged(object sender,  EventArgs e)
        {
            EventHandler handler;
            lock (_eventLock)
            {
                handler = CoutMarchandisesVenduesChanged;
            }
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
