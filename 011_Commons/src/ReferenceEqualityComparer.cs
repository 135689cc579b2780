/*
 * Equality comparer that treats two values as equal only when they are the same object; the
 * private constructor makes Default the only instance.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Commons
{
	/// <summary>
	/// Compares objects by reference, ignoring any Equals/GetHashCode override.
	/// </summary>
	public sealed class ReferenceEqualityComparer<T> : IEqualityComparer<T>
	{
		public static readonly ReferenceEqualityComparer<T> Default = new ReferenceEqualityComparer<T>();

		private ReferenceEqualityComparer()
		{
		}

		public bool Equals(T x, T y)
		{
			return ReferenceEquals(x, y);
		}

		public int GetHashCode(T obj)
		{
			// Identity hash, consistent with ReferenceEquals.
			return RuntimeHelpers.GetHashCode(obj);
		}
	}
}
