/*
 * Stands in for a legal-entity control with fixed answers. It is disabled, never asks for
 * marshalling and always reports Particulier_En_Affaires. Every assignment is discarded.
 */
namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    using System;
    using ZENBELIO.Data.Entreprises.Clients;

    internal class DummyEntiteJuridiqueControl : IEntiteJuridiqueControl
    {
        /// <summary>
        /// Valeur par défaut du control d'entité juridique
        /// </summary>
        public static readonly DummyEntiteJuridiqueControl Default = new DummyEntiteJuridiqueControl();

        public bool Enabled { get { return false; } set { } }

        public bool InvokeRequired { get { return false; } }

        /// <summary>
        /// Returns null without running the delegate. A caller that checks InvokeRequired first
        /// never reaches this, because InvokeRequired is always false.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        /// <summary>
        /// Particulier_En_Affaires is also the value EntiteJuridiqueProvider passes to its base
        /// constructor.
        /// </summary>
        public EntiteJuridique EntiteJuridique { get { return EntiteJuridique.Particulier_En_Affaires; } set { } }

        public EntiteJuridiqueProvider EntiteJuridiqueProvider { get { return null; } set { } }

        /// <summary>
        /// Nothing in this class raises this event, so attached handlers are never called.
        /// </summary>
        public event EventHandler EntiteJuridiqueChanged;
    }
}
