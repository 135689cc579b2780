/*
 * Declares report data access with Reset, and Load and Save for both an IDataHeap and an
 * IRowPageBreakManager.
 */
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Data.Dao.Report
{
    public interface IReportDao
    {
        void Reset();
        void Load(IDataHeap dataHeap);
        void Save(IDataHeap dataHeap);
        void Save(IRowPageBreakManager rowPageBreakManager);
        void Load(IRowPageBreakManager rowPageBreakManager);
    }
}
