using System;
using System.Collections.Generic;
using System.Linq;
using Commons;
using ZENBELIO.Data.Managers.Lettres;

namespace ZENBELIO.Documents.Managers.Lettres
{
    /// <summary>
    /// The parts of a template text read one after the other; a change in any part is passed on.
    /// </summary>
    public class CompositeText : IAppliedVariableResolver
    {
        private readonly List<IAppliedVariableResolver> _parts;

        public CompositeText(IEnumerable<IAppliedVariableResolver> parts)
        {
            if (parts == null) throw new ArgumentNullException(nameof(parts));
            _parts = parts.ToList();
            _parts.ForEach(p => p.TextChanged += PartTextChanged);
        }

        ~CompositeText()
        {
            if (_parts != null) _parts.ForEach(p => p.TextChanged -= PartTextChanged);
        }

        private void PartTextChanged(object sender, EventArgs e)
        {
            TextChanged.Raise(sender, e);
        }

        public string Text => string.Concat(_parts.Select(p => p.Text));

        public event EventHandler TextChanged;
    }
}
