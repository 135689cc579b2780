/*
 * Variant of ImmoFiscale that reports HasPNA as true and wraps details in DetailImmoFiscalePNA;
 * its two ratio constants add up to one.
 */
using ZENBELIO.Data.Chiffrier.Details;

namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
	public class ImmoFiscalePNA : ImmoFiscale
	{
		public const float PA_RATIO = 0.75f;
		public const float PNA_RATIO = 0.25f;
		public override bool HasPNA { get { return true; } }

		public ImmoFiscalePNA(ISousLigne _Sousligne, ISousLigne _SousligneVente)
			: base(_Sousligne, _SousligneVente)
		{
		}

		protected override DetailImmoFiscale Create(DetailImmobilisation _Detail)
		{
			return new DetailImmoFiscalePNA(this, _Detail);
		}
	}
}
