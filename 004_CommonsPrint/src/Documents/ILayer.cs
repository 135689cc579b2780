/*
 * Declares a printable layer that exposes one element and prints itself through a print context
 * and printer.
 */
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Documents
{
    public interface ILayer
    {
        IElement Element
        {
            get;
        }

        void Print(IPrintContext context, IPrinter printer);
    }
}
