namespace Commons
{
	public static class CharUtils
	{
		/// <summary>
		/// The non-breaking space.
		/// </summary>
		public const char EspaceInsecableChar = '\u00A0';
	}
}
