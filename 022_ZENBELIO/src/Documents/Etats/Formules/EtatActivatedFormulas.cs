/*
 * Wraps an optional activation predicate and re-raises an outside change notification as
 * ActivatedChanged, with this object as sender. Notifications arrive only after
 * SetApplyChangedEvents has attached a source. Dispose, which the finalizer also runs, detaches
 * through the last stored unregister delegate.
 */
namespace ZENBELIO.Documents.Etats.Formules
{
    using System;

    public class EtatActivatedFormulas : IDisposable
    {
        /// <summary>
        /// Used when no predicate is set, so Activated reads true by default.
        /// </summary>
        private static readonly ActivatedFormula AlwaysActivated = () => true;

        private readonly object _eventLock = new object();
        private ActivatedFormula _activatedFormula;
        private ApplyEventHandler _unregisterEvent;

        internal EtatActivatedFormulas() { }

        ~EtatActivatedFormulas()
        {
            Dispose();
        }

        public ActivatedFormula ActivatedFormula
        {
            get { return _activatedFormula ?? AlwaysActivated; }
            set { _activatedFormula = value; }
        }

        public void SetApplyChangedEvents(ApplyEventHandler register, ApplyEventHandler unregister)
        {
            if (_unregisterEvent != null)
                _unregisterEvent(OnActivatedChanged);

            if (register != null)
                register(OnActivatedChanged);

            _unregisterEvent = unregister;
        }

        public bool Activated
        {
            // The predicate runs on every read; nothing is cached.
            get { return ActivatedFormula(); }
        }

        public event EventHandler ActivatedChanged;

        void OnActivatedChanged(object sender, EventArgs e)
        {
            if (ActivatedChanged != null)
            {
                EventHandler handler;

                lock (_eventLock)
                {
                    handler = ActivatedChanged;
                }

                if (handler != null)
                    handler(this, e);
            }
        }

        public void Dispose()
        {
            if (_unregisterEvent != null)
                _unregisterEvent(OnActivatedChanged);
        }
    }
}
