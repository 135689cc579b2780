using System;
using Commons;

namespace ZENBELIO.Core.Config
{
  /// <summary>
  /// Option au sujet des fichiers PDF
  /// </summary>
  public class GEFPDFConfig
  {
    #region attributs

    private bool enablePdfPrintByDefault;
    private bool useTimeStamp;
    private bool useBackgroundImage;
    private string backgroundImagePath;
    private bool useLettreBGImage;
    private string lettreBGImagePath;
    private bool useDifferentCoverImage;
    private string coverImagePath;
    #endregion attributs

    #region Propriétés
    /// <summary>
    /// Image de la page couverture
    /// </summary>
    public bool UseDifferentCoverImage
    {
      get { return useDifferentCoverImage; }
      set { useDifferentCoverImage = value; }
    }

    public string CoverImagePath
    {
      get { return coverImagePath; }
      set { coverImagePath = value; }
    }

    /// <summary>
    /// Activation par défaut de l'impression en PDF
    /// </summary>
    public bool EnablePdfPrintByDefault
    {
      get { return enablePdfPrintByDefault; }
      set { enablePdfPrintByDefault = value; }
    }

    /// <summary>
    /// Oui pour utiliser un timestamp comme signature
    /// </summary>
    public bool UseTimeStamp
    {
      get { return useTimeStamp; }
      set { useTimeStamp = value; }
    }

    /// <summary>
    /// Chemin d'accès de l'image au niveau du Background du PDF
    /// </summary>
    public string BackgroundImagePath
    {
      get { return backgroundImagePath; }
      set { backgroundImagePath = value; }
    }

    /// <summary>
    /// Utilisation d'une image en background pour les fichiers PDF
    /// </summary>
    public bool UseBackgroundImage
    {
      get { return useBackgroundImage; }
      set { useBackgroundImage = value; }
    }

    /// <summary>
    /// Chemin d'accès de l'image au niveau du Background du PDF des lettres
    /// </summary>
    public string LettreBGImagePath
    {
      get { return lettreBGImagePath; }
      set { lettreBGImagePath = value; }
    }

    /// <summary>
    /// Utilisation d'une image en background pour les fichiers PDF de lettres
    /// </summary>
    public bool UseLettreBGImage
    {
      get { return useLettreBGImage; }
      set { useLettreBGImage = value; }
    }

    #endregion Propriétés

    internal void Load(InfFile inf)
    {
      // Each Boolean.Parse throws on a malformed value, which stops the load of every later
      // section.
      enablePdfPrintByDefault = Boolean.Parse(inf.GetValue("PDF", "EnablePdfPrintByDefault", "false"));
      // The timestamp defaults to true when the key is absent, unlike the other flags.
      useTimeStamp = Boolean.Parse(inf.GetValue("PDF", "UseTimeStamp", "true"));
      useBackgroundImage = Boolean.Parse(inf.GetValue("PDF", "UseBackgroundImage", "false"));
      backgroundImagePath = inf.GetValue("PDF", "BackgroundImagePath", string.Empty);
      useLettreBGImage = Boolean.Parse(inf.GetValue("PDF", "UseLettreBGImage", "false"));
      // Falls back to the older key "LettreBGPath" when "LettreBGImagePath" is missing, so older
      // files keep their letter background; Save writes only the new key.
      lettreBGImagePath = inf.GetValue("PDF", "LettreBGImagePath", inf.GetValue("PDF", "LettreBGPath", string.Empty));
      coverImagePath = inf.GetValue("PDF", "CoverImagePath", string.Empty);
      useDifferentCoverImage = Boolean.Parse(inf.GetValue("PDF", "UseDifferentCoverImage", "false"));
    }

    internal void Save(InfFile inf)
    {
      inf.SetValue("PDF", "EnablePdfPrintByDefault", enablePdfPrintByDefault.ToString());
      inf.SetValue("PDF", "UseTimeStamp", useTimeStamp.ToString());
      inf.SetValue("PDF", "UseBackgroundImage", useBackgroundImage.ToString());
      inf.SetValue("PDF", "BackgroundImagePath", backgroundImagePath);
      inf.SetValue("PDF", "UseLettreBGImage", useLettreBGImage.ToString());
      inf.SetValue("PDF", "LettreBGImagePath", lettreBGImagePath);
      inf.SetValue("PDF", "CoverImagePath", coverImagePath);
      inf.SetValue("PDF", "UseDifferentCoverImage", useDifferentCoverImage.ToString());
    }
  }
}
