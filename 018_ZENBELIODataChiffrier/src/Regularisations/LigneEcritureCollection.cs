/*
 * Holds the lines of one entry and sums their debits and credits. Lines whose own entry is
 * Non_Conformite are left out of all totals, and Reclassement lines are also left out of the
 * filtered ones. Add, Remove and Create keep each member subscribed to its LigneEcritureChanged
 * event and relay it, along with add and remove notifications, as the collection's own events.
 * Totals are recomputed from the list on every read. Changes to the list are internal to the
 * assembly, while Create is public and virtual so a subclass can choose the line type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons;

namespace ZENBELIO.Data.Chiffrier.Regularisations
{
    public class LigneEcritureCollection : IEnumerable<ILigneEcriture>
    {
        #region Fields

        readonly List<ILigneEcriture> _Items; 

        #endregion

        #region Properties

        /// <summary>
        /// Example: a debit of 100 on an Ajustement line, 50 on a Reclassement line and 30 on a
        /// Non_Conformite line give TotalDebit 150 and TotalDebitFiltre 100.
        /// </summary>
        public Types.Montant TotalDebit
            => _Items.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (m, l) => m + (l.Ecriture.EcritureType != Regularisations.EcritureType.Non_Conformite ? l.Debit : ZENBELIO.Data.Types.Montant.Zero));
        public Types.Montant TotalCredit
            => _Items.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (m, l) => m + (l.Ecriture.EcritureType != Regularisations.EcritureType.Non_Conformite ? l.Credit : ZENBELIO.Data.Types.Montant.Zero));
        public Types.Montant TotalDebitFiltre
            => _Items.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (m, l) => m + (l.Ecriture.EcritureType != Regularisations.EcritureType.Non_Conformite && l.Ecriture.EcritureType != Regularisations.EcritureType.Reclassement ? l.Debit : ZENBELIO.Data.Types.Montant.Zero));

        public Types.Montant TotalCreditFiltre
            => _Items.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (m, l) => m + (l.Ecriture.EcritureType != Regularisations.EcritureType.Non_Conformite && l.Ecriture.EcritureType != Regularisations.EcritureType.Reclassement ? l.Credit : ZENBELIO.Data.Types.Montant.Zero));

        /// <summary>
        /// An empty list also counts as empty, since Aggregate then returns its Zero seed.
        /// </summary>
        internal bool IsEmpty
            => this.TotalDebit == Types.Montant.Zero && this.TotalCredit == Types.Montant.Zero;
         

        #endregion

        #region Methods

        public IEnumerator<ILigneEcriture> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        #endregion

        #region Constructor

        public LigneEcritureCollection()
        {
            _Items = new List<ILigneEcriture>();
        }

        /// <summary>
        /// Copies the sequence without subscribing to its items' change events or raising
        /// LigneEcritureAdded, unlike Add.
        /// </summary>
        public LigneEcritureCollection(IEnumerable<ILigneEcriture> _Items)
        {
            this._Items = new List<ILigneEcriture>(_Items);
        }

        #endregion

        #region Events

        public event EventHandler LigneEcritureChanged;

        public event EventHandler<LigneEcritureEventArgs> LigneEcritureAdded;

        public event EventHandler<LigneEcritureEventArgs> LigneEcritureRemoved;

        #endregion

        #region Methods

        /// <summary>
        /// A null line throws before the list is touched; otherwise the handler is attached first,
        /// so later changes to the line are relayed.
        /// </summary>
        internal void Add(ILigneEcriture _LigneEcriture)
        {
            if (_LigneEcriture == null)
                throw new ArgumentNullException("_LigneEcriture");
            
            _LigneEcriture.LigneEcritureChanged += _Item_LigneEcritureChanged;
            _Items.Add(_LigneEcriture);

            LigneEcritureAdded.Raise(this, new LigneEcritureEventArgs(_LigneEcriture));
        }

        void _Item_LigneEcritureChanged(object sender, EventArgs e)
        {
            LigneEcritureChanged.Raise(this);
        }

        internal void Add(IEnumerable<ILigneEcriture> _LignesEcriture)
        {
            if (_LignesEcriture == null)
                throw new ArgumentNullException("_LigneEcriture");

            foreach (var le in _LignesEcriture)
            {
                this.Add(le);
            }
        }

        internal void Remove(ILigneEcriture _LigneEcriture)
        {
            if (_LigneEcriture == null)
                throw new ArgumentNullException("_LigneEcriture");

            // A line not in the list throws instead of being ignored, so removing the same line
            // twice fails the second time.
            if (!_Items.Contains(_LigneEcriture))
                throw new ArgumentException("La liste des lignes d'écriture ne contient pas la ligne spécifiée", "_LigneEcriture");

            _LigneEcriture.LigneEcritureChanged -= _Item_LigneEcritureChanged;
            _Items.Remove(_LigneEcriture);

            LigneEcritureRemoved.Raise(this, new LigneEcritureEventArgs(_LigneEcriture));

        }

        /// <summary>
        /// Removes in order and stops at the first line not in the list, leaving the earlier ones
        /// already removed.
        /// </summary>
        internal void Remove(IEnumerable<ILigneEcriture> _LignesEcriture)
        {
            foreach (var le in _LignesEcriture)
                this.Remove(le);
        }

        /// <summary>
        /// True when at least one line's Regularisable equals the given one.
        /// </summary>
        internal bool Contains(IRegularisable _Regularisable)
        {
            return _Items.Where(le => le.Regularisable.Equals(_Regularisable)).Count() != 0;
        }
        
        internal void Remove(IRegularisable regularisable)
        {
            // The matches are copied first because Remove changes _Items, which the Where query
            // would still be reading.
            var les = new List<ILigneEcriture>(_Items.Where(le => le.Regularisable.Equals(regularisable)));
            this.Remove(les);
        }

        /// <summary>
        /// Builds a plain LigneEcriture and adds it, which raises LigneEcritureAdded, before
        /// returning it.
        /// </summary>
        public virtual ILigneEcriture Create(IEcriture ecriture, IRegularisable regularisable)
        {
            var le = new LigneEcriture(ecriture, regularisable);
            this.Add(le);
            return le;
        }

        #endregion
    }
}
