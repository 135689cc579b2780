/*
 * Collects drawing steps as Action<Document> delegates in insertion order and replays them on one
 * Document when printed. Add and the table-of-contents methods only queue steps and return the
 * task itself, so calls can be chained; nothing reaches a document until Print. Print first closes
 * every table-of-contents entry still open on that document, then runs the queued steps in order.
 */
using System;
using System.Collections.Generic;
using Commons.Print.Documents;

namespace Commons.Print
{
    public class CompositePrintTask : ICompositePrintTask
    {
        private readonly List<Action<Document>> _Actions;
        private readonly string _Name;

        public ICompositePrintTask Add(IPrintTask _Task)
        {
            // The stored delegate is bound to this task instance, so replaying it runs that task's
            // Print on the same document as the other steps; a null task fails here, not at print
            // time.
            _Actions.Add(_Task.Print);
            return this;
        }

        public virtual ICompositePrintTask Add(Action<Document> _Action)
        {
            _Actions.Add(_Action);
            return this;
        }

        public ICompositePrintTask OpenTableOfContentEntry(string description)
        {
            return OpenTableOfContentEntry(description, false);
        }

        public ICompositePrintTask OpenTableOfContentEntry(string description, bool emptyRowAfter)
        {
            // Open and close are queued like any other step, so entries nest according to where
            // they fall among the Add calls.
            _Actions.Add(d => d.OpenTableOfContentEntry(description, emptyRowAfter));
            return this;
        }

        public ICompositePrintTask CloseTableOfContentEntry()
        {
            _Actions.Add(d => d.CloseTableOfContentEntry());
            return this;
        }

        public string Name => _Name;

        public bool SupportDraftMode { get; set; }

        public void Print(Document _Document)
        {
            // Entries left open on the document before this task starts are closed first, so the
            // task's own entries do not nest under them.
            _Document.CloseAllOpenTableOfContentEntries();
            for (int a = 0; a < _Actions.Count; a++)
            {
                _Actions[a].Invoke(_Document);
            }
        }

        public CompositePrintTask(string _Name)
        {
            // A null name becomes empty, so Name and ToString never return null.
            this._Name = _Name ?? string.Empty;
            _Actions = new List<Action<Document>>();
        }

        public override string ToString()
        {
            return _Name;
        }
    }
}
