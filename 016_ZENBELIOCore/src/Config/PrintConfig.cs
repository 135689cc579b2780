/*
 * Keeps the printer choice plus preview and presentation flags, reading and writing three values
 * in the Print section of an InfFile. The printer name lives inside one PrinterSettings object
 * created in the constructor and shared through DefaultPrinterSettings. Changes made through
 * PrinterName, or by callers directly on that object, are what Save writes. PdfPrintActivated and
 * SignatureNumeriqueActivated are not persisted here.
 */
using System;
using Commons;
using System.Drawing.Printing;

namespace ZENBELIO.Core.Config
{
  public class PrintConfig
  {
    #region Attributs
    private readonly PrinterSettings defaultPrinterSettings;
    private bool _Preview;
    private bool _APCI;

    #endregion

    #region Accesseurs
    public PrinterSettings DefaultPrinterSettings
    {
      get { return defaultPrinterSettings; }
    }

    public string PrinterName
    {
      get { return defaultPrinterSettings.PrinterName; }
      set { defaultPrinterSettings.PrinterName = value; }
    }

    public bool Preview
    {
      get { return _Preview; }
      set { _Preview = value; }
    }

    /// <summary>
    /// Option pour imprimer le dossier en PDF ou Papier
    /// </summary>
    public bool PdfPrintActivated { get; set; }

    /// <summary>
    /// Option pour imprimer le dossier en PDF avec la signature numérique
    /// </summary>
    public bool SignatureNumeriqueActivated { get; set; }

    public bool PresentationAPCI
    {
      get { return _APCI; }
      set { _APCI = value; }
    }
    #endregion

    #region Constructeurs
    public PrintConfig()
    {
      try
      {
        // PrintDocument starts with the system default printer; if creating it throws, a blank
        // PrinterSettings is used instead, so the field is assigned either way.
        defaultPrinterSettings = new PrintDocument().PrinterSettings;
      }
      catch (Exception)
      {
        defaultPrinterSettings = new PrinterSettings();
      }

      _Preview = true;
      _APCI = false;
    }
    #endregion

    #region Méthodes d'instances privées

    internal void Load(InfFile _Inf)
    {
      string strPrinterName = _Inf.GetValue("Print", "DefaultPrinterName", String.Empty);

      // An empty or missing name keeps the current printer rather than blanking it.
      defaultPrinterSettings.PrinterName = String.IsNullOrEmpty(strPrinterName) ? defaultPrinterSettings.PrinterName : strPrinterName;
      _Preview = bool.Parse(_Inf.GetValue("Print", "Preview", "true"));
      _APCI = bool.Parse(_Inf.GetValue("Print", "PresentationAPCI", "false"));
    }

    internal void Save(InfFile _Inf)
    {
      _Inf.SetValue("Print", "DefaultPrinterName", defaultPrinterSettings.PrinterName);
      _Inf.SetValue("Print", "Preview", _Preview.ToString());
      _Inf.SetValue("Print", "PresentationAPCI", _APCI.ToString());
    }
    #endregion
  }
}
