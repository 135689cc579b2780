using System;

namespace ZENBELIO.Data.Managers.Lettres
{
    /// <summary>
    /// Relays an event to its owner through a weak reference, so that a shared variable, condition
    /// or counter does not keep the owner alive and the owner's finalizer can unsubscribe.
    /// </summary>
    internal sealed class WeakRelay<T> where T : class
    {
        private readonly WeakReference<T> _owner;
        private readonly Action<T, object, EventArgs> _handler;

        public WeakRelay(T owner, Action<T, object, EventArgs> handler)
        {
            _owner = new WeakReference<T>(owner);
            _handler = handler;
        }

        public void Handle(object sender, EventArgs e)
        {
            T owner;
            if (_owner.TryGetTarget(out owner))
                _handler(owner, sender, e);
        }
    }
}
