using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Commons.Logging
{
	/// <summary>
	/// Collection of log items. A log can create child logs (the chiffrier gives one to each
	/// meta-section, which gives one to each section, and so on down to the details).
	/// </summary>
	public class Log : Collection<LogItem>
	{
		private readonly List<Log> _Children = new List<Log>();

		public Log()
		{
		}

		private Log(Log parent)
		{
			Parent = parent;
		}

		/// <summary>
		/// The log this one was created from, or null for a root log.
		/// </summary>
		public Log Parent { get; }

		/// <summary>
		/// The logs created from this one, in creation order.
		/// </summary>
		public IList<Log> Children
		{
			get { return _Children.AsReadOnly(); }
		}

		/// <summary>
		/// Creates an empty log attached to this one.
		/// </summary>
		public Log CreateChildLog()
		{
			var child = new Log(this);
			_Children.Add(child);
			return child;
		}
	}
}
