/*
 * Holds one piece of a paragraph: a default text, an optional user override and layout settings.
 * ResolvedText runs the current text through the static LettreVariableResolver, over and over,
 * until the result is a ConstantText. It subscribes to each intermediate resolution so their
 * changes come back out as ResolvedTextChanged. Changing Text or restoring the default drops those
 * subscriptions, so the next ResolvedText read subscribes again from scratch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Commons;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents.Managers.Lettres;

namespace ZENBELIO.Documents.Lettres
{
    public class ParagraphePart
    {
        #region Events

        public event EventHandler TextChanged;
        public event EventHandler ResolvedTextChanged;

        #endregion Events
        #region Fields

        private readonly string _id;
        /// <summary>
        /// Null means no override, so Text falls back to DefaultText.
        /// </summary>
        private string _currentText;
        private readonly Document _containerDocument;
        private IAppliedVariableResolver _resolver;
        private List<IAppliedVariableResolver> _resolvers;

        /// <summary>
        /// Shared by every part and must be assigned before ResolvedText is read.
        /// </summary>
        public static ILettreVariableResolver LettreVariableResolver { get; set; }

        #endregion  Fields

        #region Properties

        public string Id
        {
            get { return _id; }
        }

        public Font Font { get; set; }

        public string DefaultText { get; set; }

        public string Text
        {
            get
            {
                return _currentText ?? (DefaultText);
            }
            set
            {
                if (!IsEditable)
                {
                    throw new InvalidOperationException("La partie de paragraphe n'est pas modifiable");
                }
                var oldValue = _currentText;
                // A value equal to DefaultText is stored as null. For example, with DefaultText
                // "Madame", setting "Madame" clears the override. A null value is stored as an
                // empty string. DefaultText must not be null here, because Equals is called on it.
                _currentText = DefaultText.Equals(value) ? null : (value ?? String.Empty);
                // When the stored value does not change, the method returns early: subscriptions
                // are kept and TextChanged is not raised.
                if (String.Equals(oldValue, _currentText))
                {
                    return;
                }
                if (_resolver != null)
                {
                    _resolver.TextChanged -= ResolverTextChanged;
                }
                _resolver = null;
                foreach (var resolver in _resolvers)
                {
                    resolver.TextChanged -= ResolverTextChanged;
                }
                _resolvers.Clear();
                TextChanged.Raise(this);
            }
        }

        public string ResolvedText
        {
            get
            {
                // Subscriptions are added only while _resolvers is empty, so repeated reads do not
                // subscribe the same resolution twice.
                var alreadyInNotifContext = true;
                if (_resolvers.Count == 0)
                {
                    alreadyInNotifContext = false;
                }
                var applied = LettreVariableResolver.Resolve(Text, _containerDocument);

                if (applied == null)
                {
                    return String.Empty;
                }
                var result = applied.Text;

                // Example: Text resolves to a non-constant A whose Text is "x". A is subscribed,
                // result becomes "x", and "x" is resolved again. If that gives a ConstantText, the
                // loop stops and "x" is returned. When the first resolution is already constant,
                // its Text is returned with nothing subscribed.
                while (applied != null && !(applied is ConstantText))
                {
                    if (!alreadyInNotifContext)
                    {
                        applied.TextChanged += ResolverTextChanged;
                        _resolvers.Add(applied);
                    }
                    result = applied.Text;
                    applied = LettreVariableResolver.Resolve(result, _containerDocument);
                }

                return result;
            }
        }

        public bool IsTextChanged
        {
            // True only when an override exists and the default is non-empty. A part with an empty
            // default never counts as changed.
            get { return _currentText != null && !String.IsNullOrEmpty(DefaultText); }
        }

        public bool IsEmpty
        {
            // An empty override counts as empty even when a default exists.
            get { return Text.Length == 0; }
        }

        public TypeSignature TypeSignature { get; set; }

        public bool IsSignature
        {
            get { return TypeSignature != TypeSignature.Aucune; }
        }

        public ParagraphePadding Padding { get; set; }

        public ParagrapheAlignment Alignment { get; set; }

        public bool ParagrapheSpacing { get; set; }

        public bool IsEditable { get; set; }

        #endregion Properties

        #region Constructors

        public ParagraphePart(string id, Document document)
        {
            if ((_containerDocument = document) == null)
            {
                throw new ArgumentNullException("document");
            }
            if (String.IsNullOrEmpty(_id = id))
            {
                throw new ArgumentException("Le id ne peut pas être vide.");
            }
            _resolvers = new List<IAppliedVariableResolver>();
            DefaultText = String.Empty;
            IsEditable = true;
            ParagrapheSpacing = true;
            Alignment = ParagrapheAlignment.Justified;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Unlike the Text setter, this neither checks IsEditable nor compares old and new values,
        /// so TextChanged is raised even when no override was set.
        /// </summary>
        public void RestoreDefaultText()
        {
            _currentText = null;
            if (_resolver != null)
            {
                _resolver.TextChanged -= ResolverTextChanged;
            }
            _resolver = null;
            foreach (var resolver in _resolvers)
            {
                resolver.TextChanged -= ResolverTextChanged;
            }
            _resolvers.Clear();
            TextChanged.Raise(this);
        }

        private void ResolverTextChanged(object sender, EventArgs e)
        {
            ResolvedTextChanged.Raise(this);
        }

        #endregion Methods

    }
}
