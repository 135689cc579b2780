/*
 * Keeps, for each sous-ligne of the current chiffrier, a set of linked file paths, loaded and
 * saved through the DAO. An entry is created on the first add and dropped when its set empties.
 * For each ligne owning such entries, a counter tracks how many there are, and the manager stays
 * subscribed to that ligne's SousLigneRemoved event while the count is above zero, so a removed
 * sous-ligne loses its files. Lookups for unknown sous-lignes or lignes return shared empty
 * dummies instead of null. Paths under C:\Voute\ are stored in their U:\Voute\ form and mapped
 * back on read when only the local copy exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons;
using ZENBELIO.Data.Chiffrier;
using System.IO;
using ZENBELIO.Data.Chiffrier.LinkedFiles;
using ZENBELIO.Data.Dao.Chiffrier;

namespace ZENBELIO.Core.Managers
{
    public class LinkedFilesManager : ManagerBase, ILinkedFilesManager, IDisposable
    {
        /// <summary>
        /// Shared by every instance and returned for sous-lignes with no entry. It is only read,
        /// removed from or cleared, never added to, because adds go through GetLinkedFiles, which
        /// creates a real entry.
        /// </summary>
        private static readonly LinkedFiles DummyLinkedFiles = new LinkedFiles(null);
        /// <summary>
        /// Returned for lignes with no counter. Its count stays zero because Decrement stops at
        /// zero, and CheckForRemove compares against it before touching subscriptions.
        /// </summary>
        private static readonly LigneListenCount DummyLigneListenCount = new LigneListenCount(null);
        private readonly Object _loadLock = new Object();
        private readonly ILinkedFilesDao _linkedFilesDao;
        private readonly IClientManager _clientManager;
        private const string VOUTE_NETWORK = "U:\\Voute\\";
        private const string VOUTE_LOCAL = "C:\\Voute\\";

        #region Constructor
        /// <exception cref="ArgumentNullException"><paramref name="linkedFilesDao" /> and/or <paramref name="clientManager" /> is/are null.</exception>
        public LinkedFilesManager(ILinkedFilesDao linkedFilesDao, IClientManager clientManager, IChiffrierManager chiffrierManager)
        {
            if (linkedFilesDao == null)
                throw new ArgumentNullException("linkedFilesDao");
            if (clientManager == null)
                throw new ArgumentNullException("clientManager");
            if (chiffrierManager == null)
                throw new ArgumentNullException("chiffrierManager");

            _linkedFilesDao = linkedFilesDao;
            _chiffrierManager = chiffrierManager;
            _clientManager = clientManager;
            // Both maps compare keys by reference, so two distinct sous-ligne or ligne objects get
            // separate entries even if they compare equal.
            _linkedFiles = new Dictionary<ISousLigne, LinkedFiles>(ReferenceEqualityComparer<ISousLigne>.Default);
            _listenedLignes = new Dictionary<ILigne, LigneListenCount>(ReferenceEqualityComparer<ILigne>.Default);
        }
        #endregion

        #region Destructor
        ~LinkedFilesManager()
        {
            Dispose();
        }
        #endregion

		#region Private members
		private readonly Dictionary<ISousLigne, LinkedFiles> _linkedFiles;
        private readonly Dictionary<ILigne, LigneListenCount> _listenedLignes;
		#endregion

        #region IManagerBase Members
        private readonly IChiffrierManager _chiffrierManager;
        public void New()
		{
			lock(_loadLock)
			{
				Close();
			}
		}

        /// <exception cref="ClientNotLoadedException">No client is currently loaded.</exception>
        /// <exception cref="IOException">An I/O error occurs whilst loading.</exception>
        public void Load()
        {
            lock (_loadLock)
            {
                // Close runs inside this lock; Monitor locks are reentrant, so its own lock on
                // _loadLock does not block. It also drops the old event subscriptions before
                // AddFiles creates new ones for the loaded entries.
                Close();

                foreach (var kvp in _linkedFilesDao.Load(_chiffrierManager.Chiffrier))
                    AddFiles(kvp.Key, kvp.Value);

                FinishLoad();
            }
        }

        /// <exception cref="ClientNotLoadedException">No client is currently loaded.</exception>
        /// <exception cref="IOException">An I/O error occurs whilst saving.</exception>
        public void Save()
        {
            // Saves OriginalFiles, the paths as stored, so the C:\Voute\ substitution done by
            // Files never reaches the saved data.
            lock (_loadLock)
                _linkedFilesDao.Save(_linkedFiles.ToDictionary(k => k.Key, k => k.Value.OriginalFiles));
        }

        public void Close()
        {
			lock(_loadLock)
			{
				// Each listened ligne is unsubscribed before the maps are cleared; otherwise a
				// later SousLigneRemoved on an old ligne would still call into this manager.
				foreach(var kvp in _listenedLignes.Keys)
					kvp.SousLigneRemoved -= LigneSousLigneRemoved;

				_listenedLignes.Clear();
				_linkedFiles.Clear();
			}
        }
        #endregion

		#region ILinkedFilesManager Members
		public void DecalerAnnee()
		{
			// Unlike Close, this takes no lock and leaves _listenedLignes and the event
			// subscriptions in place. A sous-ligne removed afterwards finds no entry and gets the
			// dummy.
			_linkedFiles.Clear();
		}
		/// <exception cref="ArgumentNullException"><paramref name="file" /> is null or an empty string.</exception>
        public void AddFile(ISousLigne sousLigne, string file)
        {
			// Example: C:\Voute\Client\a.pdf is stored as U:\Voute\Client\a.pdf. Contains matches
			// the local prefix anywhere in the path, and Replace changes every occurrence of it.
			if (file.Contains(VOUTE_LOCAL))
            {
                file = file.Replace(VOUTE_LOCAL, VOUTE_NETWORK);
            }
			WaitLoaded();

            AddFile(sousLigne,file, LinkMethod.ExternalLink);
        }

		/// <exception cref="ArgumentNullException"><paramref name="file" /> is null or an empty string.</exception>
        public void AddFile(ISousLigne sousLigne, string file, LinkMethod method)
        {
			WaitLoaded();

			var linkedFiles = GetLinkedFiles(sousLigne);

            switch (method)
            {
                // The copy goes to the client attachments directory under the source file name,
                // overwriting any existing file. So C:\a\x.pdf and D:\b\x.pdf land on the same
                // destination, and the second copy replaces the first.
                case LinkMethod.Copy:
                    string destination;
                    if (CopyFile(file, out destination))
                        linkedFiles.Add(destination);
                    return;

                // Every other method, ExternalLink included, stores the path as given;
                // LinkedFiles.Add rejects null or empty paths.
                default:
                    linkedFiles.Add(file);
                    return;
            }
        }

        public void AddFiles(ISousLigne sousLigne, IEnumerable<string> files)
        {
			WaitLoaded();

			var linkedFiles = GetLinkedFiles(sousLigne);

            // Paths are not rewritten here, so loaded paths are stored exactly as the DAO returns
            // them.
            foreach (var file in files)
                linkedFiles.Add(file);
        }

        /// <exception cref="ArgumentNullException"><paramref name="file" /> is null or an empty string.</exception>
        public void RemoveFile(ISousLigne sousLigne, string file)
        {
			WaitLoaded();

			var linkedFiles = TryGetLinkedFiles(sousLigne);
            linkedFiles.Remove(file);
            CheckForRemove(linkedFiles);
        }

        public void ClearFiles(ISousLigne sousLigne)
        {
			WaitLoaded();

			var linkedFiles = TryGetLinkedFiles(sousLigne);
            linkedFiles.Clear();
            CheckForRemove(linkedFiles);
        }

        private void CheckForRemove(LinkedFiles linkedFiles)
        {
            // Does nothing for the dummy or for a set that still has files. Otherwise the
            // sous-ligne entry is removed and its ligne's counter drops by one.
            if (linkedFiles == DummyLinkedFiles || linkedFiles.HasFiles)
                return;

            var ligneListenCount = TryGetLigneListenCount(linkedFiles.SousLigne.Ligne);
            ligneListenCount.Decrement();

            // Example: a ligne whose sous-lignes A and B both hold files has count 2. Emptying A
            // leaves 1 and the subscription stays; emptying B reaches 0, so the ligne is dropped
            // and unsubscribed.
            if (ligneListenCount != DummyLigneListenCount && !ligneListenCount.HasListeners)
            {
                _listenedLignes.Remove(ligneListenCount.Ligne);
                ligneListenCount.Ligne.SousLigneRemoved -= LigneSousLigneRemoved;
            }
            _linkedFiles.Remove(linkedFiles.SousLigne);
        }

        /// <exception cref="ArgumentNullException"><paramref name="sousLigne" /> is null.</exception>
        public IEnumerable<string> GetFiles(ISousLigne sousLigne)
        {
			WaitLoaded();

			var linkedFiles = TryGetLinkedFiles(sousLigne);
            return linkedFiles.Files;
        }

        public bool HasLinkedFiles(ISousLigne sousLigne)
        {
			WaitLoaded();

			var linkedFiles = TryGetLinkedFiles(sousLigne);
            // Goes through Files, so it copies the set and may probe the disk; Take(1) stops the
            // count after the first path.
            return linkedFiles.Files.Take(1).Count() != 0;
        }

        /// <summary>
        /// True as soon as one path from Files is missing on disk, and false for an unknown
        /// sous-ligne. Files has already swapped a missing U:\Voute\ path for an existing C:\Voute\
        /// one, so a file present only locally is not reported.
        /// </summary>
        public bool HasLinkedFilesErrors(ISousLigne sousLigne)
        {
			bool result = false;
			WaitLoaded();

			var linkedFiles = TryGetLinkedFiles(sousLigne);
			foreach (var file in linkedFiles.Files)
			{
				if (!File.Exists(file))
				{
					return true;
				}
			}
            return result;
        }

        #endregion

       
		#region Private methods
        /// <summary>
        /// Raised by a subscribed ligne when one of its sous-lignes is removed. Clearing, then
        /// CheckForRemove, drops the entry and may unsubscribe the ligne.
        /// </summary>
        private void LigneSousLigneRemoved(Object sender, SousLigneEventArgs e)
        {
			var linkedFiles = TryGetLinkedFiles(e.SousLigne);
			linkedFiles.Clear();
            CheckForRemove(linkedFiles);
        }

        private bool CopyFile(string source, out string destination)
        {
            destination = Path.Combine(_clientManager.ClientAttachmentsDirectory, Path.GetFileName(source));
			File.Copy(source, destination, true);
			return true;
        }

        /// <exception cref="ArgumentNullException"><paramref name="sousLigne" /> is null.</exception>
        private LinkedFiles GetLinkedFiles(ISousLigne sousLigne)
        {
            // Creating path: a missing sous-ligne gets a new entry and bumps its ligne's counter,
            // which subscribes the ligne on its first entry.
            LinkedFiles linkedFiles;
            if (!_linkedFiles.TryGetValue(sousLigne, out linkedFiles))
            {
                _linkedFiles.Add(sousLigne, linkedFiles = CreateLinkedFiles(sousLigne));
            }
            return linkedFiles;
        }

        /// <summary>
        /// Non-creating path used by reads and removals. It never adds an entry, so looking up an
        /// unknown sous-ligne leaves both maps unchanged.
        /// </summary>
        private LinkedFiles TryGetLinkedFiles(ISousLigne sousLigne)
        {
            LinkedFiles linkedFiles;
            if (!_linkedFiles.TryGetValue(sousLigne, out linkedFiles))
                linkedFiles = DummyLinkedFiles;
            return linkedFiles;
        }

        private LinkedFiles CreateLinkedFiles(ISousLigne sousLigne)
        {
            // Reads sousLigne.Ligne as the counter key; a null Ligne makes the dictionary lookup
            // throw ArgumentNullException.
            GetLigneListenCount(sousLigne.Ligne).Increment();
            return new LinkedFiles(sousLigne);
        }

        private LigneListenCount GetLigneListenCount(ILigne ligne)
        {
            LigneListenCount ligneListenCount;
            if (!_listenedLignes.TryGetValue(ligne, out ligneListenCount))
            {
                _listenedLignes.Add(ligne, ligneListenCount = CreateLigneListenCount(ligne));
            }
            return ligneListenCount;
        }

        private LigneListenCount TryGetLigneListenCount(ILigne ligne)
        {
            LigneListenCount ligneListenCount;
            if (!_listenedLignes.TryGetValue(ligne, out ligneListenCount))
                ligneListenCount = DummyLigneListenCount;
            return ligneListenCount;
        }
        
        private LigneListenCount CreateLigneListenCount(ILigne ligne)
        {
            var ligneListenCount = new LigneListenCount(ligne);
            // Subscription happens once per ligne, when its counter is created. CheckForRemove and
            // Close are the only places that detach it.
            ligne.SousLigneRemoved += LigneSousLigneRemoved;
            return ligneListenCount;
        }
        #endregion

        #region IDisposable members
        /// <summary>
        /// Also run by the finalizer; it only calls Close.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion

		#region Nested classes
		private class LinkedFiles
        {
            private readonly ISousLigne _sousLigne;
            /// <summary>
            /// Uses the default string comparer, so paths that differ only in letter case are kept
            /// as separate entries.
            /// </summary>
            private readonly HashSet<string> _files;

            public LinkedFiles(ISousLigne sousLigne)
            {
                _sousLigne = sousLigne;
                _files = new HashSet<string>();
            }

            /// <exception cref="ArgumentNullException"><paramref name="file" /> is null or an empty string.</exception>
            public void Add(string file)
            {
                if (string.IsNullOrEmpty(file))
                    throw new ArgumentNullException("file");

                _files.Add(file);
            }

            public void Remove(string file)
            {
                _files.Remove(file);
            }

            public void Clear()
            {
                _files.Clear();
            }

            public ISousLigne SousLigne { get { return _sousLigne; } }
            public IEnumerable<string> Files
            {
                get
                {
					// Works on a copy, so the rewrite below changes only the returned list, never
					// the stored set.
					var files = _files.ToList();

					// Example: with C:\Voute\ present, a stored U:\Voute\x.pdf that is missing
					// while C:\Voute\x.pdf exists is returned as C:\Voute\x.pdf. If neither file
					// exists, the network path is kept.
					if (Directory.Exists(VOUTE_LOCAL))
					{
						for (int i = 0; i < files.Count(); i++)
						{
							string file = files[i];
							if (file.Contains(VOUTE_NETWORK) && !File.Exists(file))
							{
								string file2 = file.Replace(VOUTE_NETWORK, VOUTE_LOCAL);

								if (File.Exists(file2))
									files[i] = file.Replace(VOUTE_NETWORK, VOUTE_LOCAL);
							}
						}
					}

					return files;
                }
            }

            /// <summary>
            /// The live set of stored paths, used by Save; unlike Files, it is neither copied nor
            /// rewritten.
            /// </summary>
            public IEnumerable<string> OriginalFiles { get { return _files; } }

            public bool HasFiles { get { return _files.Count != 0; } }
        }

        private class LigneListenCount
        {
            private readonly ILigne _ligne;
            private int _count;

            public LigneListenCount(ILigne ligne)
            {
                _ligne = ligne;
                _count = 0;
            }

            public void Increment()
            {
                _count++;
            }

            public void Decrement()
            {
                // The guard keeps the count at zero or above, which is why decrementing the shared
                // dummy is harmless.
                if (_count > 0)
                    _count--;
            }

            public ILigne Ligne { get { return _ligne; } }

            public bool HasListeners { get { return _count != 0; } }
        }
		#endregion
	}
}
