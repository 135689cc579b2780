/*
 * Prints one print task, or several tasks given together.
 */
namespace Commons.Print
{
    public interface IPrintProvider
    {
        void Print(IPrintTask task);
        void Print(params IPrintTask[] tasks);
    }
}
