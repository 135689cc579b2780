/*
 * Keeps a main document plus an ordered list of document-state pairs, lets callers reorder and
 * navigate the list, and raises DocumentMoved after each reorder. Entries are found by struct
 * equality, so equal pairs are not told apart, and Remove and IndexOf act on the first match. The
 * main document is stored separately and is not part of the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Documents
{
    public sealed class OrderedDocuments : IEnumerable<DocumentEtat>
    {
        private readonly Document mainDocument;
        readonly List<DocumentEtat> documents = new List<DocumentEtat>();

        public OrderedDocuments(Document mainDocument)
        {
            if(mainDocument == null)
                throw new ArgumentNullException("mainDocument");
            this.mainDocument = mainDocument;
        }

        public Document MainDocument
        {
            get { return mainDocument; }
        }

        public OrderedDocuments(Document mainDocument, IEnumerable<DocumentEtat> documents)
            : this(mainDocument)
        {
            this.documents.AddRange(documents);
        }

        public bool Contains(Document document)
        {
            // Compares document references and ignores the Etat of each entry.
            return documents.Any(d => d.Document == document);
        }

        public void Move(DocumentEtat toMove, DocumentEtat after)
        {
            if (!documents.Contains(toMove) || !documents.Contains(after))
                throw new ArgumentException("Le document ne fait pas partie de la liste");

            // Removal comes first, so the insertion index is taken in the shortened list. Moving A
            // after C in [A, B, C, D] removes A to give [B, C, D], finds C at 1, inserts at 2, and
            // gives [B, C, A, D].
            documents.Remove(toMove);
            documents.Insert(documents.IndexOf(after) + 1, toMove);

            OnDocumentMoved(new OrderEventArgs(toMove, after));
        }

        public void MoveFirst(DocumentEtat toMove)
        {
            if (!documents.Contains(toMove))
                throw new ArgumentException("Le document ne fait pas partie de la liste");

            documents.Remove(toMove);
            documents.Insert(0, toMove);

            OnDocumentMoved(new OrderEventArgs(toMove));
        }

        public DocumentEtat Next(DocumentEtat document)
        {
            // An entry not in the list gives index -1, so Next returns the first entry. For the
            // last entry the index equals Count, and the list throws ArgumentOutOfRangeException.
            return documents[documents.IndexOf(document) + 1];
        }

        public DocumentEtat Previous(DocumentEtat document)
        {
            return documents[documents.IndexOf(document) - 1];
        }

        public bool IsLast(DocumentEtat document)
        {
            // A missing entry gives -1, which matches Count - 1 only when the list is empty.
            return documents.IndexOf(document) == documents.Count - 1;
        }

        public bool IsFirst(DocumentEtat document)
        {
            return documents.IndexOf(document) == 0;
        }

        public event EventHandler<OrderEventArgs> DocumentMoved;
        private readonly object _eventLock = new object();
        private void OnDocumentMoved(OrderEventArgs e)
        {
            if (DocumentMoved == null)
                return;
            EventHandler<OrderEventArgs> handler;
            lock (_eventLock)
                handler = DocumentMoved;
            if (handler != null) handler(this, e);
        }

        #region IEnumerable<DocumentEtat> Members

        public IEnumerator<DocumentEtat> GetEnumerator()
        {
            // Moving entries while the list is being enumerated makes the list enumerator throw
            // InvalidOperationException.
            return documents.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return documents.GetEnumerator();
        }

        #endregion
    }
}
