using System;
using System.Globalization;

namespace Commons
{
	public static class ObjectUtils
	{
		/// <summary>
		/// Casts the value to T (also called as value.Cast&lt;T&gt;()). A value of another convertible type (a number read from a
		/// database column, for instance) is converted to T; a database null gives the default of T.
		/// </summary>
		public static T Cast<T>(this object value)
		{
			if (value is DBNull)
				return default(T);
			if (value is T || value == null)
				return (T)value;
			Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (type.IsEnum)
				return (T)Enum.ToObject(type, value);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
				return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			return (T)value;
		}
	}
}
