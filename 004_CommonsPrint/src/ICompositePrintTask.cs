/*
 * Describes a print task built from other tasks and document actions. Its adding methods and
 * table-of-contents methods return the task itself, so calls can be chained.
 */
using System;
using Commons.Print.Documents;

namespace Commons.Print
{
    /// <summary>
    /// Interface des tâches d'impression composites.
    /// </summary>
    public interface ICompositePrintTask : IPrintTask
    {
        ICompositePrintTask Add(IPrintTask task);

        ICompositePrintTask Add(Action<Document> action);
        ICompositePrintTask OpenTableOfContentEntry(string description);
        ICompositePrintTask OpenTableOfContentEntry(string description, bool emptyRowAfter);
        ICompositePrintTask CloseTableOfContentEntry();
    }
}
