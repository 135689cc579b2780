/*
 * Supplies the navigation entries for supplementary notes and sends navigation requests to
 * matching actions from the action manager. A static, case-insensitive table maps short codes to a
 * display name and a document. AppendItems lists a general "NC" entry followed by every code in
 * key order, and CanHandle accepts "NC" or any code in the table. Handle runs the all-notes action
 * for "NC", or asks the action manager for an action bound to the code's document. Callers must
 * check CanHandle before Handle, because Handle looks the code up with no fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.FormManagement.Action;
using Commons.FormManagement.Navigation;
using ZENBELIO.Managers;
using ZENBELIO.Core.Documents.Etats;

namespace ZENBELIO.NavigationHandlers
{
    /// <summary>
    /// The handler's whole vocabulary is the reserved "NC" request plus the keys of Etats. Apart
    /// from the two readonly fields it holds no state, so one instance can serve repeated requests.
    /// </summary>
    class NotesComplementairesNavigationHandler:INavigationHandler
    {
        /// <summary>
        /// Action for the general notes view, built once by the constructor and executed again on
        /// every "NC" request instead of being recreated.
        /// </summary>
        private readonly FormAction _allNotesAction;
        private readonly IGEFActionManager _actionManager;

        /// <summary>
        /// The null check runs before any other use, so a missing manager fails at construction
        /// rather than on the first Handle call. The constructor also calls
        /// ShowNotesComplementaires once to prepare the general action.
        /// </summary>
        public NotesComplementairesNavigationHandler(IGEFActionManager actionManager)
        {
            if (actionManager == null) throw new ArgumentNullException("actionManager");
            _actionManager = actionManager;
            _allNotesAction = actionManager.ShowNotesComplementaires();
        }

        /// <summary>
        /// Produces the list in two parts: the fixed general entry, then one entry per table code.
        /// </summary>
        public void AppendItems(INavigationListAppender appender)
        {
            // The general entry is added first and outside the sort, so it always heads the list
            // whatever codes the table holds.
            appender.Add(new NavigationItem("NC", "Notes complementaires"));
            // OrderBy on the key uses the default string comparer, so entries appear by code, not
            // by display name or table order. For example AA, AC, AE and AEA come before AFDE, and
            // NA precedes NA1 through NA7.
            foreach (var etat in Etats.OrderBy(p => p.Key))
            {
                // Each item carries the code as its first argument and the French display name as
                // its second, and that code is exactly what CanHandle and Handle accept.
                appender.Add(new NavigationItem(etat.Key, etat.Value.Name));
            }
        }

        /// <summary>
        /// Only reports whether Handle can route the request and changes nothing. Handle depends on
        /// this check to avoid a failed lookup.
        /// </summary>
        public bool CanHandle(string request)
        {
            // Null is treated as an empty string so neither check throws. ToUpper lets the
            // reserved code match in any case: "nc" becomes "NC" and returns true.
            if ("NC".Equals((request ?? string.Empty).ToUpper())) return true;
            // Codes are matched case-insensitively by the dictionary's comparer, so "aa" and "AA"
            // both succeed. A null or empty request finds no entry and returns false because no
            // key is empty.
            return Etats.ContainsKey(request ?? string.Empty);
        }

        /// <summary>
        /// Static table shared by all instances and built once when the type is first used. Keys
        /// are compared with InvariantCultureIgnoreCase, so two codes that differ only in case
        /// cannot coexist: the collection initializer calls Add, which throws on such a duplicate
        /// and makes the type fail to initialize. A key equal to "NC" would never be reached,
        /// because CanHandle and Handle test the reserved code first. Several codes may point to
        /// the same document, as CAERE and RENC do, and as EQE and TET do; each still appears as
        /// its own navigation item.
        /// </summary>
        private static readonly Dictionary<string, Etat> Etats = new Dictionary<string, Etat>(StringComparer.InvariantCultureIgnoreCase)
                                                                     {
                                                                         {"AA", new Etat("Avances aux actionnaires", NoteTypes.NC_Avances_Actionnaires)},
                                                                         {"AC", new Etat("Actions de catégorie \"XX\"",NoteTypes.NC_Actions_Categorie)},
                                                                         {"AE", new Etat("Acquisition d'entreprise",NoteTypes.NC_Acquisition_Entreprise)},
                                                                         {"AR", new Etat("Apports reportés",NoteTypes.NC_Apports_Reportes)},
                                                                         {"AEA", new Etat("Autres éléments d'actifs",NoteTypes.NC_Autres_Element_Actif)},
                                                                         {"AFDV", new Etat("Actifs financiers disponibles à la vente",NoteTypes.NC_Actifs_Financiers_Vente)},
                                                                         {"AFDE", new Etat("Actifs financiers détenus jusqu'à leur échéance",NoteTypes.NC_Actifs_Financiers_Echeance)},
                                                                         {"EAR", new Etat("Effet à recevoir", NoteTypes.NC_Effet_A_Recevoir)},
                                                                         {"AFDFT", new Etat("Actifs financiers détenus à des fins de transaction",NoteTypes.NC_Actifs_Financiers_Fins_Transaction)},
                                                                         {"AG", new Etat("Aide gouvernementale", NoteTypes.NC_Aide_Gouvernementale)},
                                                                         {"AI", new Etat("Actifs incorporels", NoteTypes.NC_Actifs_Incorporels)},
                                                                         {"TR", new Etat("Troupeaux reproducteurs", NoteTypes.NC_Troupeau_Reproducteur)},
                                                                         {"BL", new Etat("Biens loués en vertu de contrats de loc.-acqu.", NoteTypes.NC_Biens_Loue_Contrats_Location_Acquisition)},
                                                                         {"BNRNC", new Etat("Bénéfices non répartis (Note complémentaire)", NoteTypes.NC_Benefices_Non_Repartis)},
                                                                         {"C", new Etat("Créditeurs", NoteTypes.NC_Crediteurs)},
                                                                         {"CAERE",new Etat("Cumul des autres éléments d'actifs",NoteTypes.NC_Cumul_Autre_Element_Resultat_Etendu)},
                                                                         {"CAN",new Etat("Capital-actions (note complémentaire)",NoteTypes.NC_Capital_Actions)},
                                                                         {"CDS",new Etat("Changement de dénomination sociale",NoteTypes.NC_Changement_Denomination_Sociale)},
                                                                         {"CE",new Etat("Continuité de l'exploitation",NoteTypes.NC_Continuite_Exploitation)},
                                                                         {"CEP",new Etat("Chiffres de l'exercice précédent",NoteTypes.NC_Chiffres_Exercice_Precedent)},
                                                                         {"CEPNV",new Etat("Chiffres de l'exercice précédent non vérifiés",NoteTypes.NC_Chiffres_Exercice_Precedent_Non_Verifie)},
                                                                         {"CR", new Etat("Créances",NoteTypes.NC_Creances)},
                                                                         {"CN",new Etat("Commissions nettes",NoteTypes.NC_Commissions_Nettes)},
                                                                         {"DE",new Etat("Dépendance économique",NoteTypes.NC_Dependance_Economique)},
                                                                         {"DLT",new Etat("Dette à long terme",NoteTypes.NC_Dettes_Long_Terme)},
                                                                         {"EA",new Etat("Écart d'acquisition",NoteTypes.NC_Ecart_Acquisition)},
                                                                         {"EB",new Etat("Emprunts bancaires",NoteTypes.NC_Emprunt_Bancaire)},
                                                                         {"EC",new Etat("Engagements contractuels",NoteTypes.NC_Engagements_Contractuels)},
                                                                         {"EPB",new Etat("Événement postérieur à la date du bilan",NoteTypes.NC_Evenements_Posterieurs_Bilan)},
                                                                         {"EQE",new Etat("Espèces et quasi-espèces (Liquidités)",NoteTypes.NC_Insuffisances_Tresorie_Equivalents)},
                                                                         {"EV",new Etat("Éventualités",NoteTypes.NC_Eventualites)},
                                                                         {"FT",new Etat("Flux de trésorerie (Note complémentaire)",NoteTypes.NC_Flux_Tresorie)},
                                                                         {"FPA",new Etat("Frais payés d'avance",NoteTypes.NC_FraisPayesAvance)},
                                                                         {"IB",new Etat("Impôts sur les bénéfices",NoteTypes.NC_Impots_Sur_Benefices)},
                                                                         {"AIF",new Etat("Actif (passif) d'impôts futurs",NoteTypes.NC_Actif_Passif_Impots_Futurs)},
                                                                         {"IC",new Etat("Immobilisations corporelles (Note complémentaire)",NoteTypes.NC_Immobilisations_Corporelles)},
                                                                         {"IF",new Etat("Instruments financiers",NoteTypes.NC_Instruments_Financiers)},
                                                                         {"ICRC",new Etat("Impact du changement de référentiel comptable",NoteTypes.NC_Impact_Changement_Referentiel_Comptable)},
                                                                         {"IRTD",new Etat("Impôts remboursables au titre de dividendes",NoteTypes.NC_Impot_Remboursable_Titre_Dividendes)},
                                                                         {"MCC",new Etat("Modifications de conventions comptables",NoteTypes.NC_Modification_Conventions_Comptables)},
                                                                         {"MFC",new Etat("Modifications futures de conventions comptables",NoteTypes.NC_Modification_Future_Conventions_Comptables)},
                                                                         {"MDL",new Etat("Matériel destiné à la location",NoteTypes.NC_Materiel_Destine_Location)},
                                                                         {"NA",new Etat("Nature des activités",NoteTypes.NC_Status_Constitutifs_Nature_Activites)},
                                                                         {"NA1",new Etat("Note additionnelle 3 colonnes",NoteTypes.NC_Additionnelle_3Col)},
                                                                         {"NA2",new Etat("Note additionnelle 3 colonnes (2)",NoteTypes.NC_Additionnelle_3Col_2)},
                                                                         {"NA3",new Etat("Note additionnelle 5 colonnes",NoteTypes.NC_Additionnelle_5Col)},
                                                                         {"NA4",new Etat("Note additionnelle 5 colonnes (2)",NoteTypes.NC_Additionnelle_5Col_2)},
                                                                         {"NA5",new Etat("Note additionnelle 3 colonnes (3)",NoteTypes.NC_Additionnelle_3Col_3)},
                                                                         {"NA6",new Etat("Note additionnelle 5 colonnes (Total)",NoteTypes.NC_Additionnelle_5Col_Total)},
                                                                         {"NA7",new Etat("Note additionnelle Double 5 colonnes (Total)",NoteTypes.NC_Additionnelle_Double_5Col_Total)},
																		 {"OA",new Etat("Opérations avec un apparenté",NoteTypes.NC_Operations_Entre_Apparentes)},
                                                                         {"OCLA",new Etat("Obligations contrats location-acquisition",NoteTypes.NC_Obligations_Contrats_Location_Acquisition)},
                                                                         {"OEA",new Etat("Opération entre apparentés",NoteTypes.NC_Operations_Entre_Apparentes_V2)},
                                                                         {"ONM",new Etat("Opérations non monétaires",NoteTypes.NC_Operations_Non_Monetaires)},
                                                                         {"P", new Etat("Placements",NoteTypes.NC_Placements)},
                                                                         {"PC", new Etat("Placements dans une coentreprise",NoteTypes.NC_PlacementsCoEntreprise)},
                                                                         {"PF", new Etat("Placements dans une filiale",NoteTypes.NC_PlacementsFiliale)},
                                                                         {"PS", new Etat("Placements dans une société sous influence",NoteTypes.NC_PlacementsSousInfluence)},
                                                                         {"PCC",new Etat("Principales méthodes comptables",NoteTypes.NC_Principales_Conventions_Comptables)},
                                                                         {"PE",new Etat("Passif éventuel et situation fiscale",NoteTypes.NC_Passif_Eventuel_Situation_Fiscale)},
                                                                         {"PG",new Etat("Provisions pour garanties",NoteTypes.NC_Provisions_Garanties)},
                                                                         {"PPC",new Etat("Passif au titre de prestations constituées",NoteTypes.NC_Passif_Titre_Prestation_Constituees)},
                                                                         {"PT",new Etat("Placements temporaires",NoteTypes.NC_Placements_Temporaires)},
                                                                         {"RC",new Etat("Règles comptables",NoteTypes.NC_Regles_Comptables)},
                                                                         {"RENC",new Etat("Résultat Étendu (note complémentaire)",NoteTypes.NC_Cumul_Autre_Element_Resultat_Etendu)},
                                                                         {"REA",new Etat("Redressement sur exercices antérieurs",NoteTypes.NC_Redressement_Exercices_Anterieurs)},
                                                                         {"REC",new Etat("Révision d'estimations comptables",NoteTypes.NC_Revision_Estimations_Comptables)},
                                                                         {"RP", new Etat("Report de pertes",NoteTypes.NC_Report_Pertes)},
                                                                         {"S",new Etat("Stocks",NoteTypes.NC_Stocks)},
                                                                         {"SR", new Etat("Subventions reportées",NoteTypes.NC_Subventions_Reportees)},
                                                                         {"TET",new Etat("Trésorerie et équivalents de trésorerie",NoteTypes.NC_Insuffisances_Tresorie_Equivalents)},
																		{"VEHC",new Etat("Variation nette des éléments hors caisse",NoteTypes.NC_Variation_Elements_Hors_Caisse_Fond_Roulement)}
                                                                     };

        /// <summary>
        /// Relies on CanHandle having accepted the request. An unknown code, or a null request
        /// turned into an empty key, reaches the dictionary indexer and throws
        /// KeyNotFoundException.
        /// </summary>
        public void Handle(string request)
        {
            // Uses the same upper-casing test as CanHandle, so both methods agree on which
            // requests mean the general view.
            if ("NC".Equals((request ?? string.Empty).ToUpper()))
            {
                _allNotesAction.Execute();
            }
            else
            {
                // Unlike the general action, a new action is requested from the manager on each
                // call and bound to the matched entry's document. For example, "s" resolves
                // case-insensitively to the "S" entry and its Stocks document.
                _actionManager.ShowNotesComplementaires(Etats[request ?? string.Empty].Document).Execute();    
            }
        }

        /// <summary>
        /// Pairs a display name with a document. The private setters are assigned only in the
        /// constructor, so table entries cannot change after the static initializer runs.
        /// </summary>
        private class Etat
        {
            public string Name { get; private set; }
            public ZENBELIO.Documents.Document Document { get; private set; }

            public Etat(string name, ZENBELIO.Documents.Document document)
            {
                Name = name;
                Document = document;
            }
        }
    }
}
