/*
 * Keeps a list of bank accounts and raises CompteAdded or CompteRemoved, carrying the affected
 * account, after each successful add or removal. Add refuses null and an account already in the
 * list, and Remove refuses null and an account not in it. Create builds a blank account and passes
 * it through Add, so it is announced like any other. The Add overload for sequences, together with
 * IEnumerable, lets a collection initializer fill it from a whole sequence of accounts.
 */
using System;
using System.Collections.Generic;
using Commons;

namespace ZENBELIO.Data.Entreprises.Clients
{
    public class CompteBancaireCollection : IEnumerable<CompteBancaire>
    {
        #region Fields
        private List<CompteBancaire> _Items;
        #endregion

        #region Properties
        /// <summary>
        /// Hands out the internal list itself, typed as a sequence, so it reflects later adds and
        /// removals.
        /// </summary>
        public IEnumerable<CompteBancaire> Comptes
        {
            get { return _Items; }
        }
        #endregion

        #region Enumeration
        public IEnumerator<CompteBancaire> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }
        #endregion

        #region Constructor
        public CompteBancaireCollection()
        {
            _Items = new List<CompteBancaire>();
        }
        #endregion

        #region Methods
        #region Add
        public void Add(CompteBancaire _item)
        {
            if (_item == null)
            {
                throw new ArgumentNullException("_item");
            }
            else if (_Items.Contains(_item))
            {
                throw new ArgumentException("La liste des comptes bancaires contient déjà le compte spécifié");
            }

            _Items.Add(_item);
            var e = new CompteBancaireEventArgs();
            e.Compte = _item;
            // The event fires only after the account is in the list, so handlers already see it
            // there.
            this.CompteAdded.Raise(this, e);
        }

        /// <summary>
        /// Adds one at a time: if the third item is null or a duplicate, the first two stay added
        /// with their events raised, and the exception stops the rest. A repeated account inside
        /// the sequence throws on its second occurrence.
        /// </summary>
        public void Add(IEnumerable<CompteBancaire> _items)
        {
            foreach (CompteBancaire _item in _items)
            {
                this.Add(_item);
            }
        }
        #endregion

        #region Remove
        public void Remove(CompteBancaire _item)
        {
            if (_item == null)
            {
                throw new ArgumentNullException("_item");
            }
            else if (!_Items.Contains(_item))
            {
                throw new ArgumentException("La liste des comptes bancaires ne contient pas le compte spécifié");
            }

            // The event fires after removal, so handlers no longer find the account in the list.
            _Items.Remove(_item);
            var e = new CompteBancaireEventArgs();
            e.Compte = _item;
            this.CompteRemoved.Raise(this, e);
        }
        #endregion

        #region Create
        /// <summary>
        /// Returns the new account so the caller can fill its number, institution and advisor after
        /// CompteAdded has already fired for the blank one.
        /// </summary>
        public CompteBancaire Create()
        {
            var result = new CompteBancaire();
            this.Add(result);
            return result;
        }
        #endregion
        #endregion

        #region Events
        public event EventHandler<CompteBancaireEventArgs> CompteAdded;
        public event EventHandler<CompteBancaireEventArgs> CompteRemoved;
        #endregion
    }

    /// <summary>
    /// Carries the account that was added or removed; the collection sets Compte right after
    /// creating the instance.
    /// </summary>
    public class CompteBancaireEventArgs : EventArgs
    {
        #region Properties
        private CompteBancaire _Compte;
        public CompteBancaire Compte
        {
            get { return _Compte; }
            set { _Compte = value; }
        } 
        #endregion
    }
}
