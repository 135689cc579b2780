/*
 * Stores a line's sub-lines in two places: sub-lines built from a model go in a dictionary keyed
 * by their number, and user-added ones go in a list kept in insertion order. Add and Remove choose
 * the store from the sub-line itself, while lookups and enumeration read both stores. Every member
 * locks on the instance. The lock is re-entrant, so AddRange can call Add while holding it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Commons.Enumerators;

namespace ZENBELIO.Data.Chiffrier
{
    public class SousLignes : ISousLignes
    {
        /// <summary>
        /// Model sub-lines keyed by NoSousLigne; each number can appear only once here.
        /// </summary>
        private readonly Dictionary<string, ISousLigne> _modelSousLignes;
        /// <summary>
        /// Sub-lines without a model; this list accepts duplicates and empty numbers.
        /// </summary>
        private readonly List<ISousLigne> _userSousLignes;

        public SousLignes()
        {
            _modelSousLignes = new Dictionary<string, ISousLigne>();
            _userSousLignes  = new List<ISousLigne>();
        }

        /// <summary>
        /// Scans the model sub-lines first, then the user ones, and returns the first whose
        /// NoSousLigne matches, or null when none does.
        /// </summary>
        public ISousLigne this[string numero]
        {
            get
            {
                lock (this)
                {
                    return _modelSousLignes.Values
                                           .Concat(_userSousLignes)
                                           .FirstOrDefault(sl => sl.NoSousLigne == numero);
                }
            }
        }

        /// <summary>
        /// Checks only the model store, so a user sub-line with this number still yields false.
        /// </summary>
        public bool Contains(string numero)
        {
            lock (this)
            {
                return _modelSousLignes.ContainsKey(numero);
            }
        }

        /// <summary>
        /// Model sub-lines are found by key, while the user fallback compares NoSousLigneComplet
        /// rather than NoSousLigne.
        /// </summary>
        public bool TryGetValue(string numero, out ISousLigne sousLigne)
        {
            lock (this)
            {
                if (_modelSousLignes.TryGetValue(numero, out sousLigne))
                {
                    return true;
                }

                sousLigne = _userSousLignes.FirstOrDefault(sl => sl.NoSousLigneComplet == numero);

                return (sousLigne != null);
            }
        }

        /// <summary>
        /// The lock covers only the creation of the enumerators; the enumeration itself runs after
        /// the lock is released.
        /// </summary>
        public IEnumerator<ISousLigne> GetEnumerator()
        {
            lock (this)
            {
                return new MergeEnumerator<ISousLigne>(_modelSousLignes.Values.GetEnumerator(), _userSousLignes.GetEnumerator());
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (this)
            {
                return new MergeEnumerator<ISousLigne>(_modelSousLignes.Values.GetEnumerator(), _userSousLignes.GetEnumerator());
            }
        }

        /// <summary>
        /// A model sub-line whose NoSousLigne is already present makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public void Add(ISousLigne sousLigne)
        {
            lock (this)
            {
                if (!sousLigne.HasModel)
                {
                    _userSousLignes.Add(sousLigne);
                    return;
                }

                _modelSousLignes.Add(sousLigne.NoSousLigne, sousLigne);
            }
        }

        public void AddRange(IEnumerable<ISousLigne> items)
        {
            lock (this)
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            }
        }

        /// <summary>
        /// Sub-lines with an empty number, and any SousLigneAcImmo, are removed from the user list.
        /// All others are removed from the model store by number, which drops whatever entry holds
        /// that key.
        /// </summary>
        public void Remove(ISousLigne sousLigne)
        {
            lock (this)
            {
                if (string.IsNullOrEmpty(sousLigne.NoSousLigne) || sousLigne is SousLigneAcImmo)
                {
                    _userSousLignes.Remove(sousLigne);
                    return;
                }

                _modelSousLignes.Remove(sousLigne.NoSousLigne);
            }
        }

        public void Clear()
        {
            lock (this)
            {
                _userSousLignes.Clear();
                _modelSousLignes.Clear();
            }
        }

        /// <summary>
        /// Tries the store that matches the number first, then falls back to searching both stores
        /// by equality.
        /// </summary>
        public bool Contains(ISousLigne sousLigne)
        {
            lock (this)
            {
                return       (String.IsNullOrEmpty(sousLigne.NoSousLigne) ? _userSousLignes.Contains(sousLigne) : _modelSousLignes.ContainsKey(sousLigne.NoSousLigne))
                       || _userSousLignes.Union(_modelSousLignes.Values).Contains(sousLigne);
            }
        }
    }
}
