/*
 * Extension methods that invoke an event delegate with a sender and arguments, and do nothing when
 * the delegate is null, that is when nothing is subscribed.
 */
using System;

namespace Commons
{
	/// <summary>
	/// Raises an event if it has subscribers.
	/// </summary>
	public static class EventExtensions
	{
		public static void Raise(this EventHandler handler, object sender)
		{
			Raise(handler, sender, EventArgs.Empty);
		}

		public static void Raise(this EventHandler handler, object sender, EventArgs e)
		{
			if (handler != null)
				handler(sender, e);
		}

		public static void Raise<T>(this EventHandler<T> handler, object sender, T e)
		{
			if (handler != null)
				handler(sender, e);
		}
	}
}
