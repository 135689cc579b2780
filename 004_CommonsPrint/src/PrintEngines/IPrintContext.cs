/*
 * Exposes the read-only state of a print in progress: printable width and height, current and
 * total page numbers, the printer, and the current page.
 */
using Commons.Print.Documents;
using Commons.Print.Printers;

namespace Commons.Print.PrintEngines
{
    public interface IPrintContext
    {
        int Width
        {
            get;
        }

        int Height
        {
            get;
        }

        int CurrentPageNumber
        {
            get;
        }

        int TotalPages
        {
            get;
        }

        IPrinter Printer
        {
            get;
        }

        Page CurrentPage
        {
            get;
        }
    }
}
