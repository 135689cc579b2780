/*
 * Opens the client identification view on a chosen tab. Each code maps to one tab value.
 * AppendItems lists the codes sorted with their labels. Handle prepares the client display with a
 * callback that selects the tab, then executes the prepared action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.FormManagement.Navigation;
using ZENBELIO.Controls.Entreprises.Clients;
using ZENBELIO.Displayers;
using ZENBELIO.Managers;

namespace ZENBELIO.NavigationHandlers
{
    public class IdentificationNavigationHandler : INavigationHandler
    {
        /// <summary>
        /// Eight codes, each bound to one tab of the identification view. Lookups ignore case, so
        /// "fisc" opens the Fiscal tab.
        /// </summary>
        private static readonly Dictionary<string, Tab> Tabs = new Dictionary<string, Tab>(StringComparer.InvariantCultureIgnoreCase)
        {
            {"Id",new Tab("Identification du client", IdentificationClientView.Tabs.Identification)},
            {"Agri",new Tab("Identification du client - Agricole", IdentificationClientView.Tabs.Agricole)},
            {"Comptes",new Tab("Identification du client - Comptes bancaires", IdentificationClientView.Tabs.Comptes)},
            {"Main",new Tab("Identification du client - Main d'oeuvre", IdentificationClientView.Tabs.MainOeuvre)},
            {"En",new Tab("Identification du client - Entreprise", IdentificationClientView.Tabs.Entreprise)},
            {"Man",new Tab("Identification du client - Mandat", IdentificationClientView.Tabs.Mandat)},
            {"Fisc",new Tab("Identification du client - Fiscal", IdentificationClientView.Tabs.Fiscal)},
            {"Prop",new Tab("Identification du client - Propriétaires", IdentificationClientView.Tabs.Proprietaires)}
        };

        private readonly IGEFActionManager _actionManager;

        public IdentificationNavigationHandler(IGEFActionManager actionManager)
        {
            if (actionManager == null)
                throw new ArgumentNullException("actionManager");

            _actionManager = actionManager;
        }

        public void AppendItems(INavigationListAppender appender)
        {
            // Under the usual culture comparison the keys come out as Agri, Comptes, En, Fisc, Id,
            // Main, Man, Prop; "Main" precedes "Man" because i sorts before n.
            foreach (var etat in from etat in Tabs orderby etat.Key select etat)
            {
                appender.Add(new NavigationItem(etat.Key, etat.Value.Name));
            }
        }

        public bool CanHandle(string request)
        {
            return Tabs.ContainsKey(request);
        }

        public void Handle(string request)
        {
            // The tab lookup sits inside the lambda, so it runs when the displayer callback is
            // invoked, not when Handle is entered. An unknown code therefore fails only at that
            // later point, and the closure keeps the request string until then.
            _actionManager.PrepareShowClient<IdentificationDisplayer>(d => d.DisplayTab(Tabs[request].DisplayTab)).Execute();
        }

        private class Tab
        {
            public string Name { get; private set; }
            /// <summary>
            /// Holds the tab value handed to DisplayTab; the label is used only for the navigation
            /// list.
            /// </summary>
            public IdentificationClientView.Tabs DisplayTab { get; private set; }

            public Tab(string name, IdentificationClientView.Tabs tab)
            {
                Name = name;
                DisplayTab = tab;
            }
        }
    }
}
