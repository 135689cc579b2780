/*
 * Wraps a social insurance number, checked with a nine-digit checksum and stored as three groups
 * of three digits. The string cast goes through Format, which calls Validate, and throws
 * ValidationException on failure; TryParse catches it and returns Empty.
 */
using System;
using Commons;

namespace ZENBELIO.Data.Types
{
	public struct NAS
	{
		public static readonly NAS Empty = (NAS)string.Empty;

		/// <summary>
		/// Spaces, hyphens and CharUtils.EspaceInsecableChar may sit between the digits.
		/// </summary>
		private static char[] _IgnoreChars = new char[] { ' ', '-', CharUtils.EspaceInsecableChar };

		public static bool Validate(string _value)
		{
			if (string.IsNullOrEmpty(_value))
			{
				return false;
			}

			if (!StringUtils.IsDigitsOnly(_value, _IgnoreChars))
			{
				return false;
			}

			string value = StringUtils.GetDigits(_value);
			if (value.Length != 9 || value == "000000000")
			{
				return false;
			}

			string sum = value;
			// Digits at positions 7, 5, 3 and 1 are doubled from right to left, so a two-character
			// product like "16" doesn't shift indexes still to be replaced; summing every
			// character then adds the product's digits.
			sum = sum.Remove(7, 1).Insert(7, (Convert.ToInt32(value[7].ToString()) * 2).ToString());
			sum = sum.Remove(5, 1).Insert(5, (Convert.ToInt32(value[5].ToString()) * 2).ToString());
			sum = sum.Remove(3, 1).Insert(3, (Convert.ToInt32(value[3].ToString()) * 2).ToString());
			sum = sum.Remove(1, 1).Insert(1, (Convert.ToInt32(value[1].ToString()) * 2).ToString());

			int total = 0;
			for (int i = 0; i < sum.Length; i++)
			{
				total += Convert.ToInt32(sum[i].ToString());
			}

			// E.g. "123456782": doubling gives 4, 8, 12, 16 and the sum 1+4+3+8+5+1+2+7+1+6+2 =
			// 40, a multiple of 10, so it passes and formats as "123 456 782".
			if (total % 10 > 0)
			{
				return false;
			}

			return true;
		}

		public static bool Format(string _value, out string _formatted)
		{
			if (Validate(_value))
			{
				_formatted = StringUtils.GetDigits(_value);
				_formatted = string.Format("{0} {1} {2}", _formatted.Substring(0, 3), _formatted.Substring(3, 3), _formatted.Substring(6, 3));
				return true;
			}

			_formatted = string.Empty;
			return false;
		}

		public static bool TryParse(string _str, out NAS _value)
		{
			try
			{
				_value = (NAS)_str;
				return true;
			}
			catch
			{
				_value = Empty;
				return false;
			}
		}

		public static implicit operator string(NAS _value)
		{
			return _value.ToString();
		}

		public static implicit operator NAS(string _value)
		{
			return (!string.IsNullOrEmpty(_value)) ? new NAS(_value) : Empty;
		}

		private NAS(string _value)
		{
			if (!Format(_value, out _Value))
			{
				throw new ValidationException("'" + _value + "' n'est pas un numéro d'assurance social valide.");
			}
		}

		private string _Value;

		public override string ToString()
		{
			return (!string.IsNullOrEmpty(_Value)) ? _Value : string.Empty;
		}
	}
}
