/*
 * Defines the catalogue of letters and resolutions as static Document instances, each built from
 * two strings passed to the Document constructor. Every instance gets its PageSettings from
 * DefaultPageSettings through an object initializer. Eighteen of them set TypeSignataire to Tous.
 * The four whose keys end in Old set it to Actionnaire. The remaining eight leave it at whatever
 * Document gives by default.
 */
using System.Drawing.Printing;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres
{
    /// <summary>
    /// Exposes only static readonly fields, so every caller reads the same Document references for
    /// the whole run.
    /// </summary>
    public static class LettreTypes
    {
        /// <summary>
        /// Must stay above the Document fields, because static field initializers run in textual
        /// order and any document initialized before it would get a null PageSettings. Margins
        /// takes left, right, top and bottom in hundredths of an inch, so pages are portrait with 1
        /// inch on the sides and bottom and 1.5 inches at the top.
        /// </summary>
        private static readonly PageSettings DefaultPageSettings =
            new PageSettings()
            {
                Landscape = false,
                Margins = new Margins(100, 100, 150, 100)
            };

        public static readonly Document Affirmation = new Document("Affirmation", "Lettre affirmation")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        /// <summary>
        /// This entry, like every other one without a TypeSignataire line, keeps the TypeSignataire
        /// value Document sets by default.
        /// </summary>
        public static readonly Document AvisLecteur = new Document("AvisLecteur", "Avis au lecteur")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Compilation = new Document("RapportCompilation", "Mission de compilation (NCSC 4200)")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document EnvoiDalteRio = new Document("EnvoiDalteRio", "Lettre d'envoi E/F")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Independance = new Document("Idenpendance", "Lettre d'indépendance")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document MissionAvisLecteur = new Document("MissionAvisLecteur", "Lettre mission - avis au lecteur")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document MissionCompilation = new Document("MissionCompilation", "Lettre mission - compilation (NCSC 4200)")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Mission = new Document("Mission", "Lettre mission")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Mission2017 = new Document("Mission2017", "Lettre mission - examen")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document NotesDalteRio = new Document("NotesDalteRio", "Notes aux états financiers - APCI")
        {
            PageSettings = DefaultPageSettings
        };


        /// <summary>
        /// RapportMissionExamen and RapportMissionExamen2017 share the title "Mission d'examen" and
        /// differ only in the first constructor argument, so the title alone does not tell them
        /// apart.
        /// </summary>
        public static readonly Document RapportMissionExamen = new Document("RapportMissionExamen", "Mission d'examen")
        {
            PageSettings = DefaultPageSettings
        };
        
        public static readonly Document RapportMissionExamen2017 = new Document("RapportMissionExamen2017", "Mission d'examen")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document RapportMissionExamenInfosFinancieres = new Document("RapportMissionExamenInfosFinancieres", "Mission d'examen - Infos. financières")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document RapportVerificateurCPA = new Document("RapportVerificateurCPA", "Rapport de l'auditeur - CPA")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Expert = new Document("Expert", "Lettre expert comptable précédent")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Preparation = new Document("Preparation", "Lettre de travaux préparatoires")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Recommandations = new Document("Recommandations", "Lettre de recommandations")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Renonciation = new Document("Renonciation", "Lettre de renonciation")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        /// <summary>
        /// The four fields ending in Old are the only ones set to TypeSignataire.Actionnaire, while
        /// the resolutions declared from AdoptionDalteRio onward use Tous.
        /// </summary>
        public static readonly Document AdoptionDalteRioOld = new Document("ResolutionAdoptionDalteRioOld", "Adoption des états financiers")
        {
            TypeSignataire = TypeSignataire.Actionnaire,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document ResolutionActionnairesOld = new Document("ResolutionActionnairesOld", "Résolution des actionnaires")
        {
            TypeSignataire = TypeSignataire.Actionnaire,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document ElectionOfficiersOld = new Document("ElectionOfficiersOld", "Élection des officiers")
        {
            TypeSignataire = TypeSignataire.Actionnaire,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document DividendeCategorieAOld = new Document("DividendeCategorieAOld", "Dividende Catégorie A")
        {
            TypeSignataire = TypeSignataire.Actionnaire,
            PageSettings = DefaultPageSettings
        };


        public static readonly Document AdoptionDalteRio = new Document("ResolutionAdoptionDalteRio", "Résolution de l'adoption des états financiers")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document ResolutionActionnaires = new Document("ResolutionActionnaires", "Résolution des actionnaires")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document ElectionOfficiers = new Document("ResolutionElectionOfficiers", "Résolution de l'élection des officiers")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        /// <summary>
        /// Both dividend resolutions have a counterpart at the end of the class whose key is their
        /// own key with Renonciation appended.
        /// </summary>
        public static readonly Document DividendeActOrdinaires = new Document("ResolutionDividendeOrdinaire", "Résolution du dividende ordinaire")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document DividendeActDetermines = new Document("ResolutionDividendeDetermine", "Résolution du dividende déterminé")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document AvisDividendeActDetermines = new Document("AvisDividendeDetermine", "Avis d'un dividende déterminé")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document DividendeActOrdinairesRenonciation = new Document("ResolutionDividendeOrdinaireRenonciation", "")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };

        public static readonly Document DividendeActDeterminesRenonciation = new Document("ResolutionDividendeDetermineRenonciation", "")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };
   }
}
