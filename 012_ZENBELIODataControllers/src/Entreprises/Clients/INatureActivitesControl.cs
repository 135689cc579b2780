/*
 * A view control holding a NatureActivites value and a NatureActivitesProvider, with a
 * NatureActivitesChanged event.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
        public interface INatureActivitesControl : IControl
    {
        NatureActivites NatureActivites { get; set; }
        NatureActivitesProvider NatureActivitesProvider { get; set; }
        
        event EventHandler NatureActivitesChanged;
    }
}
