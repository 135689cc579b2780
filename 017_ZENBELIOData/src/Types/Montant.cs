using System;
using System.Globalization;

namespace ZENBELIO.Data.Types
{
	/// <summary>
	/// A money amount. The value is kept as a double (the databases store amounts as float);
	/// equality and ordering work on the amount rounded to the cent.
	/// </summary>
	[Serializable]
	public struct Montant : IComparable, IComparable<Montant>, IEquatable<Montant>, IFormattable
	{
		public static readonly Montant Zero = default(Montant);

		private readonly double _Value;

		/// <summary>
		/// The amount as a number.
		/// </summary>
		public double Value
		{
			get { return _Value; }
		}

		public Montant(double _Value)
		{
			this._Value = _Value;
		}

		/// <summary>
		/// Rounds to whole units, halves to the even unit (Math.Round): 12.40 gives 12.
		/// </summary>
		public Montant Round()
		{
			return new Montant(Math.Round(_Value));
		}

		/// <summary>
		/// Accountant's rounding to whole units, halves away from zero: 12.50 gives 13, -12.50
		/// gives -13.
		/// </summary>
		public Montant AccountantRound()
		{
			return new Montant(Math.Round(_Value, 0, MidpointRounding.AwayFromZero));
		}

		/// <summary>
		/// The amount kept to the cent instead of the whole unit: 12.345 gives 12.35.
		/// </summary>
		public Montant RemoveAccountantRound()
		{
			return new Montant(Cents(_Value));
		}

		/// <summary>
		/// Sum of two amounts, used as the aggregator of cells holding several amounts.
		/// </summary>
		public static Montant Aggregate(Montant _left, Montant _right)
		{
			return _left + _right;
		}

		private static double Cents(double _value)
		{
			return Math.Round(_value, 2, MidpointRounding.AwayFromZero);
		}

		#region Opérateurs

		public static implicit operator Montant(double _value)
		{
			return new Montant(_value);
		}

		public static Montant operator +(Montant _left, Montant _right)
		{
			return new Montant(_left._Value + _right._Value);
		}

		public static Montant operator -(Montant _left, Montant _right)
		{
			return new Montant(_left._Value - _right._Value);
		}

		public static Montant operator -(Montant _value)
		{
			return new Montant(-_value._Value);
		}

		public static Montant operator *(Montant _left, Montant _right)
		{
			return new Montant(_left._Value * _right._Value);
		}

		public static Montant operator /(Montant _left, Montant _right)
		{
			return new Montant(_left._Value / _right._Value);
		}

		public static bool operator ==(Montant _left, Montant _right)
		{
			return Cents(_left._Value) == Cents(_right._Value);
		}

		public static bool operator !=(Montant _left, Montant _right)
		{
			return !(_left == _right);
		}

		public static bool operator <(Montant _left, Montant _right)
		{
			return _left.CompareTo(_right) < 0;
		}

		public static bool operator >(Montant _left, Montant _right)
		{
			return _left.CompareTo(_right) > 0;
		}

		public static bool operator <=(Montant _left, Montant _right)
		{
			return _left.CompareTo(_right) <= 0;
		}

		public static bool operator >=(Montant _left, Montant _right)
		{
			return _left.CompareTo(_right) >= 0;
		}

		#endregion

		public int CompareTo(Montant _other)
		{
			return Cents(_Value).CompareTo(Cents(_other._Value));
		}

		public int CompareTo(object _other)
		{
			if (_other == null)
				return 1;
			return CompareTo((Montant)_other);
		}

		public bool Equals(Montant _other)
		{
			return this == _other;
		}

		public override bool Equals(object _other)
		{
			return _other is Montant && this == (Montant)_other;
		}

		public override int GetHashCode()
		{
			// 0 and -0 round to the same cent and must share the hash.
			return (Cents(_Value) + 0d).GetHashCode();
		}

		#region Parse

		private const NumberStyles Styles = NumberStyles.Currency;

		/// <summary>
		/// Reads an amount as ToString writes it, also with a currency symbol, a sign or
		/// parentheses for a negative ("(1,234)" gives -1234).
		/// </summary>
		public static Montant Parse(string value)
		{
			double result;
			if (!double.TryParse(value, Styles, CultureInfo.CurrentCulture, out result))
			{
				// Retried with the other decimal separator (comma or point), as Pourcentage does.
				var cultureInfo = (CultureInfo)CultureInfo.CurrentCulture.Clone();
				bool comma = cultureInfo.NumberFormat.NumberDecimalSeparator == ",";
				cultureInfo.NumberFormat.NumberDecimalSeparator = cultureInfo.NumberFormat.CurrencyDecimalSeparator = comma ? "." : ",";
				cultureInfo.NumberFormat.NumberGroupSeparator = cultureInfo.NumberFormat.CurrencyGroupSeparator = comma ? "," : " ";
				result = double.Parse(value, Styles, cultureInfo);
			}
			return new Montant(result);
		}

		public static bool TryParse(string value, out Montant o)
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

		#endregion

		#region ToString

		/// <summary>
		/// Two decimals with group separators, in the current culture: 1234.5 gives "1,234.50".
		/// </summary>
		public override string ToString()
		{
			return _Value.ToString("N2", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// A composite format ("{0:#,###;(#,###);0}") is applied through string.Format; any other
		/// text is a numeric format ("C", "N0").
		/// </summary>
		public string ToString(string format)
		{
			return ToString(format, CultureInfo.CurrentCulture);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			if (string.IsNullOrEmpty(format))
				return ToString();
			if (format.Contains("{0"))
				return string.Format(formatProvider, format, _Value);
			return _Value.ToString(format, formatProvider);
		}

		#endregion
	}
}
