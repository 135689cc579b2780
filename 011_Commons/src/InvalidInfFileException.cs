using System;

namespace Commons
{
	/// <summary>
	/// Thrown by <see cref="InfFile.Read"/> when the file content is not an ini file.
	/// </summary>
	public class InvalidInfFileException : Exception
	{
		public InvalidInfFileException(string message)
			: base(message)
		{
		}
	}
}
