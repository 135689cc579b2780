/*
 * Reads and writes text files line by line. Read gives an empty array for a missing file, and both
 * Append overloads do nothing when the file is absent.
 */
namespace FileHandler.FileSystem.Files
{
	using System.Collections.Generic;
	using System.IO;

	public class TextFileManager : FileManager
	{
		public string[] Read(string _path)
		{
			if (File.Exists(_path)) return File.ReadAllLines(_path); else return new List<string>().ToArray();
		}

		public void Create(string[] _lines, string _path)
		{
			File.WriteAllLines(_path, _lines);
		}
		
		public void Replace(string[] _lines, string _path)
		{
			if (File.Exists(_path)) Delete(_path);
			Create(_lines, _path);
		}

		/// <summary>
		/// The line is appended without a line break, unlike the array overload, which ends every
		/// line with one.
		/// </summary>
		public void Append(string _line, string _path)
		{
			if (File.Exists(_path)) File.AppendAllText(_path, _line);
		}

		public void Append(string[] _lines, string _path)
		{
			if (File.Exists(_path)) foreach (string p_line in _lines) File.AppendAllText(_path, p_line + System.Environment.NewLine);
		}
	}
}
