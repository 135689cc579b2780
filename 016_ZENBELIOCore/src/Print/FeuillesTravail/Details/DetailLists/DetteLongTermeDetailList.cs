/*
 * Totals the long-term debt amounts of one sub-line's DetailDetteLongTerme entries: the five
 * CapitalPortionCT columns, CapitalRembourse, NewEmprunt, SoldeAnP and SoldeAnC. Every property
 * seeds Aggregate with Montant.Zero and adds the matching field of each detail, so an empty list
 * gives zero and a single detail returns its own value. Nothing is cached: each property read
 * enumerates Details again, so a lazy sequence is re-evaluated every time.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists {
    public class DetteLongTermeDetailList : DetailList<DetailDetteLongTerme> {

        /// <summary>
        /// These static fold delegates are created once and shared by every instance; each one adds
        /// a single field of the detail to the running sum.
        /// </summary>
        private static Func<Montant, DetailDetteLongTerme, Montant> _Agg_CapitalPortionCT1 = (a, b) => a + b.CapitalPortionCT1;
        public Montant CapitalPortionCT1 {
            get { return this.Details.Aggregate(Montant.Zero, _Agg_CapitalPortionCT1); }
        }

        private static Func<Montant, DetailDetteLongTerme, Montant> _Agg_CapitalPortionCT2 = (a, b) => a + b.CapitalPortionCT2;
        public Montant CapitalPortionCT2 {
            get { return this.Details.Aggregate(Montant.Zero, _Agg_CapitalPortionCT2); }
        }

        private static Func<Montant, DetailDetteLongTerme, Montant> _Agg_CapitalPortionCT3 = (a, b) => a + b.CapitalPortionCT3;
        public Montant CapitalPortionCT3 {
            get { return this.Details.Aggregate(Montant.Zero, _Agg_CapitalPortionCT3); }
        }

        private static Func<Montant, DetailDetteLongTerme, Montant> _Agg_CapitalPortionCT4 = (a, b) => a + b.CapitalPortionCT4;
        public Montant CapitalPortionCT4 {
            get { return this.Details.Aggregate(Montant.Zero, _Agg_CapitalPortionCT4); }
        }

        private static Func<Montant, DetailDetteLongTerme, Montant> _Agg_CapitalPortionCT5 = (a, b) => a + b.CapitalPortionCT5;
        public Montant CapitalPortionCT5 {
            get { return this.Details.Aggregate(Montant.Zero, _Agg_CapitalPortionCT5); }
        }

        private static Func<Montant, DetailDetteLongTerme, Montant> _Agg_CapitalRembourse = (a, b) => a + b.CapitalRembourse;
        public Montant CapitalRembourse {
            get { return this.Details.Aggregate(Montant.Zero, _Agg_CapitalRembourse); }
        }

        private static Func<Montant, DetailDetteLongTerme, Montant> _Agg_NewEmprunt = (a, b) => a + b.NewEmprunt;
        public Montant NewEmprunt {
            get { return this.Details.Aggregate(Montant.Zero, _Agg_NewEmprunt); }
        }

        private static Func<Montant, DetailDetteLongTerme, Montant> _Agg_SoldeAnP = (a, b) => a + b.SoldeAnP;
        /// <summary>
        /// SoldeAnP and SoldeAnC are summed independently of CapitalRembourse and NewEmprunt; no
        /// relation between the balances and the movements is computed or checked here.
        /// </summary>
        public Montant SoldeAnP {
            get { return this.Details.Aggregate(Montant.Zero, _Agg_SoldeAnP); }
        }

        private static Func<Montant, DetailDetteLongTerme, Montant> _Agg_SoldeAnC = (a, b) => a + b.SoldeAnC;
        public Montant SoldeAnC {
            get { return this.Details.Aggregate(Montant.Zero, _Agg_SoldeAnC); }
        }

        public DetteLongTermeDetailList(ISousLigne _SousLigne, IEnumerable<DetailDetteLongTerme> _Details)
            : base(_SousLigne, _Details) {
        }

    }
}
