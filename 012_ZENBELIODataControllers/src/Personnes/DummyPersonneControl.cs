/*
 * Stands in for a person control. It is disabled, allows neither editing nor adding, and Personne
 * and PersonneProvider read null. Every assignment is discarded.
 */
namespace ZENBELIO.Data.Controllers.Personnes
{
    using System;
    using ZENBELIO.Data.Personnes;

    internal class DummyPersonneControl : IPersonneControl
    {
        /// <summary>
        /// Valeur par défaut du control de personne
        /// </summary>
        public static readonly DummyPersonneControl Default = new DummyPersonneControl();

        public bool Enabled { get { return false; } set { } }

        public bool InvokeRequired { get { return false; } }

        /// <summary>
        /// Returns null without running the delegate; InvokeRequired is always false here.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return null;
        }

        public bool CanEdit { get { return false; } set { } }

        public bool CanAdd { get { return false; } set { } }

        public IPersonne Personne { get { return null; } set { } }

        public IPersonneProvider PersonneProvider { get { return null; } set { } }

        /// <summary>
        /// Nothing in this class raises PersonneChanged.
        /// </summary>
        public event EventHandler PersonneChanged;
    }
}
