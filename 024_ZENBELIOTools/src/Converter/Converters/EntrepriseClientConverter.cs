using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using System;

namespace ZENBELIO.Tools.Converter.Converters {
    /// <summary>
    /// Translates the legacy application's display labels into the new enums; the match is exact
    /// and case-sensitive, so any label not listed throws ArgumentException.
    /// </summary>
    public static class EntrepriseClientConverter {
        public static EntiteJuridique ToEntiteJuridique(string old) {
            switch(old) {
                case "Particulier en affaires":
                    return EntiteJuridique.Particulier;
                case "Co-exploitation":
                    return EntiteJuridique.Coexploitation;
                case "Société en participation":
                    return EntiteJuridique.SEP;
                case "Société en nom collectif":
                    return EntiteJuridique.SNC;
                // The label "Société à capital-action" maps to EntiteJuridique.SENC.
                case "Société à capital-action":
                    return EntiteJuridique.SENC;
                case "Succession":
                    return EntiteJuridique.Succession;
                case "Fiducie":
                    return EntiteJuridique.Fiducie;
                default:
                    throw new ArgumentException("valeur inconnue", nameof(old));
            }
        }

        /// <summary>
        /// Several legacy business kinds fold into one ENTREPRISE value, so the conversion cannot
        /// be reversed for those four labels.
        /// </summary>
        public static NatureActivites ToNatureActivites(string old) {
            switch(old) {
                case "Agriculture":
                    return NatureActivites.AGRICOLE;
                case "Entreprise commerciale":
                case "Entreprise de services":
                case "Entreprise de la construction":
                case "Entreprise":
                    return NatureActivites.ENTREPRISE;
                case "Location":
                    return NatureActivites.LOCATION;
                // OSBL is recognised but rejected with its own message, so callers can tell it
                // apart from an unknown label.
                case "OSBL":
                    throw new ArgumentException("L'osbl n'est pas implémenté", nameof(old));
                default:
                    throw new ArgumentException("valeur inconnue", nameof(old));
            }
        }

        /// <summary>
        /// Many report labels collapse to one TypeRapport; the suffixes for unconsolidated
        /// statements or opening balance sheets are dropped.
        /// </summary>
        public static TypeRapport ToTypeRapport(string old) {
            switch(old) {
                case "Compilation":
                    return TypeRapport.Compilation;
                case "Avis au lecteur":
                    return TypeRapport.AvisAuLecteur;
                case "Rapport de mission d'examen":
                    return TypeRapport.RapportMissionExamen;
                case "Rapport de mission d'examen - États non consolidés":
                    return TypeRapport.RapportMissionExamen;
                case "Rapport de mission d'examen - Bilan d'ouverture":
                    return TypeRapport.RapportMissionExamen;
                // This variant goes to the real-estate review report rather than the plain review
                // report.
                case "Rapport de mission d'examen - Informations financières":
                    return TypeRapport.RapportMissionExamenImmobiliere;
                case "Rapport de l'auditeur - CGA":
                case "Rapport de l'auditeur - CA":
                case "Rapport du vérificateur - CA":
                case "Rapport du vérificateur - CPA":
                case "Rapport du vérificateur - CGA":
                    return TypeRapport.RapportAuditeur;
                case "Rapport de l'auditeur - États non consolidés":
                case "Rapport du vérificateur - États non consolidés":
                    return TypeRapport.RapportAuditeur;
                case "Rapport de l'auditeur - Bilan d'ouverture":
                case "Rapport du vérificateur - Bilan d'ouverture":
                    return TypeRapport.RapportAuditeur;
                case "Note aux états financier - APCI":
                    return TypeRapport.NoteAPCI;
                case "Note aux états financier - APCI Standard":
                    return TypeRapport.NoteAPCIStandard;
                case "Note aux états financiers - APCI (Avec Note)":
                    return TypeRapport.NoteAPCIAvecNotes;
                case "Note aux états financiers - APCI Standard (Avec Note)":
                    return TypeRapport.NoteAPCIAvecNotesStandard;
                default:
                    throw new ArgumentException("valeur inconnue", nameof(old));
            }
        }
    }
}
