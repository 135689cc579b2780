/*
 * A catch-all handler that lists nothing and accepts every request. It passes the raw request text
 * as a number to the ChiffrierRegularisableDisplayer shown for the client.
 */
using System;
using Commons.FormManagement.Navigation;
using ZENBELIO.Displayers;
using ZENBELIO.Managers;

namespace ZENBELIO.NavigationHandlers
{
    class LigneChiffrierNavigationHandler : INavigationHandler
    {
        private readonly IGEFActionManager _actionManager;

        public LigneChiffrierNavigationHandler(IGEFActionManager actionManager)
        {
            if (actionManager == null)
                throw new ArgumentNullException("actionManager");

            _actionManager = actionManager;
        }

        public void AppendItems(INavigationListAppender appender)
        {
        }

        public bool CanHandle(string request)
        {
            // Returns true even for null or for codes another handler owns, so it answers any
            // request passed to it.
            return true;
        }

        public void Handle(string request)
        {
            _actionManager.PrepareShowClient<ChiffrierRegularisableDisplayer>(d => d.ForNumero(request)).Execute();
        }
    }
}
