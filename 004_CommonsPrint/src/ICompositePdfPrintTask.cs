namespace Commons.Print
{
    /// <summary>
    /// A composite task whose output goes to a PDF file.
    /// </summary>
    public interface ICompositePdfPrintTask : ICompositePrintTask, IPdfPrintTask
    {
    }
}
