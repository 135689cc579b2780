using System;

namespace Commons
{
	/// <summary>
	/// Keeps an anonymous event handler that was subscribed, so it can be unsubscribed later by
	/// disposing this object.
	/// </summary>
	public abstract class AnonymousHandlerCleaner : IDisposable
	{
		public abstract void Dispose();
	}

	/// <summary>
	/// Subscribes <c>handler</c> through <c>register</c> at once; Dispose unsubscribes it through
	/// <c>unregister</c> (only the first time).
	/// </summary>
	public class AnonymousHandlerCleaner<T> : AnonymousHandlerCleaner where T : class
	{
		private readonly T _Handler;
		private Action<T> _Unregister;

		public AnonymousHandlerCleaner(T handler, Action<T> register, Action<T> unregister)
		{
			_Handler = handler;
			_Unregister = unregister;
			register(handler);
		}

		public override void Dispose()
		{
			if (_Unregister != null)
			{
				_Unregister(_Handler);
				_Unregister = null;
			}
		}
	}
}
