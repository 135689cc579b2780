/*
 * Layout controls for printing. They cover page breaks, optionally with new page properties or
 * page counting, table-of-contents entries, and unbreakable sections bounded by minimum and
 * maximum remaining-page percentages.
 */
using Commons.Print.Documents;
using Commons.Print.Printers;

namespace Commons.Print.PrintEngines
{
    public interface IPrintManager
    {
        void PageBreak();
        void PageBreak(bool countPages);

        void PageBreak(PageProperties pageProperties);
        void PageBreak(PageProperties pageProperties, bool countPages);

        void OpenTableOfContentEntry(string description);
        void CloseTableOfContentEntry();

        void OpenUnbreakableSection(bool canBreak, float minimumRemainingPagePercentage, float maximumRemainingPagePercentage);

        void CloseUnbreakableSection();
    }
}
