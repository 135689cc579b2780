/*
 * Offers the ChiffrierView, DiagnosticsView, RegularisationsView and FeuillesMaitressesView client
 * views as navigation entries keyed by short codes, plus a TEDF entry that does nothing. Each
 * entry holds a function that builds a form action from the action manager. Handle builds that
 * action and executes it only when one is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.FormManagement.Action;
using Commons.FormManagement.Navigation;
using ZENBELIO.Managers;
using ZENBELIO.UI.Chiffrier;
using ZENBELIO.UI.Diagnostics;
using ZENBELIO.UI.FeuillesMaitresses;

namespace ZENBELIO.NavigationHandlers
{
    class FormulaireNavigationHandler : INavigationHandler
    {
        private readonly IGEFActionManager _actionManager;
        /// <summary>
        /// This table is an instance field, so each handler builds its own copy, while the other
        /// handlers share a static one. Keys still compare case-insensitively.
        /// </summary>
        private readonly Dictionary<string, Form> _forms = new Dictionary<string, Form>(StringComparer.InvariantCultureIgnoreCase)
        {
            {"Chiffrier",new Form("Chiffrier", a => a.ShowClient<ChiffrierView>())},
            {"Diag",new Form("Diagnostics", a => a.ShowClient<DiagnosticsView>())},
            {"E",new Form("Ecritures de régularisation", a => a.ShowClient<RegularisationsView>())},
            {"FM",new Form("Feuilles Maîtresses", a => a.ShowClient<FeuillesMaitressesView>())},
            {"TEDF",new Form("Génération des fichiers TEDF", a => null)},
        };

        public FormulaireNavigationHandler(IGEFActionManager actionManager)
        {
            if (actionManager == null)
                throw new ArgumentNullException("actionManager");

            _actionManager = actionManager;
        }

        public void AppendItems(INavigationListAppender appender)
        {
            // Sorted by key, the list reads Chiffrier, Diag, E, FM, TEDF.
            foreach (var etat in from etat in _forms orderby etat.Key select etat)
            {
                appender.Add(new NavigationItem(etat.Key, etat.Value.Name));
            }
        }

        public bool CanHandle(string request)
        {
            return _forms.ContainsKey(request);
        }

        public void Handle(string request)
        {
            // For "TEDF" the function returns null, so the check below is what keeps that entry
            // from throwing NullReferenceException. An unknown code still throws
            // KeyNotFoundException here.
            var form = _forms[request].Action(_actionManager);

            if (form != null)
                form.Execute();
        }

        private class Form
        {
            public string Name { get; private set; }
            public Func<IGEFActionManager, FormAction> Action { get; private set; }

            public Form(string name, Func<IGEFActionManager, FormAction> action)
            {
                Name = name;
                Action = action;
            }
        }
    }
}
