/*
 * Contract for a printable element. It measures itself against a print context, knows its page,
 * applies behaviour through a print manager, prints, clones, and splits into pieces given a
 * maximum and a page height.
 */
using Commons.Print.Documents;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    public interface IElement
    {
        int GetWidth(IPrintContext context);
        int GetHeight(IPrintContext context);

        Page Page
        {
            get;
            set;
        }

        void ApplyBehaviour(IPrintManager manager);
        void Print(IPrintContext context, IPrinter printer);
        IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight);
        IElement Clone();
    }
}
