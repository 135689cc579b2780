using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
    /// <summary>
    /// Every cost is split 75/25 between the deductible part and the PNA part. Example: 20000
    /// acquisition gives 15000 and 5000.
    /// </summary>
    public class DetailImmoFiscalePNA : DetailImmoFiscale
    {
        public override Boolean HasPNA
        {
            get { return true; }
        }

        public DetailImmoFiscalePNA(ImmoFiscale _LigneImmoFiscale, Details.DetailImmobilisation _Detail)
            : base(_LigneImmoFiscale, _Detail)
        {

        }

        protected override Montant GetCoutAnP()
        {
            return base.GetCoutAnP() * 0.75;
        }

        protected override Montant GetCoutAcquisition()
        {
            return base.GetCoutAcquisition() * 0.75;
        }

        protected override Montant GetCoutAjustement()
        {
            return base.GetCoutAjustement() * 0.75;
        }

        protected override Montant GetCoutDisposition()
        {
            return base.GetCoutDisposition() * 0.75;
        }

        /// <summary>
        /// A stored _CoutAnC is returned unscaled. Otherwise the closing cost is computed from the
        /// unscaled base figures and then scaled once, so the 75% factor is not applied twice.
        /// </summary>
        protected override Montant GetCoutAnC()
        {
            return _CoutAnC ?? Details.DetailImmobilisation.CalculateCoutFin(base.GetCoutAnP() + base.GetCoutAjustement(),
                base.GetCoutAcquisition(), base.GetCoutDisposition())*0.75;
        }

        protected override Montant GetCoutAnPPNA()
        {
            return base.GetCoutAnP()*0.25;
        }

        protected override Montant GetCoutAcquisitionPNA()
        {
            return base.GetCoutAcquisition() * 0.25;
        }

        protected override Montant GetCoutAjustementPNA()
        {
            return base.GetCoutAjustement() * 0.25;
        }

        protected override Montant GetCoutDispositionPNA()
        {
            return base.GetCoutDisposition() * 0.25;
        }

        protected override Montant GetCoutAnCPNA()
        {
            // A stored _CoutAnC is the deductible part's own closing cost (GetCoutAnC returns it
            // unscaled), so the PNA part stays 25% of the computed closing cost.
            return Details.DetailImmobilisation.CalculateCoutFin(base.GetCoutAnP() + base.GetCoutAjustement(),
                base.GetCoutAcquisition(), base.GetCoutDisposition())*0.25;
        }
    }
    
}
