/*
 * Totals the Debit, Credit and MontantAutorise amounts over one sub-line's DetailDetteCourtTerme
 * entries. Each property folds Details from Montant.Zero with a shared static delegate, so an
 * empty list totals Montant.Zero; for example, details with Debit 40 and 60 give Debit 100. The
 * totals are recomputed on every read.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists {
    public class DetteCourtTermeDetailList : DetailList<DetailDetteCourtTerme> {

        private static readonly Func<Montant, DetailDetteCourtTerme, Montant> AggDebit = (a, b) => a + b.Debit;
        public Montant Debit { get { return this.Details.Aggregate(Montant.Zero, AggDebit); } }

        private static readonly Func<Montant, DetailDetteCourtTerme, Montant> AggCredit = (a, b) => a + b.Credit;
        public Montant Credit { get { return this.Details.Aggregate(Montant.Zero, AggCredit); } }

        private static readonly Func<Montant, DetailDetteCourtTerme, Montant> AggMontantAutorise = (a, b) => a + b.MontantAutorise;
        public Montant MontantAutorise { get { return this.Details.Aggregate(Montant.Zero, AggMontantAutorise); } }

        public DetteCourtTermeDetailList(ISousLigne sousLigne, IEnumerable<DetailDetteCourtTerme> details)
            : base(sousLigne, details) { }
    }
}
