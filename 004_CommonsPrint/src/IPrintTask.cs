/*
 * Base print task contract: a named task that prints into a given document and carries a
 * draft-mode flag.
 */
using Commons.Print.Documents;

namespace Commons.Print
{
    /// <summary>
    /// Interface des tâches d'impression.
    /// </summary>
    public interface IPrintTask
    {
        string Name { get; }

        bool SupportDraftMode
        {
            get;
            set;
        }

        void Print(Document document);
    }
}
