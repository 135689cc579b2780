using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Commons
{
	/// <summary>
	/// Ini file: [section] lines followed by key=value lines. Blank lines and lines starting with
	/// ';' or '#' are ignored. Section and key names are case-insensitive.
	/// </summary>
	public class InfFile
	{
		private readonly Dictionary<string, Dictionary<string, string>> _Sections =
			new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
		private readonly List<string> _SectionOrder = new List<string>();

		/// <summary>
		/// Loads the file's sections and keys, adding them to (or replacing) those already held.
		/// A missing file throws FileNotFoundException; content that is not an ini file throws
		/// InvalidInfFileException.
		/// </summary>
		public void Read(string fileName)
		{
			string[] lines = File.ReadAllLines(fileName, Encoding.UTF8);
			string section = null;
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if (line.Length == 0 || line[0] == ';' || line[0] == '#')
					continue;
				if (line.IndexOf('\0') >= 0)
					throw new InvalidInfFileException(string.Format("{0}: ligne {1} invalide", fileName, i + 1));
				if (line[0] == '[' && line[line.Length - 1] == ']')
				{
					section = line.Substring(1, line.Length - 2).Trim();
					GetSection(section);
					continue;
				}
				int equal = line.IndexOf('=');
				if (section == null || equal <= 0)
					throw new InvalidInfFileException(string.Format("{0}: ligne {1} invalide", fileName, i + 1));
				SetValue(section, line.Substring(0, equal).Trim(), line.Substring(equal + 1).Trim());
			}
		}

		/// <summary>
		/// Writes every section and key, in the order they were first set.
		/// </summary>
		public void Write(string fileName)
		{
			var text = new StringBuilder();
			foreach (string section in _SectionOrder)
			{
				text.Append('[').Append(section).AppendLine("]");
				foreach (KeyValuePair<string, string> pair in _Sections[section])
					text.Append(pair.Key).Append('=').AppendLine(pair.Value);
				text.AppendLine();
			}
			File.WriteAllText(fileName, text.ToString(), new UTF8Encoding(false));
		}

		/// <summary>
		/// The value of the key in the section, or defaultValue when either is missing.
		/// </summary>
		public string GetValue(string section, string key, string defaultValue)
		{
			Dictionary<string, string> keys;
			string value;
			if (_Sections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
				return value;
			return defaultValue;
		}

		public void SetValue(string section, string key, string value)
		{
			GetSection(section)[key] = value ?? string.Empty;
		}

		private Dictionary<string, string> GetSection(string section)
		{
			Dictionary<string, string> keys;
			if (!_Sections.TryGetValue(section, out keys))
			{
				keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				_Sections.Add(section, keys);
				_SectionOrder.Add(section);
			}
			return keys;
		}
	}
}
