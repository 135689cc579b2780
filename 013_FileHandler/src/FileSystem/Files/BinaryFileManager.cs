/*
 * Stores objects as files through the Binary serializer and reads them back; reading a missing
 * file gives null or the type's default instead of throwing. Replace calls the inherited Delete on
 * an existing file before writing.
 */
namespace FileHandler.FileSystem.Files
{
	using FileHandler.Serializers;
	using System.IO;

	public class BinaryFileManager : FileManager
	{
		public object Read(string _path)
		{
			if (File.Exists(_path)) return Binary.Bin_Deserialize(File.ReadAllBytes(_path)); else return null;
		}
		
		public T Read<T>(string _path)
		{
			if (File.Exists(_path)) return Binary.Bin_Deserialize<T>(File.ReadAllBytes(_path)); else return default(T);
		}

		public void Write(object _obj, string _path)
		{
			File.WriteAllBytes(_path, Binary.Bin_Serialize(_obj));
		}
		
		public void Write(byte[] _bytes, string _path)
		{
			File.WriteAllBytes(_path, _bytes);
		}

		public void Replace(object _obj, string _path)
		{
			if (File.Exists(_path)) Delete(_path);
			Write(_obj, _path);
		}
	}
}
