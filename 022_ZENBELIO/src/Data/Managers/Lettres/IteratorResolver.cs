/*
 * Repeats a child resolver's text as many times as a counter reports for one document. Changes to
 * either the count or the child text are forwarded as this object's TextChanged through one relay,
 * which the finalizer detaches.
 */
using System;
using System.Text;
using Commons;

namespace ZENBELIO.Data.Managers.Lettres
{
    public class IteratorResolver : IAppliedVariableResolver
    {
        private readonly ICounter _counter;
        private readonly IAppliedVariableResolver _content;
        private readonly ZENBELIO.Documents.Document _document;
        private readonly WeakRelay<IteratorResolver> _relay;

        public IteratorResolver(ICounter counter, IAppliedVariableResolver content, ZENBELIO.Documents.Document document)
        {
            if ((_counter = counter) == null) throw new ArgumentNullException(nameof(counter));
            if ((_content = content) == null) throw new ArgumentNullException(nameof(content));
            if ((_document = document) == null) throw new ArgumentNullException(nameof(document));

            _relay = new WeakRelay<IteratorResolver>(this, (owner, sender, e) => owner.OnTextChanged(sender, e));
            // Both sources share the same relay handler.
            counter.CountChanged += _relay.Handle;
            content.TextChanged += _relay.Handle;

        }

        ~IteratorResolver()
        {
            // A constructor that threw on a null argument left the relay unset.
            if (_relay == null)
                return;
            _counter.CountChanged -= _relay.Handle;
            _content.TextChanged -= _relay.Handle;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            TextChanged.Raise(sender, e);
        }

        public string Text
        {
            get
            {
                // A count of zero or less skips the loop and returns an empty string.
                int count = _counter.Count(_document);
                StringBuilder sb = new StringBuilder();
                // The child's Text is read again on each pass, so a count of 3 with child text
                // "ab" calls it three times and yields "ababab".
                for (int i = 0; i < count; i++)
                    sb.Append(_content.Text);

                return sb.ToString();
            }
        }

        public event EventHandler TextChanged;
    }
}
