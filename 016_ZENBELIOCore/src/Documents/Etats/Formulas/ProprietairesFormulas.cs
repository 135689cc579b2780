/*
 * Tracks the current enterprise client and its owners collection, subscribing again whenever the
 * client or its legal entity changes. Raises ProprietairesChanged when owners are added or
 * removed, or when the tracked collection is replaced. The owner queries filter by kind (Associe,
 * Actionnaire, ProprietaireUnique) and read the manager's current client at call time. The
 * personal portion of expenses is summed per PartieType through the fiscal manager, and the same
 * value serves both the federal and the provincial return.
 */
namespace ZENBELIO.Core.Documents.Etats.Formulas
{
    using ZENBELIO.Core.Managers;
    using ZENBELIO.Data.Entreprises.Clients;
    using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
    using ZENBELIO.Data.Personnes;
    using ZENBELIO.Data.Fiscal;
    using ZENBELIO.Data.Types;
    using ProprietaireUnique = ZENBELIO.Data.Personnes.ProprietaireUnique;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ProprietairesFormulas
    {
        /// <summary>
        /// The client and collection currently subscribed to, kept so their handlers can be
        /// detached before switching.
        /// </summary>
        private IEntrepriseClient _currentEntrepriseClient;
        private IProprietaires _currentProprietaires;
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        private readonly IFiscalManager _fiscalManager;
        /// <summary>
        /// Guards the read of the ProprietairesChanged delegate when the event is raised.
        /// </summary>
        private readonly object _eventLock = new object();

        #region Events

        public event EventHandler ProprietairesChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// With the fiscal manager, the personal portion of the other expenses is also available.
        /// </summary>
        public ProprietairesFormulas(IEntrepriseClientManager entrepriseClientManager, IFiscalManager fiscalManager)
            : this(entrepriseClientManager)
        {
            _fiscalManager = fiscalManager;
        }

        public ProprietairesFormulas(IEntrepriseClientManager entrepriseClientManager)
        {
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }

            _entrepriseClientManager = entrepriseClientManager;
            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;
            // Runs once right away, so a client already loaded at construction is tracked without
            // waiting for the first change event.
            EntrepriseClientManagerEntrepriseClientChanged(this, EventArgs.Empty);
        }

        ~ProprietairesFormulas()
        {
            _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerEntrepriseClientChanged;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Detaches from the previous client, then attaches to the manager's new client, if there
        /// is one. When the new client is null, the tracked collection stays null and no
        /// notification is raised.
        /// </summary>
        private void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
        {
            if (_currentEntrepriseClient != null)
            {
                _currentEntrepriseClient.EntiteJuridiqueChanged -= EntrepriseClient_EntiteJuridiqueChanged;
                _currentProprietaires = null;
            }

            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                _currentProprietaires = _currentEntrepriseClient.Proprietaires;
                _currentEntrepriseClient.EntiteJuridiqueChanged += EntrepriseClient_EntiteJuridiqueChanged;
                // Subscribes to the new collection's Added and Removed events. The removals done
                // there first have no effect, because this collection had no handlers yet.
                EntrepriseClient_EntiteJuridiqueChanged(sender, EventArgs.Empty);
                // Listeners are notified with a null IPersonne, as no single owner caused the
                // change.
                CurrentProprietairesProprietaireChanged(this, new ProprietairesEventArgs((IPersonne)null));
            }
        }

        private void EntrepriseClient_EntiteJuridiqueChanged(object sender, EventArgs e)
        {
            if (_currentProprietaires != null)
            {
                _currentProprietaires.ProprietaireAdded -= CurrentProprietairesProprietaireChanged;
                _currentProprietaires.ProprietaireRemoved -= CurrentProprietairesProprietaireChanged;
            }

            // Re-reads the collection from the client so a replaced collection is picked up. When
            // it is null, nothing is subscribed or raised.
            if ((_currentProprietaires = _entrepriseClientManager.EntrepriseClient.Proprietaires) != null)
            {
                _currentProprietaires.ProprietaireAdded += CurrentProprietairesProprietaireChanged;
                _currentProprietaires.ProprietaireRemoved += CurrentProprietairesProprietaireChanged;
                CurrentProprietairesProprietaireChanged(this, new ProprietairesEventArgs((IPersonne)null));
            }
        }

        private void CurrentProprietairesProprietaireChanged(object sender, ProprietairesEventArgs e)
        {
            if (ProprietairesChanged != null)
            {
                EventHandler handler;
                // The delegate is copied under the lock and invoked outside it, so handlers never
                // run while the lock is held. The second null check covers handlers removed after
                // the first check.
                lock (_eventLock)
                {
                    handler = ProprietairesChanged;
                }

                if (handler != null) handler(sender, e);
            }
        }

        #endregion
        
        #region Method

        public IEnumerable<Associe> GetAssocies()
        {
            // Returns an empty array when there is no client or no owners collection. Otherwise it
            // returns a lazy filter that keeps only Associe instances, evaluated when enumerated.
            if (_entrepriseClientManager.EntrepriseClient == null || _entrepriseClientManager.EntrepriseClient.Proprietaires == null)
                return new Associe[] { };

            return _entrepriseClientManager.EntrepriseClient.Proprietaires.GetProprietaires()
                                           .Select(p => p as Associe)
                                           .Where(a => a != null);
        }

        public IEnumerable<Actionnaire> GetActionnaires()
        {
            if (_entrepriseClientManager.EntrepriseClient == null)
                return new Actionnaire[] { };

            return _entrepriseClientManager.EntrepriseClient.Proprietaires.GetProprietaires()
                                           .Select(p => p as Actionnaire)
                                           .Where(a => a != null);
        }

        /// <summary>
        /// Returns a sequence rather than a single owner: every owner that is a ProprietaireUnique,
        /// or none.
        /// </summary>
        public IEnumerable<ProprietaireUnique> GetProprietaire()
        {
            if (_entrepriseClientManager.EntrepriseClient == null)
                return new ProprietaireUnique[] { };

            return _entrepriseClientManager.EntrepriseClient.Proprietaires.GetProprietaires()
                                           .Select(p => p as ProprietaireUnique)
                                           .Where(a => a != null);
        }

        #endregion

        #region Portion personnelle

        /// <summary>
        /// The owner's personal portion of the expenses other than vehicles (those are added back
        /// as Frais DPA), for the federal return.
        /// </summary>
        public Montant FedPortionPersonnelle() => PortionPersonnelle();

        /// <summary>
        /// Same portion for the provincial return: the personal parts do not depend on the
        /// jurisdiction.
        /// </summary>
        public Montant ProvPortionPersonnelle() => PortionPersonnelle();

        /// <summary>
        /// Goes over every PartieType except Automobile, Camion and None and adds each part's
        /// personal amount. For example, if two parts remain and return 100 and 50, the result is
        /// 150. It reads _fiscalManager, which only the two-argument constructor sets, and unlike
        /// the placement totals it applies no rounding.
        /// </summary>
        private Montant PortionPersonnelle()
        {
            return ((PartieType[])Enum.GetValues(typeof(PartieType)))
                .Where(p => p != PartieType.Automobile && p != PartieType.Camion && p != PartieType.None)
                .Aggregate(Montant.Zero, (m, p) => m + _fiscalManager.GetPartiePersonnelle(p));
        }

        #endregion
    }
}
