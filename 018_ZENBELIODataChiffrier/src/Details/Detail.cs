/*
 * Abstract base for one accounting detail under a sous-ligne, holding a GL code, a description and
 * a collection of journal entry lines, with six debit/credit amounts that subclasses compute. A
 * change to the GL code or to any entry line goes through OnDetailChanged, which raises
 * DetailChanged unless the parent collection is in update mode. The entry lines also feed the
 * regularisation totals. The sous-ligne supplies the line number, label, index and section for the
 * IChiffrierItem and IRegularisable views. The constructor wires the entry-line subscription and
 * Dispose removes it.
 */
using System;
using System.ComponentModel;

using Commons;
using Commons.Logging;

using ZENBELIO.Data.Types;
using ZENBELIO.Data.Chiffrier.Regularisations;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public abstract class Detail : IDetail, IRegularisable, IChiffrierItem, IDisposable
	{
		#region Implémentation de 'IDetail'

		#region Propriétés

		/// <summary>
		/// Shared by every instance; it must be set before the first InstanceID read on an instance
		/// with no explicit ID, since that read calls Next on it.
		/// </summary>
		public static SequenceIDGenerator SequenceIDGenerator { get; set; }

		/// <summary>
		/// The ID is drawn on first read and then kept, so a value set earlier is never replaced by
		/// a generated one.
		/// </summary>
		public uint InstanceID {
			get {
				if(!_InstanceID.HasValue)
					_InstanceID = SequenceIDGenerator.Next();
				return _InstanceID.Value;
			}
			set {
				_InstanceID = value;
			}
		}
		public IDetails Parent {
			get { return this._Parent; }
		}
		public string CodeGL {
			get { return _CodeGL; }
			set {
				_CodeGL = value;
				OnDetailChanged();
			}
		}
		public string Description { get; set; }
		
		protected ISousLigne SousLigne {
			get { return this.sousLigne; }
		}

		public abstract Montant BilanDebit { get; }
		public abstract Montant BilanCredit { get; }
		public abstract Montant ComparatifDebit { get; }
		public abstract Montant ComparatifCredit { get; }
		public abstract Montant OperationDebit { get; }
		public abstract Montant OperationCredit { get; }
		
		public Log Log { get { return this._Log; } }
		#endregion


		#region Méthodes
		public void Remove() {
			this._Parent.Remove(this);
		}
		/// <summary>
		/// True only when all six amounts returned by the subclass overrides equal Montant.Zero.
		/// </summary>
		public virtual Boolean isEmpty() {
			return (		this.BilanDebit == Montant.Zero 
						&&	this.BilanCredit == Montant.Zero

						&&	this.ComparatifDebit == Montant.Zero
						&&	this.ComparatifCredit == Montant.Zero

						&&	this.OperationDebit == Montant.Zero
						&&	this.OperationCredit == Montant.Zero);
		}
		#endregion

		#region Evènements

        public event EventHandler DetailChanged {
			add {
				lock(_DetailChangedEventHandlerLock)
					this._DetailChangedEventHandler += value;
			}
			remove {
				lock(_DetailChangedEventHandlerLock)
					this._DetailChangedEventHandler -= value;
			}
		}

		/// <summary>
		/// The handler is copied under the lock and invoked outside it, so a handler can subscribe
		/// or unsubscribe without deadlocking, and a concurrent removal can't null the delegate
		/// between the check and the call. While the parent reports IsUpdating the notification is
		/// dropped, not queued.
		/// </summary>
		protected virtual void OnDetailChanged() {
			if(!IsUpdating) {
                EventHandler detailChanged;
				lock(this._DetailChangedEventHandlerLock)
					detailChanged = this._DetailChangedEventHandler;
				if(detailChanged != null)
					detailChanged(this, EventArgs.Empty);
			}
		}

		#endregion

		/// <summary>
		/// Read through the parent collection, so update mode is switched there and not on the
		/// detail.
		/// </summary>
		public bool IsUpdating { get { return _Parent.IsUpdating; } }

		/// <summary>
		/// This base rollover only notifies; subclasses reset their amounts first and then call it.
		/// </summary>
		public virtual void DecalerAnnee(System.DateTime dateDebut) {
			OnDetailChanged();
		}

        #endregion


        #region Interface 'IChiffrierItem'

        /// <summary>
        /// The explicit IChiffrierItem members forward to the sous-ligne; CodeGL is satisfied by
        /// the public property.
        /// </summary>
        String IChiffrierItem.NoLigne
        {
            get { return this._SousLigne.NoLigne; }
        }

        String IChiffrierItem.Libelle
        {
            get { return this._SousLigne.Libelle; }
        }

        String IChiffrierItem.NoSousLigneComplet
        {
            get { return this._SousLigne.NoSousLigneComplet; }
        }

        #endregion

        #region Implémentation de 'IRegularisable'

        public LigneEcritureCollection LignesEcriture { get { return _LignesEcriture; } }

		public ISection RegulSection { get { return _SousLigne.Ligne.Section; } }

		public String RegulNoLigne { get { return _SousLigne.NoLigne; } }

		public Int32 RegulIndex { get { return _SousLigne.Index; } }

		public String RegulLibelle { get { return String.Format("{0}", _SousLigne.Libelle); } }

		public String RegulCodeGL { get { return this.CodeGL; } }

		public Montant RegulDebit { get { return this._LignesEcriture.TotalDebit; } }

		public Montant RegulCredit { get { return this._LignesEcriture.TotalCredit; } }

		public Montant RegulCreditFiltre { get { return this._LignesEcriture.TotalCreditFiltre; } }

		public Montant RegulDebitFiltre { get { return this._LignesEcriture.TotalDebitFiltre; } }

		/// <summary>
		/// Nets the filtered totals: a filtered debit of 100 and credit of 30 give 70 here and zero
		/// in RegulResumeFiltreCredit, and equal totals give zero on both sides.
		/// </summary>
		public Montant RegulResumeFiltreDebit { 
			get {
				if(RegulDebitFiltre > RegulCreditFiltre)
					return RegulDebitFiltre - RegulCreditFiltre;
				return Montant.Zero;
			}
		}

		public Montant RegulResumeFiltreCredit {
			get {
				if(RegulCreditFiltre > RegulDebitFiltre)
					return RegulCreditFiltre - RegulDebitFiltre;
				return Montant.Zero;
			}
		}

		/// <summary>
		/// Same netting over the unfiltered totals, so at most one of RegulResumeDebit and
		/// RegulResumeCredit is non-zero.
		/// </summary>
		public Montant RegulResumeDebit {
			get {
				if(RegulDebit > RegulCredit)
					return RegulDebit - RegulCredit;
				return Montant.Zero;
			}
		}
		public Montant RegulResumeCredit {
			get {
				if(RegulCredit > RegulDebit)
					return RegulCredit - RegulDebit;
				return Montant.Zero;
			}
		}

		#endregion

		#region Constructeurs / Destructeurs

		/// <summary>
		/// Each assignment is tested inline, so a null parent or sous-ligne throws
		/// ArgumentNullException before the log or the entry collection is created.
		/// </summary>
		protected Detail(IDetails _Parent, ISousLigne _SousLigne) {
			if((this._Parent					= _Parent) == null)
				throw new ArgumentNullException("_Parent");
			if((this._SousLigne					= _SousLigne) == null)
				throw new ArgumentNullException("_SousLigne");

            this.sousLigne = _SousLigne;
            
			_Log								= _SousLigne.Log.CreateChildLog();
			_CodeGL								= String.Empty;
			Description							= String.Empty;

			this._LignesEcriture				= new  LigneEcritureCollection();
			// Any entry-line change is surfaced as a DetailChanged of this detail.
			this._LignesEcriture.LigneEcritureChanged += new EventHandler(this._LignesEcriture_LigneEcritureChanged);
		}
		/// <summary>
		/// The finalizer runs the same unsubscription as Dispose.
		/// </summary>
		~Detail() {
			this.Dispose();
		}
		#endregion

		#region Eventhandlers

		private void _LignesEcriture_LigneEcritureChanged(object sender, EventArgs e)
		{
			OnDetailChanged();
		}
		#endregion

		#region Variables privées

		private readonly ISousLigne		_SousLigne;
		private readonly IDetails		_Parent;

		private readonly Log _Log;
		private uint? _InstanceID;
		private String _CodeGL;
		private object _DetailChangedEventHandlerLock = new object();
		private EventHandler _DetailChangedEventHandler;
		private ZENBELIO.Data.Chiffrier.Regularisations.LigneEcritureCollection _LignesEcriture;
        private ISousLigne sousLigne;
		#endregion


        #region IDisposable Members

		/// <summary>
		/// Removal uses a new delegate over the same target and method, which compares equal to the
		/// one added in the constructor, so that subscription is removed.
		/// </summary>
		public void Dispose()
		{
			if(this._LignesEcriture != null)
				this._LignesEcriture.LigneEcritureChanged -= new EventHandler(this._LignesEcriture_LigneEcritureChanged);

		}

		#endregion

	}
}
