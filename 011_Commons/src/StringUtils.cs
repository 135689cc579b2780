using System;
using System.Globalization;
using System.Linq;

namespace Commons
{
	public static class StringUtils
	{
		/// <summary>
		/// The non-breaking space as a string.
		/// </summary>
		public static readonly string EspaceInsecableString = CharUtils.EspaceInsecableChar.ToString();

		/// <summary>
		/// The value, or an empty string for null.
		/// </summary>
		public static string Default(string value)
		{
			return value ?? string.Empty;
		}

		public static bool IsNullOrEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}

		/// <summary>
		/// At most maxLength characters of the value.
		/// </summary>
		public static string Truncate(string value, int maxLength)
		{
			if (value == null || value.Length <= maxLength)
				return value;
			return value.Substring(0, maxLength);
		}

		/// <summary>
		/// Replaces the ordinary spaces by non-breaking spaces, so the text is not wrapped there.
		/// </summary>
		public static string InsertInsecableSpaces(string value)
		{
			return value == null ? null : value.Replace(' ', CharUtils.EspaceInsecableChar);
		}

		public static string RemoveSpaces(string value)
		{
			return new string(Default(value).Where(c => !char.IsWhiteSpace(c)).ToArray());
		}

		public static string GetDigits(string value)
		{
			return new string(Default(value).Where(char.IsDigit).ToArray());
		}

		public static string GetLettersAndDigits(string value)
		{
			return new string(Default(value).Where(char.IsLetterOrDigit).ToArray());
		}

		public static bool IsDigitsOnly(string value)
		{
			return IsDigitsOnly(value, new char[0]);
		}

		/// <summary>
		/// True when every character is a digit or one of the ignored characters.
		/// </summary>
		public static bool IsDigitsOnly(string value, char[] ignoreChars)
		{
			return Default(value).All(c => char.IsDigit(c) || Array.IndexOf(ignoreChars, c) >= 0);
		}

		public static bool IsLetterOrDigitOnly(string value)
		{
			return Default(value).All(char.IsLetterOrDigit);
		}

		/// <summary>
		/// Parses a number written with either '.' or ',' as decimal separator.
		/// </summary>
		public static double ToDouble(string value)
		{
			return double.Parse(RemoveSpaces(value).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
