/*
 * Chooses between two child resolvers according to a condition evaluated on one document,
 * optionally inverted. It reports a change whenever the condition or either child changes. All
 * three subscriptions share one relay, and the finalizer removes that relay from each source it
 * was added to.
 */
using System;
using Commons;

namespace ZENBELIO.Data.Managers.Lettres
{
    public class ConditionalResolver : IAppliedVariableResolver
    {
        private readonly ICondition _condition;
        private readonly IAppliedVariableResolver _truePart;
        private readonly IAppliedVariableResolver _falsePart;
        private readonly bool _inverted;
        private readonly ZENBELIO.Documents.Document _document;
        private readonly WeakRelay<ConditionalResolver> _relay;

        public ConditionalResolver(ICondition condition, IAppliedVariableResolver truePart, IAppliedVariableResolver falsePart, bool inverted, ZENBELIO.Documents.Document document)
        {
            if ((_condition = condition) == null) throw new ArgumentNullException(nameof(condition));
            if ((_truePart = truePart) == null) throw new ArgumentNullException(nameof(truePart));
            if ((_document = document) == null) throw new ArgumentNullException(nameof(document));
            // The false part is optional; without it the false branch yields an empty string.
            _falsePart = falsePart;
            _inverted = inverted;

            // The shared condition holds only a relay, which reaches this resolver through a
            // weak reference, so the finalizer below can run once nothing else holds it.
            _relay = new WeakRelay<ConditionalResolver>(this, (owner, sender, e) => owner.OnTextChanged(sender, e));
            condition.ResultChanged += _relay.Handle;
            // Changes in either branch are forwarded even while the other branch is the one
            // selected.
            truePart.TextChanged += _relay.Handle;

            if (falsePart != null)
                falsePart.TextChanged += _relay.Handle;
        }

        ~ConditionalResolver()
        {
            // A constructor that threw on a null part left the relay unset.
            if (_relay == null)
                return;
            _condition.ResultChanged -= _relay.Handle;
            _truePart.TextChanged -= _relay.Handle;
            if (_falsePart != null)
                _falsePart.TextChanged -= _relay.Handle;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            TextChanged.Raise(sender, e);
        }

        /// <summary>
        /// The true part is used when the result differs from the inversion flag: result true and
        /// not inverted, or result false and inverted. Result false and not inverted gives the
        /// false part, as does result true and inverted.
        /// </summary>
        public string Text => _condition.GetResult(_document) == _inverted ? (_falsePart == null ? string.Empty : _falsePart.Text) : _truePart.Text;

        public event EventHandler TextChanged;
    }
}
