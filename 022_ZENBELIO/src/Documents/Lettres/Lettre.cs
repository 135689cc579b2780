/*
 * Keeps a letter's paragraphs in display order and reports changes to them through events. A list
 * holds the order and a hash set beside it turns away duplicates; both are changed only while
 * holding the lock on the list. Each added or inserted paragraph has its TextChanged forwarded as
 * the letter's TextChanged. When the first paragraph added has id "titre", Titre follows its text.
 * Manual paragraphs grow as a chain: the first edit of one inserts a fresh, empty one right after
 * it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Commons;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents.Managers.Lettres;

namespace ZENBELIO.Documents.Lettres
{
    public class Lettre
    {
        #region Events

        /// <summary>
        /// Raised with the changed paragraph as sender, not the letter, so handlers can tell which
        /// paragraph changed.
        /// </summary>
        public event EventHandler TextChanged;
        public event EventHandler<ParagrapheEventArgs> ParagrapheAdded;
        public event EventHandler<ParagrapheEventArgs> ParagrapheRemoved;
        #endregion Events
        #region Fields
        private readonly List<Paragraphe> _paragraphes;
        /// <summary>
        /// Holds the same paragraphs as _paragraphes so duplicates are caught by Add's return
        /// value. It is only touched under lock(_paragraphes), so the two stay in step.
        /// </summary>
        private readonly HashSet<Paragraphe> _paragraphesHashes;
        private readonly string _id;
        private string _titre;
        private readonly Document _document;
        /// <summary>
        /// Evaluated on every read of Activated rather than stored as a flag, so the answer can
        /// change over the letter's lifetime.
        /// </summary>
        private readonly Func<bool> _activated;
        private readonly System.Drawing.Font _defaultFont;
        #endregion Fields

        public bool Activated
        {
            get
            {
                // No delegate means the letter reports itself as not activated.
                if (_activated == null) return false;
                return _activated();
            }
        }

        public Lettre(string id, Document document, string titre, Font defaultFont, Func<bool> activated)
            : this(id, document, titre, null, defaultFont, activated) { }

        /// <summary>
        /// The font, id and document are checked before any paragraph is added. The initial
        /// paragraphs go through AddParagraphe one by one, so a duplicate in the sequence throws
        /// ArgumentException and each one raises ParagrapheAdded.
        /// </summary>
        public Lettre(string id, Document document, string titre, IEnumerable<Paragraphe> paragraphes,
                      Font defaultFont, Func<bool> activated)
        {
            if (defaultFont == null) throw new ArgumentNullException("defaultFont");
            _defaultFont = defaultFont;
            if (string.IsNullOrEmpty(_id = id)) throw new ArgumentException("Le id ne peut pas être vide.");
            if ((_document = document) == null) throw new ArgumentNullException("document");
            _titre = Commons.StringUtils.Default(titre);
            _paragraphes = new List<Paragraphe>();
            _paragraphesHashes = new HashSet<Paragraphe>();

            if (paragraphes != null)
            {
                foreach (var paragraphe in paragraphes)
                {
                    AddParagraphe(paragraphe);
                }
            }
            _activated = activated;
        }

        #region Properties

        public string Id
        {
            get { return _id; }
        }

        public string Titre
        {
            get { return _titre; }
        }

        public IEnumerable<Paragraphe> Paragraphes
        {
            get { return _paragraphes; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Throws ArgumentNullException on null and ArgumentException if the paragraph is already
        /// in the letter. Title tracking, event subscription and ParagrapheAdded come only after
        /// the hash set accepts it.
        /// </summary>
        public void AddParagraphe(Paragraphe paragraphe)
        {
            if (paragraphe == null)
            {
                throw new ArgumentNullException("paragraphe");
            }

            lock (_paragraphes)
            {
                if (!_paragraphesHashes.Add(paragraphe))
                {
                    throw new ArgumentException("Le paragraphe est déjà inclus dans la lettre.");
                }
                // Only a paragraph with id "titre" that lands at position 0 drives the title. From
                // then on, each of its text changes copies the text of its first part into _titre.
                if (_paragraphes.Count == 0 && paragraphe.Id == "titre")
                {
                    paragraphe.TextChanged += (sender, e) => _titre = paragraphe.Parts.First().Text;
                }
                _paragraphes.Add(paragraphe);
            }

            // Subscribing and raising happen outside the lock, so handlers that call back into the
            // letter do not run while it is held.
            paragraphe.TextChanged += ParagrapheTextChanged;
            ParagrapheAdded.Raise(this, new ParagrapheEventArgs(paragraphe));
        }

        /// <summary>
        /// Only paragraphs whose IsManual is true may be removed; any other throws
        /// ArgumentException. A paragraph not found in the list is simply not removed, but it is
        /// still unsubscribed and ParagrapheRemoved is still raised.
        /// </summary>
        public void RemoveParagraphe(Paragraphe paragraphe)
        {
            if (paragraphe == null)
            {
                throw new ArgumentNullException("paragraphe");
            }
            if (!paragraphe.IsManual)
            {
                throw new ArgumentException("Le paragraphe n'est pas un paragraphe manuel");
            }
            lock (_paragraphes)
            {
                _paragraphes.Remove(paragraphe);
                _paragraphesHashes.Remove(paragraphe);
            }

            paragraphe.TextChanged -= ParagrapheTextChanged;
            ParagrapheRemoved.Raise(this, new ParagrapheEventArgs(paragraphe));
        }

        public void CreateManualParagraphe(string id)
        {
            CreateManualParagraphe(id, 1, false, null);
        }

        public void CreateManualParagraphe(string id, bool pageBreakBefore)
        {
            CreateManualParagraphe(id, 1, pageBreakBefore, null);
        }

        /// <summary>
        /// Builds the id from the base id and a counter, e.g. "note" with count 1 gives "note_1". A
        /// one-shot handler detaches itself on the paragraph's first text change. It then creates
        /// "note_2" with no page break and inserts it directly after "note_1". With no insertion
        /// point, the paragraph goes to the end through AddParagraphe.
        /// </summary>
        private void CreateManualParagraphe(string id, int count, bool pageBreakBefore, Paragraphe insertionPoint)
        {
            var manualId = string.Format("{0}_{1}", id, count);
            var paragraphe = new Paragraphe(manualId, _document, pageBreakBefore, _defaultFont);

            // Declared before being assigned so the lambda can refer to itself and unsubscribe.
            EventHandler textChanged = null;
            textChanged = (sender, e) =>
                {
                    paragraphe.TextChanged -= textChanged;
                    CreateManualParagraphe(id, count + 1, false, paragraphe);
                };
            paragraphe.TextChanged += textChanged;
            if (insertionPoint != null)
            {
                InsertParagrapheAfter(paragraphe, insertionPoint);
                return;
            }
            AddParagraphe(paragraphe);
        }

        /// <summary>
        /// Returns null for a null paragraph, one not in the letter (IndexOf gives -1) or the first
        /// paragraph (index 0).
        /// </summary>
        public Paragraphe PreviousParagraphe(Paragraphe paragraphe)
        {
            lock (_paragraphes)
            {
                int index;
                Paragraphe previousParagraph;
                if (paragraphe != null && ((index = _paragraphes.IndexOf(paragraphe)) > 0))
                {
                    previousParagraph = _paragraphes[index-1];
                }
                else
                {
                    previousParagraph = null;
                }
                return previousParagraph;
            }
        }

        /// <summary>
        /// Returns null for a null paragraph, one not in the letter, or the last paragraph.
        /// </summary>
        public Paragraphe NextParagraphe(Paragraphe paragraphe)
        {
            lock (_paragraphes)
            {
                Paragraphe nextParagraph;
                if (paragraphe != null)
                {
                    var index = _paragraphes.IndexOf(paragraphe);
                    if (index != -1 && index != _paragraphes.Count-1)
                    {
                        nextParagraph = _paragraphes[index+1];
                    }
                    else
                    {
                        nextParagraph = null;
                    }
                }
                else
                {
                    nextParagraph = null;
                }
                return nextParagraph;
            }
        }

        public int IndexOf(Paragraphe paragraphe)
        {
            lock (_paragraphes)
            {
                return _paragraphes.IndexOf(paragraphe);
            }
        }

        public int Count
        {
            get
            {
                lock (_paragraphes)
                {
                    return _paragraphes.Count;
                }
            }
        }

        /// <summary>
        /// An index outside 0 to Count-1 makes the List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public Paragraphe GetParagrapheByIndex(int index)
        {
            lock (_paragraphes)
            {
                return _paragraphes[index];
            }
        }

        private void InsertParagrapheAfter(Paragraphe newParagraphe, Paragraphe insertionPoint)
        {
            if (newParagraphe == null)
            {
                throw new ArgumentNullException("newParagraphe");
            }
            if (insertionPoint == null)
            {
                throw new ArgumentNullException("insertionPoint");
            }
            lock (_paragraphes)
            {
                // IndexOf returns -1 for a missing insertion point, which gives index 0. A valid
                // insertion point always gives 1 or more.
                var index = _paragraphes.IndexOf(insertionPoint) + 1;
                if (index <= 0)
                {
                    throw new ArgumentException("Le point d'insertion n'est pas dans la liste des paragraphes.");
                }
                // The insertion point is checked first, so a missing one throws before the new
                // paragraph enters the hash set.
                if (!_paragraphesHashes.Add(newParagraphe))
                {
                    throw new ArgumentException("Le paragraphe est déjà inclus dans la lettre.");
                }
                // When the insertion point is the last paragraph, index equals Count and the new
                // one is appended.
                if (index < _paragraphes.Count)
                {
                    _paragraphes.Insert(index, newParagraphe);
                }
                else
                {
                    _paragraphes.Add(newParagraphe);
                }
            }
            // As in AddParagraphe, ParagrapheTextChanged is subscribed outside the lock, so text
            // changes of inserted paragraphs are forwarded to the letter's TextChanged.
            newParagraphe.TextChanged += ParagrapheTextChanged;
            ParagrapheAdded.Raise(this, new ParagrapheEventArgs(newParagraphe));
        }

        private void ParagrapheTextChanged(object sender, EventArgs e)
        {
            TextChanged.Raise(sender, e);
        }

        #endregion Methods

        /// <summary>
        /// Returns the first paragraph whose Id equals the argument exactly (ordinal,
        /// case-sensitive), or null when none matches.
        /// </summary>
        public Paragraphe this[string paragrapheId]
        {
            get
            {
                lock (_paragraphes)
                {
                    return _paragraphes.FirstOrDefault(p => p.Id.Equals(paragrapheId));
                }
            }
        }
    }

    /// <summary>
    /// Carries the paragraph concerned in ParagrapheAdded and ParagrapheRemoved.
    /// </summary>
    public class ParagrapheEventArgs : EventArgs
    {
        public Paragraphe Paragraphe { get; private set; }

        public ParagrapheEventArgs(Paragraphe paragraphe)
        {
            Paragraphe = paragraphe;
        }
    }
}
