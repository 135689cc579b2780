/*
 * Raises AutoSaveRequest on a repeating timer while the attached config is enabled, taking the
 * period from the config's Interval in minutes. Setting Config hooks the config's change events:
 * toggling Enabled later starts or stops the timer, and changing Interval restarts it with the new
 * period. Setting Config alone starts nothing, so Start must still be called.
 */
using Commons;
using ZENBELIO.Core.Config;
using System;
using System.Timers;
using Timer = System.Timers.Timer;

namespace ZENBELIO.Core
{
    public class AutoSave : IDisposable
    {
        private AutoSaveConfig config;
        private readonly Timer timer;
        private bool started;
        private bool saving;

        public AutoSaveConfig Config
        {
            get { return config; }
            set { SetConfig(value); }
        }

        public void Dispose()
        {
            AutoSaveRequest = null;

            timer.Stop();
            timer.Dispose();
        }
        public AutoSave()
        {
            timer = new Timer();
            timer.Elapsed += TimerElapsed;
            started = false;
        }

        private void SetConfig(AutoSaveConfig newConfig)
        {
            // Unhooks the previous config so its later changes no longer drive this timer.
            if (config != null)
            {
                config.EnabledChanged -= ConfigEnabledChanged;
                config.IntervalChanged -= ConfigIntervalChanged;
            }
            config = newConfig;
            if (config != null)
            {
                config.EnabledChanged += ConfigEnabledChanged;
                config.IntervalChanged += ConfigIntervalChanged;
            }
        }

        public void Start()
        {
            // A second Start while the timer is already running does nothing.
            if (!started || !timer.Enabled)
            {
                started = true;
                if (config != null && config.Enabled)
                {
                    // Interval is in minutes, so a value of 5 gives 60 * 1000 * 5 = 300000
                    // milliseconds.
                    timer.Interval = 60 * 1000 * config.Interval;
                    timer.Start();
                }
            }
        }

        public void Stop()
        {
            started = false;
            timer.Stop();
        }

        public event EventHandler AutoSaveRequest;
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Skips a tick while the previous request is still marked as being handled.
            if (!saving)
            {
                saving = true;
                AutoSaveRequest.Raise(this);
                saving = false;
            }
        }

        private void ConfigIntervalChanged(object sender, EventArgs e)
        {
            // Stopping first clears started, so Start passes its guard and applies the new
            // interval.
            Stop();
            Start();
        }

        private void ConfigEnabledChanged(object sender, EventArgs e)
        {
            if (config.Enabled)
                Start();
            else
                Stop();
        }
    }
}
