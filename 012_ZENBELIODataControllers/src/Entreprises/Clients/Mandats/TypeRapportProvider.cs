namespace ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats
{
    /// <summary>
    /// Maps each report type to the French label shown to users. The value passed to the base
    /// constructor is the default type.
    /// </summary>
    public class TypeRapportProvider : EnumDisplayNameProvider<Data.Entreprises.Clients.Mandats.TypeRapport>
    {
        /// <summary>
        /// The default is Avis au lecteur, not Aucun. A new engagement therefore starts with a real
        /// report type unless the caller sets Aucun explicitly.
        /// </summary>
        public TypeRapportProvider() : base(Data.Entreprises.Clients.Mandats.TypeRapport.AvisAuLecteur)
        {
  
            // Each label is registered once per enum member. Adding a member to the enum without a
            // matching SetName call leaves it without a label here.
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.Aucun, "Aucun");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.AvisAuLecteur, "Avis au lecteur");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.CompilationNCSC4200, "Compilation (NCSC 4200)");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.RapportDeMissionDExamen, "Rapport de mission d'examen");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.RapportDeMissionDExamenInformationsFinancieres, "Rapport de mission d'examen - Informations financières");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.DalteRioAPCI, "Note aux états financiers - APCI");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.DalteRioAPCIStandard, "Note aux états financiers - APCI Standard");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.DalteRioAPCIAvecNote, "Note aux états financiers - APCI (Avec Note)");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.DalteRioAPCIStandardAvecNote, "Note aux états financiers - APCI Standard (Avec Note)");
            SetName(Data.Entreprises.Clients.Mandats.TypeRapport.RapportdelauditeurCPA, "Rapport de l'auditeur - CPA");
 
        }
    }
}
