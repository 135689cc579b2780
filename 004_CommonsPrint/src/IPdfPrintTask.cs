/*
 * Describes a print task with a file path and an optional background image, switched by a flag.
 */
namespace Commons.Print
{
    public interface IPdfPrintTask : IPrintTask
    {
        string FilePath
        {
            get;
            set;
        }

        string BackgroundImageFilePath
        {
            get;
            set;
        }

        bool UseBackgroundImage
        {
            get;
            set;
        }
    }
}
