// Stands in for Microsoft Word's COM interop (Microsoft.Office.Interop.Word), which is not served:
// the members 023 MELicenceTool.PrintWordDocument names, as the interfaces a running Word object
// would answer to. Nothing calls PrintWordDocument; this only lets its file compile unchanged.
namespace Microsoft.Office.Interop.Word
{
    public enum WdPrintOutRange
    {
        wdPrintAllDocument
    }

    public enum WdPrintOutItem
    {
        wdPrintDocumentContent
    }

    public enum WdPrintOutPages
    {
        wdPrintAllPages
    }

    public enum WdSaveOptions
    {
        wdDoNotSaveChanges
    }

    public interface Application
    {
        string ActivePrinter { get; set; }

        Documents Documents { get; }
    }

    public interface Documents
    {
        Document Open(ref object fileName, ref object option2, ref object option3, ref object option4, ref object option5, ref object option6, ref object option7, ref object option8, ref object option9, ref object option10, ref object option11, ref object option12, ref object option13, ref object option14, ref object option15, ref object option16);
    }

    public interface _Document
    {
        void PrintOut(ref object background, ref object append, ref object range, ref object option4, ref object option5, ref object option6, ref object item, ref object copies, ref object pages, ref object pageType, ref object option11, ref object option12, ref object option13, ref object option14, ref object option15, ref object option16, ref object option17, ref object option18);

        void Close(ref object saveChanges, ref object option2, ref object option3);
    }

    public interface Document : _Document
    {
    }
}
