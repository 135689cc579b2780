/*
 * A pair of dates with a membership test that includes both ends; the static IsInRange forwards to
 * the instance method.
 */
using System;

namespace ZENBELIO.Data.Types
{
	public struct DateRange
	{
		/// <summary>
		/// Both bounds are DateTime.MinValue, so only that instant is in range.
		/// </summary>
		public static readonly DateRange Default;

		#region Statics

		public static bool IsInRange(DateTime _Date, DateRange _Range)
		{
			return _Range.IsInRange(_Date);
		}
		#endregion

		private DateTime _Minimum;
		public DateTime Minimum { get { return _Minimum; } set { _Minimum = value; } }

		private DateTime _Maximum;
		public DateTime Maximum { get { return _Maximum; } set { _Maximum = value; } }

		#region Constructors

		public DateRange(DateTime _Minimum, DateTime _Maximum)
		{
			this._Minimum = _Minimum;
			this._Maximum = _Maximum;
		}

		#endregion

		public bool IsInRange(DateTime _Date)
		{
			return _Date >= _Minimum && _Date <= _Maximum;
		}
	}
}
