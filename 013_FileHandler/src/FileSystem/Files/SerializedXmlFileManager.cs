/*
 * Reads and writes objects as XML files with XmlSerializer. Read returns the type's default for a
 * missing file and parses with DTDs prohibited and no resolver, so external entities are not
 * fetched. Replace calls the inherited Delete on an existing file before Create.
 */
namespace FileHandler.FileSystem.Files
{
	using System.Xml;
	using System.Xml.Serialization;
	using System.IO;
	
	public class SerializedXmlFileManager : FileManager
	{
		public T Read<T>(string _path)
		{
			if (File.Exists(_path))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				TextReader p_txtStrm = new StreamReader(_path);
				XmlReader p_xmlReader = XmlReader.Create(p_txtStrm, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
				T result = (T)serializer.Deserialize(p_xmlReader);
				p_xmlReader.Close();
				p_txtStrm.Close();
				return result;
			}
			else return default(T);
		}

		public void Create<T>(T _obj, string _path)
		{
			XmlSerializer p_ser = new XmlSerializer(typeof(T));
			// StreamWriter creates the file or overwrites an existing one.
			TextWriter p_txtStrm = new StreamWriter(_path);
			p_ser.Serialize(p_txtStrm, _obj);
			p_txtStrm.Close();
		}
		
		public void Replace<T>(T _obj, string _path)
		{
			if (File.Exists(_path)) Delete(_path);
			Create<T>(_obj, _path);
		}
	}
}
