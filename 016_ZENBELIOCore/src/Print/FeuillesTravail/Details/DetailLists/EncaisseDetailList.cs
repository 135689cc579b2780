/*
 * Computes totals for a cash detail list: debit and credit over all entries, plus deposits and
 * cheques in circulation from the entries that are DetailCirculation. Each total is recomputed on
 * every read and is Montant.Zero for an empty list.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists
{
    public class EncaisseDetailList : DetailList<DetailDefault>
    {
        public Montant Debit
        {
            get
            {
                return Details.Aggregate(Montant.Zero, (a, b) => a + b.Debit);
            }
        }
        public Montant Credit
        {
            get
            {
                return Details.Aggregate(Montant.Zero, (a, b) => a + b.Credit);
            }
        }

        public Montant DepotsCirculation
        {
            get
            {
                // Entries of any other type add zero; a DetailCirculation with deposits of 500
                // next to a plain DetailDefault totals 500.
                return Details.Aggregate(Montant.Zero, (a, b) => a + ((b as DetailCirculation)?.Depots ?? Montant.Zero));
            }
        }
        public Montant ChequesCirculation
        {
            get
            {
                return Details.Aggregate(Montant.Zero, (a, b) => a + ((b as DetailCirculation)?.Cheques ?? Montant.Zero));
            }
        }

        public EncaisseDetailList(ZENBELIO.Data.Chiffrier.ISousLigne _SousLigne, IEnumerable<DetailDefault> _Details) : base(_SousLigne, _Details)
        {
        }
    }
}
