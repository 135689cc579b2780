/*
 * Exposes a variable's text as evaluated for one document and re-raises the variable's TextChanged
 * as its own. The variable's event holds a relay rather than this object, and the finalizer
 * unsubscribes that relay.
 */
using System;
using Commons;

namespace ZENBELIO.Data.Managers.Lettres
{
    public class AppliedVariable : IAppliedVariableResolver
    {
        private readonly IVariable _variable;
        private readonly ZENBELIO.Documents.Document _document;
        private readonly WeakRelay<AppliedVariable> _relay;

        public AppliedVariable(IVariable variable, ZENBELIO.Documents.Document document)
        {
            if ((_variable = variable) == null) throw new ArgumentNullException(nameof(variable));
            if ((_document = document) == null) throw new ArgumentNullException(nameof(document));
            _relay = new WeakRelay<AppliedVariable>(this, (owner, sender, e) => owner.OnTextChanged(sender, e));
            variable.TextChanged += _relay.Handle;
        }

        ~AppliedVariable()
        {
            if (_relay != null) _variable.TextChanged -= _relay.Handle;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            TextChanged.Raise(sender, e);
        }

        /// <summary>
        /// Read anew from the variable for the stored document on each access; nothing is cached.
        /// </summary>
        public string Text => _variable.GetText(_document);

        public event EventHandler TextChanged;
    }
}
