/*
 * Translates the French labels stored in legacy client data into the new enums for legal entity,
 * nature of activities and report type. Each method is a switch on the exact string, so matching
 * is case-sensitive and exact, with no trimming. A null or unlisted label falls to the default
 * branch and throws ArgumentException naming the parameter.
 */
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using System;

namespace ZENBELIO.Tools.Converter.Converters {
    public static class EntrepriseClientConverter {
        /// <summary>
        /// Seven labels each map to one EntiteJuridique value; for example "Fiducie" returns
        /// Fiducie, while "fiducie" throws.
        /// </summary>
        public static EntiteJuridique ToEntiteJuridique(string old) {
            switch(old) {
                case "Particulier en affaires":
                    return EntiteJuridique.Particulier_En_Affaires;
                case "Co-exploitation":
                    return EntiteJuridique.Co_Exploitation;
                case "Société en participation":
                    return EntiteJuridique.Societe_Participation;
                case "Société en nom collectif":
                    return EntiteJuridique.Societe_Nom_Collectif;
                case "Société à capital-action":
                    return EntiteJuridique.Societe_Capital_Action;
                case "Succession":
                    return EntiteJuridique.Succession;
                case "Fiducie":
                    return EntiteJuridique.Fiducie;
                default:
                    throw new ArgumentException("valeur inconnue", nameof(old));
            }
        }

        /// <summary>
        /// Four business labels (commercial, services, construction and plain Entreprise) all
        /// collapse into NatureActivites.Entreprise, so the finer kind is not carried over.
        /// </summary>
        public static NatureActivites ToNatureActivites(string old) {
            switch(old) {
                case "Agriculture":
                    return NatureActivites.Agricole;
                case "Entreprise commerciale":
                case "Entreprise de services":
                case "Entreprise de la construction":
                case "Entreprise":
                    return NatureActivites.Entreprise;
                case "Location":
                    return NatureActivites.Location;
                case "OSBL":
                    // OSBL is a known label with no target value, so it throws with its own
                    // message instead of the generic one.
                    throw new ArgumentException("L'osbl n'est pas implémenté", nameof(old));
                default:
                    throw new ArgumentException("valeur inconnue", nameof(old));
            }
        }

        /// <summary>
        /// Many legacy report labels share one target. Every auditor or verifier variant, whatever
        /// the designation or statement scope, becomes Rapport_Verificateur_CPA, and the plain,
        /// non-consolidated and opening-balance review labels all become Mission_Examen.
        /// </summary>
        public static TypeRapport ToTypeRapport(string old) {
            switch(old) {
                case "Compilation":
                    return TypeRapport.Compilation;
                case "Avis au lecteur":
                    return TypeRapport.Avis_Au_Lecteur;
                case "Rapport de mission d'examen":
                    return TypeRapport.Mission_Examen;
                case "Rapport de mission d'examen - États non consolidés":
                    return TypeRapport.Mission_Examen;
                case "Rapport de mission d'examen - Bilan d'ouverture":
                    return TypeRapport.Mission_Examen;
                // Only the financial-information review label keeps its own value,
                // Mission_Examen_Informations_Financieres.
                case "Rapport de mission d'examen - Informations financières":
                    return TypeRapport.Mission_Examen_Informations_Financieres;
                case "Rapport de l'auditeur - CGA":
                case "Rapport de l'auditeur - CA":
                case "Rapport du vérificateur - CA":
                case "Rapport du vérificateur - CPA":
                case "Rapport du vérificateur - CGA":
                    return TypeRapport.Rapport_Verificateur_CPA;
                case "Rapport de l'auditeur - États non consolidés":
                case "Rapport du vérificateur - États non consolidés":
                    return TypeRapport.Rapport_Verificateur_CPA;
                case "Rapport de l'auditeur - Bilan d'ouverture":
                case "Rapport du vérificateur - Bilan d'ouverture":
                    return TypeRapport.Rapport_Verificateur_CPA;
                // The four note labels map one to one, and their exact spelling, including
                // "financier" versus "financiers", must match the stored text.
                case "Note aux états financier - APCI":
                    return TypeRapport.Notes_Etats_Financiers_APCI;
                case "Note aux états financier - APCI Standard":
                    return TypeRapport.Notes_Etats_Financiers_APCI_STANDARD;
                case "Note aux états financiers - APCI (Avec Note)":
                    return TypeRapport.Notes_Etats_Financiers_APCI_AVEC_NOTE;
                case "Note aux états financiers - APCI Standard (Avec Note)":
                    return TypeRapport.Notes_Etats_Financiers_APCI_STANDARD_AVEC_NOTE;
                default:
                    throw new ArgumentException("valeur inconnue", nameof(old));
            }
        }
    }
}
