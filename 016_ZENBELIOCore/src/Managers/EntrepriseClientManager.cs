/*
 * Holds the single client record of the open dossier, stored and fetched by the DAO under one
 * fixed Guid, along with the list of persons and the current and previous periods. New() builds a
 * default client over the active and previous calendar years. Load() reads persons and the client
 * back, and Close() drops them. Each of these raises EntrepriseClientChanged after releasing the
 * lock so that dependent managers can rebuild. The mandate's accounting-type change is relayed as
 * TypeComptabiliteChanged. The nested providers expose persons and periods to other components and
 * wait for loading before each read.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Commons;
using ZENBELIO.Core;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Documents;
using Commons.Serialization.DAO;

namespace ZENBELIO.Core.Managers
{
    public class EntrepriseClientManager : ManagerBase, IEntrepriseClientManager, IManagerBase, ITypeComptabiliteProvider, IEntrepriseClientProvider, IEntiteJuridiqueProvider
    {
        /// <summary>
        /// An in-memory person list that raises ProviderValuesChanged after every change. Add,
        /// Remove and Clear wait for the manager to finish loading first.
        /// </summary>
        private class ClientPersonneProvider : IPersonneProvider
        {
            private readonly EntrepriseClientManager _manager;
            private readonly List<IPersonne> _items;

            public IEnumerable<IPersonne> Values
            {
                get
                {
                    _manager.WaitLoaded();
                    return _items;
                }
            }

            public void Add(IPersonne item)
            {
                _manager.WaitLoaded();

                _items.Add(item);
                ProviderValuesChanged.Raise(this);
            }

            public void Remove(IPersonne item)
            {
                _manager.WaitLoaded();

                // The event is raised even when the item was not in the list.
                _items.Remove(item);
                ProviderValuesChanged.Raise(this);
            }

            public event EventHandler ProviderValuesChanged;

            public void Clear()
            {
                _manager.WaitLoaded();

                _items.Clear();
                ProviderValuesChanged.Raise(this);
            }

            /// <summary>
            /// Skips WaitLoaded because Load calls it under the lock before FinishLoad. Existing
            /// items are kept, so persons pile up unless Close cleared them first.
            /// </summary>
            internal void AddRange(IEnumerable<IPersonne> values)
            {
                _items.AddRange(values);
                ProviderValuesChanged.Raise(this);
            }

            public ClientPersonneProvider(EntrepriseClientManager manager)
            {
                if (manager == null)
                {
                    throw new ArgumentNullException("manager");
                }

                _manager = manager;
                _items = new List<IPersonne>();
            }
        }

        /// <summary>
        /// Reads through to the current client's periods. With no client it returns null periods
        /// and false flags.
        /// </summary>
        private class ClientPeriodeProvider : IPeriodeProvider
        {
            private readonly EntrepriseClientManager _manager;

            public ClientPeriodeProvider(EntrepriseClientManager entrepriseClientManager)
            {
                if (entrepriseClientManager == null)
                {
                    throw new ArgumentNullException("entrepriseClientManager");
                }

                _manager = entrepriseClientManager;
            }

            public Periode PeriodeCourante
            {
                get
                {
                    _manager.WaitLoaded();
                    return _manager.EntrepriseClient == null ? null : _manager.EntrepriseClient.Periodes.Courant;
                }
            }

            public Periode PeriodePrecedente
            {
                get
                {
                    _manager.WaitLoaded();
                    return _manager.EntrepriseClient == null ? null : _manager.EntrepriseClient.Periodes.Precedent;
                }
            }

            public bool AnneeFiscaleUnique
            {
                get
                {
                    _manager.WaitLoaded();
                    return _manager.EntrepriseClient == null ? false : _manager.EntrepriseClient.Periodes.AnneeFiscaleUnique;
                }
            }

            public bool AnneeFlottante
            {
                get
                {
                    _manager.WaitLoaded();
                    return _manager.EntrepriseClient == null ? false : _manager.EntrepriseClient.Periodes.AnneeFlottante;
                }
            }
        }
        
        public event EventHandler EntrepriseClientChanged;
        
        #region IEntrepriseClientManager implementation

        public IEntrepriseClient EntrepriseClient
        {
            get
            {
                WaitLoaded();
                return _entrepriseClient;
            }
        }

        #endregion

        #region EntrepriseClient

        public IPersonneProvider PersonneProvider
        {
            get
            {
                return _personneProvider;
            }
        }

        #endregion

        public IPeriodeProvider PeriodeProvider
        {
            get
            {
                return _periodeProvider;
            }
        }

        public bool GestionClientPluginLoaded
        {
            get;
            set;
        }

        /// <summary>
        /// Falls back to Balance_Verification when no client is loaded. Otherwise it reads the
        /// mandate of the current client.
        /// </summary>
        public TypeComptabilite TypeComptabilite
        {
            get
            {
                WaitLoaded();
                return EntrepriseClient == null ? TypeComptabilite.Balance_Verification : EntrepriseClient.Mandat.TypeComptabilite;
            }
        }

        public event EventHandler TypeComptabiliteChanged;

        private readonly object _loadLock = new object();

        #region Constructors

        /// <summary>
        /// Every dependency is required. The active-year provider supplies the years used for the
        /// default and clamped periods.
        /// </summary>
        public EntrepriseClientManager(IEntrepriseClientDao entrepriseClientDao,
                                       IPersonneDao personneDao,
                                       IDocumentsProvider documentProvider,
                                       IActiveYearProvider activeYearProvider)
        {
            if (entrepriseClientDao == null)
            {
                throw new ArgumentNullException("entrepriseClientDao");
            }

            if (personneDao == null)
            {
                throw new ArgumentNullException("personneDao");
            }

            if(documentProvider == null)
            {
                throw new ArgumentNullException("documentProvider");
            }

            if (activeYearProvider == null)
            {
                throw new ArgumentNullException("activeYearProvider");
            }

            this.activeYearProvider = activeYearProvider;

            _entrepriseClientDao = entrepriseClientDao;
            _documentProvider = documentProvider;
            _personneDao = personneDao;

            // The providers hold a reference back to this manager so that they can call
            // WaitLoaded.
            _personneProvider = new ClientPersonneProvider(this);
            _periodeProvider = new ClientPeriodeProvider(this);
        }

        /// <summary>
        /// Detaches from the mandate event if a client is still loaded when the object is
        /// finalized.
        /// </summary>
        ~EntrepriseClientManager()
        {
            if(EntrepriseClient != null)
            {
                EntrepriseClient.Mandat.TypeComptabiliteChanged -= Mandat_TypeComptabiliteChanged;
            }
        }

        #endregion

        #region IManager implementation

        public event EventHandler NewDossierCreated;

        public bool IsNew
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates a blank client set to the default legal entity and activity. The current period
        /// spans the active year and the previous period spans the last year, each from 1 January
        /// to 31 December. int.Parse throws if a year string is not numeric.
        /// </summary>
        public void New([NotNull] string idDossier)
        {
            lock(_loadLock)
            {
                _entrepriseClient = new EntrepriseClient(_documentProvider)
                                        {
                                            IDDossier = idDossier,
                                            EntiteJuridique = EntiteJuridique.Societe_Capital_Action,
                                            NatureActivites = NatureActivites.Entreprise
                                        };
                _entrepriseClient.Periodes.Courant.Debut = new DateTime(int.Parse(activeYearProvider.Year), 1, 1);
                _entrepriseClient.Periodes.Courant.Fin = new DateTime(int.Parse(activeYearProvider.Year), 12, 31);
                _entrepriseClient.Periodes.Precedent.Debut = new DateTime(int.Parse(activeYearProvider.LastYear), 1, 1);
                _entrepriseClient.Periodes.Precedent.Fin = new DateTime(int.Parse(activeYearProvider.LastYear), 12, 31);

                // Keeps TypeComptabiliteChanged in step with the new client's mandate.
                this.EntrepriseClient.Mandat.TypeComptabiliteChanged += Mandat_TypeComptabiliteChanged;

                // Ties the new client to the fixed Guid, so a later Load fetches it.
                _entrepriseClientDao.RegisterEntrepriseClientGuid(this.EntrepriseClient, EntrepriseClientGuid);
                IsNew = true;
            }

            // Raised outside the lock, so handlers that read EntrepriseClient run without
            // _loadLock being held here.
            EntrepriseClientChanged.Raise(this);
            NewDossierCreated.Raise(this);
        }

        public void Load()
        {
            lock(_loadLock)
            {
                // Persons are loaded before the client record and appended to any that are already
                // held.
                _personneProvider.AddRange(_personneDao.GetAll());

                _entrepriseClient = _entrepriseClientDao.Get(EntrepriseClientGuid);

                // A current period ending after 31 December of the active year is cut back to that
                // day. For example, an end on 31 March of the next year becomes 31 December of the
                // active year.
                if (_entrepriseClient.Periodes.Courant.Fin > new DateTime(int.Parse(activeYearProvider.Year), 12, 31))
                {
                    _entrepriseClient.Periodes.Courant.Fin = new DateTime(int.Parse(activeYearProvider.Year), 12, 31);
                }
                _entrepriseClient.Mandat.TypeComptabiliteChanged += Mandat_TypeComptabiliteChanged;

                // Called only after the client exists and its mandate handler is attached.
                FinishLoad();
            }

            EntrepriseClientChanged.Raise(this);
        }
        
        /// <summary>
        /// Writes every person one at a time, then the client. IsNew is cleared only after both
        /// steps succeed.
        /// </summary>
        public void Save()
        {
            lock (_loadLock)
            {
                foreach (var item in PersonneProvider.Values)
                {
                    _personneDao.Save(item);
                }
                _entrepriseClientDao.Save(this.EntrepriseClient);
                IsNew = false;
            }
        }

        /// <summary>
        /// Clears persons, detaches from the mandate and drops the client. Dependent managers then
        /// see a null client through the change event.
        /// </summary>
        public void Close()
        {
            lock(_loadLock)
            {
                _personneProvider.Clear();
                if(EntrepriseClient != null)
                {
                    EntrepriseClient.Mandat.TypeComptabiliteChanged -= Mandat_TypeComptabiliteChanged;
                }

                _entrepriseClient = null;
            }

            EntrepriseClientChanged.Raise(this);
        }

        #endregion

        /// <summary>
        /// Forwards the mandate's own sender and arguments unchanged.
        /// </summary>
        private void Mandat_TypeComptabiliteChanged(object sender, EventArgs e)
        {
            TypeComptabiliteChanged.Raise(sender, e);
        }
        
        /// <summary>
        /// The single key under which the client record is registered by New and read by Load.
        /// </summary>
        private static readonly Guid EntrepriseClientGuid = new Guid("7ceed29a-8f8d-439b-ad41-78a243d4e4ab");

        private readonly IEntrepriseClientDao _entrepriseClientDao;
        private readonly IPersonneDao _personneDao;

        private readonly ClientPersonneProvider _personneProvider;
        private readonly ClientPeriodeProvider _periodeProvider;
        private readonly IDocumentsProvider _documentProvider;
        private readonly IActiveYearProvider activeYearProvider;
        private IEntrepriseClient _entrepriseClient;
        /// <summary>
        /// Falls back to Societe_Capital_Action with no client, which is the same default that New
        /// assigns.
        /// </summary>
        public EntiteJuridique EntiteJuridique
        {
            get
            {
                return EntrepriseClient == null ? EntiteJuridique.Societe_Capital_Action : EntrepriseClient.EntiteJuridique;
            }
        }
    }
}
