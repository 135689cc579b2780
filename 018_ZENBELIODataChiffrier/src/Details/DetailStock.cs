/*
 * Values a stock line from two StockSubDetail snapshots, one for the current period and one for
 * the previous. Each snapshot gives either a stored value or one derived from price and quantity.
 * The balance and comparative debits show the previous value. The change from previous to current
 * becomes an operation debit or credit, unless the static RegulAutoProvider covers the line or the
 * static TypeComptabiliteProvider selects Balance_Verification, so both providers must be set
 * before these amounts are read. Snapshot changes are forwarded as OnDetailChanged through one
 * shared handler.
 */
using System;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public class DetailStock : Detail, IDisposable
	{
		public static IRegulAutoProvider RegulAutoProvider { get; set; }
		public static ITypeComptabiliteProvider TypeComptabiliteProvider { get; set; }
	    private StockSubDetail _Courant;
	    private StockSubDetail _Precedent;


		/// <summary>
		/// Copies the stored nullable fields rather than derived values, and leaves the current
		/// snapshot as it is, so the base variation is zero right after a shift. Each assignment
		/// raises a change. Subclasses override this to copy their own snapshots first and then
		/// call it.
		/// </summary>
		protected virtual void DecalerAnneeStock(DateTime dateDebut)
		{
			_Precedent.Prix = _Courant.Prix;
			_Precedent.Quantite = _Courant.Quantite;
			_Precedent.Valeur = _Courant.Valeur;			
			// Runs Detail's year shift, since the DecalerAnnee override below routes here instead.
			base.DecalerAnnee(dateDebut);
		}
		public Montant CourantValeur
		{
			// A stored value wins; otherwise GetAutoValeur computes quantity times price, or zero.
			get { return _Courant.Valeur ?? _Courant.GetAutoValeur(); }
		}

		public override Montant BilanDebit
		{
			get { return _Precedent.Valeur ?? _Precedent.GetAutoValeur(); }
		}

		public override Montant BilanCredit
		{
			get { return Montant.Zero; }
		}

		public override Montant ComparatifDebit
		{
			get { return _Precedent.Valeur ?? _Precedent.GetAutoValeur(); }
		}

		public override Montant ComparatifCredit
		{
			get { return Montant.Zero; }
		}

		public override Montant OperationDebit
		{
			get
			{
				// No manual entry is made when the automatic adjustment covers this line or all
				// stocks, under Balance_Verification accounting, or when stock did not rise.
				if (RegulAutoProvider.IsEnabled(Parent.SousLigne.Ligne.NoLigne) ||
					RegulAutoProvider.IsEnabled("Stocks") ||
                    TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Balance_Verification ||
					VariationTotale <= Montant.Zero)
				{
					return Montant.Zero;
				}
				// Example: stock going from 700 to 1000 gives variation 300, so the debit is 300.
				return VariationTotale;
			}
		}

		public override Montant OperationCredit
		{
			get
			{
				// Same conditions as the debit, but only a decrease is credited: 1000 to 700 gives 300.
				if (RegulAutoProvider.IsEnabled(Parent.SousLigne.Ligne.NoLigne) ||
					RegulAutoProvider.IsEnabled("Stocks") ||
                    TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Balance_Verification ||
                    VariationTotale >= Montant.Zero)
				{
					return Montant.Zero;
				}
				return -1 * VariationTotale;
			}
		}

        public StockSubDetail Courant
        {
            get { return _Courant; }
        }

        public StockSubDetail Precedent
        {
            get { return _Precedent; }
        }

        /// <summary>
        /// Example: a current stored value of 1000, and a previous snapshot with quantity 70 at
        /// price 10 and no value, gives 1000 - 700 = 300. The property is virtual, so subclasses
        /// widen it and the operation amounts follow.
        /// </summary>
        public virtual Montant VariationTotale
        {
            get { return (_Courant.Valeur ?? _Courant.GetAutoValeur()) - (_Precedent.Valeur ?? _Precedent.GetAutoValeur()); }
        }
		public virtual float QuantiteCourant
        {
			get { return _Courant.Quantite ?? _Courant.GetAutoQuantite(); }
        }
        public virtual float QuantitePrecedent
        {
			get { return _Precedent.Quantite ?? _Precedent.GetAutoQuantite(); }
        }

		/// <summary>
		/// Detaches the shared handler from both snapshots.
		/// </summary>
		void IDisposable.Dispose()
		{
			_Courant.SubDetailChanged -= _SubDetail_SubDetailChanged;
			_Precedent.SubDetailChanged -= _SubDetail_SubDetailChanged;
		}

		/// <summary>
		/// Both snapshots start with every field null, so their value, quantity and price all
		/// derive to zero until something is set.
		/// </summary>
		public DetailStock(DetailsBase _Parent, ISousLigne _SousLigne)
			: base(_Parent, _SousLigne)
		{			
			_Courant = new StockSubDetail();
			_Courant.SubDetailChanged += _SubDetail_SubDetailChanged;
			_Precedent = new StockSubDetail();
			_Precedent.SubDetailChanged += _SubDetail_SubDetailChanged;
		}
		~DetailStock()
		{
			this.Dispose();
		}
        /// <summary>
        /// Replaces the base year shift with the virtual DecalerAnneeStock chain, which calls the
        /// base shift at its end.
        /// </summary>
        public override void DecalerAnnee(DateTime dateDebut)
		{
			this.DecalerAnneeStock(dateDebut);
		}
		/// <summary>
		/// One handler is shared by every snapshot in this class and its subclasses, turning any
		/// sub-detail change into a detail change.
		/// </summary>
		protected void _SubDetail_SubDetailChanged(object sender, EventArgs e)
		{
			this.OnDetailChanged();
		}

	}
}
