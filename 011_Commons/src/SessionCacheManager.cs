using System;

namespace Commons
{
	/// <summary>
	/// Cache sessions: values cached through <see cref="BuildChachedValue{T}"/> stay valid while a
	/// session is open (handles from <see cref="GetSessionHandle"/> nest). When the last handle is
	/// disposed every cached value becomes invalid. Outside a session nothing is cached.
	/// </summary>
	public class SessionCacheManager
	{
		private int _OpenHandles;
		private int _Session;

		public ISessionCacheValue<T> BuildChachedValue<T>()
		{
			return new CachedValue<T>(this);
		}

		public IDisposable GetSessionHandle()
		{
			if (_OpenHandles++ == 0)
				_Session++;
			return new SessionHandle(this);
		}

		private void Release()
		{
			if (--_OpenHandles == 0)
				_Session++;
		}

		private sealed class SessionHandle : IDisposable
		{
			private SessionCacheManager _Manager;

			public SessionHandle(SessionCacheManager manager)
			{
				_Manager = manager;
			}

			public void Dispose()
			{
				if (_Manager != null)
				{
					_Manager.Release();
					_Manager = null;
				}
			}
		}

		private sealed class CachedValue<T> : ISessionCacheValue<T>
		{
			private readonly SessionCacheManager _Manager;
			private int _CachedSession;
			private T _Value;

			public CachedValue(SessionCacheManager manager)
			{
				_Manager = manager;
			}

			public bool IsValueValid
			{
				get { return _Manager._OpenHandles > 0 && _CachedSession == _Manager._Session; }
			}

			public T Value
			{
				get { return _Value; }
			}

			public T CacheValue(T value)
			{
				if (_Manager._OpenHandles > 0)
				{
					_Value = value;
					_CachedSession = _Manager._Session;
				}
				return value;
			}
		}
	}
}
