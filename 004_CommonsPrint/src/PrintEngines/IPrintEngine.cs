/*
 * Single-method contract for an engine that runs a print when asked.
 */
namespace Commons.Print.PrintEngines
{
    public interface IPrintEngine
    {
        void Print();
    }
}
