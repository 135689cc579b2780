/*
 * Adds investment totals to a cost detail list: short-term portion, unrealised gains and fair
 * value. Each sums only the entries of its matching subtype and counts others as zero, so a mixed
 * list gives partial totals. Every read recomputes them.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists
{
    public class PlacementDetailList : CoutDetailList<DetailPlacement>
    {
        public Montant CourtTerme
        {
            get
            {
                return Details.Aggregate(Montant.Zero, (a, b) => a + ((b as DetailPlacementAvecCourtTerme)?.CourtTerme ?? Montant.Zero));
            }
        }
        public Montant GainsLatents
        {
            get
            {
                return Details.Aggregate(Montant.Zero, (a, b) => a + ((b as DetailPlacementAvecGainLatent)?.GainsLatents ?? Montant.Zero));
            }
        }
        public Montant JusteValeur
        {
            get
            {
                return Details.Aggregate(Montant.Zero, (a, b) => a + ((b as DetailPlacementAvecJusteValeur)?.JusteValeur ?? Montant.Zero));
            }
        }

        public PlacementDetailList(ZENBELIO.Data.Chiffrier.ISousLigne _SousLigne, IEnumerable<DetailPlacement> _Details) : base(_SousLigne, _Details)
        {
        }
    }
}
