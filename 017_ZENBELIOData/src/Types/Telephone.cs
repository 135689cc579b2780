/*
 * Wraps a ten-digit phone number stored as "(123) 456-7890". A string cast checks and formats in
 * one pass through Format, throwing ValidationException on failure; TryParse turns that exception
 * into false with Empty, and a null or empty string maps to Empty.
 */
using Commons;

namespace ZENBELIO.Data.Types
{
	public struct Telephone
	{
		public static readonly Telephone Empty = (Telephone)string.Empty;

		/// <summary>
		/// Parentheses, spaces, hyphens, periods and CharUtils.EspaceInsecableChar may sit between
		/// the digits, e.g. "123.456.7890" passes and formats as "(123) 456-7890".
		/// </summary>
		private static readonly char[] IgnoreChars = new[] { '(', ')', ' ', '-', '.', CharUtils.EspaceInsecableChar };

		public static bool Validate(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			if (!StringUtils.IsDigitsOnly(value, IgnoreChars))
			{
				return false;
			}

			var strippedValue = StringUtils.GetDigits(value);

			if (strippedValue.Length != 10)
			{
				return false;
			}

			return true;
		}

		public static bool Format(string value, out string formatted)
		{
			if (Validate(value))
			{
				formatted = StringUtils.GetDigits(value);
				formatted = string.Format("({0}) {1}-{2}", formatted.Substring(0, 3), formatted.Substring(3, 3), formatted.Substring(6, 4));
				return true;
			}

			formatted = string.Empty;
			return false;
		}

		public static bool TryParse(string str, out Telephone value)
		{
			try
			{
				value = (Telephone)str;
				return true;
			}
			catch
			{
				value = Empty;
				return false;
			}
		}

		public static implicit operator string(Telephone value)
		{
			return value.ToString();
		}

		public static implicit operator Telephone(string value)
		{
			return !string.IsNullOrEmpty(value) ? new Telephone(value) : Empty;
		}

		private Telephone(string value)
		{
			if (!Format(value, out this.value))
			{
				throw new ValidationException("'" + value + "' n'est pas un numéro de téléphone valide.");
			}
		}

		private readonly string value;

		public override string ToString()
		{
			return !string.IsNullOrEmpty(value) ? value : string.Empty;
		}

		/// <summary>
		/// Strips the characters Format added, giving back the ten digits, e.g. "1234567890"; Empty
		/// gives an empty string.
		/// </summary>
		public string GetDigits()
		{
			return (!string.IsNullOrEmpty(value)) ? value.Replace("(", "").Replace(")", "").Replace(" ", "").Replace("-", "") : string.Empty;
		}
	}
}
