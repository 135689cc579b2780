/*
 * Creates objects once, on first use. GetSingleton fills a caller's null reference through T's
 * public parameterless constructor, and the generic subclass caches one value per initializer
 * method. Both check, lock, and check again before creating.
 */
using System.Reflection;
using System;
using System.Collections.Generic;

namespace Commons.Utils {

	public class LazyInitializer {

		protected LazyInitializer() {
		}

		private static readonly Type[] EMPTY_FORMAL_PARAMETERS = new Type[0];

		private static readonly object[] EMPTY_EFFECTIVE_PARAMETERS = new object[0];

		public static T GetSingleton<T>(ref T outputVariable) {
			if (outputVariable == null) {
				lock (typeof(T)) {
					if (outputVariable == null) {
						outputVariable = (T) typeof(T).GetConstructor(EMPTY_FORMAL_PARAMETERS).Invoke(EMPTY_EFFECTIVE_PARAMETERS);
					}
				}
			}
			return outputVariable;
		}

	}

	public sealed class LazyInitializer<T> : LazyInitializer {

		public delegate T Initializer();

		private volatile Dictionary<int, T> initializedObjects;

		private readonly object createLock = new object();

		public LazyInitializer() : base() {
			initializedObjects = new Dictionary<int, T>();
		}

		public T Get(Initializer initializer) {
			int key = getKey(initializer);
			if (!initializedObjects.ContainsKey(key)) {
				lock (createLock) {
					if (!initializedObjects.ContainsKey(key)) {
						T value = initializer();
						// Readers outside the lock use initializedObjects without locking. A copy
						// is therefore filled and swapped in whole rather than the shared
						// dictionary being changed in place.
						Dictionary<int, T> updated = new Dictionary<int, T>(initializedObjects);
						updated[key] = value;
						initializedObjects = updated;
					}
				}
			}
			return initializedObjects[key];
		}

		private int getKey(Initializer initializer) {
			return initializer.Method.GetHashCode();
		}

	}

}
