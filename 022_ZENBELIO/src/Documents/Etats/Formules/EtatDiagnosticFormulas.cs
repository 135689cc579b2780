/*
 * Exposes a diagnostic text that an optional formula computes on each read, and re-raises an
 * outside change notification as DiagnosticChanged with this object as sender.
 * SetApplyChangedEvents attaches the source and Dispose detaches it.
 */
namespace ZENBELIO.Documents.Etats.Formules
{
    using System;

    public class EtatDiagnosticFormulas : IDisposable
    {
        private readonly object eventLock = new object();

        private ApplyEventHandler _unregisterEvent;

        internal EtatDiagnosticFormulas() { }


        public DiagnosticFormula DiagnosticFormula { get; set; }


        public string Diagnostic
        {
            // An unset formula reads as an empty string, not null.
            get { return (DiagnosticFormula==null)?string.Empty:DiagnosticFormula(); }
        }

        public event EventHandler DiagnosticChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool release)
        {
            // Detaches only when release is true, which is the path Dispose() takes; a call with
            // false leaves the subscription in place.
            if (release && _unregisterEvent != null)
                _unregisterEvent(OnDiagnosticChanged);
        }


        void OnDiagnosticChanged(object sender, EventArgs e)
        {
            if (DiagnosticChanged != null)
            {
                EventHandler handler;

                lock (eventLock)
                {
                    handler = DiagnosticChanged;
                }

                if (handler != null)
                    handler(this, e);
            }
        }

        public void SetApplyChangedEvents(ApplyEventHandler register, ApplyEventHandler unregister)
        {
            if (_unregisterEvent != null)
                _unregisterEvent(OnDiagnosticChanged);

            if (register != null)
                register(OnDiagnosticChanged);

            _unregisterEvent = unregister;
        }
    }
}
