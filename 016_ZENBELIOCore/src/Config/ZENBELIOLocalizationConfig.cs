/*
 * Stores two language strings, raises a change event from each property setter, and persists both
 * in the Localization section.
 */
using System;
using Commons;

namespace ZENBELIO.Core.Config
{
  public class ZENBELIOLocalizationConfig
  {
    private string appLanguage;
    private string efLanguage;
    public string AppLanguage
    {
      get { return appLanguage; }
      set 
      {
        appLanguage = value;
        AppLanguageChanged.Raise(this);
      }
    }

    public string EfLanguage
    {
      get { return efLanguage; }
      set 
      {
        efLanguage = value;
        EfLanguageChanged.Raise(this);
      }
    }

    public event EventHandler AppLanguageChanged;

    public event EventHandler EfLanguageChanged;

    public ZENBELIOLocalizationConfig()
    {
      appLanguage = String.Empty;
      efLanguage = String.Empty;
    }

    /// <summary>
    /// Load writes the fields directly, so no language-change event fires; the second key is
    /// spelled EFLanguage in the file.
    /// </summary>
    internal void Load(InfFile inf)
    {
      appLanguage = inf.GetValue("Localization", "AppLanguage", "");
      efLanguage = inf.GetValue("Localization", "EFLanguage", "");
    }

    internal void Save(InfFile inf)
    {
      inf.SetValue("Localization", "AppLanguage", appLanguage);
      inf.SetValue("Localization", "EFLanguage", efLanguage);
    }
  }
}
