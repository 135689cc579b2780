/*
 * Holds user-interface display options and reads or writes them as text in the
 * InterfaceOptionsConfig section of an InfFile. The constructor sets starting values, Load then
 * overwrites every property except isTempScreen from the file, and Save writes them back. Booleans
 * are stored as True/False text and the two enums as their integer values.
 */
using System;

namespace ZENBELIO.Core.Config
{
  public enum FontSize
  {
    Normal = 0,
    Large = 1,
    XLarge = 2
  };


  public enum dpi
  {
    Ecran100 = 0,
    Ecran125 = 1,
    Ecran150 = 2,
    Automatique = 3
  }

  public class InterfaceOptionsConfig
  {
    #region Accesseurs
    public bool ShowStartPage { get; set; }
    public bool AfficherSeulementMontants { get; set; }
    public bool AfficherGrandLivre { get; set; }
    public bool AfficherIGRFTEDF { get; set; }
    public bool AfficherDetails { get; set; }
    public bool AfficherComparaison { get; set; }
    public bool NotesAllRowsVisible { get; set; }
    public FontSize TaillePolice { get; set; }
    public dpi WindowsDPI { get; set; }
    public int ScreenId { get; set; }
    /// <summary>
    /// This flag is never loaded or saved; while it is true, Save leaves ScreenId out of the file.
    /// </summary>
    public bool isTempScreen { get; set; }// Identifie si le formulaire est pour l'écran temporaire au module des frais financiers
    #endregion

    #region Constructeurs

    /// <summary>
    /// Flags not set here stay false, whereas Load substitutes true for most missing keys, so a
    /// fresh object and one loaded from an empty file differ.
    /// </summary>
    public InterfaceOptionsConfig()
    {
      ShowStartPage = true;
      ScreenId = 0;
      TaillePolice = FontSize.Normal;
      WindowsDPI = dpi.Ecran100;
      isTempScreen = false;
    }
    #endregion

    /// <summary>
    /// Boolean.Parse and int.Parse throw FormatException on text that is not a boolean or an
    /// integer, so a malformed value stops the load partway, with earlier properties already
    /// updated.
    /// </summary>
    internal void Load(Commons.InfFile inf)
    {

      ShowStartPage = Boolean.Parse(inf.GetValue("InterfaceOptionsConfig", "ShowStartPage", "true"));
      AfficherSeulementMontants = Boolean.Parse(inf.GetValue("InterfaceOptionsConfig", "AfficherSeulementMontants", "false"));
      AfficherGrandLivre = Boolean.Parse(inf.GetValue("InterfaceOptionsConfig", "AfficherGrandLivre", "true"));
      AfficherIGRFTEDF = Boolean.Parse(inf.GetValue("InterfaceOptionsConfig", "AfficherIGRFTEDF", "true"));
      AfficherDetails = Boolean.Parse(inf.GetValue("InterfaceOptionsConfig", "AfficherDetails", "true"));
      AfficherComparaison = Boolean.Parse(inf.GetValue("InterfaceOptionsConfig", "AfficherComparaison", "true"));
      NotesAllRowsVisible = Boolean.Parse(inf.GetValue("InterfaceOptionsConfig", "NotesAllRowsVisible", "true"));
      // The cast does no range check: a stored 2 maps to XLarge, while a stored 5 becomes a
      // FontSize value with no named member.
      TaillePolice = (FontSize)int.Parse(inf.GetValue("InterfaceOptionsConfig", "TaillePolice", "0"));
      WindowsDPI = (dpi)int.Parse(inf.GetValue("InterfaceOptionsConfig", "WindowsDPI", "0"));
      // ScreenId is read even when isTempScreen is set; only Save looks at that flag.
      ScreenId = int.Parse(inf.GetValue("InterfaceOptionsConfig", "ScreenId", "0"));
    }

    internal void Save(Commons.InfFile inf)
    {
      inf.SetValue("InterfaceOptionsConfig", "ShowStartPage", ShowStartPage.ToString());
      inf.SetValue("InterfaceOptionsConfig", "AfficherSeulementMontants", AfficherSeulementMontants.ToString());
      inf.SetValue("InterfaceOptionsConfig", "AfficherGrandLivre", AfficherGrandLivre.ToString());
      inf.SetValue("InterfaceOptionsConfig", "AfficherIGRFTEDF", AfficherIGRFTEDF.ToString());
      inf.SetValue("InterfaceOptionsConfig", "AfficherDetails", AfficherDetails.ToString());
      inf.SetValue("InterfaceOptionsConfig", "AfficherComparaison", AfficherComparaison.ToString());
      inf.SetValue("InterfaceOptionsConfig", "NotesAllRowsVisible", NotesAllRowsVisible.ToString());
      inf.SetValue("InterfaceOptionsConfig", "TaillePolice", ((int)TaillePolice).ToString());
      inf.SetValue("InterfaceOptionsConfig", "WindowsDPI", ((int)WindowsDPI).ToString());
      // For a temporary screen the ScreenId key is skipped, so a later Load of that output uses
      // whatever the file already holds, or the default 0.
      if (!isTempScreen)
      { 
        inf.SetValue("InterfaceOptionsConfig", "ScreenId", ScreenId.ToString());
      }
    }
  }
}
