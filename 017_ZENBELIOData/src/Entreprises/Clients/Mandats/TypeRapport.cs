/*
 * Report types with explicit numbers that leave gaps (3, 4 and 7 to 9), so stored values do not
 * shift. Aucun is -1, which lies below every real report.
 */
namespace ZENBELIO.Data.Entreprises.Clients.Mandats
{
    public enum TypeRapport
    {
        Aucun = -1,
        Compilation = 0,
        Avis_Au_Lecteur = 1,
        Mission_Examen = 2,
        Mission_Examen_Informations_Financieres = 5,
        Rapport_Verificateur_CPA = 6,
        Notes_Etats_Financiers_APCI = 10,
        Notes_Etats_Financiers_APCI_STANDARD = 11,
        Notes_Etats_Financiers_APCI_AVEC_NOTE = 12,
        Notes_Etats_Financiers_APCI_STANDARD_AVEC_NOTE = 13
    }
}
