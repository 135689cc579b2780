/*
 * Legal forms a client business can take. The values are implicit, running from
 * Particulier_En_Affaires at 0 to Societe_Commandite at 8.
 */
namespace ZENBELIO.Data.Entreprises.Clients
{
    /// <summary>
    /// Identifié dans le Mandat
    /// </summary>
    public enum EntiteJuridique
    {
        Particulier_En_Affaires,
        Co_Exploitation,
        Societe_Nom_Collectif,
        Societe_Participation,
        Societe_Capital_Action,
        Succession,
        Fiducie,
        OSBL,
        Societe_Commandite
    }
}
