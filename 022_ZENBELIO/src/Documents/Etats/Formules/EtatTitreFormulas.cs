/*
 * Exposes a title that an optional formula computes on each read, and re-raises an outside change
 * notification as TitreChanged with this object as sender. SetApplyChangedEvents swaps the
 * subscribed source. Dispose, which the finalizer also runs, detaches through the last stored
 * unregister delegate.
 */
namespace ZENBELIO.Documents.Etats.Formules
{
    using System;

    public class EtatTitreFormulas : IDisposable
    {
        private readonly object _eventLock = new object();

        private ApplyEventHandler _unregisterEvent;

        internal EtatTitreFormulas() { }

        ~EtatTitreFormulas()
        {
            Dispose();
        }

        public TitreFormula TitreFormula { get; set; }

        public void SetApplyChangedEvents(ApplyEventHandler register, ApplyEventHandler unregister)
        {
            if (_unregisterEvent != null)
                _unregisterEvent(OnTitreChanged);

            if (register != null)
                register(OnTitreChanged);

            _unregisterEvent = unregister;
        }

        public string Titre
        {
            // An unset formula reads as null, whereas EtatDiagnosticFormulas reads as an empty
            // string.
            get { return (TitreFormula == null) ? null : TitreFormula(); }
        }

        public event EventHandler TitreChanged;

        void OnTitreChanged(object sender, EventArgs e)
        {
            if (TitreChanged != null)
            {
                EventHandler handler;

                lock (_eventLock)
                {
                    handler = TitreChanged;
                }

                if (handler != null)
                    handler(this, e);
            }
        }

        public void Dispose()
        {
            if (_unregisterEvent != null)
                _unregisterEvent(OnTitreChanged);
        }
    }
}
