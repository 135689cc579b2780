/*
 * Wraps a postal code as a struct that holds either nothing or a checked, normalized string.
 * Casting from a string runs Validate through Format and throws ValidationException on failure,
 * and TryParse turns that exception into false. A null or empty string maps to Empty, and the
 * value casts back to a string through ToString.
 */
using System;
using Commons;

namespace ZENBELIO.Data.Types
{
	public struct CodePostalCanadien
	{
		/// <summary>
		/// The cast sees an empty string and returns Empty itself, which is still the default
		/// struct during initialization, so Empty holds a null value and prints as an empty string.
		/// </summary>
		public static readonly CodePostalCanadien Empty = (CodePostalCanadien)string.Empty;

		public static bool Validate(string _value)
		{
			if (string.IsNullOrEmpty(_value))
			{
				return false;
			}

			if (!StringUtils.IsLetterOrDigitOnly(StringUtils.RemoveSpaces(_value)))
			{
				return false;
			}

			string value = StringUtils.GetLettersAndDigits(_value).ToUpper();
			if (value.Length != 6)
			{
				return false;
			}

			if (value.Contains("D") || value.Contains("F") || value.Contains("I") || value.Contains("O") || value.Contains("Q") || value.Contains("U"))
			{
				return false;
			}

			// Even positions must be letters and odd positions digits, e.g. "h2x 1y4" becomes
			// "H2X1Y4" and passes, and Format then yields "H2X 1Y4".
			for (int i = 0; i < value.Length; i++)
			{
				if (i % 2 == 0)
				{
					if (!Char.IsLetter(value[i]))
					{
						return false;
					}
				}
				else
				{
					if (!Char.IsDigit(value[i]))
					{
						return false;
					}
				}
			}

			return true;
		}

		public static bool Format(string _value, out string _formatted)
		{
			if (Validate(_value))
			{
				_formatted = StringUtils.GetLettersAndDigits(_value).ToUpper();
				_formatted = string.Format("{0} {1}", _formatted.Substring(0, 3), _formatted.Substring(3, 3));
				return true;
			}

			_formatted = string.Empty;
			return false;
		}

		public static bool TryParse(string _str, out CodePostalCanadien _value)
		{
			try
			{
				_value = (CodePostalCanadien)_str;
				return true;
			}
			catch
			{
				_value = Empty;
				return false;
			}
		}

		public static implicit operator string(CodePostalCanadien _value)
		{
			return _value.ToString();
		}

		public static implicit operator CodePostalCanadien(string _value)
		{
			return (!string.IsNullOrEmpty(_value)) ? new CodePostalCanadien(_value) : Empty;
		}

		private CodePostalCanadien(string _value)
		{
			_Value = null;
			if (!Format(_value, out _Value))
			{
				throw new ValidationException("'" + _value + "' n'est pas un code postal canadien valide.");
			}
		}

		private string _Value;

		public override string ToString()
		{
			return (!string.IsNullOrEmpty(_Value)) ? _Value : string.Empty;
		}
	}
}
