/*
 * Builds and keeps one Etat per Document type for the loaded project. Each Etat comes from an HTML
 * template embedded as a manifest resource, paired with a formulas provider and a list of other
 * types it depends on. Load reads the data heap and row page breaks through the report DAO and
 * then builds the set; New builds it without reading; Save writes the two stores back; Close
 * empties everything and disposes each Etat. The set is rebuilt when a refresh is requested or
 * when the current client's nature of activities or legal entity changes, because both choose
 * which templates are built. DecalerAnnee moves current values into previous-year cells across all
 * Etats and empties manual current entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Commons;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal;
using ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data;
using ZENBELIO.Data.Dao.Report;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Managers
{
    /// <summary>
    /// Implements IEtatsManager on top of ManagerBase, calling the base WaitLoaded before lookups
    /// and FinishLoad after loading. The dictionary of built Etats is the state every public member
    /// shares: CreateEtats fills it, GetEtat reads it, Close and the rebuild handlers empty it, and
    /// DecalerAnnee edits the cells of the Etats it holds.
    /// </summary>
    public class EtatsManager : ManagerBase, IEtatsManager
    {
        /// <summary>
        /// Store of report data that Load fills and Save writes through the report DAO; Close
        /// empties it.
        /// </summary>
        private readonly IDataHeap reportDataHeap;
        /// <summary>
        /// Built Etat for each Document type, filled only by CreateEtats. Keys must be unique:
        /// Dictionary.Add in CreateEtats throws on a type already present, so every path that
        /// rebuilds must find this empty or clear it first.
        /// </summary>
        private readonly Dictionary<Document, Etat> etats;
        /// <summary>
        /// Persistence for both the data heap and the row page breaks; Close calls Reset on it
        /// after both stores and all Etats are released.
        /// </summary>
        private readonly IReportDao reportDao;
        /// <summary>
        /// Row page break state, loaded and saved through the DAO together with the data heap, and
        /// cleared by Close.
        /// </summary>
        private readonly IRowPageBreakManager rowPageBreakManager;
        /// <summary>
        /// Turns a template stream, a formulas provider and a Document type into an Etat during
        /// CreateEtats.
        /// </summary>
        private readonly IEtatFactory etatFactory;
        /// <summary>
        /// Handed to only one formulas provider, the one built for the NC_Capital_Actions note.
        /// </summary>
        private readonly IManualValueProvider manualValueProvider;
        /// <summary>
        /// Gives the current client, whose NatureActivites picks the stocks template and the herd
        /// note and whose EntiteJuridique decides the deferred contributions note; its change
        /// events trigger rebuilds.
        /// </summary>
        private readonly IEntrepriseClientManager entrepriseClientManager;
        /// <summary>
        /// Taken by New, Load, Save and Close, so loading, saving and closing never interleave with
        /// each other.
        /// </summary>
        private readonly object loadLock = new object();

        /// <summary>
        /// All six collaborators are required; each null one throws ArgumentNullException with the
        /// parameter name, before any field is set or any event is subscribed.
        /// </summary>
        public EtatsManager(
            IDataHeap reportDataHeap,
            IReportDao reportDao,
            IRowPageBreakManager rowPageBreakManager, 
            IEtatFactory etatFactory,
            IManualValueProvider manualValueProvider,
            IEntrepriseClientManager entrepriseClientManager)
        {
            if (reportDataHeap == null)
            {
                throw new ArgumentNullException("reportDataHeap");
            }

            if (reportDao == null)
            {
                throw new ArgumentNullException("reportDao");
            }

            if (rowPageBreakManager == null)
            {
                throw new ArgumentNullException("rowPageBreakManager");
            }

            if (etatFactory == null)
            {
                throw new ArgumentNullException("etatFactory");
            }

            if (manualValueProvider == null)
            {
                throw new ArgumentNullException("manualValueProvider");
            }

            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }

            // Fields are assigned only after every check has passed, so a constructor that throws
            // leaves no event subscriptions behind.
            this.reportDataHeap = reportDataHeap;
            this.reportDao = reportDao;
            this.rowPageBreakManager = rowPageBreakManager;
            this.manualValueProvider = manualValueProvider;
            this.etatFactory = etatFactory;
            this.entrepriseClientManager = entrepriseClientManager;

            // From here on, each client switch wires the new client's change events to handlers
            // that rebuild the Etats.
            entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;

            // The manager listens to its own refresh event, so RefreshEtats rebuilds the set here
            // and also notifies outside subscribers; because this handler is added in the
            // constructor, it runs before any handler added later.
            RefreshEtatsRequested += OnRefreshEtatsRequested;

            // The dictionary starts empty; nothing is built until New, Load or one of the rebuild
            // events runs CreateEtats.
            etats = new Dictionary<Document, Etat>();
        }

        #region EventHandler

        /// <summary>
        /// Runs on each client switch. With a null client nothing is wired; otherwise the client's
        /// nature-of-activities and legal-entity events are hooked to the rebuild handlers below.
        /// </summary>
        void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
        {
            if (entrepriseClientManager.EntrepriseClient != null)
            {
                // The nature of activities chooses between the regular and the agricultural stocks
                // note, and decides whether the breeding herd note is added.
                entrepriseClientManager.EntrepriseClient.NatureActivitesChanged += EntrepriseClientNatureActivitesChanged;
                // The legal entity decides whether the deferred contributions note is added, which
                // happens only for Societe_Commandite.
                entrepriseClientManager.EntrepriseClient.EntiteJuridiqueChanged += new EventHandler(EntrepriseClientEntiteJuridiqueChanged);
            }
        }

        void EntrepriseClientEntiteJuridiqueChanged(object sender, EventArgs e)
        {
            // The set is emptied before rebuilding because CreateEtats adds every type again, and
            // Dictionary.Add would throw on the first type already present.
            this.etats.Clear();
            // Rebuilding reads the new legal entity and raises LoadCompleted when it ends.
            CreateEtats();
        }

        void EntrepriseClientNatureActivitesChanged(object sender, EventArgs e)
        {
            // Same clear-then-rebuild as for a legal entity change; the rebuild reads
            // NatureActivites again, so it switches the stocks template and adds or drops the herd
            // note.
            this.etats.Clear();
            CreateEtats();
        }
        #endregion

        #region RefreshEtatsRequested

        /// <summary>
        /// Déclenché quand un rafraichissement des états est demandé
        /// </summary>
        public event EventHandler RefreshEtatsRequested;

        private void OnRefreshEtatsRequested(object sender, EventArgs e)
        {
            // Cleared first for the same reason as in the client handlers: CreateEtats re-adds
            // every type with Dictionary.Add.
            etats.Clear();

            CreateEtats();
        }

        /// <summary>
        /// Force le rafraichissement des états quand c'est demandé
        /// </summary>
        public void RefreshEtats()
        {
            // Raised through the Commons Raise extension with this manager as sender; the handler
            // hooked in the constructor does the actual rebuild.
            RefreshEtatsRequested.Raise(this);
        }

        #endregion

        /// <summary>
        /// Récupère l'état correspondant au type passé en paramètre
        /// </summary>
        /// <param name="type">Type de l'état</param>
        /// <returns>Instance de l'état</returns>
        public Etat GetEtat(Document type)
        {
            // Calls the base class's WaitLoaded before the lookup. CreateEtats itself calls
            // GetEtat while resolving dependencies, so this also runs during every build.
            WaitLoaded();

            Etat result;
            // A type that was not built, such as the herd note for a client that is not
            // agricultural, gives null rather than an exception; callers and dependency lists must
            // allow for that.
            if (etats.TryGetValue(type, out result))
            {
                return result;
            }

            return null;
        }

        #region Chargement des états

        /// <summary>
        ///  Déclenché après le chargement des états
        /// </summary>
        public event EventHandler LoadCompleted;

        /// <summary>
        /// Déclenche l'évènement LoadCompleted
        /// </summary>
        protected void OnLoadCompleted()
        {
            // Subscribers are checked before invoking, because invoking an event with no handlers
            // would throw. CreateEtats calls this at its end, so LoadCompleted fires after every
            // build: New, Load, refresh and client changes.
            if (LoadCompleted != null)
            {
                LoadCompleted(this, EventArgs.Empty);
            }
        }

        public void New()
        {
            // Builds the set without reading stored data, under the same lock as Load. The
            // dictionary must be empty, as after construction or Close; otherwise CreateEtats
            // throws on the first duplicate type.
            lock (loadLock)
            {
                CreateEtats();
            }
        }

        /// <summary>
        /// Charge les états via les DAOs
        /// </summary>
        public void Load()
        {
            // The steps run in a fixed order under the lock: read the data heap, read the row page
            // breaks, build the Etats, then call FinishLoad.
            lock (loadLock)
            {
                // Both stores are read before any Etat is built, so they already hold the
                // project's data when the Etats are created.
                reportDao.Load(reportDataHeap);
                reportDao.Load(rowPageBreakManager);
                // Needs an empty dictionary, so after an earlier New or Load, Close must run
                // first.
                CreateEtats();
                // Runs after CreateEtats has raised LoadCompleted, so LoadCompleted handlers
                // execute before the base class's FinishLoad.
                FinishLoad();
            }
        }

        /// <summary>
        /// Sauvegarde les états via les DAOs
        /// </summary>
        public void Save()
        {
            lock (loadLock)
            {
                // Only the data heap and the page breaks are written; the Etat objects are rebuilt
                // from templates on the next Load.
                reportDao.Save(reportDataHeap);
                reportDao.Save(rowPageBreakManager);
            }
        }

        /// <summary>
        /// Vide les états
        /// </summary>
        public void Close()
        {
            // The lock is held for the whole teardown, so New, Load or Save cannot run between its
            // steps.
            lock (loadLock)
            {
                // Stores are emptied first, then each Etat is disposed and the dictionary is
                // cleared, so no disposed Etat stays reachable through GetEtat.
                reportDataHeap.Clear();
                rowPageBreakManager.Clear();

                foreach (Etat etat in etats.Values)
                {
                    etat.Dispose();
                }
                etats.Clear();
                // The DAO is reset only after both stores and all Etats have been released.
                reportDao.Reset();
            }
        }

        /// <summary>
        /// Créale’ensemble des états du formulaire ZENBELIO.
        /// </summary>
        private void CreateEtats()
        {
            // Descriptors are gathered in a list and turned into Etats only afterwards. This lets
            // the two client-dependent notes be inserted at fixed positions, and lets dependencies
            // be resolved once every type exists.
            List<EtatDescriptor> etatDescriptors = new List<EtatDescriptor>();
            // Holds whichever stocks descriptor the conditional inside the list creates, so the
            // herd note can later be inserted right after it.
            EtatDescriptor stocks = null;
            // Holds the long-term debt note descriptor, the anchor after which the deferred
            // contributions note is inserted.
            EtatDescriptor dluDescriptor = null;

            // List order is build order: the main financial statements, the annex schedules, the
            // two notary documents, the complementary notes, then the fiscal statements. Each
            // descriptor names an embedded template, a Document type that must be unique in the
            // list, a new formulas provider and optional dependency types. IsEtat, IsAnnexe and
            // IsNote mark the group. WithExerciceTermine is set on the statements, annexes and
            // fiscal statements, but not on the Bilan, the notary documents or the notes.
            etatDescriptors.AddRange(new[]
            {
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.Resultats.htm", EtatTypes.Resultat, new ResultatsFormulasProvider().FormulasProvider, new List<Document>{EtatTypes.FraisVariables, EtatTypes.ChiffreAffaire, EtatTypes.FraisFixes, EtatTypes.FraisDeVente, EtatTypes.FraisFinanciers, EtatTypes.FraisExploitation, EtatTypes.FraisAdministratifs, EtatTypes.ResultatsLocatifs}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "R" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.ResultatEtendu.htm", EtatTypes.ResultatEtendu, new ResultatEtenduFormulasProvider().FormulasProvider, new List<Document> {EtatTypes.Resultat}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "RE" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.CapitalProprietaire.htm", EtatTypes.CapitalProprietaire, new CapitalProprietaireFormulasProvider().FormulasProvider, new List<Document> {EtatTypes.Resultat}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "CP" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.CapitalAssocies.htm", EtatTypes.CapitalAssocies, new CapitalAssociesFormulasProvider().FormulasProvider, new List<Document> {EtatTypes.Resultat}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "CA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.BNR.htm", EtatTypes.BNR, new BNRFormulasProvider().FormulasProvider, new List<Document> {EtatTypes.Resultat}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "BNR" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.ActifNet.htm", EtatTypes.EvolutionActifsNets, new EvolutionActifsNetsFormulasProvider().FormulasProvider, new List<Document> {EtatTypes.Resultat}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "EAN" },
                
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.Bilan.htm", EtatTypes.Bilan, new BilanFormulasProvider().FormulasProvider, new List<Document> {
                    EtatTypes.CapitalProprietaire, 
                    EtatTypes.BNR, 
                    EtatTypes.CapitalAssocies,
                    EtatTypes.EvolutionActifsNets,
                    NoteTypes.NC_Cumul_Autre_Element_Resultat_Etendu,
                    NoteTypes.NC_Dettes_Long_Terme,
                    NoteTypes.NC_Immobilisations_Corporelles,
                    NoteTypes.NC_Actifs_Financiers_Echeance,
                    NoteTypes.NC_Actifs_Financiers_Vente,
                    NoteTypes.NC_Actions_Categorie,
                    NoteTypes.NC_Capital_Actions,
                    NoteTypes.NC_Autres_Element_Actif,
                    NoteTypes.NC_Creances,
                    NoteTypes.NC_Effet_A_Recevoir,
                    NoteTypes.NC_Stocks,
                    NoteTypes.NC_Obligations_Contrats_Location_Acquisition,
                    NoteTypes.NC_Subventions_Reportees,
                    NoteTypes.NC_Principales_Conventions_Comptables,
                    NoteTypes.NC_Passif_Titre_Prestation_Constituees,
                    NoteTypes.NC_Eventualites,
                    NoteTypes.NC_Actifs_Financiers_Fins_Transaction,
                    NoteTypes.NC_Emprunt_Bancaire,
                    NoteTypes.NC_Apports_Reportes
                }) { IsEtat = true, Shortcut = "B" },
                
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.FluxTresorerie.htm", EtatTypes.FluxTresorerie, new FluxTresorerieFormulasProvider().FormulasProvider, new List<Document> {EtatTypes.Bilan, NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "FX" },

                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.ChiffreAffaire.htm", EtatTypes.ChiffreAffaire, new ChiffreAffaireFormulasProvider().FormulasProvider) { IsAnnexe = true, WithExerciceTermine = true, Shortcut = "Chif" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.FraisVariables.htm", EtatTypes.FraisVariables, new FraisVariablesFormulasProvider().FormulasProvider) { IsAnnexe = true, WithExerciceTermine = true, Shortcut = "FV" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.FraisFixes.htm", EtatTypes.FraisFixes, new FraisFixesFormulasProvider().FormulasProvider) { IsAnnexe = true, WithExerciceTermine = true, Shortcut = "FF" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.FraisDeVente.htm", EtatTypes.FraisDeVente, new FraisVenteFormulasProvider().FormulasProvider) { IsAnnexe = true, WithExerciceTermine = true, Shortcut = "FDV" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.FraisExploitation.htm", EtatTypes.FraisExploitation, new FraisExploitationFormulasProvider().FormulasProvider) { IsAnnexe = true, WithExerciceTermine = true, Shortcut = "FE" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.FraisAdministratifs.htm", EtatTypes.FraisAdministratifs, new FraisAdministratifsFormulasProvider().FormulasProvider) { IsAnnexe = true, WithExerciceTermine = true, Shortcut = "FA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.FraisFinanciers.htm", EtatTypes.FraisFinanciers, new FraisFinanciersFormulasProvider().FormulasProvider) { IsAnnexe = true, WithExerciceTermine = true, Shortcut = "FFin" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.ResultatsLocatifs.htm", EtatTypes.ResultatsLocatifs, new ResultatsLocatifsFormulasProvider().FormulasProvider) { IsAnnexe = true, WithExerciceTermine = true, Shortcut = "RLA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.DebiteursCrediteurs.htm", EtatTypes.DebiteursCrediteurs, new DebiteursCrediteursFormulasProvider().FormulasProvider) { IsAnnexe = true, WithExerciceTermine = true, Shortcut = "CC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.FaitsSaillants.htm", EtatTypes.FaitsSaillants, new FaitsSaillantsFormulasProvider().FormulasProvider) { IsAnnexe = true, WithExerciceTermine = true, Shortcut = "FS" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.DocumentsNotaire.htm", EtatTypes.DocumentsNotaire, new DocumentsNotaireFormulasProvider(false).FormulasProvider) { IsAnnexe = false, IsHideSeparator = true, WithExerciceTermine = false, Shortcut = "DN" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.DalteRio.DocumentsNotaire.htm", EtatTypes.DocumentsNotaireVide, new DocumentsNotaireFormulasProvider(true).FormulasProvider) { IsAnnexe = false, WithExerciceTermine = false, Shortcut = "DNV" },

                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Acquisition_Entreprise.htm", NoteTypes.NC_Acquisition_Entreprise, new NC_Acquisition_EntrepriseFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "AE" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Actifs_Financiers_Echeance.htm", NoteTypes.NC_Actifs_Financiers_Echeance, new NC_Actifs_Financiers_EcheanceFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "AFDE" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Actifs_Financiers_Fins_Transaction.htm", NoteTypes.NC_Actifs_Financiers_Fins_Transaction, new NC_Actifs_Financiers_Fins_TransactionFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "AFDFT" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Actifs_Financiers_Vente.htm", NoteTypes.NC_Actifs_Financiers_Vente, new NC_Actifs_Financiers_VenteFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "AFDV" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Actifs_Incorporels.htm", NoteTypes.NC_Actifs_Incorporels, new NC_Actifs_IncorporelsFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "AI" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Actions_Categorie.htm", NoteTypes.NC_Actions_Categorie, new NC_Actions_CategorieFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "AC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Additionnelle_3Col.htm", NoteTypes.NC_Additionnelle_3Col, new NC_Additionnelle_3ColFormulasProvider(NoteTypes.NC_Additionnelle_3Col).FormulasProvider) { IsNote = true,Shortcut = "NA1" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Additionnelle_3Col.htm", NoteTypes.NC_Additionnelle_3Col_2, new NC_Additionnelle_3ColFormulasProvider(NoteTypes.NC_Additionnelle_3Col_2).FormulasProvider) { IsNote = true,Shortcut = "NA2" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Additionnelle_3Col.htm", NoteTypes.NC_Additionnelle_3Col_3, new NC_Additionnelle_3ColFormulasProvider(NoteTypes.NC_Additionnelle_3Col_3).FormulasProvider) { IsNote = true, Shortcut = "NA5" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Additionnelle_5Col.htm", NoteTypes.NC_Additionnelle_5Col, new NC_Additionnelle_5ColFormulasProvider(NoteTypes.NC_Additionnelle_5Col).FormulasProvider) { IsNote = true,Shortcut = "NA3" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Additionnelle_5Col.htm", NoteTypes.NC_Additionnelle_5Col_2, new NC_Additionnelle_5ColFormulasProvider(NoteTypes.NC_Additionnelle_5Col_2).FormulasProvider) { IsNote = true,Shortcut = "NA4" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Additionnelle_Texte.htm", NoteTypes.NC_Additionnelle_Texte, new NC_Additionnelle_TexteFormulasProvider().FormulasProvider) { IsNote = true,Shortcut = "NA6" },

                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Additionnelle_5Col_Total.htm", NoteTypes.NC_Additionnelle_5Col_Total, new NC_Additionnelle_5Col_TotalFormulasProvider(NoteTypes.NC_Additionnelle_5Col_Total).FormulasProvider) { IsNote = true,Shortcut = "NC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Additionnelle_Double_5Col_Total.htm", NoteTypes.NC_Additionnelle_Double_5Col_Total, new NC_Additionnelle_Double_5Col_TotalFormulasProvider(NoteTypes.NC_Additionnelle_Double_5Col_Total).FormulasProvider) { IsNote = true,Shortcut = "NA7" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Aide_Gouvernementale.htm", NoteTypes.NC_Aide_Gouvernementale, new NC_Aide_GouvernementaleFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "AG" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Autres_Element_Actif.htm", NoteTypes.NC_Autres_Element_Actif, new NC_Autres_Element_ActifFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "AEA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Avances_Actionnaires.htm", NoteTypes.NC_Avances_Actionnaires, new NC_Avances_ActionnairesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "AA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Benefices_Non_Repartis.htm", NoteTypes.NC_Benefices_Non_Repartis, new NC_Benefices_Non_RepartisFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "BNRNC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Biens_Loue_Contrats_Location_Acquisition.htm", NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition, new NC_Biens_Loue_Contrats_Location_AcquisitionFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "BL" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Capital_Actions.htm", NoteTypes.NC_Capital_Actions, new NC_Capital_ActionsFormulasProvider(manualValueProvider).FormulasProvider) { IsNote = true, Shortcut = "CAN" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Changement_Denomination_Sociale.htm", NoteTypes.NC_Changement_Denomination_Sociale, new NC_Changement_Denomination_SocialeFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "CDS" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Chiffres_Exercice_Precedent.htm", NoteTypes.NC_Chiffres_Exercice_Precedent, new NC_Chiffres_Exercice_PrecedentFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "CEP" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Chiffres_Exercice_Precedent_Non_Verifie.htm", NoteTypes.NC_Chiffres_Exercice_Precedent_Non_Verifie, new NC_Chiffres_Exercice_Precedent_Non_VerifieFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "CEPNV" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Commissions_Nettes.htm", NoteTypes.NC_Commissions_Nettes, new NC_Commissions_NettesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "CN" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Continuite_Exploitation.htm", NoteTypes.NC_Continuite_Exploitation, new NC_Continuite_ExploitationFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "CE" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Creances.htm", NoteTypes.NC_Creances, new NC_CreancesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "CR" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Crediteurs.htm", NoteTypes.NC_Crediteurs, new NC_CrediteursFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "C" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Cumul_Autre_Element_Resultat_Etendu.htm", NoteTypes.NC_Cumul_Autre_Element_Resultat_Etendu, new NC_Cumul_Autre_Element_Resultat_EtenduFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "CAERE" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Dependance_Economique.htm", NoteTypes.NC_Dependance_Economique, new NC_Dependance_EconomiqueFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "DE" },
                dluDescriptor = new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Dettes_Long_Terme.htm", NoteTypes.NC_Dettes_Long_Terme, new NC_Dettes_Long_TermeFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "DLT" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Ecart_Acquisition.htm", NoteTypes.NC_Ecart_Acquisition, new NC_Ecart_AcquisitionFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "EA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Effet_A_Recevoir.htm", NoteTypes.NC_Effet_A_Recevoir, new NC_Effet_A_RecevoirFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "ER" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Emprunt_Bancaire.htm", NoteTypes.NC_Emprunt_Bancaire, new NC_Emprunt_BancaireFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "EB" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Engagements_Contractuels.htm", NoteTypes.NC_Engagements_Contractuels, new NC_Engagements_ContractuelsFormulasProvider().FormulasProvider, new List<Document>{EtatTypes.Bilan}) { IsNote = true, Shortcut = "EC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Evenements_Posterieurs_Bilan.htm", NoteTypes.NC_Evenements_Posterieurs_Bilan, new NC_Evenements_Posterieurs_BilanFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "EPB" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Eventualites.htm", NoteTypes.NC_Eventualites, new NC_EventualitesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "EV" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Flux_Tresorie.htm", NoteTypes.NC_Flux_Tresorie, new NC_Flux_TresorieFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "FT" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_FraisPayesAvance.htm", NoteTypes.NC_FraisPayesAvance, new NC_FraisPayesAvanceFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "FPA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Immobilisations_Corporelles.htm", NoteTypes.NC_Immobilisations_Corporelles, new NC_Immobilisations_CorporellesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "IC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Impact_Changement_Referentiel_Comptable.htm", NoteTypes.NC_Impact_Changement_Referentiel_Comptable, new NC_ImpactChangementReferentielComptable().FormulasProvider) { IsNote = true, Shortcut = "ICRC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Impot_Remboursable_Titre_Dividendes.htm", NoteTypes.NC_Impot_Remboursable_Titre_Dividendes, new NC_Impot_Remboursable_Titre_DividendesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "IRTD" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Impots_Sur_Benefices.htm", NoteTypes.NC_Impots_Sur_Benefices, new NC_Impots_Sur_BeneficesFormulasProvider().FormulasProvider, new List<Document>{EtatTypes.Fisc_Sommaire_Revenus}) { IsNote = true, Shortcut = "IB" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Actif_Passif_Impots_Futurs.htm", NoteTypes.NC_Actif_Passif_Impots_Futurs, new NC_Actif_Passif_Impots_FutursFormulaProvider().FormulasProvider) { IsNote = true, Shortcut = "AIF" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Instruments_Financiers.htm", NoteTypes.NC_Instruments_Financiers, new NC_Instruments_FinanciersFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "IF" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Insuffisances_Tresorie_Equivalents.htm", NoteTypes.NC_Insuffisances_Tresorie_Equivalents, new NC_Insuffisances_Tresorie_EquivalentsFormulasProvider().FormulasProvider, new List<Document>{EtatTypes.FluxTresorerie}) { IsNote = true, Shortcut = "TET" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Materiel_Destine_Location.htm", NoteTypes.NC_Materiel_Destine_Location, new NC_Materiel_Destine_LocationFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "MDL" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Modification_Conventions_Comptables.htm", NoteTypes.NC_Modification_Conventions_Comptables, new NC_Modification_Conventions_ComptablesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "MCC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Modification_Future_Conventions_Comptables.htm", NoteTypes.NC_Modification_Future_Conventions_Comptables, new NC_Modification_Future_Conventions_ComptablesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "MFC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Obligations_Contrats_Location_Acquisition.htm", NoteTypes.NC_Obligations_Contrats_Location_Acquisition, new NC_Obligations_Contrats_Location_AcquisitionFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "OCLA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Operations_Entre_Apparentes.htm", NoteTypes.NC_Operations_Entre_Apparentes, new NC_Operations_Entre_ApparentesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "OA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Operations_Entre_Apparentes_V2.htm", NoteTypes.NC_Operations_Entre_Apparentes_V2, new NC_Operations_Entre_Apparentes_V2FormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "OEA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Operations_Non_Monetaires.htm", NoteTypes.NC_Operations_Non_Monetaires, new NC_Operations_Non_MonetairesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "ONM" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Passif_Eventuel_Situation_Fiscale.htm", NoteTypes.NC_Passif_Eventuel_Situation_Fiscale, new NC_Passif_Eventuel_Situation_FiscaleFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "PE" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Passif_Titre_Prestation_Constituees.htm", NoteTypes.NC_Passif_Titre_Prestation_Constituees, new NC_Passif_Titre_Prestation_ConstitueesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "PPC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_PlacementsCoEntreprise.htm", NoteTypes.NC_PlacementsCoEntreprise, new NC_PlacementsCoEntrepriseFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "PC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_PlacementsFiliale.htm", NoteTypes.NC_PlacementsFiliale, new NC_PlacementsFilialeFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "PF" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_PlacementsSousInfluence.htm", NoteTypes.NC_PlacementsSousInfluence, new NC_PlacementsSousInfluenceFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "PS" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Placements.htm", NoteTypes.NC_Placements, new NC_PlacementsFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "P" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Placements_Temporaires.htm", NoteTypes.NC_Placements_Temporaires, new NC_Placements_TemporairesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "PT" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Principales_Conventions_Comptables.htm", NoteTypes.NC_Principales_Conventions_Comptables, new NC_Principales_Conventions_ComptablesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "PCC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Provisions_Garanties.htm", NoteTypes.NC_Provisions_Garanties, new NC_Provisions_GarantiesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "PG" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Redressement_Exercices_Anterieurs.htm", NoteTypes.NC_Redressement_Exercices_Anterieurs, new NC_Redressement_Exercices_AnterieursFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "REA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Revision_Estimations_Comptables.htm", NoteTypes.NC_Revision_Estimations_Comptables, new NC_Revision_Estimations_ComptablesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "REC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Regles_Comptables.htm", NoteTypes.NC_Regles_Comptables, new NC_Regles_ComptablesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "RC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Report_Pertes.htm", NoteTypes.NC_Report_Pertes, new NC_Report_PertesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "RP" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Status_Constitutifs_Nature_Activites.htm", NoteTypes.NC_Status_Constitutifs_Nature_Activites, new NC_Status_Constitutifs_Nature_ActivitesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "" },
                (this.entrepriseClientManager.EntrepriseClient.NatureActivites != NatureActivites.Agricole) ? stocks = new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Stocks.htm", NoteTypes.NC_Stocks, new NC_Stocks_FormulaProvider().FormulasProvider) { IsNote = true, Shortcut = "S" } : stocks = new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Stocks_agricoles.htm", NoteTypes.NC_Stocks, new NC_StocksAgricoleFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "S" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Subventions_Reportees.htm", NoteTypes.NC_Subventions_Reportees, new NC_Subventions_ReporteesFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "SR" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Variation_Elements_Hors_Caisse_Fond_Roulement.htm", NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement, new NC_Variation_Elements_Hors_Caisse_Fond_RoulementFormulasProvider().FormulasProvider) { IsNote = true, Shortcut = "VEHC" },

                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Disposition_Auto.htm", EtatTypes.Fisc_Disposition_Auto, new Fisc_Disposition_AutoFormulasProvider().FormulasProvider) { IsEtat = true, WithExerciceTermine = true, Shortcut = "BIA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Disposition_BIA.htm", EtatTypes.Fisc_Disposition_BIA, new Fisc_Disposition_BIAFormulasProvider().FormulasProvider) { IsEtat = true, WithExerciceTermine = true, Shortcut = "EDA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Etablissement_Revenu.htm", EtatTypes.Fisc_Etablissement_Revenu, new Fisc_Etablissement_RevenuFormulasProvider().FormulasProvider, new List<Document>{EtatTypes.Fisc_Sommaire_Revenus}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "ER" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Gain_Capital.htm", EtatTypes.Fisc_Gain_Capital, new Fisc_Gain_CapitalFormulasProvider().FormulasProvider) { IsEtat = true, WithExerciceTermine = true, Shortcut = "GC" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Gain_Capital_Residence.htm", EtatTypes.Fisc_Gain_Capital_Residence, new Fisc_Gain_Capital_ResidenceFormulasProvider().FormulasProvider) { IsEtat = true, WithExerciceTermine = true, Shortcut = "GCR" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Recup_Amortissement.htm", EtatTypes.Fisc_Recup_Amortissement, new Fisc_Recup_AmortissementFormulasProvider().FormulasProvider, new List<Document>{EtatTypes.Fisc_Cedule_Federale, EtatTypes.Fisc_Cedule_Provinciale}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "RA" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Recup_Amortissement_Location.htm", EtatTypes.Fisc_Recup_Amortissement_Location, new Fisc_Recup_Amortissement_LocationFormulasProvider().FormulasProvider, new List<Document>{EtatTypes.Fisc_Cedule_Federale_Location, EtatTypes.Fisc_Cedule_Provinciale_Location}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "RAL" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Sommaire_Revenus.htm", EtatTypes.Fisc_Sommaire_Revenus, new Fisc_Sommaire_RevenusFormulasProvider().FormulasProvider, new List<Document>{EtatTypes.FluxTresorerie, 
                                                                                                                                                                                                         EtatTypes.Fisc_Disposition_Auto, 
                                                                                                                                                                                                         EtatTypes.Fisc_Gain_Capital, 
                                                                                                                                                                                                         EtatTypes.Fisc_Disposition_BIA, 
                                                                                                                                                                                                         EtatTypes.Fisc_Recup_Amortissement, 
                                                                                                                                                                                                         EtatTypes.Fisc_Recup_Amortissement_Location, 
                                                                                                                                                                                                         EtatTypes.ResultatsLocatifs }) { IsEtat = true, WithExerciceTermine = true, Shortcut = "SRF" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Sommaire_Revenus_Location.htm", EtatTypes.Fisc_Sommaire_Revenus_Location, new Fisc_Sommaire_Revenus_LocationFormulasProvider().FormulasProvider, new List<Document>{EtatTypes.ResultatsLocatifs}) { IsEtat = true, WithExerciceTermine = true, Shortcut = "SRFL" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Cedule.htm", EtatTypes.Fisc_Cedule_Federale, new Fisc_CeduleFederalFormulaProvider().FormulasProvider) { IsEtat = true, WithExerciceTermine = true, Shortcut = "CFF" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Cedule.htm", EtatTypes.Fisc_Cedule_Provinciale, new Fisc_CeduleProvincialFormulaProvider().FormulasProvider) { IsEtat = true, WithExerciceTermine = true, Shortcut = "CFP" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Cedule.htm", EtatTypes.Fisc_Cedule_Federale_Location, new Fisc_CeduleFederalLocationFormulaProvider().FormulasProvider) { IsEtat = true, WithExerciceTermine = true, Shortcut = "CFFL" },
                new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.Fiscal.Fisc_Cedule.htm", EtatTypes.Fisc_Cedule_Provinciale_Location, new Fisc_CeduleProvincialLocationFormulaProvider().FormulasProvider) { IsEtat = true, WithExerciceTermine = true, Shortcut = "CFPL" },
            });

            // Building requires a current client: EntrepriseClient is dereferenced without a null
            // check here and in the stocks choice inside the list. For an agricultural client the
            // list already holds the agricultural stocks template under NC_Stocks, and the
            // breeding herd note is added as well.
            if (entrepriseClientManager.EntrepriseClient.NatureActivites == NatureActivites.Agricole)
            {
                // IndexOf finds the exact descriptor object held in stocks, since EtatDescriptor
                // keeps reference equality. If the stocks note sits at index k, the herd note goes
                // to k + 1 and every later descriptor moves down one place.
                int idx = etatDescriptors.IndexOf(stocks) + 1;
                etatDescriptors.Insert(idx, new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Troupeau_Reproducteur.htm", NoteTypes.NC_Troupeau_Reproducteur, new NC_Troupeau_ReproducteurFormulasProvider().FormulasProvider) {  IsNote = true, Shortcut = "TR" });
            }

            // Only a Societe_Commandite gets the deferred contributions note, although Bilan lists
            // NC_Apports_Reportes among its dependencies for every client.
            if (entrepriseClientManager.EntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Commandite)
            {
                // dluDescriptor is always in the list, so IndexOf never gives -1 here, and the
                // note is never inserted at the front by accident.
                int idx = etatDescriptors.IndexOf(dluDescriptor) + 1;
                // Unlike the others, this descriptor gets its dependency through the Dependencies
                // setter, which replaces the empty list the three-argument constructor created.
                etatDescriptors.Insert(idx, new EtatDescriptor("ZENBELIO.Core.Documents.Etats.Models.NotesComplementaires.NC_Apports_Reportes.htm", NoteTypes.NC_Apports_Reportes, new NC_Apports_ReportesProvider().FormulasProvider) { IsNote = true, Shortcut = "AR", Dependencies = new List<Document>{ EtatTypes.EvolutionActifsNets } });
            }

            // Templates are looked up in the executing assembly by the full manifest resource name
            // that each descriptor holds.
            Assembly assembly = Assembly.GetExecutingAssembly();
            foreach (EtatDescriptor etatInfo in etatDescriptors)
            {
                // GetManifestResourceStream returns null when no resource has that name, so a
                // mistyped template name reaches BuildEtat as a null stream instead of failing
                // here. The stream is disposed once the Etat is built. Several types share one
                // template, such as the notary document, the four Cedule schedules and the
                // additional-note layouts, and differ only by their provider.
                using (Stream resource = assembly.GetManifestResourceStream(etatInfo.File))
                {
                    // Every provider was created during this same call when the list was built, so
                    // each rebuild starts from new provider objects.
                    Etat etat = etatFactory.BuildEtat(resource, etatInfo.Provider, etatInfo.Type);
                    etat.IsAnnexe = etatInfo.IsAnnexe;
                    // The conditional yields the descriptor's own value in both branches; only the
                    // DN notary descriptor sets it to true.
                    etat.IsHideSeparator = etatInfo.IsHideSeparator ? etatInfo.IsHideSeparator : false;
                    etat.IsEtat = etatInfo.IsEtat;
                    etat.IsNote = etatInfo.IsNote;
                    // A null shortcut becomes an empty string. Shortcuts are not used as keys, so
                    // one text may appear on two descriptors, as ER does.
                    etat.Shortcut = etatInfo.Shortcut ?? string.Empty;
                    etat.WithExerciceTermine = etatInfo.WithExerciceTermine;
                    // Throws ArgumentException if the type is already present, whether from an
                    // earlier build that was not cleared or from two descriptors sharing a type.
                    etats.Add(etatInfo.Type, etat);
                }
            }

            // Dependencies are resolved in a second pass, after every Etat is in the dictionary,
            // because many point forward. Resultat depends on annex schedules listed after it, and
            // Bilan on notes listed much later; resolving them inside the first loop would turn
            // those into nulls.
            foreach (EtatDescriptor etatInfo in etatDescriptors)
            {
                // Each dependency type is mapped through GetEtat, so a type absent from this build
                // gives a null element instead of an exception. For example, for a client that is
                // not a Societe_Commandite, Bilan's list keeps a null where NC_Apports_Reportes
                // would be.
                GetEtat(etatInfo.Type).Dependencies = etatInfo.Dependencies.Select(this.GetEtat).ToList();
            }

            // Fires LoadCompleted at the end of every build, whichever path called it.
            OnLoadCompleted();
        }
        #endregion

        #region Etats modèles primaire
        /// <summary>
        /// Works in two phases. The first phase only reads: for each Etat it collects pairs of
        /// target cell and value, plus a list of cells to empty, reading each value at the moment
        /// of collection. The second phase writes all pairs and then empties the listed cells.
        /// Because every value is captured before any write, a cell that is both a source and a
        /// target passes on its old value, never one written earlier in the same run.
        /// </summary>
        public void DecalerAnnee()
        {
            // Cells to empty after every copy has been made; a cell may be both copied from and
            // emptied, because its value was already captured.
            List<Cell> cellsToDelete = new List<Cell>();

            // Pairs of target cell and the value it will receive; a Key may be null when a lookup
            // found nothing, and such pairs are skipped when applied.
            List<KeyValuePair<Cell, object>> keyValues = new List<KeyValuePair<Cell, object>>();

            // Every built Etat is visited. A few types get their own matching rules below, and all
            // others fall to the generic Courant/Precedent pass at the end.
            foreach (Document key in etats.Keys)
            {
                Etat etat = etats[key];
                // Invalidate is called on each Etat before any of its cells are read.
                etat.Invalidate();

                // Owner's capital: the new opening balance takes the closing balance, and
                // additional amounts move from the current column to the previous column when the
                // current cell is editable.
                if (key == EtatTypes.CapitalProprietaire)
                {
                    List<Cell> cellCourantDebut = new List<Cell>();
                    List<Cell> cellCourantFin = new List<Cell>();
                    List<Cell> cellCourantAdditionnel = new List<Cell>();
                    List<Cell> cellPrecedentAdditionnel = new List<Cell>();
                    // Rows are matched by text inside the row Id and cells by text inside the cell
                    // Id. Only cells with an Id are classified, and their rows are expected to
                    // have an Id, since row.Id is used without a null check.
                    foreach (Row row in etat.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            if (cell.Id != null)
                            {
                                if (row.Id.Contains("Solde Debut") && cell.Id.Contains("Courant"))
                                {
                                    cellCourantDebut.Add(cell);
                                }
                                else if (row.Id.Contains("Solde Fin") && cell.Id.Contains("Courant"))
                                {
                                    cellCourantFin.Add(cell);
                                }
                                else if (row.Id.Contains("Additionnel") && cell.Id.Contains("Courant"))
                                {
                                    // The current additional cell is always emptied, manual or
                                    // not, after its value has been captured.
                                    cellCourantAdditionnel.Add(cell);
                                    cellsToDelete.Add(cell);
                                }
                                else if (row.Id.Contains("Additionnel") && cell.Id.Contains("Precedent"))
                                {
                                    cellPrecedentAdditionnel.Add(cell);
                                }
                            }
                        }
                    }

                    // Cells are paired by position: the i-th current additional cell, when
                    // editable, gives its value to the i-th previous additional cell. Both lists
                    // fill in document order, and the previous list must be at least as long as
                    // the current one, or indexing throws.
                    for (int i = 0; i < cellCourantAdditionnel.Count; i++)
                    {
                        if (cellCourantAdditionnel.Count == 0)
                            continue;
                        if (cellCourantAdditionnel[i].IsEditable)
                            keyValues.Add(new KeyValuePair<Cell, object>(cellPrecedentAdditionnel[i], cellCourantAdditionnel[i].Value));
                    }

                    // The i-th current closing balance becomes the i-th current opening balance.
                    // For example, closing values 1200 and 800 in two columns become the opening
                    // values 1200 and 800; the closing cells themselves are not touched.
                    for (int i = 0; i < cellCourantFin.Count; i++)
                    {
                        keyValues.Add(new KeyValuePair<Cell, object>(cellCourantDebut[i], cellCourantFin[i].Value));
                    }
                }
                else if (key == EtatTypes.CapitalAssocies)
                {
                    // Partners' capital: the same opening-from-closing rule, matched on cells
                    // whose Id contains Associe, plus a Courant/Precedent pairing for the
                    // remaining cells.
                    List<Cell> cellCourantDebut = new List<Cell>();
                    List<Cell> cellCourantFin = new List<Cell>();
                    List<Cell> cellCourant = new List<Cell>();
                    List<Cell> cellPrecedent = new List<Cell>();
                    foreach (Row row in etat.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            // Cells without an Id are skipped, so a null Id never reaches the
                            // Contains calls below.
                            if (string.IsNullOrEmpty(cell.Id))
                                continue;

                            if (row.Id.Contains("Solde Debut") && cell.Id.Contains("Associe"))
                            {
                                cellCourantDebut.Add(cell);
                            }
                            else if (row.Id.Contains("Solde Fin") && cell.Id.Contains("Associe"))
                            {
                                cellCourantFin.Add(cell);
                            }
                            else
                            {
                                // Any cell not taken as a partner balance is scheduled for
                                // emptying when it is manual and its Id contains Associe; it may
                                // also be collected as a current or previous cell just below.
                                if (cell.Id.Contains("Associe") && cell.IsManual)
                                {
                                    cellsToDelete.Add(cell);
                                }
                                if (cell.Id.Contains("Courant"))
                                {
                                    cellCourant.Add(cell);
                                }
                                else if (cell.Id.Contains("Precedent"))
                                {
                                    cellPrecedent.Add(cell);
                                }
                            }
                        }
                    }

                    // Here the editable test is on the target previous cell, while the owner's
                    // capital branch tests the source. An empty previous list skips every step;
                    // otherwise the previous list must be at least as long as the current one.
                    for (int i = 0; i < cellCourant.Count; i++)
                    {
                        if (cellPrecedent.Count == 0)
                            continue;
                        if (cellPrecedent[i].IsEditable)
                            keyValues.Add(new KeyValuePair<Cell, object>(cellPrecedent[i], cellCourant[i].Value));
                    }

                    // Same closing-to-opening copy as for owner's capital, by position.
                    for (int i = 0; i < cellCourantFin.Count; i++)
                    {
                        keyValues.Add(new KeyValuePair<Cell, object>(cellCourantDebut[i], cellCourantFin[i].Value));
                    }
                }
                else if (key == EtatTypes.Fisc_Etablissement_Revenu)
                {
                    // Income establishment: the list names are the reverse of the rows they
                    // collect. cellPrecedent holds the partner cells of the Revenu Additionnel
                    // Courant row, and cellCourant holds those of the Revenu Additionnel Precedent
                    // row.
                    List<Cell> cellCourant = new List<Cell>();
                    List<Cell> cellPrecedent = new List<Cell>();

                    foreach (Row row in etat.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            if (string.IsNullOrEmpty(cell.Id))
                                continue;

                            if (row.Id.Contains("Revenu Additionnel Courant") && cell.Id.Contains("Associe"))
                            {
                                cellPrecedent.Add(cell);
                                // A manual cell in the current row is both a source and a cell to
                                // empty; its value is captured before emptying happens.
                                if (cell.IsManual)
                                {
                                    cellsToDelete.Add(cell);
                                }
                            }
                            else if (row.Id.Contains("Revenu Additionnel Precedent") && cell.Id.Contains("Associe"))
                            {
                                cellCourant.Add(cell);
                            }
                            else if (cell.Id.Contains("Associe") && cell.IsManual)
                            {
                                // Any other manual partner cell in this statement is emptied.
                                cellsToDelete.Add(cell);
                            }
                        }
                    }

                    // The net effect is that the i-th cell of the previous-year row receives the
                    // value of the i-th cell of the current-year row. For example, partner values
                    // 500 and 300 in the current row become 500 and 300 in the previous row, and
                    // the current cells are emptied if they were manual. The current-year row must
                    // hold at least as many partner cells as the previous-year row, or indexing
                    // throws.
                    for (int i = 0; i < cellCourant.Count; i++)
                    {
                        keyValues.Add(new KeyValuePair<Cell, object>(cellCourant[i], cellPrecedent[i].Value));
                    }
                }
                else
                {
                    // Income summary: six pairs of named cells are located, and the Federal and
                    // Provincial amounts of the addition rows feed the matching Deductions rows.
                    if (key == EtatTypes.Fisc_Sommaire_Revenus)
                    {
                        Cell courant1 = null;
                        Cell courant2 = null;
                        Cell courant3 = null;
                        Cell courant4 = null;
                        Cell courant5 = null;
                        Cell courant6 = null;

                        Cell precedent1 = null;
                        Cell precedent2 = null;
                        Cell precedent3 = null;
                        Cell precedent4 = null;
                        Cell precedent5 = null;
                        Cell precedent6 = null;

                        foreach (Row row in etat.Rows)
                        {
                            foreach (Cell cell in row.Cells)
                            {
                                if (string.IsNullOrEmpty(cell.Id))
                                    continue;

                                // The order of the tests matters: the Deductions variant of each
                                // row is tested before the plain or Ajouts variant, so a row whose
                                // Id holds both Deductions and Revenu additionnel becomes a
                                // target, not a source. If several rows match one test, the last
                                // match wins.
                                if (row.Id.Contains("Deductions") && row.Id.Contains("Revenu additionnel") && cell.Id.Contains("Federal"))
                                {
                                    precedent1 = cell;
                                }
                                else if (row.Id.Contains("Deductions") && row.Id.Contains("Revenu additionnel") && cell.Id.Contains("Provincial"))
                                {
                                    precedent2 = cell;
                                }
                                else if (row.Id.Contains("Revenu additionnel") && cell.Id.Contains("Federal"))
                                {
                                    courant1 = cell;
                                }
                                else if (row.Id.Contains("Revenu additionnel") && cell.Id.Contains("Provincial"))
                                {
                                    courant2 = cell;
                                }
                                else if (row.Id.Contains("Ajouts") && row.Id.Contains("Rajustement Stocks Facultatif") && cell.Id.Contains("Federal"))
                                {
                                    courant3 = cell;
                                }
                                else if (row.Id.Contains("Ajouts") && row.Id.Contains("Rajustement Stocks Facultatif") && cell.Id.Contains("Provincial"))
                                {
                                    courant4 = cell;
                                }
                                else if (row.Id.Contains("Deductions") && row.Id.Contains("Rajustement Stocks Facultatif") && cell.Id.Contains("Federal"))
                                {
                                    precedent3 = cell;
                                }
                                else if (row.Id.Contains("Deductions") && row.Id.Contains("Rajustement Stocks Facultatif") && cell.Id.Contains("Provincial"))
                                {
                                    precedent4 = cell;
                                }
                                else if (row.Id.Contains("Ajouts") && row.Id.Contains("Rajustement Stocks Obligatoire") && cell.Id.Contains("Federal"))
                                {
                                    courant5 = cell;
                                }
                                else if (row.Id.Contains("Ajouts") && row.Id.Contains("Rajustement Stocks Obligatoire") && cell.Id.Contains("Provincial"))
                                {
                                    courant6 = cell;
                                }
                                else if (row.Id.Contains("Deductions") && row.Id.Contains("Rajustement Stocks Obligatoire") && cell.Id.Contains("Federal"))
                                {
                                    precedent5 = cell;
                                }
                                else if (row.Id.Contains("Deductions") && row.Id.Contains("Rajustement Stocks Obligatoire") && cell.Id.Contains("Provincial"))
                                {
                                    precedent6 = cell;
                                }
                                else if (!string.IsNullOrEmpty(cell.Id))
                                {
                                    if (cell.Id.Contains("Federal") || cell.Id.Contains("Provincial"))
                                    {
                                        if (cell.IsManual)
                                        {
                                            cellsToDelete.Add(cell);
                                        }
                                    }
                                }
                            }
                        }

                        // Each source cell must have been found: a missing courant cell throws
                        // NullReferenceException on Value, while a missing precedent cell only
                        // makes a null key, which is skipped when applied.
                        keyValues.Add(new KeyValuePair<Cell, object>(precedent1, courant1.Value));
                        keyValues.Add(new KeyValuePair<Cell, object>(precedent2, courant2.Value));
                        keyValues.Add(new KeyValuePair<Cell, object>(precedent3, courant3.Value));
                        keyValues.Add(new KeyValuePair<Cell, object>(precedent4, courant4.Value));
                        keyValues.Add(new KeyValuePair<Cell, object>(precedent5, courant5.Value));
                        keyValues.Add(new KeyValuePair<Cell, object>(precedent6, courant6.Value));
                    }

                    // In this grouped case the seven fiscal statements copy nothing: their manual
                    // Federal or Provincial cells are emptied, and the continue skips every rule
                    // below, including the generic pass. Fisc_Sommaire_Revenus is not in this
                    // group and has no continue of its own, so it also reaches the generic pass.
                    if (key == EtatTypes.Fisc_Sommaire_Revenus_Location
                          || key == EtatTypes.Fisc_Recup_Amortissement_Location
                          || key == EtatTypes.Fisc_Recup_Amortissement
                          || key == EtatTypes.Fisc_Gain_Capital_Residence
                          || key == EtatTypes.Fisc_Gain_Capital
                          || key == EtatTypes.Fisc_Disposition_Auto
                          || key == EtatTypes.Fisc_Disposition_BIA) //Cas masse
                    {
                        foreach (Row row in etat.Rows)
                        {
                            foreach (Cell cell in row.Cells)
                            {
                                if (!string.IsNullOrEmpty(cell.Id))
                                {
                                    if (cell.Id.Contains("Federal") || cell.Id.Contains("Provincial"))
                                    {
                                        if (cell.IsManual)
                                        {
                                            cellsToDelete.Add(cell);
                                        }
                                    }
                                }
                            }
                        }
                        continue;
                    }

                    // Future income taxes: in each row whose Id contains Ligne, the cell whose Id
                    // is exactly Courant gives its value to the cell whose Id is exactly
                    // Precedent, and the current cell is emptied whether it is manual or not.
                    if (NoteTypes.NC_Actif_Passif_Impots_Futurs == key)
                    {
                        foreach (Row row in etat.Rows)
                        {
                            // Rows without an Id are skipped. With no continue after this block,
                            // this type also reaches the generic pass, which matches the same
                            // cells by Contains and may add the same pair a second time.
                            if (row.Id == null)
                                continue;

                            Cell courant = null, precedent = null;
                            foreach (Cell cell in row.Cells)
                            {
                                if (cell.Id == null)
                                    continue;

                                if (row.Id.Contains("Ligne") && cell.Id.Equals("Courant"))
                                    courant = cell;
                                if (row.Id.Contains("Ligne") && cell.Id.Equals("Precedent"))
                                    precedent = cell;
                            }

                            // A pair is added only when the row has both cells; a row with only
                            // one of them is left alone.
                            if (courant != null && precedent != null)
                            {
                                keyValues.Add(new KeyValuePair<Cell, object>(precedent, courant.Value));
                                cellsToDelete.Add(courant);
                            }
                        }
                    }

                    // Loss carryforward: Item rows shift up by one, each row taking the values of
                    // the row below it, and cells from the twentieth Federal cell onward are
                    // emptied.
                    if (NoteTypes.NC_Report_Pertes == key)
                    {
                        Cell precedentFederal1 = null, precedentProvincial1 = null, precedentFederal2 = null, precedentProvincial2 = null,
                             courantFederal1 = null, courantProvincial1 = null, courantFederal2 = null, courantProvincial2 = null;
                        // Counts Federal cells in Item rows. When the count reaches 20, that cell
                        // and the Provincial and Calcul cells met after it are scheduled for
                        // emptying. The count advances only on Federal cells, so it stays at 20
                        // until the next Federal cell.
                        int iterator = 0;
                        foreach (Row row in etat.Rows)
                        {
                            foreach (Cell cell in row.Cells)
                            {
                                if (string.IsNullOrEmpty(cell.Id)) continue;

                                // Within Item rows, the first cell of each of the four kinds
                                // becomes precedent and every later one becomes courant. row.Id is
                                // used without a null check, so rows that hold identified cells
                                // need an Id.
                                if (row.Id.Contains("Item") && cell.Id.Equals("Federal"))
                                {
                                    if (precedentFederal1 == null && courantFederal1 == null)
                                        precedentFederal1 = cell;
                                    else
                                        courantFederal1 = cell;

                                    if (++iterator == 20)
                                        cellsToDelete.Add(cell);
                                }
                                if (row.Id.Contains("Item") && cell.Id.Equals("Provincial"))
                                {
                                    if (precedentProvincial1 == null && courantProvincial1 == null)
                                        precedentProvincial1 = cell;
                                    else
                                        courantProvincial1 = cell;

                                    if (iterator == 20)
                                        cellsToDelete.Add(cell);
                                }
                                if (row.Id.Contains("Item") && cell.Id.Equals("Federal Calcul"))
                                {
                                    if (precedentFederal2 == null && courantFederal2 == null)
                                        precedentFederal2 = cell;
                                    else
                                        courantFederal2 = cell;

                                    if (iterator == 20)
                                        cellsToDelete.Add(cell);
                                }
                                if (row.Id.Contains("Item") && cell.Id.Equals("Provincial Calcul"))
                                {
                                    if (precedentProvincial2 == null && courantProvincial2 == null)
                                        precedentProvincial2 = cell;
                                    else
                                        courantProvincial2 = cell;

                                    if (iterator == 20)
                                        cellsToDelete.Add(cell);
                                }
                            }
                            // Once a row has supplied current cells, four pairs copy them into the
                            // previous row's cells, and the current cells become the targets for
                            // the next row. Example with three Item rows holding Federal 10, 20
                            // and 30: the first row only sets precedent, the second adds (row 1,
                            // 20), and the third adds (row 2, 30). After applying, the rows hold
                            // 20, 30 and 30, since values were captured before any write.
                            if (precedentFederal1 != null && courantFederal1 != null)
                            {
                                keyValues.Add(new KeyValuePair<Cell, object>(precedentFederal1, courantFederal1.Value));
                                // Each Item row is expected to hold all four kinds of cells;
                                // otherwise a null courant cell throws here, or a cell from an
                                // earlier row is reused.
                                keyValues.Add(new KeyValuePair<Cell, object>(precedentProvincial1, courantProvincial1.Value));
                                keyValues.Add(new KeyValuePair<Cell, object>(precedentFederal2, courantFederal2.Value));
                                keyValues.Add(new KeyValuePair<Cell, object>(precedentProvincial2, courantProvincial2.Value));

                                precedentFederal1 = courantFederal1;
                                precedentProvincial1 = courantProvincial1;
                                precedentFederal2 = courantFederal2;
                                precedentProvincial2 = courantProvincial2;
                            }
                        }
                    }

                    // Income taxes: the same row pairing as the generic pass, except that a manual
                    // current cell holding a Pourcentage is kept, so rates survive while amounts
                    // are emptied.
                    if (NoteTypes.NC_Impots_Sur_Benefices == key)
                    {
                        foreach (Row row in etat.Rows)
                        {
                            Cell courant = null;
                            Cell precedent = null;
                            foreach (Cell cell in row.Cells)
                            {
                                if (!string.IsNullOrEmpty(cell.Id))
                                {
                                    if (cell.Id.Contains("Courant"))
                                    {
                                        courant = cell;
                                    }
                                    if (cell.Id.Contains("Precedent"))
                                    {
                                        precedent = cell;
                                    }
                                }
                            }
                            if (courant != null)
                            {
                                if (precedent != null)
                                {
                                    if (precedent.IsEditable)
                                    {
                                        keyValues.Add(new KeyValuePair<Cell, object>(precedent, courant.Value));
                                    }
                                }
                                // A null value gives a null type, which never equals
                                // typeof(Pourcentage), so a manual current cell with no value is
                                // still emptied. For example, a manual cell holding a Pourcentage
                                // stays, while a manual cell holding an amount is emptied.
                                Type type = courant.Value != null ? courant.Value.GetType() : null;
                                if (!typeof(ZENBELIO.Data.Types.Pourcentage).Equals(type))
                                {
                                    if (courant.IsManual)
                                    {
                                        cellsToDelete.Add(courant);
                                    }
                                }
                            }
                        }
                        // Skips the generic pass, which would otherwise empty the Pourcentage
                        // cells kept above.
                        continue;
                    }

                    // Generic pass for every other type, and for the types above that have no
                    // continue. In each row, the last cell whose Id contains Courant and the last
                    // cell whose Id contains Precedent are taken; a cell whose Id contains both is
                    // taken as both.
                    foreach (Row row in etat.Rows)
                    {
                        Cell courant = null;
                        Cell precedent = null;
                        foreach (Cell cell in row.Cells)
                        {
                            if (!string.IsNullOrEmpty(cell.Id))
                            {
                                if (cell.Id.Contains("Courant"))
                                {
                                    courant = cell;
                                }
                                if (cell.Id.Contains("Precedent"))
                                {
                                    precedent = cell;
                                }
                            }
                        }
                        // Rows without a current cell are left unchanged. Otherwise the current
                        // value is copied into the previous cell when that cell is editable, and
                        // the current cell is emptied only when it was entered manually, so
                        // computed current values stay in place.
                        if (courant != null)
                        {
                            if (precedent != null)
                            {
                                if (precedent.IsEditable)
                                {
                                    keyValues.Add(new KeyValuePair<Cell, object>(precedent, courant.Value));
                                }
                            }

                            if (courant.IsManual)
                            {
                                cellsToDelete.Add(courant);
                            }
                        }
                    }
                }
            }
            // Second phase: each target is first emptied with DeleteValue and then given the
            // captured value; null targets from unmatched lookups are skipped.
            keyValues.ForEach(keyValue =>
            {
                if (keyValue.Key == null)
                    return;

                keyValue.Key.DeleteValue();
                keyValue.Key.Value = keyValue.Value;
            });
            // Emptying runs after every copy, so a cell that is a source and also scheduled for
            // emptying has already passed on its value, and a cell that is both a target and in
            // this list ends up empty.
            cellsToDelete.ForEach(c => c.DeleteValue());
        }
        #endregion

        #region EtatDescriptor

        /// <summary>
        /// Describes one Etat to build: embedded template name, Document type used as the
        /// dictionary key, formulas provider, display flags, shortcut and the types it depends on.
        /// Descriptors live only for one CreateEtats call.
        /// </summary>
        private class EtatDescriptor
        {
            /// <summary>
            /// Full manifest resource name of the .htm template; several descriptors may share one.
            /// </summary>
            public readonly String File;
            /// <summary>
            /// Key in the etats dictionary, and must be unique within one build.
            /// </summary>
            public readonly Document Type;
            public readonly FormulasProvider Provider;
            public bool IsEtat { get; set; }
            public bool IsHideSeparator { get; set; }
            public bool IsAnnexe { get; set; }
            public bool IsNote { get; set; }
            public bool WithExerciceTermine { get; set; }
            public string Shortcut { get; set; }
            /// <summary>
            /// Types resolved through GetEtat after all Etats are built; it must not be null,
            /// because CreateEtats calls Select on it.
            /// </summary>
            public IList<Document> Dependencies { get; set; }

            /// <summary>
            /// The shorter form has no dependencies: it chains to the full constructor with a new
            /// empty list, so Dependencies is never null unless it is set afterwards.
            /// </summary>
            public EtatDescriptor(String @file, Document type, FormulasProvider provider) : this(@file, type, provider, new List<Document>()) { }

            /// <summary>
            /// The given dependency list is stored as is and is not copied.
            /// </summary>
            public EtatDescriptor(String @file, Document type, FormulasProvider provider, List<Document> dependencies)
            {
                File = @file;
                Type = type;
                Provider = provider;
                Dependencies = dependencies;
            }
        }

        #endregion
    }
}
