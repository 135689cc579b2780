using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Commons;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Documents.Lettres
{
    /// <summary>
    /// A paragraph of a letter: its parts in order, whether it prints (activation) and whether a
    /// page break precedes it. A manual paragraph is one the user adds (one editable part); it
    /// counts as manual and prints only while it holds text.
    /// </summary>
    public class Paragraphe
    {
        private const string ManualPartId = "texte";

        /// <summary>
        /// Holds the page breaks, keyed by the letter's document id and the paragraph id (set by
        /// the container from "rowPageBreakManager").
        /// </summary>
        public static IRowPageBreakManager RowPageBreakManager { get; set; }

        public event EventHandler TextChanged;
        public event EventHandler ActivatedChanged;

        private readonly string _id;
        private readonly Document _document;
        private readonly List<ParagraphePart> _parts;
        private readonly bool _isManual;
        private bool _activated;

        public Paragraphe(string id, Document document, IEnumerable<ParagraphePart> parts, bool isActivable, bool activated, bool pageBreakBefore, bool pageBottomAlign)
        {
            if (string.IsNullOrEmpty(_id = id))
                throw new ArgumentException("Le id ne peut pas être vide.");
            if ((_document = document) == null)
                throw new ArgumentNullException("document");
            _parts = new List<ParagraphePart>();
            IsActivable = isActivable;
            _activated = activated;
            PageBottomAlign = pageBottomAlign;
            if (parts != null)
                foreach (var part in parts)
                    AddPart(part);
            if (pageBreakBefore)
                HasPageBreakBefore = true;
        }

        /// <summary>
        /// A manual paragraph with one empty editable part in the letter's font.
        /// </summary>
        public Paragraphe(string id, Document document, bool pageBreakBefore, Font defaultFont)
            : this(id, document, new[] { new ParagraphePart(ManualPartId, document) { Font = defaultFont } }, false, true, pageBreakBefore, false)
        {
            _isManual = true;
        }

        private void AddPart(ParagraphePart part)
        {
            if (part == null)
                throw new ArgumentNullException("part");
            _parts.Add(part);
            part.TextChanged += PartTextChanged;
        }

        public string Id
        {
            get { return _id; }
        }

        public IEnumerable<ParagraphePart> Parts
        {
            get { return _parts; }
        }

        public ParagraphePart this[string partId]
        {
            get { return _parts.FirstOrDefault(p => p.Id.Equals(partId)); }
        }

        public bool IsEmpty
        {
            get { return _parts.All(p => p.IsEmpty); }
        }

        public bool IsManual
        {
            get { return _isManual && !IsEmpty; }
        }

        public bool IsActivable { get; private set; }

        public bool IsActivated
        {
            get { return _isManual ? !IsEmpty : _activated; }
            set
            {
                if (_activated == value)
                    return;
                _activated = value;
                ActivatedChanged.Raise(this);
            }
        }

        public bool HasPageBreakBefore
        {
            get { return RowPageBreakManager.HasPageBreak(_document.Id, _id); }
            set { RowPageBreakManager.SetPageBreak(_document.Id, _id, value); }
        }

        /// <summary>
        /// From this paragraph on, the letter is printed against the bottom of the page.
        /// </summary>
        public bool PageBottomAlign { get; private set; }

        public ParagraphePart FirstPart()
        {
            return _parts.FirstOrDefault();
        }

        public ParagraphePart LastPart()
        {
            return _parts.LastOrDefault();
        }

        public ParagraphePart PreviousPart(ParagraphePart part)
        {
            var index = _parts.IndexOf(part);
            return index > 0 ? _parts[index - 1] : null;
        }

        public ParagraphePart NextPart(ParagraphePart part)
        {
            var index = _parts.IndexOf(part);
            return index != -1 && index < _parts.Count - 1 ? _parts[index + 1] : null;
        }

        private void PartTextChanged(object sender, EventArgs e)
        {
            TextChanged.Raise(sender, e);
        }

        public override string ToString()
        {
            return "Paragraphe " + _id;
        }
    }
}
