/*
 * Composite print task that also carries a PDF file path, a background image path and a switch to
 * use it.
 */
namespace Commons.Print
{
    public class CompositePdfPrintTask : CompositePrintTask, ICompositePdfPrintTask
    {
        public CompositePdfPrintTask(string name) : base(name) { }

        public string FilePath { get; set; }

        public string BackgroundImageFilePath { get; set; }

        public bool UseBackgroundImage { get; set; }
    }
}
