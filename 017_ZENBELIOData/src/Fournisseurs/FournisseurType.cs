/*
 * Whether a supplier is a Personne (0) or an Entreprise (1).
 */
namespace ZENBELIO.Data.Fournisseurs
{
    public enum FournisseurType
    {
        Personne,
        Entreprise
    }
}
