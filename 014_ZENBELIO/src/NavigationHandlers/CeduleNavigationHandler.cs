/*
 * Maps short codes to four schedule screens for a navigation list. AppendItems lists each code
 * with its label in sorted order, CanHandle tells whether a code is known, and Handle runs the
 * delegate bound to that code against the injected action manager. The table is static, so every
 * instance shares it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.FormManagement.Navigation;
using ZENBELIO.Managers;

namespace ZENBELIO.NavigationHandlers
{
    class CeduleNavigationHandler : INavigationHandler
    {
        /// <summary>
        /// Keys compare with the invariant culture ignoring case, so "cff" and "CFF" find the same
        /// entry. Each delegate asks the manager for its screen and executes it immediately.
        /// </summary>
        private static readonly Dictionary<string, CeduleDescription> Cedules = new Dictionary<string, CeduleDescription>(StringComparer.InvariantCultureIgnoreCase)
        {
            {"CFF",new CeduleDescription("Cédule fiscale - Fédérale", a=> a.ShowCeduleFederale().Execute())},
            {"CFP",new CeduleDescription("Cédule fiscale - Provinciale", a=> a.ShowCeduleProvinciale().Execute())},
            {"CFFL",new CeduleDescription("Cédule fiscale - Féd. Location", a=> a.ShowCeduleFederaleLocation().Execute())},
            {"CFPL",new CeduleDescription("Cédule fiscale - Prov. Location", a=> a.ShowCeduleProvincialeLocation().Execute())}
        };

        private readonly IGEFActionManager _actionManager;

        public CeduleNavigationHandler(IGEFActionManager actionManager)
        {
            if (actionManager == null)
                throw new ArgumentNullException("actionManager");

            _actionManager = actionManager;
        }

        public void AppendItems(INavigationListAppender appender)
        {
            // Sorting by key yields CFF, CFFL, CFP, CFPL whatever order the dictionary enumerates
            // in.
            foreach (var etat in from etat in Cedules orderby etat.Key select etat)
            {
                appender.Add(new NavigationItem(etat.Key, etat.Value.Name));
            }
        }

        public bool CanHandle(string request)
        {
            return Cedules.ContainsKey(request);
        }

        public void Handle(string request)
        {
            // The indexer throws KeyNotFoundException for an unknown code, so callers must get
            // true from CanHandle first.
            Cedules[request].CeduleAction(_actionManager);
        }

        private class CeduleDescription
        {
            public string Name { get; private set; }
            public Action<IGEFActionManager> CeduleAction { get; private set; }

            public CeduleDescription(string name, Action<IGEFActionManager> ceduleAction)
            {
                Name = name;
                CeduleAction = ceduleAction;
            }
        }
    }
}
