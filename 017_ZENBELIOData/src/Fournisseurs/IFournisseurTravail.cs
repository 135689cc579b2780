/*
 * Pairs a supplier with an amount; both can be replaced.
 */
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Fournisseurs
{
    public interface IFournisseurTravail
    {
        IFournisseur Fournisseur { get; set; }
        Montant Montant { get; set; }
    }
}
