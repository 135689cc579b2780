using Commons;

namespace ZENBELIO.Core.Config
{
  /// <summary>
  /// Config is used to store/retrieve local information stored on the machine on which the program is being ran
  /// Note that any settings worth sharing between the different machine of a client should be saved in the commondata file.
  /// </summary>
  public class ZENBELIOConfig
  {
    #region Attributs
    private readonly ZENBELIOLocalizationConfig localization;
    private readonly ZENBELIOAppPaths appPaths;
    private readonly AutoSaveConfig autoSave;
    private readonly PrintConfig printing;
    private readonly InternetConfig internet;
    private readonly ZENBELIOExportConfig export;
    private readonly InterfaceOptionsConfig interfaceOptionsConfig;
    private readonly GEFPDFConfig zenbelioPdfConfig;
    #endregion

    #region Accesseurs
    public ZENBELIOLocalizationConfig Localization
    {
      get { return localization; }
    }

    public ZENBELIOAppPaths AppPaths
    {
      get { return appPaths; }
    }

    public AutoSaveConfig AutoSave
    {
      get { return autoSave; }
    }

    public PrintConfig Print
    {
      get { return printing; }
    }

    public InternetConfig Internet
    {
      get { return internet; }
    }

    public ZENBELIOExportConfig Export
    {
      get { return export; }
    }

    /// <summary>
    /// Options d'interface des options du logiciel ZENBELIO
    /// </summary>
    public InterfaceOptionsConfig InterfaceOptionsConfig
    {
      get { return interfaceOptionsConfig; }
    }

    /// <summary>
    /// Configuration pour la génération des documents PDF
    /// </summary>
    public GEFPDFConfig ZENBELIOPdfConfig
    {
      get { return zenbelioPdfConfig; }
    }

    #endregion

    #region Constructeurs
    public ZENBELIOConfig()
    {
      localization = new ZENBELIOLocalizationConfig();
      appPaths = new ZENBELIOAppPaths();
      autoSave = new AutoSaveConfig();
      printing = new PrintConfig();
      internet = new InternetConfig();
      export = new ZENBELIOExportConfig();
      interfaceOptionsConfig = new InterfaceOptionsConfig();
      zenbelioPdfConfig = new GEFPDFConfig();
    }
    #endregion

    #region Méthodes d'instances privées
    /// <summary>
    /// Order matters: the PDF config must be loaded before the check below, because a false print
    /// flag falls back to its default-PDF setting.
    /// </summary>
    internal void Load(InfFile inf)
    {
      localization.Load(inf);
      appPaths.Load(inf);
      autoSave.Load(inf);
      printing.Load(inf);
      internet.Load(inf);
      export.Load(inf);
      interfaceOptionsConfig.Load(inf);
      zenbelioPdfConfig.Load(inf);
      // PdfPrintActivated is never read from or written to the file, so after each load it equals
      // the PDF default unless it was already set to true in this instance.
      if(!printing.PdfPrintActivated)
      {
        printing.PdfPrintActivated = zenbelioPdfConfig.EnablePdfPrintByDefault;
      }
    }

    /// <summary>
    /// Each section writes its own keys into the shared file; the PDF print flag above is not
    /// written.
    /// </summary>
    internal void Save(InfFile inf)
    {
      localization.Save(inf);
      appPaths.Save(inf);
      autoSave.Save(inf);
      printing.Save(inf);
      internet.Save(inf);
      export.Save(inf);
      interfaceOptionsConfig.Save(inf);
      zenbelioPdfConfig.Save(inf);
    }
  }
  #endregion
}
