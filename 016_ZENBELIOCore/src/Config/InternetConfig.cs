/*
 * Stores whether internet features and error reporting are on, plus a remote host string, and
 * persists them in the Internet section of an InfFile. The property setters raise change events,
 * but Load assigns the fields directly, so loading notifies no listeners.
 */
using System;
using Commons;

namespace ZENBELIO.Core.Config
{
  public class InternetConfig
  {
    private bool enabled;
    private bool errorReportingEnabled;
    private string errorReportingRemoteHost;

    public bool Enabled
    {
      get { return enabled; }
      set 
      {
        enabled = value;
        EnabledChanged.Raise(this);
      }
    }

    public bool ErrorReportingEnabled
    {
      // Reporting counts as enabled only while Enabled is also true; the stored flag itself is
      // kept and saved unchanged.
      get { return enabled && errorReportingEnabled; }
      set 
      {
        errorReportingEnabled = value;
        ErrorReportingEnabledChanged.Raise(this);
      }
    }

    public event EventHandler EnabledChanged;

    public event EventHandler ErrorReportingEnabledChanged;

    public InternetConfig()
    {
      enabled = true;
      errorReportingEnabled = true;
      errorReportingRemoteHost = String.Empty;
    }

    internal void Load(InfFile inf)
    {
      enabled = bool.Parse(inf.GetValue("Internet", "Enabled", "true"));
      errorReportingEnabled = bool.Parse(inf.GetValue("Internet", "ErrorReportingEnabled", "true"));
      errorReportingRemoteHost = inf.GetValue("Internet", "ErrorReportingRemoteHost", "");
    }

    internal void Save(InfFile inf)
    {
      inf.SetValue("Internet", "Enabled", enabled.ToString());
      inf.SetValue("Internet", "ErrorReportingEnabled", errorReportingEnabled.ToString());
      inf.SetValue("Internet", "ErrorReportingRemoteHost", errorReportingRemoteHost);
    }
  }
}
