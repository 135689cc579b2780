/*
 * Adds a resale part, with its own current and previous StockSubDetail, to the agricultural stock
 * line. Resale values are counted inside the non-admissible totals, so they reach the total
 * variation and the operation amounts. They are also added to the balance and comparative debits
 * and to both quantities. A year shift copies the resale fields from current to previous before
 * the parent chain does the other parts.
 */
using System;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
    public class DetailStockAgricoleRevente : DetailStockAgricole, IDisposable
	{
	    private StockSubDetail _ReventeCourant;
	    private StockSubDetail _ReventePrecedent;


		public override Montant BilanDebit
		{
			// Chains the parent debit, which already adds the admissible and non-admissible
			// previous values, so all three parts are summed.
			get { return base.BilanDebit + (_ReventePrecedent.Valeur ?? _ReventePrecedent.GetAutoValeur()); }
		}

		public override Montant ComparatifDebit
		{
			get { return base.ComparatifDebit + (_ReventePrecedent.Valeur ?? _ReventePrecedent.GetAutoValeur()); }
		}

        public StockSubDetail ReventeCourant
	    {
	        get { return _ReventeCourant; }
	    }

        public StockSubDetail ReventePrecedent
	    {
            get { return _ReventePrecedent; }
	    }
        /// <summary>
        /// Overriding these two makes NAdmC and NAdmP report resale as part of the non-admissible
        /// figure.
        /// </summary>
        public override Montant NAdmC
        {
            get { return base.NAdmC + (this.ReventeCourant.Valeur ?? this.ReventeCourant.GetAutoValeur()); }
        }
        public override Montant NAdmP
        {
            get { return base.NAdmP + (this.ReventePrecedent.Valeur ?? this.ReventePrecedent.GetAutoValeur()); }
        }

        public override Montant VariationNonAdmissible
        {
            // Example: a non-admissible change of -100 and a resale change of +50 give -50, which
            // the parent then adds to the admissible change.
            get { return base.VariationNonAdmissible + this.VariationRevente; }
        }
        public Montant VariationRevente
        {
            get { return (_ReventeCourant.Valeur ?? _ReventeCourant.GetAutoValeur()) - (_ReventePrecedent.Valeur ?? _ReventePrecedent.GetAutoValeur()); }
        }
        public override float QuantiteCourant
        {
            get { return base.QuantiteCourant + (_ReventeCourant.Quantite ?? _ReventeCourant.GetAutoQuantite()); }
        }
        public override float QuantitePrecedent
        {
            get { return base.QuantitePrecedent + (_ReventePrecedent.Quantite ?? _ReventePrecedent.GetAutoQuantite()); }
            
        }
		public DetailStockAgricoleRevente(DetailsBase _Parent, ISousLigne _SousLigne)
			: base(_Parent, _SousLigne)
		{
			// The resale snapshots are created after the parent constructors have built and wired
			// the other four.
			_ReventeCourant = new StockSubDetail();
			_ReventeCourant.SubDetailChanged += _SubDetail_SubDetailChanged;
			_ReventePrecedent = new StockSubDetail();
			_ReventePrecedent.SubDetailChanged += _SubDetail_SubDetailChanged;
		}
        ~DetailStockAgricoleRevente()
        {
            this.Dispose();
        }
		/// <summary>
		/// Resale is copied first. The parent then copies the non-admissible and admissible parts
		/// and runs the base year shift.
		/// </summary>
		protected override void DecalerAnneeStock(DateTime dateDebut)
		{
			this.ReventePrecedent.Quantite = _ReventeCourant.Quantite;
			_ReventePrecedent.Prix = _ReventeCourant.Prix;
			_ReventePrecedent.Valeur = _ReventeCourant.Valeur;
            _ReventeCourant.SubDetailChanged += _SubDetail_SubDetailChanged;
			base.DecalerAnneeStock(dateDebut);
		}
        /// <summary>
        /// Detaches the shared handler from the two resale snapshots.
        /// </summary>
        void IDisposable.Dispose()
        {
            _ReventeCourant.SubDetailChanged -= _SubDetail_SubDetailChanged;
            _ReventePrecedent.SubDetailChanged -= _SubDetail_SubDetailChanged;
        }
	}
}
