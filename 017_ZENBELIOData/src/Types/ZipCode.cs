/*
 * Wraps a five-digit zip code as its digit string. The string cast runs Validate through Format
 * and throws ValidationException on failure; TryParse returns false with Empty instead, and null
 * or empty maps to Empty.
 */
using Commons;

namespace ZENBELIO.Data.Types
{
	public struct ZipCode
	{
		public static readonly ZipCode Empty = (ZipCode)string.Empty;

		public static bool Validate(string _value)
		{
			if (string.IsNullOrEmpty(_value))
			{
				return false;
			}

			// Unlike NAS and Telephone, no ignored characters are passed here; the extracted digit
			// count must then be exactly 5.
			if (!StringUtils.IsDigitsOnly(_value))
			{
				return false;
			}

			string value = StringUtils.GetDigits(_value);
			if (value.Length != 5)
			{
				return false;
			}

			return true;
		}

		public static bool Format(string _value, out string _formatted)
		{
			if (Validate(_value))
			{
				// No grouping is added: the digits are stored as extracted.
				_formatted = StringUtils.GetDigits(_value);
				return true;
			}

			_formatted = string.Empty;
			return false;
		}

		public static bool TryParse(string _str, out ZipCode _value)
		{
			try
			{
				_value = (ZipCode)_str;
				return true;
			}
			catch
			{
				_value = Empty;
				return false;
			}
		}

		public static implicit operator string(ZipCode _value)
		{
			return _value.ToString();
		}

		public static implicit operator ZipCode(string _value)
		{
			return (!string.IsNullOrEmpty(_value)) ? new ZipCode(_value) : Empty;
		}

		private ZipCode(string _value)
		{
			_Value = null;
			if (!Format(_value, out _Value))
			{
				throw new ValidationException("'" + _value + "' n'est pas un code zip valide.");
			}
		}

		private string _Value;

		public override string ToString()
		{
			return (!string.IsNullOrEmpty(_Value)) ? _Value : string.Empty;
		}
	}
}
