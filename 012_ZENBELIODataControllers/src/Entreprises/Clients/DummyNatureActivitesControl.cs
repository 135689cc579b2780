/*
 * Stands in for an activity-nature control. It is disabled, needs no marshalling and always
 * reports Entreprise, with no provider. Every assignment is discarded.
 */
namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    using System;
    using ZENBELIO.Data.Entreprises.Clients;

    internal class DummyNatureActivitesControl : INatureActivitesControl
    {
        /// <summary>
        /// Valeur par défaut du control de NatureActivites
        /// </summary>
        public static readonly DummyNatureActivitesControl Default = new DummyNatureActivitesControl();

        public bool Enabled { get { return false; } set { } }

        public bool InvokeRequired { get { return false; } }

        /// <summary>
        /// Returns null without running the delegate.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        /// <summary>
        /// Entreprise matches the value NatureActivitesProvider hands to its base constructor.
        /// </summary>
        public NatureActivites NatureActivites { get { return NatureActivites.Entreprise; } set { } }

        public NatureActivitesProvider NatureActivitesProvider { get { return null; } set { } }

        /// <summary>
        /// Nothing in this class raises this event.
        /// </summary>
        public event EventHandler NatureActivitesChanged;
    }
}
