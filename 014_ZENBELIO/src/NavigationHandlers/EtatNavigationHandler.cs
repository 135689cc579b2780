/*
 * Turns short codes into statement and annex displays. A static table pairs each code with a label
 * and a document. AppendItems feeds the sorted codes and labels to the appender, CanHandle checks
 * membership, and Handle asks the action manager to show the mapped document and executes the
 * result. All instances share the table, and nothing here changes it after initialisation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.FormManagement.Navigation;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Documents;
using ZENBELIO.Managers;

namespace ZENBELIO.NavigationHandlers
{
    class EtatNavigationHandler : INavigationHandler
    {
        /// <summary>
        /// Lookups ignore case under the invariant culture, so "chif", "CHIF" and "Chif" all reach
        /// the same annex. A duplicate key, including one differing only by case, would make Add
        /// throw during type initialisation and leave the class unusable.
        /// </summary>
        private static readonly Dictionary<string, Etat> Etats = new Dictionary<string, Etat>(StringComparer.InvariantCultureIgnoreCase)
        {
            {"B",new Etat("Bilan", EtatTypes.Bilan)},
            {"BNR",new Etat("Bénéfices non répartis", EtatTypes.BNR)},
            {"EAN",new Etat("Évolution des actifs nets", EtatTypes.EvolutionActifsNets)},
            {"CA",new Etat("Capital des associées", EtatTypes.CapitalAssocies)},
            {"Chif",new Etat("Annexe Chiffre d'affaire", EtatTypes.ChiffreAffaire)},
            {"CP",new Etat("Capital du propriétaire", EtatTypes.CapitalProprietaire)},
            {"CC",new Etat("Annexe Créances et Créditeurs", EtatTypes.DebiteursCrediteurs)},
            {"FDV",new Etat("Annexe Frais de vente", EtatTypes.FraisDeVente)},
            {"FE",new Etat("Annexe Frais d'exploitation", EtatTypes.FraisExploitation)},
            {"FA",new Etat("Annexe Frais d'administration", EtatTypes.FraisAdministratifs)},
            {"FF",new Etat("Annexe Frais fixes", EtatTypes.FraisFixes)},
            {"Ffin",new Etat("Annexe Frais financiers et autres produits", EtatTypes.FraisFinanciers)},
            {"FS",new Etat("Faits Saillants", EtatTypes.FaitsSaillants)},
            {"FV",new Etat("Annexe Frais variables", EtatTypes.FraisVariables)},
            {"FX",new Etat("Flux de trésorerie", EtatTypes.FluxTresorerie)},
            {"R",new Etat("Résultats", EtatTypes.Resultat)},
            {"RE",new Etat("Résultat Étendu", EtatTypes.ResultatEtendu)},
            {"RLA",new Etat("Annexe Revenus de location (accessoire)", EtatTypes.ResultatsLocatifs)},
            {"DN",new Etat("Documents pour le notaire", EtatTypes.DocumentsNotaire)},
            {"BIA",new Etat("Explication de la disposition d'un B.I.A.", EtatTypes.Fisc_Disposition_BIA)},
            {"EDA",new Etat("Explication de la disposition de l'automobile", EtatTypes.Fisc_Disposition_Auto)},
            {"ER",new Etat("Établissement du revenu", EtatTypes.Fisc_Etablissement_Revenu)},
            {"GC",new Etat("Gain en capital", EtatTypes.Fisc_Gain_Capital)},
            {"GCR",new Etat("Gain en capital - Résidence", EtatTypes.Fisc_Gain_Capital_Residence)},
            {"RA",new Etat("Récupération d'amortissement", EtatTypes.Fisc_Recup_Amortissement)},
            {"RAL",new Etat("Récupération d'amortissement - Location", EtatTypes.Fisc_Recup_Amortissement_Location)},
            {"SRF",new Etat("Sommaire des revenus fiscaux", EtatTypes.Fisc_Sommaire_Revenus)},
            {"SRFL",new Etat("Sommaire des revenus fiscaux - Location", EtatTypes.Fisc_Sommaire_Revenus_Location)}
        };

        /// <summary>
        /// Set once by the constructor, which rejects null, so Handle can use it without checking.
        /// </summary>
        private readonly IGEFActionManager _actionManager;

        public EtatNavigationHandler(IGEFActionManager actionManager)
        {
            if (actionManager == null)
                throw new ArgumentNullException("actionManager");

            _actionManager = actionManager;
        }

        public void AppendItems(INavigationListAppender appender)
        {
            // Ordering uses the default culture-sensitive string comparison rather than the
            // dictionary's comparer. Under common cultures "Chif" therefore sorts between "CC" and
            // "CP", instead of after every all-capital "C" key as an ordinal sort would place it.
            foreach (var etat in from etat in Etats orderby etat.Key select etat)
            {
                appender.Add(new NavigationItem(etat.Key, etat.Value.Name));
            }
        }

        public bool CanHandle(string request)
        {
            // A null request makes ContainsKey throw ArgumentNullException rather than return
            // false.
            return Etats.ContainsKey(request);
        }

        public void Handle(string request)
        {
            // The indexer throws KeyNotFoundException for a code this handler does not know, so
            // this relies on CanHandle having returned true for the same string.
            _actionManager.ShowEtat(Etats[request].Document).Execute();
        }

        /// <summary>
        /// Pairs a display label with the document passed to ShowEtat. Setters are private, so an
        /// entry cannot be altered once built.
        /// </summary>
        private class Etat
        {
            public string Name { get; private set; }
            public Document Document { get; private set; }

            public Etat(string name, Document document)
            {
                Name = name;
                Document = document;
            }
        }
    }
}
