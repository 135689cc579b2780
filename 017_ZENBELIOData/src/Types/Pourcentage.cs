/*
 * Stores a percentage as a float ratio, where 0.25 means 25 %. Arithmetic between two values works
 * on the ratios, while mixing with float, double or decimal returns a plain number, e.g. 25 % *
 * 200f gives 50. Conversions in and out are implicit; Parse accepts culture-formatted text with or
 * without the percent sign, and ToString writes it back with two decimals in the invariant
 * culture.
 */
using System;
using System.Globalization;

namespace ZENBELIO.Data.Types
{
	public struct Pourcentage
	{
		public static readonly Pourcentage Zero = default(Pourcentage);
		/// <summary>
		/// 1 is an int, so the percent constructor applies and One holds a ratio of 0.01, that is 1
		/// %.
		/// </summary>
		public static readonly Pourcentage One = new Pourcentage(1);

		private float _Ratio;

		public static Pourcentage Add(Pourcentage _left, Pourcentage _right)
		{
			return new Pourcentage(_left._Ratio + _right._Ratio);
		}

		public static Pourcentage Subtract(Pourcentage _left, Pourcentage _right)
		{
			return new Pourcentage(_left._Ratio - _right._Ratio);
		}

		public static Pourcentage Multiply(Pourcentage _left, Pourcentage _right)
		{
			return new Pourcentage(_left._Ratio * _right._Ratio);
		}

		public static Pourcentage Divide(Pourcentage _left, Pourcentage _right)
		{
			// Dividing by a zero ratio yields infinity or NaN in float rather than throwing.
			return new Pourcentage(_left._Ratio / _right._Ratio);
		}

		#region Opérateurs

		public static implicit operator float(Pourcentage _value)
		{
			return _value._Ratio;
		}

		public static implicit operator double(Pourcentage _value)
		{
			return _value._Ratio;
		}

		public static implicit operator decimal(Pourcentage _value)
		{
			return (decimal)_value._Ratio;
		}

		/// <summary>
		/// An int is read as a percent and every other number as a ratio: 50 gives 0.5, but 50.0
		/// gives 50.
		/// </summary>
		public static implicit operator Pourcentage(int _value)
		{
			return new Pourcentage(_value);
		}

		public static implicit operator Pourcentage(float _value)
		{
			return new Pourcentage(_value);
		}

		public static implicit operator Pourcentage(double _value)
		{
			return new Pourcentage(_value);
		}

		public static implicit operator Pourcentage(decimal _value)
		{
			return new Pourcentage(_value);
		}

		public static Pourcentage operator +(Pourcentage _left, Pourcentage _right)
		{
			return Add(_left, _right);
		}

		public static Pourcentage operator -(Pourcentage _left, Pourcentage _right)
		{
			return Subtract(_left, _right);
		}

		public static Pourcentage operator *(Pourcentage _left, Pourcentage _right)
		{
			return Multiply(_left, _right);
		}

		public static Pourcentage operator /(Pourcentage _left, Pourcentage _right)
		{
			return Divide(_left, _right);
		}

		public static float operator *(Pourcentage _left, float _right)
		{
			return _left._Ratio * _right;
		}

		public static float operator /(Pourcentage _left, float _right)
		{
			return _left._Ratio / _right;
		}

		public static float operator *(float _left, Pourcentage _right)
		{
			return _left * _right._Ratio;
		}

		public static float operator /(float _left, Pourcentage _right)
		{
			return _left / _right._Ratio;
		}

		public static double operator *(Pourcentage _left, double _right)
		{
			return _left._Ratio * _right;
		}

		public static double operator /(Pourcentage _left, double _right)
		{
			return _left._Ratio / _right;
		}

		public static double operator *(double _left, Pourcentage _right)
		{
			return _left * _right._Ratio;
		}

		public static double operator /(double _left, Pourcentage _right)
		{
			return _left / _right._Ratio;
		}

		public static decimal operator *(Pourcentage _left, decimal _right)
		{
			return (decimal)_left._Ratio * _right;
		}

		public static decimal operator /(Pourcentage _left, decimal _right)
		{
			return (decimal)_left._Ratio / _right;
		}

		public static decimal operator *(decimal _left, Pourcentage _right)
		{
			return _left * (decimal)_right._Ratio;
		}

		public static decimal operator /(decimal _left, Pourcentage _right)
		{
			// Decimal division throws DivideByZeroException when the ratio is zero, unlike the
			// float and double overloads.
			return _left / (decimal)_right._Ratio;
		}

		public static bool operator !=(Pourcentage a, Pourcentage b)
		{
			return !(a._Ratio == b._Ratio);
		}

		public static bool operator ==(Pourcentage a, Pourcentage b)
		{
			return (a._Ratio == b._Ratio);
		}
		#endregion

		/// <summary>
		/// Exposes the ratio scaled to percent: setting 12.5 stores 0.125.
		/// </summary>
		public float Pourcent
		{
			get { return _Ratio * 100; }
			set { _Ratio = value / 100; }
		}

		public Pourcentage(int _Pourcent) : this()
		{
			_Ratio = _Pourcent / 100F;
		}

		public Pourcentage(float _Ratio) : this()
		{
			this._Ratio = _Ratio;
		}

		public Pourcentage(double _Ratio) : this()
		{
			this._Ratio = (float)_Ratio;
		}

		public Pourcentage(decimal _Ratio) : this()
		{
			this._Ratio = (float)_Ratio;
		}

		public static Pourcentage Parse(string value)
		{
			if (value.EndsWith(NumberFormatInfo.CurrentInfo.PercentSymbol))
			{
				// Text such as "12.5 %" loses its symbol and the space before it.
				value = value.Substring(0, value.Length - 1).Trim();
			}

			var styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign |
						 NumberStyles.AllowTrailingSign | NumberStyles.AllowParentheses | NumberStyles.AllowDecimalPoint |
						 NumberStyles.AllowCurrencySymbol;

			double Result;
			if (!double.TryParse(value, styles, CultureInfo.CurrentUICulture, out Result))
			{
				// The retry swaps the currency decimal separator between comma and point; since
				// the styles allow a currency symbol, the parser accepts that separator, so a
				// value typed with the other separator still parses. A second failure throws from
				// double.Parse.
				var cultureInfo = new CultureInfo(CultureInfo.CurrentUICulture.LCID, true);
				cultureInfo.NumberFormat.CurrencyDecimalSeparator = cultureInfo.NumberFormat.CurrencyDecimalSeparator == ","
																	  ? "."
																	  : ",";

				Result = double.Parse(value, styles, cultureInfo);
			}

			// The number is a percent, so "12.5" becomes a ratio of 0.125.
			return new Pourcentage(Result / 100);
		}

		public static bool TryParse(string value, out Pourcentage o)
		{
			try
			{
				o = Parse(value);
				return true;
			}
			catch (Exception)
			{
				o = Zero;
				return false;
			}
		}

		/// <summary>
		/// decimale is the precision of the P format: "1" on a ratio of 0.125 gives "12.5 %" in the
		/// invariant culture.
		/// </summary>
		public string ToStringDecimale(string decimale)
		{
			string convert = "P" + decimale;
			return _Ratio.ToString(convert, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Writes "12.50 %" for a ratio of 0.125.
		/// </summary>
		public override string ToString()
		{
			return _Ratio.ToString("P2", CultureInfo.InvariantCulture);
		}
	}
}
