/*
 * Wraps one Action<Document> under a name so it can be printed as a task or queued in a composite;
 * Print only runs the action on the given document. The PDF variant adds an output file path and
 * background image settings.
 */
using System;
using Commons.Print.Documents;

namespace Commons.Print
{
    public class PrintTask : IPrintTask
    {
        private readonly string _Name;
        private readonly Action<Document> _Action;

        public string Name => _Name;
        public bool SupportDraftMode { get; set; }

        public PrintTask(string _Name, Action<Document> _Action)
        {
            // A null name becomes empty; a null action fails here rather than at print time.
            this._Name = _Name ?? string.Empty;
            this._Action = _Action ?? throw new ArgumentNullException(nameof(_Action));
        }

        public void Print(Document _Document)
        {
            _Action(_Document);
        }

        public override string ToString()
        {
            return _Name;
        }
    }

    public class PdfPrintTask : PrintTask, IPdfPrintTask
    {
        public PdfPrintTask(string name, Action<Document> action) : base(name, action) { }

        public PdfPrintTask(string name, Action<Document> action, bool useBG) : base(name, action)
        {
            // One flag sets both draft-mode support and background use.
            SupportDraftMode = useBG;
            UseBackgroundImage = useBG;
        }

        public string FilePath { get; set; }

        public bool UseBackgroundImage { get; set; }

        public string BackgroundImageFilePath { get; set; }
    }
}
