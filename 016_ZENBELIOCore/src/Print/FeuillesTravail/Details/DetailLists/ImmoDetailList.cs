/*
 * Adds depreciation totals to a cost detail list of fixed assets: prior-year balance, expense,
 * disposals, current-year balance and net book value. Each total is folded over the details on
 * every read. The depreciation rate comes from the sub-line's own details object.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists
{
    public class ImmoDetailList : CoutDetailList<DetailImmobilisation>
    {
        /// <summary>
        /// These static accumulators are shared by all instances, so each property reuses the same
        /// delegate.
        /// </summary>
        private static readonly System.Func<Montant, DetailImmobilisation, Montant> TotalAmortissementAnneePrecedente = (a, b) => a + b.AmmSoldeAnP;
        private static readonly System.Func<Montant, DetailImmobilisation, Montant> TotalAmortissementDepense = (a, b) => a + b.AmmDepense;
        private static readonly System.Func<Montant, DetailImmobilisation, Montant> TotalAmortissementDisposition = (a, b) => a + b.AmmDisposition;
        private static readonly System.Func<Montant, DetailImmobilisation, Montant> TotalAmortissementAnneeCourante = (a, b) => a + b.AmmSoldeAnC;
        /// <summary>
        /// Net book value per asset is current-year cost minus current-year accumulated
        /// depreciation; a cost of 10000 with 4000 depreciated adds 6000.
        /// </summary>
        private static readonly System.Func<Montant, DetailImmobilisation, Montant> TotalVNC = (a, b) => a + (b.CoutAnC - b.AmmSoldeAnC);
        private readonly DetailsImmo detailsImmo;

        public TauxAmortissement Taux
        {
            get
            {
                return detailsImmo.Taux;
            }
        }
        public Montant AmmSoldeAnP
        {
            get
            {
                return Details.Aggregate(Montant.Zero, TotalAmortissementAnneePrecedente);
            }
        }
        public Montant AmmDepense
        {
            get
            {
                return Details.Aggregate(Montant.Zero, TotalAmortissementDepense);
            }
        }
        public Montant AmmDisposition
        {
            get
            {
                return Details.Aggregate(Montant.Zero, TotalAmortissementDisposition);
            }
        }
        public Montant AmmSoldeAnC
        {
            get
            {
                return Details.Aggregate(Montant.Zero, TotalAmortissementAnneeCourante);
            }
        }
        public Montant VNC
        {
            get
            {
                return Details.Aggregate(Montant.Zero, TotalVNC);
            }
        }

        public ImmoDetailList(ISousLigne sousLigne, IEnumerable<DetailImmobilisation> details) : base(sousLigne, details)
        {
            // Taux relies on this cast: when the sub-line's Details is not a DetailsImmo, the
            // field is null and reading Taux throws NullReferenceException. The totals use the
            // details argument, not the sub-line's own details.
            detailsImmo = sousLigne.Details as DetailsImmo;
        }
    }
}
