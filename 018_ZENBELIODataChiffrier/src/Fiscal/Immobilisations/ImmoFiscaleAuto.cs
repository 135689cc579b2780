/*
 * Variant of ImmoFiscale that reports HasPNA as true and wraps each DetailImmobilisation given to
 * Create in a DetailImmoFiscaleAuto.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
	public class ImmoFiscaleAuto : ImmoFiscale
	{
		public const double PNA_TRIGGER = 30000;
		public override bool HasPNA { get { return true; } }

		public ImmoFiscaleAuto(ISousLigne _Sousligne, ISousLigne _SousligneVente)
			: base(_Sousligne, _SousligneVente)
		{
		}

		protected override DetailImmoFiscale Create(DetailImmobilisation _Detail)
		{
			return new DetailImmoFiscaleAuto(this, _Detail);
		}

	}
}
