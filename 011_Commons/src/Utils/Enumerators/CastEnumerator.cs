using System;
using System.Collections;
using System.Collections.Generic;

namespace Commons.Utils.Enumerators {
	/// <summary>
	/// Will throw <see cref="InvalidCastException"/> only when the cast element is accessed.
	/// </summary>
	/// <typeparam name="T">Type to cast from.</typeparam>
	/// <typeparam name="U">Type to cast to.</typeparam>
	public class UncheckedCastEnumerator<T, U> : IEnumerator<U>, IEnumerable<U> {
		/// <summary>
		/// Dispose, MoveNext and Reset all pass straight through, so this object drives the inner
		/// enumerator's lifetime.
		/// </summary>
		readonly IEnumerator<T> innerEnumerator;

		public UncheckedCastEnumerator(IEnumerator<T> innerEnumerator) {
			this.innerEnumerator = innerEnumerator;
		}

		public UncheckedCastEnumerator(IEnumerable<T> innerEnumerable)
			: this(innerEnumerable.GetEnumerator()) { }

		public U Current {
			// Going through object makes the cast compile for any T and U. An element that is not
			// a U throws InvalidCastException only when it is read here.
			get { return (U)(object)this.innerEnumerator.Current;}
		}

		public void Dispose() {
			this.innerEnumerator.Dispose();
		}

		object IEnumerator.Current {
			// The non-generic Current skips the cast, so untyped callers get the raw element and
			// never hit the exception.
			get { return this.innerEnumerator.Current; }
		}

		public bool MoveNext() {
			return this.innerEnumerator.MoveNext();
		}

		public void Reset() {
			this.innerEnumerator.Reset();
		}

		public IEnumerator<U> GetEnumerator() {
			// Returns itself rather than a fresh enumerator. A second foreach continues from the
			// current position unless Reset is called first.
			return this;
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this;
		}
	}


	/// <summary>
	/// Will throw <see cref="InvalidCastException"/> when constructed.
	/// </summary>
	/// <typeparam name="T">Type to cast from.</typeparam>
	/// <typeparam name="U">Type to cast to.</typeparam>
	public class CastEnumerator<T, U> : UncheckedCastEnumerator<T, U>
		where T : U {
		/// <summary>
		/// With the T : U constraint, the cast in Current always succeeds for every element.
		/// </summary>
		public CastEnumerator(IEnumerator<T> innerEnumerator)
			: base(innerEnumerator) { }

		public CastEnumerator(IEnumerable<T> innerEnumerable)
			: base(innerEnumerable.GetEnumerator()) { }
	}

}
