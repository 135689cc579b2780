/*
 * Stands in for an accountant control. It is disabled, needs no marshalling, and Comptable and
 * ComptableProvider read null. Every assignment is discarded.
 */
namespace ZENBELIO.Data.Controllers.Personnes
{
    using System;
    using ZENBELIO.Data.Personnes;

    internal class DummyComptableControl : IComptableControl
    {
        /// <summary>
        /// Valeur par défaut du control comptable
        /// </summary>
        public static readonly DummyComptableControl Default = new DummyComptableControl();

        public bool Enabled { get { return false; } set { } }

        public bool InvokeRequired { get { return false; } }

        /// <summary>
        /// Returns null without running the delegate; InvokeRequired is always false.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        public IComptable Comptable { get { return null; } set { } }

        public IComptableProvider ComptableProvider { get { return null; } set { } }

        /// <summary>
        /// Nothing in this class raises ComptableChanged.
        /// </summary>
        public event EventHandler ComptableChanged;
    }
}
