/*
 * Splits a stock line into an admissible part and a non-admissible part, each with its own current
 * and previous StockSubDetail. The inherited snapshots act as the admissible part and the two
 * added ones as the non-admissible part. The balance debit, comparative debit, total variation and
 * quantities add the two parts together. A year shift copies current into previous for the
 * non-admissible part, then the base chain does the admissible part.
 */
using System;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public class DetailStockAgricole : DetailStock
	{
	    private StockSubDetail _NonAdmCourant;
        private StockSubDetail _NonAdmPrecedent;

		public override Montant BilanDebit
		{
			// Example: a previous admissible value of 700 and a previous non-admissible value of
			// 300 give a debit of 1000.
			get { return base.BilanDebit + (_NonAdmPrecedent.Valeur ?? _NonAdmPrecedent.GetAutoValeur()); }
		}

		public override Montant ComparatifDebit
		{
            get { return base.ComparatifDebit + (_NonAdmPrecedent.Valeur ?? _NonAdmPrecedent.GetAutoValeur()); }
		}

	    /// <summary>
	    /// These accessors expose each part on its own, with stored values winning over derived
	    /// ones. The overrides below combine the parts.
	    /// </summary>
	    public float QtAdmC
	    {
            get { return Courant.Quantite ?? Courant.GetAutoQuantite(); }
	    }
        public float QtAdmP
        {
            get { return Precedent.Quantite ?? Precedent.GetAutoQuantite(); }
        }
        public Montant AdmC
        {
            get { return Courant.Valeur ?? Courant.GetAutoValeur(); }
        }
        public Montant AdmP
        {
            get { return Precedent.Valeur ?? Precedent.GetAutoValeur(); }
        }
        /// <summary>
        /// Virtual so that a subclass can fold extra sub-details into the non-admissible figures.
        /// </summary>
        public virtual Montant NAdmC
        {
            get { return NonAdmCourant.Valeur ?? NonAdmCourant.GetAutoValeur(); }
        }
        public virtual Montant NAdmP
        {
            get { return NonAdmPrecedent.Valeur ?? NonAdmPrecedent.GetAutoValeur(); }
        }
        public StockSubDetail NonAdmCourant
	    {
	        get { return _NonAdmCourant; }
	    }
        public StockSubDetail NonAdmPrecedent
	    {
            get { return _NonAdmPrecedent; }
	    }
        /// <summary>
        /// The base OperationDebit and OperationCredit read this virtual property, so the combined
        /// change decides the operation amounts. Example: admissible +300 and non-admissible -100
        /// give a debit of 200.
        /// </summary>
        public override Montant VariationTotale
        {
            get { return base.VariationTotale + this.VariationNonAdmissible; }
        }
        public virtual Montant VariationAdmissible
        {
            // Uses the base total directly, which covers only the inherited snapshots.
            get { return base.VariationTotale; }
        }       
        public virtual Montant VariationNonAdmissible
        {
            get { return (_NonAdmCourant.Valeur ?? _NonAdmCourant.GetAutoValeur()) - (_NonAdmPrecedent.Valeur ?? _NonAdmPrecedent.GetAutoValeur()); }
        }
        /// <summary>
        /// Quantities are summed as float across the parts, whether stored or derived.
        /// </summary>
        public override float QuantiteCourant
        {
            get { return base.QuantiteCourant + (_NonAdmCourant.Quantite ?? _NonAdmCourant.GetAutoQuantite()); }
        }
        public override float QuantitePrecedent
        {
            get { return base.QuantitePrecedent + (_NonAdmPrecedent.Quantite ?? _NonAdmPrecedent.GetAutoQuantite()); }
            
        }
		public DetailStockAgricole(DetailsBase parent, ISousLigne sousLigne)
			: base(parent, sousLigne)
		{
			_NonAdmCourant = new StockSubDetail();
			_NonAdmCourant.SubDetailChanged += _SubDetail_SubDetailChanged;
			_NonAdmPrecedent = new StockSubDetail();
			_NonAdmPrecedent.SubDetailChanged += _SubDetail_SubDetailChanged;
		}
		/// <summary>
		/// Copies the non-admissible fields first. The base call then copies the admissible ones
		/// and runs the base year shift.
		/// </summary>
		protected override void DecalerAnneeStock(DateTime dateDebut)
		{
			_NonAdmPrecedent.Quantite = _NonAdmCourant.Quantite;
			_NonAdmPrecedent.Prix = _NonAdmCourant.Prix;
			_NonAdmPrecedent.Valeur = _NonAdmCourant.Valeur;
			_NonAdmCourant.SubDetailChanged += _SubDetail_SubDetailChanged;
			base.DecalerAnneeStock(dateDebut);
		}

	}
}
