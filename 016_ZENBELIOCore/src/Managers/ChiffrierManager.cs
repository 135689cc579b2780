/*
 * Owns the one in-memory chiffrier for the open client and keeps it in step with the client's
 * constraint flags. New and Load build it from a model chosen by the flags from GetContraintes,
 * and Load then fills it through the DAO. Save writes it and the ID sequences back, and Close
 * detaches everything. New, Load, Save and Close all run under _loadLock. When the client's
 * activity, legal form or cost-of-goods option changes, the difference between the old and new
 * models is applied to the existing chiffrier instead of building a new one.
 */
using System;
using Commons;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Contraintes;
using ZENBELIO.Data.Chiffrier.Factories;
using ZENBELIO.Data.Chiffrier.Factories.Delta;
using ZENBELIO.Data.Chiffrier.Model.File;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Dao.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Managers
{
    public class ChiffrierManager : ManagerBase, IChiffrierContraintesProvider, IChiffrierManager
    {
        private readonly IChiffrierFactory _chiffrierFactory;
        private readonly ChiffrierModelFile _chiffrierModelFile;
        private readonly IChiffrierDao _chiffrierDao;
        private readonly IChiffrierModifyFactory _chiffrierModifyFactory;
        private readonly IChiffrierModelDeltaFactory _chiffrierModelDeltaFactory;
        private readonly IEntrepriseClientProvider _entrepriseClientProvider;
        private readonly SequenceIDGeneratorManager _sequenceIDGeneratorManager;
        private readonly RegulAutomatiqueManager _regulAutomatiqueManager;
        /// <summary>
        /// Serializes New, Load, Save and Close, so Save cannot run while a chiffrier is midway
        /// through being built, loaded or closed.
        /// </summary>
        private readonly object _loadLock = new object();
        /// <summary>
        /// Null before the first New or Load and again after Close; the Chiffrier property returns
        /// this field as it is.
        /// </summary>
        private Chiffrier _chiffrier;
        /// <summary>
        /// Flags of the model the current chiffrier was built from or last moved to;
        /// ChangeChiffrierContraintes needs them to select the old model when computing a delta.
        /// </summary>
        private ChiffrierContraintes _currentContraintes;

        public ChiffrierManager(IChiffrierFactory chiffrierFactory,
            ChiffrierModelFile chiffrierModelFile,
            IChiffrierDao chiffrierDao,
            IChiffrierModifyFactory chiffrierModifyFactory,
            IChiffrierModelDeltaFactory chiffrierModelDeltaFactory,
            IEntrepriseClientProvider entrepriseClientProvider,
            SequenceIDGeneratorManager sequenceIdGeneratorManager, RegulAutomatiqueManager regulAutomatiqueManager)
        {
            // Each of the eight dependencies is required; the first null one throws, naming its
            // parameter.
            if (chiffrierFactory == null)
                throw new ArgumentNullException("chiffrierFactory");
            if (chiffrierModelFile == null)
                throw new ArgumentNullException("chiffrierModelFile");
            if (chiffrierDao == null)
                throw new ArgumentNullException("chiffrierDao");
            if (chiffrierModifyFactory == null)
                throw new ArgumentNullException("chiffrierModifyFactory");
            if (chiffrierModelDeltaFactory == null)
                throw new ArgumentNullException("chiffrierModelDeltaFactory");
            if (entrepriseClientProvider == null)
                throw new ArgumentNullException("entrepriseClientProvider");
            if (sequenceIdGeneratorManager == null)
                throw new ArgumentNullException("sequenceIdGeneratorManager");
            if (regulAutomatiqueManager == null)
                throw new ArgumentNullException("regulAutomatiqueManager");
            _chiffrierFactory = chiffrierFactory;
            _sequenceIDGeneratorManager = sequenceIdGeneratorManager;
            _entrepriseClientProvider = entrepriseClientProvider;
            _chiffrierModelFile = chiffrierModelFile;
            _chiffrierDao = chiffrierDao;
            _chiffrierModifyFactory = chiffrierModifyFactory;
            _chiffrierModelDeltaFactory = chiffrierModelDeltaFactory;
            _regulAutomatiqueManager = regulAutomatiqueManager;
        }

        /// <summary>
        /// Returns null after Close, since Close clears the backing field.
        /// </summary>
        public IChiffrier Chiffrier
        {
            get
            {
                WaitLoaded();
                return _chiffrier;
            }
        }

        public event EventHandler ChiffrierChanged;

        /// <summary>
        /// Needs a chiffrier from New or Load. Build runs after the shift, the same step
        /// CreateChiffrier takes after creating a chiffrier.
        /// </summary>
        public void DecalerAnnee(DateTime dateDebut)
        {
            _chiffrier.DecalerAnnee(dateDebut);
            _regulAutomatiqueManager.Build();
        }

        public event EventHandler ContraintesChanged;

        /// <summary>
        /// Recomputed from the client on each read, rather than returning the stored
        /// _currentContraintes.
        /// </summary>
        public ChiffrierContraintes Contraintes
        {
            get
            {
                WaitLoaded();
                return GetContraintes();
            }
        }

        private ChiffrierContraintes GetContraintes()
        {
            // Builds the flag set from the client's current state on every call, with no caching.
            // So Contraintes and ChangeChiffrierContraintes always see the latest activity, legal
            // form and cost-of-goods option. Each comparison contributes Aucune when it does not
            // match, so exactly one activity flag and one legal-form flag are set; the model keeps
            // an item only when each of its constraint groups (activity, legal form, cost of goods
            // sold, comprehensive income) shares a flag with these.
            return (_entrepriseClientProvider.EntrepriseClient.NatureActivites == NatureActivites.Entreprise
                ? ChiffrierContraintes.Entreprise
                : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.NatureActivites == NatureActivites.Agricole
                       ? ChiffrierContraintes.Agricole
                       : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.NatureActivites == NatureActivites.Location
                       ? ChiffrierContraintes.Location
                       : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.NatureActivites == NatureActivites.Global
                       ? ChiffrierContraintes.TouteNature
                       : ChiffrierContraintes.Aucune)

                   | (_entrepriseClientProvider.EntrepriseClient.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires
                       ? ChiffrierContraintes.Particulier
                       : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.EntiteJuridique == EntiteJuridique.Co_Exploitation
                       ? ChiffrierContraintes.CoExploitation
                       : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Nom_Collectif
                       ? ChiffrierContraintes.NomCollectif
                       : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Participation
                       ? ChiffrierContraintes.Participation
                       : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Capital_Action
                       ? ChiffrierContraintes.CapitalAction
                       : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.EntiteJuridique == EntiteJuridique.Succession
                       ? ChiffrierContraintes.Succession
                       : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.EntiteJuridique == EntiteJuridique.OSBL
                       ? ChiffrierContraintes.OSBL
                       : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.EntiteJuridique == EntiteJuridique.Fiducie
                       ? ChiffrierContraintes.Fiducie
                       : ChiffrierContraintes.Aucune)
                   | (_entrepriseClientProvider.EntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Commandite
                       ? ChiffrierContraintes.Commandite
                       : ChiffrierContraintes.Aucune)

                   | (_entrepriseClientProvider.EntrepriseClient.Mandat.CoutMarchandisesVendues
                       ? ChiffrierContraintes.CMV
                       : ChiffrierContraintes.NotCMV)

                   | ChiffrierContraintes.DefaultResultatsEtendus;
        }

        public void New()
        {
            lock (_loadLock)
            {
                // Hooks the client's activity, legal-form and cost-of-goods change events, so
                // later edits go through ChangeChiffrierContraintes.
                RegisterEntrepriseClientEvents();
                CreateChiffrier(_entrepriseClientProvider.EntrepriseClient);
                // Called directly so that ContraintesChanged fires for the new file. Because
                // _currentContraintes was just set from the same client, the delta compares a
                // model with itself unless the client changed in between.
                EntrepriseClientChiffrierContraintesChanged(this, EventArgs.Empty);
            }

            // Raised after the lock is released, so handlers run without holding _loadLock.
            ChiffrierChanged.Raise(this);
        }

        public void Load()
        {
            lock (_loadLock)
            {
                RegisterEntrepriseClientEvents();
                // Sequences are loaded before CreateChiffrier takes its generators from them and
                // before the DAO fills the chiffrier.
                _sequenceIDGeneratorManager.LoadSequences();
                CreateChiffrier(_entrepriseClientProvider.EntrepriseClient);
                // The DAO fills the chiffrier just built from the selected model and also receives
                // the regularisation manager.
                _chiffrierDao.Load(_chiffrier, _regulAutomatiqueManager);
                FinishLoad();
            }

            // Unlike New, the constraint refresh and both events run here after the lock is
            // released.
            EntrepriseClientChiffrierContraintesChanged(this, EventArgs.Empty);
            ChiffrierChanged.Raise(this);
        }

        public void Save()
        {
            lock (_loadLock)
            {
                // The chiffrier is written before the sequences. Save shares the lock with Load,
                // so a save and a load cannot interleave.
                _chiffrierDao.Save(_chiffrier, _regulAutomatiqueManager);
                _sequenceIDGeneratorManager.SaveSequences();
            }
        }

        public void Close()
        {
            lock (_loadLock)
            {
                // Handlers are detached before the chiffrier is dropped, so a later client change
                // no longer reaches ChangeChiffrierContraintes with a null chiffrier.
                UnregisterEntrepriseClientEvents();
                _regulAutomatiqueManager.Close();
                _chiffrier = null;
                _chiffrierDao.Reset();
            }

            ChiffrierChanged.Raise(this);
        }

        private void RegisterEntrepriseClientEvents()
        {
            _entrepriseClientProvider.EntrepriseClient.NatureActivitesChanged += EntrepriseClientChiffrierContraintesChanged;
            _entrepriseClientProvider.EntrepriseClient.EntiteJuridiqueChanged += EntrepriseClientChiffrierContraintesChanged;
            _entrepriseClientProvider.EntrepriseClient.Mandat.CoutMarchandisesVenduesChanged +=
                EntrepriseClientChiffrierContraintesChanged;
        }

        private void UnregisterEntrepriseClientEvents()
        {
            // The null check lets Close run when the provider holds no client.
            if (_entrepriseClientProvider.EntrepriseClient != null)
            {
                _entrepriseClientProvider.EntrepriseClient.NatureActivitesChanged -= EntrepriseClientChiffrierContraintesChanged;
                _entrepriseClientProvider.EntrepriseClient.EntiteJuridiqueChanged -= EntrepriseClientChiffrierContraintesChanged;
                _entrepriseClientProvider.EntrepriseClient.Mandat.CoutMarchandisesVenduesChanged -=
                    EntrepriseClientChiffrierContraintesChanged;
            }
        }

        /// <summary>
        /// Shared handler for the three client events and for the direct calls in New and Load. The
        /// chiffrier is reshaped first, so ContraintesChanged subscribers see it already updated.
        /// The original sender and arguments are passed on.
        /// </summary>
        private void EntrepriseClientChiffrierContraintesChanged(object sender, EventArgs e)
        {
            ChangeChiffrierContraintes();
            ContraintesChanged.Raise(sender, e);
        }

        private void CreateChiffrier(IEntrepriseClient entrepriseClient)
        {
            // Recorded as the baseline that ChangeChiffrierContraintes later compares against.
            _currentContraintes = GetContraintes();

            var chiffrierModel = _chiffrierModelFile.SelectModel(_currentContraintes);
            // The generators are placed in static properties of the line, sub-line and detail
            // types before the factory runs, so every instance of those types shares them.
            Ligne.SequenceIDGenerator = _sequenceIDGeneratorManager.GetSequence(SequenceIDGeneratorManager.Sequences.Ligne);
            SousLigneBase.SequenceIDGenerator = _sequenceIDGeneratorManager.GetSequence(SequenceIDGeneratorManager.Sequences.SousLigne);
            ZENBELIO.Data.Chiffrier.Details.Detail.SequenceIDGenerator =
                _sequenceIDGeneratorManager.GetSequence(SequenceIDGeneratorManager.Sequences.Detail);
            SousLigneBase.SequenceIDGenerator = _sequenceIDGeneratorManager.GetSequence(SequenceIDGeneratorManager.Sequences.SousLigne);
            _chiffrier = _chiffrierFactory.Create(_entrepriseClientProvider.EntrepriseClient.Mandat, chiffrierModel, entrepriseClient);
            // Regularisations are rebuilt for each new chiffrier.
            _regulAutomatiqueManager.Build();
        }

        private void ChangeChiffrierContraintes()
        {
            var newContraintes = GetContraintes();
            // Example: the client switches from Entreprise to Agricole. The old model is selected
            // with the Entreprise flag and the new one with Agricole. Only the delta between them
            // is applied to the existing chiffrier.
            var delta = _chiffrierModelDeltaFactory.GetDelta(_chiffrierModelFile.SelectModel(_currentContraintes),
                _chiffrierModelFile.SelectModel(newContraintes));
            // Updated before Modify runs, so if Modify throws, the stored flags already describe
            // the new model.
            _currentContraintes = newContraintes;
            _chiffrierModifyFactory.Modify(_entrepriseClientProvider.EntrepriseClient.Mandat, _chiffrier, delta);
        }
    }
}
