/*
 * Describes a reordering: the entry that moved, the entry it now follows, and whether it went to
 * the front.
 */
using System;

namespace ZENBELIO.Documents
{
    public class OrderEventArgs : EventArgs
    {
        private readonly DocumentEtat _movedDocument;
        private readonly DocumentEtat _afterDocument;
        private readonly bool _isFirst;

        public OrderEventArgs(DocumentEtat movedDocument, DocumentEtat afterDocument)
        {
            _movedDocument = movedDocument;
            _afterDocument = afterDocument;
            // Equal structs mark a move to the front. OrderedDocuments.Move produces this when an
            // entry is moved after itself, because removing it first sends it to index 0.
            _isFirst = Equals(movedDocument, afterDocument);
        }

        public OrderEventArgs(DocumentEtat movedDocument)
        {
            _movedDocument = movedDocument;
            _afterDocument = movedDocument;
            _isFirst = true;
        }

        public DocumentEtat MovedDocument
        {
            get { return _movedDocument; }
        }

        public DocumentEtat AfterDocument
        {
            get { return _afterDocument; }
        }

        public bool IsMovedFirst
        {
            get { return _isFirst; }
        }
    }
}
