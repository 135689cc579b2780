/*
 * Lists letters and reports under short codes and shows the chosen one. AppendItems adds every
 * code and label in key order, CanHandle checks the case-insensitive table, and Handle passes the
 * mapped letter document to ShowLettre and executes the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.FormManagement.Navigation;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Managers;

namespace ZENBELIO.NavigationHandlers
{
    internal class LettreNavigationHandler : INavigationHandler
    {
        /// <summary>
        /// RVCA and RVCGA carry the same label and letter type, so both codes open the same
        /// document and the navigation list shows that label twice under different codes. Keys that
        /// differ only by case would collide here and fail type initialisation.
        /// </summary>
        private static readonly Dictionary<string, Lettre> Lettres = new Dictionary<string, Lettre>(StringComparer.InvariantCultureIgnoreCase)
        {
            {"AL",new Lettre("Avis au lecteur", LettreTypes.AvisLecteur)},
            {"MC",new Lettre("Mission compilation", LettreTypes.Compilation)},
            {"LA",new Lettre("Lettre affirmation", LettreTypes.Affirmation)},
            {"LMi",new Lettre("Lettre mission", LettreTypes.Mission2017)},
            {"ME",new Lettre("Rapport de mission d'examen", LettreTypes.RapportMissionExamen2017)},
            {"ME2",new Lettre("Rapport de mission d'examen (avant le 14 décembre 2017)", LettreTypes.RapportMissionExamen)},
            {"MEIF",new Lettre("Rapport de mission d'examen - Informations financières", LettreTypes.RapportMissionExamenInfosFinancieres)},
            {"RVCA",new Lettre("Rapport de l'auditeur - CPA", LettreTypes.RapportVerificateurCPA)},
            {"RVCGA",new Lettre("Rapport de l'auditeur - CPA", LettreTypes.RapportVerificateurCPA)},
            {"LE",new Lettre("Lettre expert cabinet comptable précédent", LettreTypes.Expert)},
            {"LP",new Lettre("Lettre de travaux préparatoires", LettreTypes.Preparation)},
            {"LR",new Lettre("Lettre de recommandations", LettreTypes.Recommandations)},
            {"LRe",new Lettre("Lettre de renonciation", LettreTypes.Renonciation)}
        };

        private readonly IGEFActionManager _actionManager;

        public LettreNavigationHandler(IGEFActionManager actionManager)
        {
            if (actionManager == null)
                throw new ArgumentNullException("actionManager");

            _actionManager = actionManager;
        }

        public void AppendItems(INavigationListAppender appender)
        {
            // For the L codes, sorting gives LA, LE, LMi, LP, LR, LRe under the usual culture
            // comparison, since "LR" is a prefix of "LRe" and so comes first.
            foreach (var etat in from etat in Lettres orderby etat.Key select etat)
            {
                appender.Add(new NavigationItem(etat.Key, etat.Value.Name));
            }
        }

        public bool CanHandle(string request)
        {
            return Lettres.ContainsKey(request);
        }

        public void Handle(string request)
        {
            // As in the other table-driven handlers, an unknown code throws KeyNotFoundException
            // here, so CanHandle must be consulted first.
            _actionManager.ShowLettre(Lettres[request].Document).Execute();
        }

        private class Lettre
        {
            public string Name { get; private set; }
            public Document Document { get; private set; }

            public Lettre(string name, Document document)
            {
                Name = name;
                Document = document;
            }
        }
    }
}
