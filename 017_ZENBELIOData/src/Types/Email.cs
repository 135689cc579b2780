/*
 * Wraps an email address that a cast from string checks against a regular expression, throwing
 * ValidationException on failure; null or empty becomes Empty, and TryParse reports failure
 * instead of throwing.
 */
using System.Text.RegularExpressions;

namespace ZENBELIO.Data.Types
{
	public struct Email
	{
		public static readonly Email Empty = (Email)string.Empty;

		private const string _RegexExp = @"^[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?$";
		private static readonly Regex _Regex = new Regex(_RegexExp, RegexOptions.IgnoreCase);

		public static bool Validate(string _value)
		{
			return _Regex.IsMatch(_value);
		}

		public static bool TryParse(string _str, out Email _value)
		{
			try
			{
				_value = (Email)_str;
				return true;
			}
			catch
			{
				_value = Empty;
				return false;
			}
		}

		public static implicit operator string(Email _value)
		{
			return _value.ToString();
		}

		public static implicit operator Email(string _value)
		{
			return (!string.IsNullOrEmpty(_value)) ? new Email(_value) : Empty;
		}

		private Email(string _value)
		{
			_Value = null;

			if (Validate(_value))
			{
				// The address is kept as given, not case-normalized.
				_Value = _value;
			}
			else
			{
                throw new ValidationException("'" + _value + "' est une adresse courriel invalide.");
			}
		}

		private string _Value;

		public override string ToString()
		{
			return (!string.IsNullOrEmpty(_Value)) ? _Value : string.Empty;
		}
	}
}
