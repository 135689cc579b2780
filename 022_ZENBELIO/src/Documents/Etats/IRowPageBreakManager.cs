/*
 * Contract storing a page-break flag per document id and row id, and exposing PageBreaks and
 * Clear.
 */
using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats
{
    public interface IRowPageBreakManager
    {
        bool HasPageBreak(string documentId, string rowId);
        void SetPageBreak(string documentId, string rowId, bool hasPageBreak);
        IEnumerable<ReportRow> PageBreaks { get; }
        void Clear();
    }
}
