/*
 * Splits an asset detail's costs at ImmoFiscaleAuto.PNA_TRIGGER when Categorie.PNA is set. Each
 * regular cost getter returns at most the trigger, and its PNA counterpart returns only the part
 * above it. When the flag is unset, every override defers to DetailImmoFiscale.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
    public class DetailImmoFiscaleAuto : DetailImmoFiscale
    {
        /// <summary>
        /// True for every instance, even when Categorie.PNA is false and the PNA getters fall back
        /// to the base.
        /// </summary>
        public override Boolean HasPNA
        {
            get { return true; }
        }

        public DetailImmoFiscaleAuto(ImmoFiscale _LigneImmoFiscale, Details.DetailImmobilisation _Detail)
            : base(_LigneImmoFiscale, _Detail)
        {
        }

        /// <summary>
        /// Caps the base opening cost: 40,000 against a trigger of 30,000 gives 30,000 here, and
        /// GetCoutAnPPNA gives the remaining 10,000.
        /// </summary>
        protected override Montant GetCoutAnP()
        {
            if (Categorie.PNA)
                return Math.Min(base.GetCoutAnP().Value, ImmoFiscaleAuto.PNA_TRIGGER);
            return base.GetCoutAnP();
        }

        protected override Montant GetCoutAcquisition()
        {
            if (Categorie.PNA)
                return Math.Min(base.GetCoutAcquisition().Value, ImmoFiscaleAuto.PNA_TRIGGER);
            return base.GetCoutAcquisition();
        }

        protected override Montant GetCoutAnC()
        {
            if (Categorie.PNA)
                return Math.Min(base.GetCoutAnC().Value, ImmoFiscaleAuto.PNA_TRIGGER);
            return base.GetCoutAnC();
        }

        /// <summary>
        /// Caps the raw _Detail.CoutDisposition rather than the base method's result, matching
        /// GetCoutDispositionPNA, which also reads the raw value.
        /// </summary>
        protected override Montant GetCoutDisposition()
        {
            if (Categorie.PNA)
                return Math.Min(_Detail.CoutDisposition.Value, ImmoFiscaleAuto.PNA_TRIGGER);
            return base.GetCoutDisposition();
        }

        protected override Montant GetCoutDispositionPNA()
        {
            // Only an amount strictly above the trigger splits here. At or below the trigger, the
            // whole amount stays in GetCoutDisposition and the base method supplies this part.
            if (Categorie.PNA && _Detail.CoutDisposition > ImmoFiscaleAuto.PNA_TRIGGER)
                return _Detail.CoutDisposition.Value - ImmoFiscaleAuto.PNA_TRIGGER;
            return base.GetCoutDispositionPNA();
        }

        protected override Montant GetCoutAnPPNA()
        {
            if (Categorie.PNA && _Detail.CoutAnP > ImmoFiscaleAuto.PNA_TRIGGER)
                return _Detail.CoutAnP - ImmoFiscaleAuto.PNA_TRIGGER;
            return base.GetCoutAnPPNA();
        }

        protected override Montant GetCoutAcquisitionPNA()
        {
            if (Categorie.PNA && _Detail.CoutAcquisition > ImmoFiscaleAuto.PNA_TRIGGER)
                return _Detail.CoutAcquisition - ImmoFiscaleAuto.PNA_TRIGGER;
            return base.GetCoutAcquisitionPNA();
        }

        protected override Montant GetCoutAnCPNA()
        {
            if (Categorie.PNA && _Detail.CoutAnC > ImmoFiscaleAuto.PNA_TRIGGER)
                return _Detail.CoutAnC - ImmoFiscaleAuto.PNA_TRIGGER;
            return base.GetCoutAnCPNA();
        }

        /// <summary>
        /// For PNA categories the adjustment cancels the opening depreciation balance, so an
        /// AmmSoldeAnP of 5,000 gives -5,000.
        /// </summary>
        protected override Montant GetAmmAjustement()
        {
            if (Categorie.PNA)
                return -1 * _Detail.AmmSoldeAnP;
            return base.GetAmmAjustement();
        }
    }
    
}
