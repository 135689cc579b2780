/*
 * Declares the callback signature for events that report an FSXmlDocument.
 */
namespace FileHandler.FileSystem.Files
{
	#region Delegates
	public delegate void FSXmlDocumentEventHandler(FSXmlDocument _doc);
	#endregion
}
