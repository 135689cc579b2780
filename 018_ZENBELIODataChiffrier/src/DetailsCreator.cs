/*
 * Factory delegate that builds the details collection for a given sous-ligne.
 */
using ZENBELIO.Data.Chiffrier.Details;
namespace ZENBELIO.Data.Chiffrier {
	public delegate IDetails DetailsCreator(ISousLigne sousLigne);
}
