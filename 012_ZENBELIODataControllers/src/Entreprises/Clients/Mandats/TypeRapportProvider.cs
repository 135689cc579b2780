/*
 * Supplies the French display names for TypeRapport values by registering one label per enum
 * member through the base provider's SetName. Avis_Au_Lecteur is passed to the base constructor,
 * whose use of it is defined by EnumDisplayNameProvider.
 */
namespace ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats
{
    public class TypeRapportProvider : EnumDisplayNameProvider<Data.Entreprises.Clients.Mandats.TypeRapport>
    {
        public TypeRapportProvider() : base(Data.Entreprises.Clients.Mandats.TypeRapport.Avis_Au_Lecteur)
        {
  
            // Each call maps exactly one enum member to its label, and a later SetName for the
            // same member would go through the same base method.
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Aucun, "Aucun");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Avis_Au_Lecteur, "Avis au lecteur");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Compilation, "Compilation (NCSC 4200)");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Mission_Examen, "Rapport de mission d'examen");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Mission_Examen_Informations_Financieres, "Rapport de mission d'examen - Informations financières");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Notes_Etats_Financiers_APCI, "Note aux états financiers - APCI");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Notes_Etats_Financiers_APCI_STANDARD, "Note aux états financiers - APCI Standard");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Notes_Etats_Financiers_APCI_AVEC_NOTE, "Note aux états financiers - APCI (Avec Note)");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Notes_Etats_Financiers_APCI_STANDARD_AVEC_NOTE, "Note aux états financiers - APCI Standard (Avec Note)");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Rapport_Verificateur_CPA, "Rapport de l'auditeur - CPA");
 
        }
    }
}
