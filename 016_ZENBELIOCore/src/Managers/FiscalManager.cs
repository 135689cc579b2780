/*
 * Keeps the fiscal state of the open worksheet in memory: one PartiePersonnelle per PartieType, a
 * list of depreciation categories, four CeduleFiscale schedules and a cache of worksheet sub-lines
 * grouped by PartieType. Load runs under a lock. It resets the categories, rebuilds the sub-line
 * cache from the chiffrier, then fills parts, categories and schedules through their DAOs, and
 * Save writes the same objects back in the same order. The sub-line cache feeds
 * GetPartiePersonnelle, which totals personal-use amounts, and the default-rate handler, which
 * moves details still on an old default rate to the new one. DecalerAnnee rolls every schedule
 * forward a year.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Data.Dao.Fiscal;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Chiffrier.Details;

namespace ZENBELIO.Core.Managers
{
    /// <summary>
    /// The getters for parts, categories and schedules call WaitLoaded before returning, while
    /// SousLigneParPartieType and GetPartiePersonnelle read the fields directly.
    /// </summary>
    public class FiscalManager : ManagerBase, IFiscalManager
    {

        /// <summary>
        /// InitializeCategories rebuilds this list in place, so the list object handed out by
        /// CategoriesAmortissement stays the same while its entries are replaced with new
        /// instances.
        /// </summary>
        private readonly List<CategorieAmortissement> categoriesAmortissement;
        /// <summary>
        /// The constructor fills this once, with one entry per PartieType other than None. The
        /// objects last for the manager's life, and Load only refreshes their contents through the
        /// DAO.
        /// </summary>
        private readonly Dictionary<PartieType, PartiePersonnelle> partiePersonnelles = new Dictionary<PartieType, PartiePersonnelle>();
        /// <summary>
        /// Caches the chiffrier's sub-lines per PartieType, None included. It is cleared and
        /// refilled rather than replaced, so the dictionary returned by SousLigneParPartieType
        /// reflects each rebuild.
        /// </summary>
        private readonly Dictionary<PartieType, List<ISousLigne>> sousLigneParPartieType = new Dictionary<PartieType, List<ISousLigne>>();

        // DAO
        private readonly IPartiePersonnelleDao partiePersonnelleDao;
        private readonly ICategorieAmortissementDao categorieAmortissementDao;
        private readonly IImmoFiscaleDao immoFiscalesDao;
        private readonly IDetailImmoFiscaleDao detailImmoFiscalDao;

        // CEDULE
        private readonly CeduleFiscale ceduleProvinciale;
        private readonly CeduleFiscale ceduleFederale;
        private readonly CeduleFiscale ceduleProvincialeLocation;
        private readonly CeduleFiscale ceduleFederaleLocation;

        private readonly IChiffrierManager chiffrierProvider;
        private readonly IEntrepriseClientManager entrepriseClientManager;

        /// <summary>
        /// Serializes Load, Save and Close. Load calls Close while holding this lock, which works
        /// because a C# lock can be re-entered by the thread that already owns it.
        /// </summary>
        private readonly object _loadLock = new object();
        /// <summary>
        /// True only while Load runs, so any default-rate change raised during loading is ignored
        /// instead of rewriting detail rates.
        /// </summary>
        private bool isLoading;



        public FiscalManager(
            IPartiePersonnelleDao partiePersonnelleDao,
            ICategorieAmortissementDao categorieAmortissementDao,
            IImmoFiscaleDao immoFiscalesDao,
            IDetailImmoFiscaleDao detailImmoFiscalDao,
            IChiffrierManager chiffrierProvider,
            IEntrepriseClientManager entrepriseClientManager)
        {
            // Each DAO and the chiffrier manager are checked before any field is set or event
            // subscribed, so a failed check leaves no half-wired instance behind.
            if (partiePersonnelleDao == null)
                throw new ArgumentNullException("partiePersonnelleDao");

            if (categorieAmortissementDao == null)
                throw new ArgumentNullException("categorieAmortissementDao");

            if (immoFiscalesDao == null)
                throw new ArgumentNullException("immoFiscalesDao");

            if (detailImmoFiscalDao == null)
                throw new ArgumentNullException("detailImmoFiscalDao");

            if (chiffrierProvider == null)
                throw new ArgumentNullException("chiffrierProvider");

            this.partiePersonnelleDao = partiePersonnelleDao;
            this.categorieAmortissementDao = categorieAmortissementDao;
            this.immoFiscalesDao = immoFiscalesDao;
            this.detailImmoFiscalDao = detailImmoFiscalDao;
            this.chiffrierProvider = chiffrierProvider;
            // From here on, every constraint change rebuilds the sub-line cache. This class never
            // detaches the handler.
            this.chiffrierProvider.ContraintesChanged +=new EventHandler(chiffrierProvider_ContraintesChanged);

            this.entrepriseClientManager = entrepriseClientManager;
            // Each time the current client changes, the handler attaches to the new client's
            // events.
            this.entrepriseClientManager.EntrepriseClientChanged += new EventHandler(entrepriseClientManager_EntrepriseClientChanged);

            // The list must exist before InitializeCategories runs, since that method clears and
            // appends rather than assigning a new list.
            categoriesAmortissement = new List<CategorieAmortissement>();
            InitializeCategories();
            // The two non-rental schedules receive the same line-range string and the two rental
            // ones a different one. The schedule type and the boolean flag tell the four apart,
            // and the string goes to CeduleFiscale as is.
            ceduleProvinciale = new CeduleFiscale(CeduleFiscaleType.Provinciale, false, chiffrierProvider, "s175000/178350,s185000, 188100,282500");
            ceduleFederale = new CeduleFiscale(CeduleFiscaleType.Federale, false, chiffrierProvider, "s175000/178350,s185000, 188100,282500");
            ceduleProvincialeLocation = new CeduleFiscale(CeduleFiscaleType.Provinciale, true, chiffrierProvider, "s840000");
            ceduleFederaleLocation = new CeduleFiscale(CeduleFiscaleType.Federale, true, chiffrierProvider, "s840000");



            // PartieType.None gets no PartiePersonnelle, so indexing PartiePersonnelles or calling
            // GetPartiePersonnelle with None throws KeyNotFoundException.
            foreach (PartieType partieType in Enum.GetValues(typeof(PartieType)))
            {
                if (partieType != PartieType.None)
                {
                    CreatePartie(partieType);
                }
            }
        }

        /// <summary>
        /// Rebuilds the sub-line cache after constraints change. GetSousLigne reads
        /// chiffrierProvider.Chiffrier.Lignes, so a chiffrier must be present when the event fires.
        /// </summary>
        private void chiffrierProvider_ContraintesChanged(object sender, EventArgs e)
        {
            sousLigneParPartieType.Clear();

            foreach (PartieType partieType in Enum.GetValues(typeof(PartieType)))
            {
                // Add cannot hit a duplicate key here because the Clear above has emptied every
                // key.
                sousLigneParPartieType.Add(partieType, GetSousLigne(partieType));                
            }
        }

        private void Chiffrier_LignesRegenerated(object sender, EventArgs e)
        {
            sousLigneParPartieType.Clear();

            foreach (PartieType partieType in Enum.GetValues(typeof(PartieType)))
            {
                sousLigneParPartieType.Add(partieType, GetSousLigne(partieType));
            }
        }

        /// <summary>
        /// Unlike the other rebuilds, this one does nothing when no chiffrier is set, so the cache
        /// keeps its previous contents.
        /// </summary>
        private void chiffrierProvider_ChiffrierChanged(object sender, EventArgs e)
        {
            if (chiffrierProvider.Chiffrier != null)
            {
                sousLigneParPartieType.Clear();

                foreach (PartieType partieType in Enum.GetValues(typeof(PartieType)))
                {
                    sousLigneParPartieType.Add(partieType, GetSousLigne(partieType));
                }
            }
        }

        /// <summary>
        /// The handlers attach to each new client. Subscriptions on earlier clients are not removed
        /// in this method.
        /// </summary>
        private void entrepriseClientManager_EntrepriseClientChanged(object sender, EventArgs e)
        {
            if (entrepriseClientManager.EntrepriseClient != null)
            {
                entrepriseClientManager.EntrepriseClient.NatureActivitesChanged += new EventHandler(EntrepriseClient_NatureActivitesChanged);
                entrepriseClientManager.EntrepriseClient.EntiteJuridiqueChanged += new EventHandler(EntrepriseClient_EntiteJuridiqueChanged);
            }
        }

        private void EntrepriseClient_EntiteJuridiqueChanged(object sender, EventArgs e)
        {
        }

        private void EntrepriseClient_NatureActivitesChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the live cache, not a copy. Changes made through it affect GetPartiePersonnelle
        /// and the rate handler.
        /// </summary>
        public Dictionary<PartieType, List<ISousLigne>> SousLigneParPartieType
        {
            get { return sousLigneParPartieType; }
        }

        /// <summary>
        /// Registers the part and subscribes to its default-rate changes. Dictionary.Add throws if
        /// the same type is created twice.
        /// </summary>
        private void CreatePartie(PartieType partieType)
        {
            PartiePersonnelle partiePersonnelle = new PartiePersonnelle(partieType);
            partiePersonnelles.Add(partieType, partiePersonnelle);
            partiePersonnelle.DefaultRateChanged += new EventHandler<DefaultRateChangedEventArgs>(PartiePersonnelleDefaultRateChanged);
        }

        /// <summary>
        /// Collects, in line order, the sub-lines of every line whose model has the given
        /// PartieType. A type with no lines gives an empty list, not null.
        /// </summary>
        private List<ISousLigne> GetSousLigne(PartieType partieType)
        {
            List<ISousLigne> list = new List<ISousLigne>();
            foreach (ILigne ligne in chiffrierProvider.Chiffrier.Lignes)
            {
                if (ligne.Model.PartieType == partieType)
                    list.AddRange(ligne.SousLignes);
            }
            return list;
        }

        /// <summary>
        /// When a part's default rate changes, details still carrying the old default follow it,
        /// while details set to any other rate keep their own. Example: old rate 20 %, new 30 %. A
        /// detail at 20 % becomes 30 %, and one at 50 % is untouched.
        /// </summary>
        private void PartiePersonnelleDefaultRateChanged(object sender, DefaultRateChangedEventArgs e)
        {
            if (isLoading)
                return;

            PartiePersonnelle partiePersonnelle = (PartiePersonnelle)sender;

            // The cache must already hold this part's type, which New or one of the rebuild
            // handlers provides. Otherwise the indexer throws KeyNotFoundException.
            List<ISousLigne> sousLignes = sousLigneParPartieType[partiePersonnelle.Type];

            foreach (ISousLigne sousLigne in sousLignes)
            {
                // foreach casts each detail to DetailDefaultPartie, so every detail of these
                // sub-lines must be of that type, or an InvalidCastException stops the update
                // partway through.
                foreach (DetailDefaultPartie detail in sousLigne.Details)
                {
                    if (detail.PartiePersonnelle == (Pourcentage)e.OldRate)
                    {
                        detail.PartiePersonnelle = partiePersonnelle.Pourcentage;
                    }
                }
            }
        }

        public Dictionary<PartieType, PartiePersonnelle> PartiePersonnelles
        {
            get
            {
                WaitLoaded();
                return partiePersonnelles;
            }
        }

        public IEnumerable<CategorieAmortissement> CategoriesAmortissement
        {
            get
            {
                WaitLoaded();
                return categoriesAmortissement;
            }
        }

        public CeduleFiscale CeduleProvinciale
        {
            get
            {
                WaitLoaded();
                return ceduleProvinciale;
            }
        }

        public CeduleFiscale CeduleFederale
        {
            get
            {
                WaitLoaded();
                return ceduleFederale;
            }
        }

        public CeduleFiscale CeduleProvincialeLocation
        {
            get
            {
                WaitLoaded();
                return ceduleProvincialeLocation;
            }
        }

        public CeduleFiscale CeduleFederaleLocation
        {
            get
            {
                WaitLoaded();
                return ceduleFederaleLocation;
            }
        }

        /// <summary>
        /// Rebuilds the sub-line cache from the current chiffrier, which must be set. Load calls
        /// this before anything else reads the cache.
        /// </summary>
        public void New()
        {
            sousLigneParPartieType.Clear();

            foreach (PartieType partieType in Enum.GetValues(typeof(PartieType)))
            {
                sousLigneParPartieType.Add(partieType, GetSousLigne(partieType));
            }
        }

        public void Load()
        {
            lock (_loadLock)
            {
                try
                {
                    // Set first so rate-change events raised while parts are refreshed are
                    // ignored. The finally block clears it even when a DAO throws.
                    isLoading = true;
                    // Close puts the category list back to its defaults, so the DAO below loads
                    // values into fresh category objects.
                    Close();
                    New();

                    // The DAO works on the existing part objects, so references already handed out
                    // through PartiePersonnelles stay valid.
                    partiePersonnelleDao.Update(partiePersonnelles.Values);

                    foreach (var categorie in categoriesAmortissement)
                    {
                        categorieAmortissementDao.Load(categorie);
                    }

                    // Schedules load federal, then provincial, then the two rental ones, and Save
                    // uses the same order.
                    LoadCedule(ceduleFederale);
                    LoadCedule(ceduleProvinciale);
                    LoadCedule(ceduleFederaleLocation);
                    LoadCedule(ceduleProvincialeLocation);

                    // Reached only after every DAO call above has succeeded; an exception skips
                    // it.
                    FinishLoad();
                }
                finally
                {
                    isLoading = false;
                }
            }
        }

        /// <summary>
        /// Writes parts, categories and schedules under the same lock as Load, so a save cannot
        /// interleave with a reload.
        /// </summary>
        public void Save()
        {
            lock (_loadLock)
            {
                partiePersonnelleDao.SaveAll(partiePersonnelles.Values);

                foreach (var categorie in categoriesAmortissement)
                {
                    categorieAmortissementDao.Save(categorie);
                }

                SaveCedule(ceduleFederale);
                SaveCedule(ceduleProvinciale);
                SaveCedule(ceduleFederaleLocation);
                SaveCedule(ceduleProvincialeLocation);
            }
        }

        /// <summary>
        /// Only resets the categories. Parts, schedules and the sub-line cache keep their contents.
        /// </summary>
        public void Close()
        {
            lock (_loadLock)
            {
                InitializeCategories();
            }
        }

        /// <summary>
        /// Rolls all four schedules to the next year. It takes no lock and does not call
        /// WaitLoaded.
        /// </summary>
        public void DecalerAnnee()
        {
            DecalerAnneeCeduleFiscale(ceduleFederale);
            DecalerAnneeCeduleFiscale(ceduleProvinciale);
            DecalerAnneeCeduleFiscale(ceduleFederaleLocation);
            DecalerAnneeCeduleFiscale(ceduleProvincialeLocation);
        }

        /// <summary>
        /// Handles each item and each of its details. A current-year cost, depreciation balance or
        /// PNA cost is copied into its prior-year field only when positive, so zero or negative
        /// keeps the old prior-year value. All current movements are then cleared. Example: CoutAnC
        /// 5 000 sets CoutAnP to 5 000, while CoutAnC 0 leaves CoutAnP as it was.
        /// </summary>
        private static void DecalerAnneeCeduleFiscale(CeduleFiscale ceduleFiscale)
        {
            foreach (var immoFiscale in ceduleFiscale.Items)
            {
                // These are read before the Clear calls below, so the copies use the figures as
                // they stood before movements were cleared.
                Montant coutAnC = immoFiscale.CoutAnC;
                Montant ammSoldeAnC = immoFiscale.AmmSoldeAnC;
                Montant coutAnCPNA = immoFiscale.CoutAnCPNA;

                if (coutAnC > 0)
                    immoFiscale.CoutAnP = coutAnC;

                if (ammSoldeAnC > 0)
                    immoFiscale.AmmSoldeAnP = ammSoldeAnC;

                if (coutAnCPNA > 0)
                    immoFiscale.CoutAnPPNA = coutAnCPNA;

                immoFiscale.ClearAmmAjustement();
                immoFiscale.ClearAmmDepense();
                immoFiscale.ClearCoutAcquisition();
                immoFiscale.ClearCoutAcquisitionPNA();
                immoFiscale.ClearCoutAjustement();
                immoFiscale.ClearCoutAjustementPNA();
                immoFiscale.ClearCoutDisposition();
                immoFiscale.ClearCoutDispositionPNA();

                // Details are rolled for every item whether or not ShowDetail is set, unlike in
                // LoadCedule and SaveCedule.
                foreach (var detailImmoFiscale in immoFiscale.Items)
                {
                    Montant coutAnC2 = detailImmoFiscale.CoutAnC;
                    Montant ammSoldeAnC2 = detailImmoFiscale.AmmSoldeAnC;
                    Montant coutAnCPNA2 = detailImmoFiscale.CoutAnCPNA;

                    if (coutAnC2 > 0)
                        detailImmoFiscale.CoutAnP = coutAnC2;

                    if (ammSoldeAnC2 > 0)
                        detailImmoFiscale.AmmSoldeAnP = ammSoldeAnC2;

                    if (coutAnCPNA2 > 0)
                        detailImmoFiscale.CoutAnPPNA = coutAnCPNA2;

                    detailImmoFiscale.ClearAmmAjustement();
                    detailImmoFiscale.ClearAmmDepense();
                    detailImmoFiscale.ClearCoutAcquisition();
                    detailImmoFiscale.ClearCoutAcquisitionPNA();
                    detailImmoFiscale.ClearCoutAjustement();
                    detailImmoFiscale.ClearCoutAjustementPNA();
                    detailImmoFiscale.ClearCoutDisposition();
                    detailImmoFiscale.ClearCoutDispositionPNA();
                }
            }
        }

        /// <summary>
        /// A positive fixed Montant on the part wins outright. Otherwise the amount is built from
        /// the cached sub-lines of that type.
        /// </summary>
        public Montant GetPartiePersonnelle(PartieType partieType)
        {
            PartiePersonnelle partiePersonnelle = partiePersonnelles[partieType];

            if (partiePersonnelle.Montant > 0)
                return partiePersonnelle.Montant;

            Montant montantdebit = 0;
            Montant montantdebitPourPourcentageSeulement = 0;

            // An empty list for the type yields 0, and a type missing from the cache throws
            // KeyNotFoundException.
            foreach (ISousLigne sousLigne in sousLigneParPartieType[partieType])
            {
                foreach (DetailDefaultPartie detail in sousLigne.Details)
                {
                    // Each detail adds its net debit times its own rate. Example: debit 1 000,
                    // credit 200 and a rate converting to 0.25 give 200.
                    montantdebit += (detail.Debit - detail.Credit) * (double)detail.PartiePersonnelle;
                }

                // Regularization nets are summed without a rate and multiplied once by the part's
                // own rate below. Regul debit 400, credit 0 and a part rate converting to 0.5 add
                // 200, for a total of 400 with the detail above.
                montantdebitPourPourcentageSeulement += (sousLigne.RegulDebit - sousLigne.RegulCredit);
            }

            return montantdebit + (montantdebitPourPourcentageSeulement * (double)partiePersonnelle.Pourcentage);
        }

        /// <summary>
        /// Clears and refills the list with new objects, so anything loaded into the previous
        /// categories is dropped, and enumerating the list during this call throws
        /// InvalidOperationException. The first entry, "empty", has an empty label and
        /// TauxAmortissement.Zero. Entries given a plain integer rely on an implicit conversion to
        /// TauxAmortissement, while the others build a Degressif rate explicitly.
        /// </summary>
        private void InitializeCategories()
        {
            categoriesAmortissement.Clear();
            categoriesAmortissement.AddRange(new CategorieAmortissement[]
                {
                    new CategorieAmortissement("empty", string.Empty, TauxAmortissement.Zero, false, false),
                    new CategorieAmortissement("0", "Catégorie 0", 0, false, true),
                    new CategorieAmortissement("1", "Catégorie 1", 4, false, true),
                    new CategorieAmortissement("1,1", "Catégorie 1,1", 6, false, true),
                    new CategorieAmortissement("1,2", "Catégorie 1,2", 8, false, true),
                    new CategorieAmortissement("1,3", "Catégorie 1,3", 10, false, true),
                    new CategorieAmortissement("2", "Catégorie 2", 6, false, true),
                    new CategorieAmortissement("3", "Catégorie 3", 5, false, true),
                    new CategorieAmortissement("4", "Catégorie 4", 6, false, true),
                    new CategorieAmortissement("5", "Catégorie 5", 10, false, true),
                    new CategorieAmortissement("6", "Catégorie 6", 10, false, true),
                    new CategorieAmortissement("7", "Catégorie 7", 15, false, true),
                    new CategorieAmortissement("8", "Catégorie 8", 20, false, true),
                    new CategorieAmortissement("9", "Catégorie 9", 25, false, true),
                    new CategorieAmortissement("10", "Catégorie 10", 30, false, true),
                    new CategorieAmortissement("10,1", "Catégorie 10,1", 30, true, false),
                    new CategorieAmortissement("12", "Catégorie 12", 100, false, true),
                    new CategorieAmortissement("13", "Catégorie 13", new TauxAmortissement(5, TauxAmortissement.TauxAmortissementType.Degressif), false, true),
                    new CategorieAmortissement("14", "Catégorie 14", 0, false, true),
                    new CategorieAmortissement("14,1,0", "Catégorie 14,1 (5%)", 5, false, true),
                    new CategorieAmortissement("14,1,1", "Catégorie 14,1 (7%)", 7, false, true),
                    new CategorieAmortissement("15", "Catégorie 15", new TauxAmortissement(5, TauxAmortissement.TauxAmortissementType.Degressif), false, true),
                    new CategorieAmortissement("16", "Catégorie 16", 40, false, true),
                    new CategorieAmortissement("17", "Catégorie 17", 8, false, true),
                    new CategorieAmortissement("24", "Catégorie 24", new TauxAmortissement(2, TauxAmortissement.TauxAmortissementType.Degressif), false, true),
                    new CategorieAmortissement("26", "Catégorie 26", 5, false, true),
                    new CategorieAmortissement("27", "Catégorie 27", new TauxAmortissement(2, TauxAmortissement.TauxAmortissementType.Degressif), false, true),
                    new CategorieAmortissement("29", "Catégorie 29", new TauxAmortissement(2, TauxAmortissement.TauxAmortissementType.Degressif), false, true),
                    new CategorieAmortissement("33", "Catégorie 33", 15, false, true),
                    new CategorieAmortissement("35", "Catégorie 35", 7, false, true),
                    new CategorieAmortissement("37", "Catégorie 37", 15, false, true),
                    new CategorieAmortissement("38", "Catégorie 38", 30, false, true),
                    new CategorieAmortissement("43", "Catégorie 43", 30, false, true),
                    new CategorieAmortissement("43,1", "Catégorie 43,1", 30, false, true),
                    new CategorieAmortissement("43,2", "Catégorie 43,2", 50, false, true),
                    new CategorieAmortissement("44", "Catégorie 44", 25, false, true),
                    new CategorieAmortissement("45", "Catégorie 45", 45, false, true),
                    new CategorieAmortissement("46", "Catégorie 46", 30, false, true),
                    new CategorieAmortissement("49", "Catégorie 49", 8, false, true),
                    new CategorieAmortissement("50", "Catégorie 50", 55, false, true),
                    new CategorieAmortissement("52", "Catégorie 52", 100, false, false),
                    new CategorieAmortissement("53", "Catégorie 53", 50, false, true),
                    new CategorieAmortissement("BIA", "BIA", 7, true, false),
                    new CategorieAmortissement("DLT", "DLT", new TauxAmortissement(5, TauxAmortissement.TauxAmortissementType.Degressif), false, false)
                });
        }

        /// <summary>
        /// Fills each item from the DAO for this schedule's type. ShowDetail is read after the item
        /// is filled, so the stored value decides whether its details load.
        /// </summary>
        private void LoadCedule(CeduleFiscale cedule)
        {
            foreach (ImmoFiscale immoFiscale in cedule.Items)
            {
                immoFiscalesDao.Fill(immoFiscale, cedule.CeduleFiscaleType);

                if (immoFiscale.ShowDetail)
                {
                    foreach (DetailImmoFiscale detailImmoFiscale in immoFiscale.Items)
                    {
                        detailImmoFiscalDao.Fill(detailImmoFiscale, cedule.CeduleFiscaleType);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors LoadCedule: details are saved only for items whose ShowDetail is true, and all
        /// calls pass the schedule's own type.
        /// </summary>
        private void SaveCedule(CeduleFiscale cedule)
        {
            foreach (ImmoFiscale immoFiscale in cedule.Items)
            {
                immoFiscalesDao.Save(immoFiscale, cedule.CeduleFiscaleType);

                if (immoFiscale.ShowDetail)
                {
                    foreach (DetailImmoFiscale detailImmoFiscale in immoFiscale.Items)
                    {
                        detailImmoFiscalDao.Save(detailImmoFiscale, cedule.CeduleFiscaleType);
                    }
                }
            }
        }
    }
}
