using System.Collections.Generic;

namespace Commons.CommandLineUtils {
	/// <summary>
	/// Exposes method to manipulate command line arguments.
	/// </summary>
	public interface ICommandLineParser {
		/// <summary>
		/// Gets if the key is defined as an element of the command line.
		/// </summary>
		/// <param name="key">Key to search as an element of the command line. Ex: /d /field hq</param>
		/// <returns>True if it exists, otherwise false.</returns>
		bool IsDefined(string key);

		/// <summary>
		/// Gets if the specified key has a value.
		/// </summary>
		/// <param name="key">Key to search as an element of the command line. Ex: /d=hq</param>
		/// <returns>True if there is a value specified for the key.</returns>
		bool HasValue(string key);

		/// <summary>
		/// Gets the value of the specified key.
		/// </summary>
		/// <param name="key">Key to search as an element of the command line. Ex: /d=hq</param>
		/// <returns>If the key exists, returns the associated value.</returns>
		string this[string key] { get; }

		/// <summary>
		/// Gets a list of all arguments that have not the form /key=value.
		/// </summary>
		IList<string> NamelessValues { get; }
	}
}
