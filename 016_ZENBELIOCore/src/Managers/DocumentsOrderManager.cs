/*
 * Keeps the display order of the financial-statement notes and a fixed list of annexes, and gives
 * each activated document its printed number. New() rebuilds the default order from GetNotes().
 * Load() reads a saved order through the DAO, repairs it against the current note list and appends
 * client-specific notes. Save() writes the order back. Every rebuild ends in InitializeNotes(),
 * which turns the raw DocumentOrder list into the OrderedNotes view. Changes to the client's legal
 * entity or activity, and refresh requests from the etats manager, reset the order to the default
 * through New().
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Data.Dao.Report;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Core.Managers
{
    /// <summary>
    /// New, Load, Save and Close take _loadLock. GetDocumentNumber and the numbering helpers read
    /// without it and only pass through WaitLoaded.
    /// </summary>
    public class DocumentsOrderManager : ManagerBase, IDocumentsOrderManager
    {
        #region Constructors

        /// <summary>
        /// All three dependencies are required. Each missing one throws ArgumentNullException,
        /// checked in the order etats manager, client manager, DAO.
        /// </summary>
        public DocumentsOrderManager(INotesOrderDao notesOrderDao,
            IEtatsManager etatsManager,
            IEntrepriseClientManager entrepriseClientManager)
        {
            if(etatsManager == null)
            {
                throw new ArgumentNullException(@"etatsManager");
            }

            if(entrepriseClientManager == null)
            {
                throw new ArgumentNullException(@"entrepriseClientManager");
            }

            if(notesOrderDao == null)
            {
                throw new ArgumentNullException(@"notesOrderDao");
            }

            _entrepriseClientManager = entrepriseClientManager;
            // When this subscription fires it attaches to the client object that is current at
            // that moment, so later legal-entity or activity edits reach this manager.
            _entrepriseClientManager.EntrepriseClientChanged += entrepriseClientManager_EntrepriseClientChanged;

            _notesOrderDao = notesOrderDao;
            _etatsManager = etatsManager;
            // A refresh request from the etats manager discards any custom order and rebuilds the
            // defaults.
            _etatsManager.RefreshEtatsRequested += EtatsManager_RefreshEtatsRequested;

            _notesOrder = new List<DocumentOrder>();

            _annexes = new List<Document>();

            // Fills the collections right away, so OrderedNotes holds the default order, or null
            // if no client is loaded yet.
            New();
        }

        /// <summary>
        /// Does nothing when the client has been closed, because there is then no object to attach
        /// to.
        /// </summary>
        void entrepriseClientManager_EntrepriseClientChanged(object sender, EventArgs e)
        {
            if (_entrepriseClientManager.EntrepriseClient != null)
            {
                _entrepriseClientManager.EntrepriseClient.NatureActivitesChanged += EntrepriseClient_NatureActivitesChanged;                
                _entrepriseClientManager.EntrepriseClient.EntiteJuridiqueChanged += EntrepriseClient_EntiteJuridiqueChanged;                
            }
        }

        /// <summary>
        /// A legal-entity change can add or remove the OSBL-only note in GetNotes(), so the order
        /// is rebuilt from scratch.
        /// </summary>
        void EntrepriseClient_EntiteJuridiqueChanged(object sender, EventArgs e)
        {
            New();
        }

        /// <summary>
        /// An activity change can add or remove the agricultural herd note, so the order is rebuilt
        /// from scratch.
        /// </summary>
        void EntrepriseClient_NatureActivitesChanged(object sender, EventArgs e)
        {
            New();
        }

        void EtatsManager_RefreshEtatsRequested(object sender, EventArgs e)
        {
            New();
        }
    
        #endregion

        #region IManager implementation

        /// <summary>
        /// Resets the notes to the default sequence numbered 0..n-1, resets the annexes and
        /// rebuilds OrderedNotes under the load lock.
        /// </summary>
        public void New()
        {
            lock(_loadLock)
            {
                _notesOrder.Clear();
                // Each note's order is its index in GetNotes(). For an agricultural client the
                // herd note therefore sits right after NC_Stocks.
                _notesOrder.AddRange(GetNotes().Select((n, i) => new DocumentOrder { Document = n, Order = i }));

                _annexes.Clear();
                // Annex letters follow this list's position. With ten entries, numbering can reach
                // at most 'J'.
                _annexes.AddRange(new[]
                {
                    EtatTypes.ChiffreAffaire,
                    EtatTypes.FraisVariables,
                    EtatTypes.FraisFixes,
                    EtatTypes.FraisDeVente,
                        EtatTypes.FraisExploitation,
                        EtatTypes.FraisAdministratifs,
                        EtatTypes.FraisFinanciers,
                    EtatTypes.ResultatsLocatifs,
                    EtatTypes.DebiteursCrediteurs,
                    EtatTypes.FaitsSaillants
                });

                InitializeNotes();
            }
        }

        /// <summary>
        /// Builds the order from the saved file, then patches it so that notes added to GetNotes()
        /// after the file was written, and notes required by the client's type, are present.
        /// </summary>
        public void Load()
        {
            lock(_loadLock)
            {
                _notesOrder.Clear();
                // The DAO receives the current expected note list together with the request for
                // the saved order.
                _notesOrder.AddRange(_notesOrderDao.Load(GetNotes()));

                if (_notesOrder.Count == 0)
                {
                    // An empty result, such as when no order was ever saved, falls back to the
                    // same default numbering as New().
                    _notesOrder.AddRange(GetNotes().Select((n, i) => new DocumentOrder { Document = n, Order = i }));
                }
                else if (_notesOrder.Count != GetNotes().Count())
                {
                    // CAS BACKWARD COMPATIBILITY: Le fichier des notes est plus vieux que celui actuel que dans le logiciel

                    // Add additionnelle 3 col 3, si pas présent.
                    if (_notesOrder.Where(n => n.Document == NoteTypes.NC_Additionnelle_3Col_3).Count() == 0)
                    {
                        // Appending with Order = Count places the note last, as long as the saved
                        // orders run 0..n-1, which is what Save writes.
                        _notesOrder.Add(
                            new DocumentOrder
                                {
                                    Document = NoteTypes.NC_Additionnelle_3Col_3,
                                    Order = _notesOrder.Count
                                });
                    }

                    // Ajouter impot futur, si pas présent.
                    if (_notesOrder.Where(n => n.Document == NoteTypes.NC_Actif_Passif_Impots_Futurs).Count() == 0)
                    {
                        // Inserts the deferred-tax note right after NC_Impots_Sur_Benefices. For
                        // example, if that note has order 7, every entry above 7 moves up by one
                        // and the new note takes 8.
                        var noteImpotBenefices = _notesOrder.FirstOrDefault(n => n.Document == NoteTypes.NC_Impots_Sur_Benefices);
                        var notesTmp = _notesOrder.Where(no => no.Order <= noteImpotBenefices.Order).ToArray();

                        var noteTmp = _notesOrder.Where(no => no.Order > noteImpotBenefices.Order).ToArray();
                        for (var i = 0; i < noteTmp.Length; i++)
                        {
                            // Shifting the later entries first frees the slot just after the
                            // income-tax note, so no two entries share an order.
                            noteTmp[i].Order = noteTmp[i].Order + 1;
                        }

                        var noteImpotFutur = new DocumentOrder { Document = NoteTypes.NC_Actif_Passif_Impots_Futurs, Order = noteImpotBenefices.Order + 1 };

                        // The list is rebuilt in order-sorted segments. InitializeNotes sorts by
                        // Order anyway, so Order alone decides the final sequence.
                        _notesOrder.Clear();
                        _notesOrder.AddRange(notesTmp);
                        _notesOrder.Add(noteImpotFutur);
                        _notesOrder.AddRange(noteTmp);
                    }
                }

                // Liste des notes limité par rapport au type de compagnie.
                if (_entrepriseClientManager.EntrepriseClient != null &&
                    _entrepriseClientManager.EntrepriseClient.NatureActivites == NatureActivites.Agricole)
                {
                    // Saved files can predate the herd note or a switch to agricultural activity.
                    // The note is appended at the end rather than after NC_Stocks.
                    if (_notesOrder.Where(n => n.Document == NoteTypes.NC_Troupeau_Reproducteur).Count() == 0)
                    {
                        _notesOrder.Add(
                            new DocumentOrder
                            {
                                Document = NoteTypes.NC_Troupeau_Reproducteur,
                                Order = _notesOrder.Count
                            });
                    }
                }

                // The OSBL note is appended last here. GetNotes() instead places it after
                // NC_Dettes_Long_Terme.
                if (_entrepriseClientManager.EntrepriseClient != null &&
                    _entrepriseClientManager.EntrepriseClient.EntiteJuridique == EntiteJuridique.OSBL)
                {
                    if (_notesOrder.Where(n => n.Document == NoteTypes.NC_Apports_Reportes).Count() == 0)
                    {
                        _notesOrder.Add(
                            new DocumentOrder
                            {
                                Document = NoteTypes.NC_Apports_Reportes,
                                Order = _notesOrder.Count
                            });
                    }
                }

                // FinishLoad is reached only from Load, after OrderedNotes has been rebuilt from
                // the patched list.
                InitializeNotes();
                FinishLoad();
            }
        }

        /// <summary>
        /// Does nothing when OrderedNotes is null, which is the case when no client is loaded.
        /// </summary>
        public void Save()
        {
            lock(_loadLock)
            {
                if (this.OrderedNotes != null)
                {
                    // Orders are rewritten from the position in the sorted view, so gaps or
                    // duplicate values in memory are saved as a clean 0..n-1 sequence.
                    _notesOrderDao.Save(this.OrderedNotes.Select((n, i) => new DocumentOrder { Document = n.Document, Order = i }));
                }
            }
        }

        /// <summary>
        /// Empties the order. OrderedNotes becomes an empty view while a client still exists, or
        /// null otherwise.
        /// </summary>
        public void Close()
        {
            lock(_loadLock)
            {
                _notesOrder.Clear();
                InitializeNotes();
            }
        }

        #endregion

        #region IDocumentsOrderManager implementation

        /// <summary>
        /// Null whenever InitializeNotes ran with no client loaded.
        /// </summary>
        public OrderedDocuments OrderedNotes
        {
            get
            {
                WaitLoaded();
                return _orderedNotes;
            }
        }

        /// <summary>
        /// Returns a 1-based number for a note, a letter for an annex, and an empty string for an
        /// inactive or unknown document. Notes are checked before annexes.
        /// </summary>
        public string GetDocumentNumber(Document document)
        {
            WaitLoaded();

            if (!IsDocumentActivated(document))
            {
                return String.Empty;
            }

            if (this.OrderedNotes.Contains(document))
            {
                return GetNotesNumber(document);
            }

            if (_annexes.Contains(document))
            {
                return GetAnnexeNumber(document);
            }

            return String.Empty;
        }

        #endregion
        
        #region Private Methods

        private string GetAnnexeNumber(Document document)
        {
            // The letter counts only the activated annexes before the document. For example, if
            // ChiffreAffaire is inactive and FraisVariables is active, FraisFixes gets 'A' + 1 =
            // 'B'.
            return ((char) ('A' + _annexes.TakeWhile(d => d != document).Count(IsDocumentActivated))).ToString();
        }

        private string GetNotesNumber(Document document)
        {
            // Inactive notes are skipped in the count. With notes X (active), Y (inactive) and Z
            // (active), Z gets 1 + 1 = "2".
            return (1 + this.OrderedNotes.TakeWhile(d => d.Document != document).Where(d => IsDocumentActivated(d.Document)).Count()).ToString();
        }

        /// <summary>
        /// A document with no etat counts as not activated.
        /// </summary>
        public bool IsDocumentActivated(Document document)
        {
            WaitLoaded();
            var etat = _etatsManager.GetEtat(document);
            return etat != null && etat.Activated;
        }

        private void InitializeNotes()
        {
            // The sequence is sorted by Order and each note is paired with its current etat from
            // the etats manager. Without a client, the view is null.
            _orderedNotes = _entrepriseClientManager.EntrepriseClient != null ?
                new OrderedDocuments(NoteTypes.NotesComplementaires, _notesOrder.OrderBy(n => n.Order).Select(n => new DocumentEtat { Document = n.Document, Etat = _etatsManager.GetEtat(n.Document) })) : null;
        }

        /// <summary>
        /// Returns the full note list for the current client. The count of this list is what Load
        /// compares against to detect an older saved file.
        /// </summary>
        private IEnumerable<Document> GetNotes()
        {
            var retour = new List<Document> {
                NoteTypes.NC_Status_Constitutifs_Nature_Activites,
                NoteTypes.NC_Changement_Denomination_Sociale,
                NoteTypes.NC_Continuite_Exploitation,
                NoteTypes.NC_Regles_Comptables,
                NoteTypes.NC_Principales_Conventions_Comptables,
                NoteTypes.NC_Impact_Changement_Referentiel_Comptable,
                NoteTypes.NC_Flux_Tresorie,
                NoteTypes.NC_Impots_Sur_Benefices,
                NoteTypes.NC_Actif_Passif_Impots_Futurs,
                NoteTypes.NC_Operations_Entre_Apparentes,
                NoteTypes.NC_Modification_Conventions_Comptables,
                NoteTypes.NC_Modification_Future_Conventions_Comptables,
                NoteTypes.NC_Acquisition_Entreprise,
                NoteTypes.NC_Redressement_Exercices_Anterieurs,
                NoteTypes.NC_Revision_Estimations_Comptables,
                NoteTypes.NC_Impot_Remboursable_Titre_Dividendes,
                NoteTypes.NC_Benefices_Non_Repartis,
                NoteTypes.NC_Placements_Temporaires,
                NoteTypes.NC_Creances,
                NoteTypes.NC_Stocks,
                NoteTypes.NC_Avances_Actionnaires,
                NoteTypes.NC_FraisPayesAvance,
                NoteTypes.NC_PlacementsFiliale,
                NoteTypes.NC_PlacementsCoEntreprise,
                NoteTypes.NC_PlacementsSousInfluence,
                NoteTypes.NC_Placements,
                NoteTypes.NC_Materiel_Destine_Location,
                NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition,
                NoteTypes.NC_Immobilisations_Corporelles,
                NoteTypes.NC_Ecart_Acquisition,
                NoteTypes.NC_Actifs_Incorporels,
                NoteTypes.NC_Autres_Element_Actif,
                NoteTypes.NC_Emprunt_Bancaire,
                NoteTypes.NC_Crediteurs,
                NoteTypes.NC_Obligations_Contrats_Location_Acquisition,
                NoteTypes.NC_Dettes_Long_Terme,
                NoteTypes.NC_Actions_Categorie,
                NoteTypes.NC_Provisions_Garanties,
                NoteTypes.NC_Passif_Titre_Prestation_Constituees,
                NoteTypes.NC_Capital_Actions,
                NoteTypes.NC_Eventualites,
                NoteTypes.NC_Engagements_Contractuels,
                NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement,
                NoteTypes.NC_Insuffisances_Tresorie_Equivalents,
                NoteTypes.NC_Report_Pertes,
                NoteTypes.NC_Operations_Entre_Apparentes_V2,
                NoteTypes.NC_Dependance_Economique,
                NoteTypes.NC_Instruments_Financiers,
                NoteTypes.NC_Evenements_Posterieurs_Bilan,
                NoteTypes.NC_Operations_Non_Monetaires,
                NoteTypes.NC_Chiffres_Exercice_Precedent,
                NoteTypes.NC_Chiffres_Exercice_Precedent_Non_Verifie,
                NoteTypes.NC_Passif_Eventuel_Situation_Fiscale,
                NoteTypes.NC_Aide_Gouvernementale,
                NoteTypes.NC_Cumul_Autre_Element_Resultat_Etendu,
                NoteTypes.NC_Actifs_Financiers_Fins_Transaction,
                NoteTypes.NC_Effet_A_Recevoir,
                NoteTypes.NC_Actifs_Financiers_Echeance,
                NoteTypes.NC_Actifs_Financiers_Vente,
                NoteTypes.NC_Additionnelle_3Col,
                NoteTypes.NC_Additionnelle_3Col_2,
                NoteTypes.NC_Additionnelle_3Col_3,
                NoteTypes.NC_Additionnelle_5Col,
                NoteTypes.NC_Additionnelle_5Col_2,
                NoteTypes.NC_Commissions_Nettes,
                NoteTypes.NC_Subventions_Reportees,
                NoteTypes.NC_Additionnelle_5Col_Total,
                NoteTypes.NC_Additionnelle_Double_5Col_Total
            };

            // Liste des notes limité par rapport au type de compagnie.
            if (_entrepriseClientManager.EntrepriseClient != null &&
                _entrepriseClientManager.EntrepriseClient.NatureActivites == NatureActivites.Agricole)
            {
                // Agricultural clients get the herd note right after inventories.
                retour.Insert(retour.IndexOf(NoteTypes.NC_Stocks) + 1, NoteTypes.NC_Troupeau_Reproducteur);   
            }

            if (_entrepriseClientManager.EntrepriseClient != null &&
                _entrepriseClientManager.EntrepriseClient.EntiteJuridique == EntiteJuridique.OSBL)
            {
                // OSBL clients get the deferred-contributions note right after long-term debt.
                retour.Insert(retour.IndexOf(NoteTypes.NC_Dettes_Long_Terme) + 1, NoteTypes.NC_Apports_Reportes);
            }

            return retour;
        }

        #endregion

        #region Private Members

        private readonly INotesOrderDao _notesOrderDao;
        /// <summary>
        /// Raw note/order pairs. Their list position can be out of order, because OrderedNotes
        /// sorts them.
        /// </summary>
        private readonly List<DocumentOrder> _notesOrder;
        /// <summary>
        /// Fixed annex sequence, filled only by New(). Load and Close leave it as it is.
        /// </summary>
        private readonly List<Document> _annexes;
        private readonly IEtatsManager _etatsManager;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        /// <summary>
        /// Sorted view rebuilt by InitializeNotes. It is the source for Save and for note
        /// numbering.
        /// </summary>
        private OrderedDocuments _orderedNotes;
        /// <summary>
        /// Serializes New, Load, Save and Close, which can also be triggered from event handlers.
        /// </summary>
        private readonly object _loadLock = new object();

        #endregion
    }
}
