/*
 * Contract for types that convert themselves to an FSXmlNode tree and back.
 */
namespace FileHandler.FileSystem.Files
{
	public interface IFSXmlSerializable
	{
		FSXmlNode ToXmlNode();
		void FromXmlNode(FSXmlNode _node);
	}
}
