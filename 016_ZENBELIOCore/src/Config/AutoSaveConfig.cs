/*
 * Holds the auto-save on/off switch and interval, and reads and writes both under the AutoSave
 * section of an InfFile. Setting either property raises its change event, but Load assigns the
 * fields directly and raises none. Defaults are on and 5.
 */
using System;
using Commons;
using Commons.Utils;

namespace ZENBELIO.Core.Config
{
	public class AutoSaveConfig
	{
		private bool enabled;
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				EnabledChanged.Raise(this);
			}
		}
		public event EventHandler EnabledChanged;

		private int interval;
		public int Interval
		{
			get { return interval; }
			set
			{
				interval = value;
				IntervalChanged.Raise(this);
			}
		}
		public event EventHandler IntervalChanged;

		public AutoSaveConfig()
		{
			enabled = true;
			interval = 5;
		}

		internal void Load(InfFile inf)
		{
			// bool.Parse and int.Parse throw if the stored text cannot be parsed, for example
			// "yes" or "5min".
			enabled = bool.Parse(inf.GetValue("AutoSave", "Enabled", "true"));
			interval = int.Parse(inf.GetValue("AutoSave", "Interval", "5"));
		}

		internal void Save(InfFile inf)
		{
			inf.SetValue("AutoSave", "Enabled", enabled.ToString());
			inf.SetValue("AutoSave", "Interval", interval.ToString());
		}
	}
}
