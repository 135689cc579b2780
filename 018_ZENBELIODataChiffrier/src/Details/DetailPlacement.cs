
/*
 * Investment detail that adds nothing to its DetailCout base beyond construction.
 */
namespace ZENBELIO.Data.Chiffrier.Details {
	public class DetailPlacement : DetailCout {
		public DetailPlacement(IDetails _Parent, ISousLigne _SousLigne) : base(_Parent, _SousLigne) {}
	}
}
