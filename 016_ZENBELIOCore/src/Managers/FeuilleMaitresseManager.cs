/*
 * Keeps the fixed set of master sheets, each tied to account entries of the spreadsheet that
 * IChiffrierManager exposes, and carries them through their life cycle. New builds the default
 * sheets and refreshes them against the current spreadsheet. Load rebuilds them and then fills
 * each sheet and its lines through the two DAOs. Save writes them back the same way. The public
 * life-cycle methods share one lock, and a constraints change on the spreadsheet manager refreshes
 * every sheet again.
 */
using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;
using ZENBELIO.Data.Dao.FeuillesMaitresses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Managers
{
    public class FeuilleMaitresseManager : ManagerBase, IFeuilleMaitresseManager
    {
        #region Fields

        /// <summary>
        /// Fills and saves the sheet headers; the lines of each sheet go through
        /// _ligneFeuilleMaitresseDao.
        /// </summary>
        private readonly IFeuilleMaitresseDao _feuilleMaitresseDao;
        private readonly ILigneFeuilleMaitresseDao _ligneFeuilleMaitresseDao;
        /// <summary>
        /// Created once in the constructor and never replaced, so New, Close and Load change its
        /// contents in place.
        /// </summary>
        private readonly List<FeuilleMaitresse> _feuillesMaitresses;
        private readonly IChiffrierManager _chiffrierManager;
        /// <summary>
        /// Guards New, Load, Save and Close. A C# lock can be taken again by the thread that holds
        /// it, so Load can call Close and New while holding it without deadlocking.
        /// </summary>
        private readonly object _loadLock = new object();

        #endregion Fields

        public IEnumerable<FeuilleMaitresse> FeuillesMaitresses
        {
            get
            {
                // WaitLoaded comes from ManagerBase and runs before the list is handed out.
                WaitLoaded();
                // Returns the live internal list, not a snapshot, so a later New, Load or Close
                // changes what a caller is enumerating.
                return _feuillesMaitresses;
            }
        }

        public void New()
        {
            lock (_loadLock)
            {
                // Gives default sheets with no saved data; Load builds on this same step before
                // filling from storage.
                InitializeFeuilles();
            }
        }

        public void Load()
        {
            lock (_loadLock)
            {
                // InitializeFeuilles clears again inside New, so the old sheets are disposed and
                // removed before the rebuild either way.
                Close();
                New();
                // Must follow New: the DAOs only fill sheets that already exist in the list, so on
                // an empty list nothing would be loaded.
                LoadFeuilles();
                FinishLoad();
            }
        }

        public void Save()
        {
            lock (_loadLock)
            {
                // Writes the sheets as they are in memory; it does not call Refresh first.
                SaveFeuilles();
            }
        }

        public void Close()
        {
            lock (_loadLock)
            {
                Clear();
            }
        }

        #region Constructor

        public FeuilleMaitresseManager(IFeuilleMaitresseDao feuilleMaitresseDao, ILigneFeuilleMaitresseDao ligneFeuilleMaitresseDao, IChiffrierManager chiffrierManager)
        {
            // Each dependency is checked before any field is set, so a null argument fails before
            // the event subscription below is made.
            if (feuilleMaitresseDao == null) throw new ArgumentNullException("feuilleMaitresseDao");
            if (ligneFeuilleMaitresseDao == null) throw new ArgumentNullException("ligneFeuilleMaitresseDao");
            if (chiffrierManager == null) throw new ArgumentNullException("chiffrierManager");

            _chiffrierManager = chiffrierManager;
            _feuilleMaitresseDao = feuilleMaitresseDao;
            _ligneFeuilleMaitresseDao = ligneFeuilleMaitresseDao;

            // From here on, every constraints change on the spreadsheet manager refreshes this
            // manager's sheets.
            _chiffrierManager.ContraintesChanged += _ClientManager_ContraintesChanged;
            _feuillesMaitresses = new List<FeuilleMaitresse>();
        }

        ~FeuilleMaitresseManager()
        {
            // Removes the subscription made in the constructor.
            _chiffrierManager.ContraintesChanged -= _ClientManager_ContraintesChanged;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Rebuilds the whole default set in a fixed order. The first argument of each sheet is the
        /// list count before it is added, so Encaisse gets 0, the next sheet gets 1, and so on;
        /// inserting, removing or moving an entry changes the number of every sheet after it.
        /// </summary>
        private void InitializeFeuilles()
        {
            // Disposes and removes any existing sheets, so calling New twice never duplicates
            // entries.
            Clear();

            #region Actif à court terme

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Encaisse", "A", "s100000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Placements temporaires (valeur boursière)", "B", "s110000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Placements temporaires (3 mois et moins)", "B", "s115000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Actifs financiers fins transaction ", "B", "s118000"));

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Créances", "C", "s120000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Avances aux actionnaires", "H", "s130000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Impôt à recevoir", "CC", "s135000"));

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Stocks", "D", "s140000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Frais payés d'avance", "E", "s145000"));

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Impôts futurs", "L", "s149000"));

            #endregion Actif à court terme

            #region Placements

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Troupeau reproducteur", "I", "s150000"));
            // Several sheets pass more than one entry in the last argument, separated by commas,
            // and the strings are passed to FeuilleMaitresse as they stand.
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Placements", "N", "s155000,s151000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Effet à recevoir", "EE", "s144500,s150500"));

            #endregion Placements

            #region Immobilisations

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Matériel destiné à la location", "U", "s165000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Biens loués (location-acquisition)", "U", "s170000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Immobilisations corporelles", "U", "s175000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Immobilisations corporelles disponibles à la vente", "U", "s178400"));

            #endregion Immobilisations

            #region Actif incorporel

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Actifs incorporels", "W", "s185000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Actifs incorporels disponibles à la vente", "W", "s185720"));

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Écart d'acquisition", "W", "s186000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Impôts futurs (actif)", "CD", "s187000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Autres éléments d'actifs", "X", "s188000"));

            #endregion Actif incorporel

            #region Passif à court terme

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Emprunt bancaire", "AA", "s200000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Billet à payer", "AB", "s205000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Avances", "BC", "s210000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Créditeurs", "CC", "s215000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Frais courus", "CC", "s230000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Dividendes", "CE", "s235000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Impôts sur les bénéfices à payer", "FF", "s240000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Produits reportés", "P", "245100"));

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Impôts futurs (passif)", "DE", "s248000,s289100"));

            #endregion Passif à court terme

            #region Passif à long terme

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Obligations (location-acquisition)", "JJ", "s249000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Portion court terme des dettes à long terme", "CE", "s245370"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Dette à long terme", "KK", "s250000"));
            
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Actions\u00A0rachetables", "UU100", "s283000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Subventions reportées", "EW", "s285000, s287000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Provisions pour garanties", "SS", "s288000"));

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Passif au titre de prestations constituées", "RIF", "s288900"));

            #endregion Passif à long terme

            #region Capitaux propres

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Capital du propriétaire", "VV", "s300000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Capital des associés", "VV", "s310000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Capital-actions", "UU", "s320000"));

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Bénéfices non répartis", "ZZ", "s330000,s338000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Cumul des autres éléments du résultat étendu", "VV", "s339000"));

            #endregion Capitaux propres

            #region Compte de résultat

            // These last arguments use ranges with a dash instead of single s-prefixed entries,
            // and Dépenses also contains a slash segment.
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Revenus", "100", "400001-499999,600001-699999"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Dépenses", "200", "500001-599999,700001-799999/794250-794999"));

            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Revenus de location", "300", "s800000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Charges", "350", "s820000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Immobilisations", "350", "s840000"));
            _feuillesMaitresses.Add(new FeuilleMaitresse(_feuillesMaitresses.Count, "Impôts sur le bénéfice", "I", "s794000"));

            #endregion Compte de résultat

            // Each new sheet is refreshed against the current spreadsheet before any stored data
            // is filled in.
            Refresh();
        }

        /// <summary>
        /// Empties Note and Ref on every line and the preparer and reviewer on every sheet, leaving
        /// everything else on the sheets and lines as it was. It neither takes the lock nor saves,
        /// so the cleared values stay in memory until Save runs.
        /// </summary>
        public void DecalerAnnee()
        {
            foreach (var feuille in _feuillesMaitresses)
            {
                foreach (var ligne in feuille.Lignes)
                {
                    ligne.Note = String.Empty;
                    ligne.Ref = String.Empty;
                }
                feuille.RevisePar = String.Empty;
                feuille.PreparePar = String.Empty;
            }
        }

        /// <summary>
        /// Disposes each sheet before emptying the list; removing them without this would skip
        /// Dispose for every sheet.
        /// </summary>
        private void Clear()
        {
            foreach (var feuille in _feuillesMaitresses)
            {
                feuille.Dispose();
            }
            _feuillesMaitresses.Clear();
        }

        private void LoadFeuilles()
        {
            foreach (var feuille in _feuillesMaitresses)
            {
                LoadFeuille(feuille);
            }
        }

        /// <summary>
        /// The sheet is filled before its lines, and the lines are read from feuille.Lignes only
        /// after that fill.
        /// </summary>
        private void LoadFeuille(FeuilleMaitresse feuille)
        {
            _feuilleMaitresseDao.Fill(feuille);

            foreach (var ligne in feuille.Lignes)
            {
                _ligneFeuilleMaitresseDao.Fill(ligne);
            }
        }

        private void SaveFeuilles()
        {
            foreach (var feuille in _feuillesMaitresses)
            {
                SaveFeuille(feuille);
            }
        }

        /// <summary>
        /// Same order as loading: the sheet header is saved first, then each of its lines.
        /// </summary>
        private void SaveFeuille(FeuilleMaitresse feuille)
        {
            _feuilleMaitresseDao.Save(feuille);
            foreach (var ligne in feuille.Lignes)
            {
                _ligneFeuilleMaitresseDao.Save(ligne);
            }
        }

        /// <summary>
        /// Passes the spreadsheet that _chiffrierManager holds at the moment of the call to each
        /// sheet, in list order.
        /// </summary>
        private void Refresh()
        {
            foreach (var feuille in _feuillesMaitresses)
            {
                feuille.Refresh(_chiffrierManager.Chiffrier);
            }
        }

        /// <summary>
        /// Runs on whichever thread raises ContraintesChanged and calls Refresh without taking
        /// _loadLock.
        /// </summary>
        private void _ClientManager_ContraintesChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// No event field is kept here: subscribers are attached directly to ChiffrierChanged on
        /// the spreadsheet manager, so handlers fire when that manager raises it and receive that
        /// manager's sender and arguments.
        /// </summary>
        public event EventHandler Changed
        {
            add { _chiffrierManager.ChiffrierChanged += value; }
            remove { _chiffrierManager.ChiffrierChanged -= value; }
        }

        #endregion Events
    }
}
