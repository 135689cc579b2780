/*
 * Stands in for a jurisdiction control. It is disabled, needs no marshalling and Juridiction
 * always reads false. Every assignment is discarded.
 */
namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    using System;

    internal class DummyJuridictionControl : IJuridictionControl
    {
        /// <summary>
        /// Valeur par défaut du control de Juridiction
        /// </summary>
        public static readonly DummyJuridictionControl Default = new DummyJuridictionControl();

        public bool Enabled { get { return false; } set { } }

        public bool InvokeRequired { get { return false; } }

        /// <summary>
        /// Returns null and does not run the delegate.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        public bool Juridiction { get { return false; } set { } }

        /// <summary>
        /// Nothing in this class raises JuridictionChanged, so subscribing has no effect.
        /// </summary>
        public event EventHandler JuridictionChanged;
    }
}
