/*
 * Splits every cost of an asset detail into two shares. The regular getters multiply the
 * DetailImmoFiscale amounts by ImmoFiscalePNA.PA_RATIO, and the PNA getters multiply the same
 * amounts by ImmoFiscalePNA.PNA_RATIO. The closing cost is rebuilt through
 * DetailImmobilisation.CalculateCoutFin from the opening cost plus adjustment, acquisition and
 * disposition, and only then scaled.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
    public class DetailImmoFiscalePNA : DetailImmoFiscale
    {
        /// <summary>
        /// True for every instance, since each cost here always has a PNA share.
        /// </summary>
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
            return base.GetCoutAnP() * ImmoFiscalePNA.PA_RATIO;
        }

        protected override Montant GetCoutAcquisition()
        {
            return base.GetCoutAcquisition() * ImmoFiscalePNA.PA_RATIO;
        }

        protected override Montant GetCoutAjustement()
        {
            return base.GetCoutAjustement() * ImmoFiscalePNA.PA_RATIO;
        }

        protected override Montant GetCoutDisposition()
        {
            return base.GetCoutDisposition() * ImmoFiscalePNA.PA_RATIO;
        }

        protected override Montant GetCoutAnC()
        {
            // Because ?? binds looser than *, a stored _CoutAnC comes back as is and only the
            // computed closing cost is scaled. The inputs are the unscaled base getters, so
            // PA_RATIO is applied once.
            return _CoutAnC ?? Details.DetailImmobilisation.CalculateCoutFin(base.GetCoutAnP() + base.GetCoutAjustement(),
                base.GetCoutAcquisition(), base.GetCoutDisposition())*ImmoFiscalePNA.PA_RATIO;
        }

        protected override Montant GetCoutAnPPNA()
        {
            // Reads base.GetCoutAnP() rather than the override, because the override has already
            // applied PA_RATIO and the result would carry both ratios.
            return base.GetCoutAnP()*ImmoFiscalePNA.PNA_RATIO;
        }

        protected override Montant GetCoutAcquisitionPNA()
        {
            return base.GetCoutAcquisition() * ImmoFiscalePNA.PNA_RATIO;
        }

        protected override Montant GetCoutAjustementPNA()
        {
            return base.GetCoutAjustement() * ImmoFiscalePNA.PNA_RATIO;
        }

        protected override Montant GetCoutDispositionPNA()
        {
            return base.GetCoutDisposition() * ImmoFiscalePNA.PNA_RATIO;
        }

        protected override Montant GetCoutAnCPNA()
        {
            // A stored _CoutAnC is the deductible part's own closing cost (GetCoutAnC returns it
            // unscaled), so the PNA part stays 25% of the computed closing cost.
            return Details.DetailImmobilisation.CalculateCoutFin(base.GetCoutAnP() + base.GetCoutAjustement(),
                base.GetCoutAcquisition(), base.GetCoutDisposition())*ImmoFiscalePNA.PNA_RATIO;
        }
    }
    
}
