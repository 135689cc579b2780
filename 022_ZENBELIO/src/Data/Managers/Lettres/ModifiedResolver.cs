/*
 * Passes a child resolver's text through a modificator on each read and re-raises the child's
 * TextChanged with the original sender.
 */
using System;
using Commons;

namespace ZENBELIO.Data.Managers.Lettres
{
    public class ModifiedResolver : IAppliedVariableResolver
    {
        private readonly IModificator _modificator;
        private readonly IAppliedVariableResolver _innerResolver;

        public ModifiedResolver(IModificator modificator, IAppliedVariableResolver innerResolver)
        {
            if ((_modificator = modificator) == null) throw new ArgumentNullException(nameof(modificator));
            if ((_innerResolver = innerResolver) == null) throw new ArgumentNullException(nameof(innerResolver));
            // Subscribes this instance's own method directly, not through a relay as the other
            // resolvers do; the finalizer removes it.
            innerResolver.TextChanged += InnerResolverTextChanged;
        }

        ~ModifiedResolver()
        {
            if (_innerResolver != null) _innerResolver.TextChanged -= InnerResolverTextChanged;
        }

        private void InnerResolverTextChanged(object sender, EventArgs e)
        {
            TextChanged.Raise(sender, e);
        }

        /// <summary>
        /// The modification is applied on every read, and no result is stored.
        /// </summary>
        public string Text => _modificator.ApplyModification(_innerResolver.Text);

        public event EventHandler TextChanged;
    }
}
