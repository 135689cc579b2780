using System;
using System.Globalization;

namespace Commons
{
	/// <summary>
	/// Format provider for string.Format. The "LDO" format (long date, ordinal) writes a date in
	/// French as "1er janvier 2021", "31 décembre 2021". Other formats are handled as usual.
	/// </summary>
	public class LongDateStringFormatter : IFormatProvider, ICustomFormatter
	{
		private static readonly CultureInfo French = new CultureInfo("fr-CA");

		public object GetFormat(Type formatType)
		{
			return formatType == typeof(ICustomFormatter) ? this : null;
		}

		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			if (format == "LDO" && arg is DateTime)
			{
				DateTime date = (DateTime)arg;
				return string.Format("{0} {1} {2}", date.Day == 1 ? "1er" : date.Day.ToString(),
					French.DateTimeFormat.GetMonthName(date.Month), date.Year);
			}
			IFormattable formattable = arg as IFormattable;
			if (formattable != null)
				return formattable.ToString(format, CultureInfo.CurrentCulture);
			return arg == null ? string.Empty : arg.ToString();
		}
	}
}
