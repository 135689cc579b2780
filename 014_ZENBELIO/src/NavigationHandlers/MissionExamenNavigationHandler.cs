/*
 * Maps two codes to forms. AppendItems lists them sorted, so MCN precedes MSS. CanHandle checks
 * the case-insensitive table, and Handle shows the mapped document through ShowForm and executes
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.FormManagement.Navigation;
using ZENBELIO.Documents;
using ZENBELIO.Documents.MissionExamen;
using ZENBELIO.Managers;

namespace ZENBELIO.NavigationHandlers
{
    class MissionExamenNavigationHandler : INavigationHandler
    {
        /// <summary>
        /// Each entry pairs a label with the document passed to ShowForm. Adding a code here is
        /// enough to list it and make it handleable, because all three methods read this one table.
        /// </summary>
        private static readonly Dictionary<string, Form> Forms = new Dictionary<string, Form>(StringComparer.InvariantCultureIgnoreCase)
        {
            {"MSS",new Form("Seuil de signification", FormTypes.ImportanceRelative)},
            {"MCN",new Form("Comprehension de la nature de l'entité", FormTypes.ComprehensionNatureEntite)},
        };

        private readonly IGEFActionManager _actionManager;

        public MissionExamenNavigationHandler(IGEFActionManager actionManager)
        {
            if (actionManager == null)
                throw new ArgumentNullException("actionManager");

            _actionManager = actionManager;
        }

        public void AppendItems(INavigationListAppender appender)
        {
            foreach (var etat in from etat in Forms orderby etat.Key select etat)
            {
                appender.Add(new NavigationItem(etat.Key, etat.Value.Name));
            }
        }

        public bool CanHandle(string request)
        {
            return Forms.ContainsKey(request);
        }

        public void Handle(string request)
        {
            // Unknown codes throw KeyNotFoundException from the indexer, so this relies on a prior
            // true from CanHandle.
            _actionManager.ShowForm(Forms[request].Document).Execute();
        }

        private class Form
        {
            public string Name { get; private set; }
            public Document Document { get; private set; }

            public Form(string name, Document document)
            {
                Name = name;
                Document = document;
            }
        }
    }
}
