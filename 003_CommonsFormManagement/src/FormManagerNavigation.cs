/*
 * Collects navigation handlers and the navigation items they supply. BuildNavigationItemsList asks
 * each handler, in the order it was added, to append its items through this object's
 * Add(NavigationItem). It then hands the resulting list to the view, a SimpleNavigationView
 * created in the constructor. Handlers must be registered before the build for their items to
 * appear.
 */
using System.Collections.Generic;
using Commons.FormManagement.Navigation;

namespace Commons.FormManagement
{
    /**
     * Listes les entrées de navigation.
     */
    internal class FormManagerNavigation : INavigationListAppender
    {
        public NavigationView NavigationView { get; private set; }

        private readonly List<INavigationHandler> handlers;
        private readonly List<NavigationItem> navigationItems;

        public FormManagerNavigation()
        {
            this.handlers = new List<INavigationHandler>();
            this.navigationItems = new List<NavigationItem>();

            this.NavigationView = new SimpleNavigationView();
        }

        #region INavigationListAppender
        /// <summary>
        /// Null items are skipped, so the list never holds null.
        /// </summary>
        public void Add(NavigationItem item)
        {
            if (item != null)
            {
                this.navigationItems.Add(item);
            }
        }
        #endregion

        #region Navigation Handlers

        public IEnumerable<INavigationHandler> Handlers
        {
            get
            {
                return this.handlers;
            }
        }

        public void Add(INavigationHandler handler)
        {
            this.handlers.Add(handler);
        }

        /// <summary>
        /// Items are appended to the existing list and not cleared first, so each build adds the
        /// handlers' items again after any already present.
        /// </summary>
        public void BuildNavigationItemsList()
        {
            foreach (INavigationHandler handler in this.handlers)
            {
                handler.AppendItems(this);
            }

            this.NavigationView.NavigationItems = this.navigationItems;
        }

        #endregion

        #region NavigationItems

        public IEnumerable<NavigationItem> NavigationItems
        {
            get
            {
                return this.navigationItems;
            }
        }

        #endregion
    }
}
