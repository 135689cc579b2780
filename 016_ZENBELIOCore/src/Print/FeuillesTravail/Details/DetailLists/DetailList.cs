/*
 * Base holder that pairs one sub-line with the details shown under it; it keeps both references
 * exactly as given and exposes them read-only to the derived total calculators.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using System.Collections.Generic;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists {

    public abstract class DetailList<T> where T : IDetail {

        private ISousLigne _SousLigne;
        private IEnumerable<T> _Details;

        public ISousLigne Sousligne { get { return _SousLigne; } }
        public IEnumerable<T> Details { get { return _Details; } }

        protected DetailList(ISousLigne _SousLigne, IEnumerable<T> _Details) {
            this._SousLigne = _SousLigne;
            this._Details = _Details;
        }

    }

}
