using System;

namespace Commons
{
	/// <summary>
	/// A reusable set-up applied to objects (e.g. grid cells). A configurator can build on a
	/// base configurator, whose set-up runs first.
	/// </summary>
	public class ObjectConfigurator<T>
	{
		private readonly ObjectConfigurator<T> _Base;
		private readonly Action<T> _Configure;

		public ObjectConfigurator(Action<T> configure)
			: this(null, configure)
		{
		}

		public ObjectConfigurator(ObjectConfigurator<T> baseConfigurator, Action<T> configure)
		{
			_Base = baseConfigurator;
			_Configure = configure;
		}

		public void Configure(T value)
		{
			if (_Base != null)
				_Base.Configure(value);
			_Configure(value);
		}

		/// <summary>
		/// Configures the value, then applies the extra set-up.
		/// </summary>
		public void Configure(T value, Action<T> additionalConfiguration)
		{
			Configure(value);
			additionalConfiguration(value);
		}
	}
}
