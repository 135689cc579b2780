/*
 * Holds a project's agricultural data in memory: surfaces, contingents, client productive units
 * and agricultural information, each read and written through its own DAO. It also keeps a list of
 * reference productive units, read once from a file at construction. New gives empty collections,
 * Load replaces them with stored data, Save writes them back and Close sets them to null. All four
 * run under one lock, and because C# locks are re-entrant, Load can call Close and New while
 * already holding it. Every public getter calls WaitLoaded before returning its field, and Changed
 * is raised after each New, Close and Load.
 */
using System;
using System.Collections.Generic;
using Commons;
using ZENBELIO.Data;
using ZENBELIO.Data.Agricole;
using ZENBELIO.Data.Agricole.Contingents;
using ZENBELIO.Data.Agricole.Superficies;
using ZENBELIO.Data.Agricole.UnitesProductives;
using ZENBELIO.Data.Dao.Agricole;

namespace ZENBELIO.Core.Managers
{
    public class AgricoleManager: ManagerBase, IAgricoleManager
    {
        private readonly ISuperficieDao _superficieDao;
        private readonly IContingentDao _contingentDao;
        private readonly IUniteProductiveClientDao _uniteProductiveClientDao;
        private readonly IRenseignementsAgriDao _renseignementsAgriDao;
        /// <summary>
        /// Null until New or Load runs, and null again after Close; the same holds for the three
        /// fields below.
        /// </summary>
        private UniteProductiveClientCollection _uniteProductivesClient;
        private ContingentCollection _contingents;
        private SuperficieCollection _superficies;
        private RenseignementsAgri _RenseignementsAgri;
        /// <summary>
        /// Reference units from the file; the field is readonly, so the list object stays the same
        /// and only its contents are replaced.
        /// </summary>
        private readonly List<UniteProductive> _unitesProductives;

        private readonly Object _loadLock = new Object();

        public AgricoleManager(ISuperficieDao superficieDao, IContingentDao contingentDao,
            IUniteProductiveClientDao uniteProductiveClientDao, UniteProductiveFile uniteProductiveFile, IRenseignementsAgriDao renseignementsAgriDao)
        {
            _superficieDao = superficieDao;
            _contingentDao = contingentDao;
            _uniteProductiveClientDao = uniteProductiveClientDao;
            _renseignementsAgriDao = renseignementsAgriDao;

            _unitesProductives = new List<UniteProductive>();

            Initialize(uniteProductiveFile);
        }

        private void Initialize(UniteProductiveFile uniteProductiveFile)
        {
            // Clearing first means the list holds only the file's units, not those units added to
            // earlier contents.
            _unitesProductives.Clear();
            _unitesProductives.AddRange(uniteProductiveFile.GetUnitesProductives());
        }

        public IEnumerable<UniteProductive> UnitesProductives
        {
            get
            {
                WaitLoaded();
                return _unitesProductives;
            }
        }

        public UniteProductiveClientCollection UniteProductivesClient
        {
            get
            {
                WaitLoaded();
                return _uniteProductivesClient;
            }
        }

        public ContingentCollection Contingents
        {
            get
            {
                WaitLoaded();
                return _contingents;
            }
        }

        public SuperficieCollection Superficies
        {
            get
            {
                WaitLoaded();
                return _superficies;
            }
        }

        public RenseignementsAgri RenseignementsAgri
        {
            get
            {
                WaitLoaded();
                return _RenseignementsAgri;
            }
        }

        public void New()
        {
            lock (_loadLock)
            {
                _uniteProductivesClient = new UniteProductiveClientCollection();
                _contingents = new ContingentCollection();
                _superficies = new SuperficieCollection();
                _RenseignementsAgri = new RenseignementsAgri();
            }

            Changed.Raise(this);
        }

        public void Load()
        {
            lock (_loadLock)
            {
                // Close then New reset every collection to a fresh empty one before it is filled.
                // Each of them also raises Changed, so one Load raises the event three times in
                // total.
                Close();
                New();

                _superficieDao.Fill(Superficies);
                _contingentDao.Fill(Contingents);
                // The DAO builds the client units from the reference units, so the reference list
                // must already be filled, which the constructor ensures.
                _uniteProductivesClient.Add(_uniteProductiveClientDao.LoadAll(UnitesProductives));
                _renseignementsAgriDao.Fill(_RenseignementsAgri);

                FinishLoad();
            }

            Changed.Raise(this);
        }

        public void Save()
        {
            lock (_loadLock)
            {
                _superficieDao.Save(Superficies);
                _contingentDao.Save(Contingents);
                _uniteProductiveClientDao.SaveAll(UniteProductivesClient);
                _renseignementsAgriDao.SaveAll(_RenseignementsAgri);
            }
        }

        public void Close()
        {
            lock (_loadLock)
            {
                _superficies = null;
                _contingents = null;
                _uniteProductivesClient = null;
                _RenseignementsAgri = null;
            }
            Changed.Raise(this);
        }

        public event EventHandler Changed;
    }
}
