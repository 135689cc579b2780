/*
 * Accounting method choice: Exercice is 0 and Caisse is 1.
 */
namespace ZENBELIO.Data.Entreprises.Clients.Mandats
{
    public enum MethodeComptabilite
    {
        Exercice,
        Caisse
    }
}
