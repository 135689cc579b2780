/*
 * Sums the cost-related amounts over one sub-line's details, for any detail type derived from
 * DetailCout. Each total property folds Details with Montant addition, starting from Montant.Zero,
 * so an empty sequence totals Montant.Zero. Every read enumerates Details again rather than
 * caching the result.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists {

    public class CoutDetailList<T> : DetailList<T> where T : DetailCout {

        /// <summary>
        /// Each fold delegate is static, so all instances and calls share one delegate instead of
        /// creating a lambda on every property read.
        /// </summary>
        private static readonly Func<Montant, T, Montant> AggCoutAnP = (a, b) => a + b.CoutAnP;
        public Montant CoutAnP { get { return Details.Aggregate(Montant.Zero, AggCoutAnP); } }

        private static readonly Func<Montant, T, Montant> AggCoutAcquisition = (a, b) => a + b.CoutAcquisition;
        public Montant CoutAcquisition { get { return Details.Aggregate(Montant.Zero, AggCoutAcquisition); } }

        private static readonly Func<Montant, T, Montant> AggCoutDisposition = (a, b) => a + b.CoutDisposition;
        public Montant CoutDisposition { get { return Details.Aggregate(Montant.Zero, AggCoutDisposition); } }

        private static readonly Func<Montant, T, Montant> AggCoutAnC = (a, b) => a + b.CoutAnC;
        public Montant CoutAnC { get { return Details.Aggregate(Montant.Zero, AggCoutAnC); } }

        private static readonly Func<Montant, T, Montant> AggDisposition = (a, b) => a + b.Disposition;
        public Montant Disposition { get { return Details.Aggregate(Montant.Zero, AggDisposition); } }

        private static readonly Func<Montant, T, Montant> AggPerteGain = (a, b) => a + b.PerteGain;
        public Montant PerteGain { get { return Details.Aggregate(Montant.Zero, AggPerteGain); } }

        /// <summary>
        /// Protected, so only derived lists can be built; both arguments pass unchanged to
        /// DetailList.
        /// </summary>
        protected CoutDetailList(ISousLigne _SousLigne, IEnumerable<T> _Details)
            : base(_SousLigne, _Details) { }

    }

}
