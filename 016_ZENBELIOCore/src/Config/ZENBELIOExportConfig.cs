/*
 * Holds a flag and a path for IGRFUnique export, defaulting to false and empty, and persists both
 * in the Export section of an InfFile.
 */
using System;
using Commons;

namespace ZENBELIO.Core.Config
{
  public class ZENBELIOExportConfig
  {
    #region Attributs
    bool _IGRFUnique;
    string _IGRFUniquePath;
    #endregion

    #region Accesseurs
    public bool IGRFUnique
    {
      get { return _IGRFUnique; }
      set { _IGRFUnique = value; }
    }

    public string IGRFUniquePath
    {
      get { return _IGRFUniquePath; }
      set { _IGRFUniquePath = value; }
    }
    #endregion

    #region Constructeurs
    public ZENBELIOExportConfig()
    {
      _IGRFUnique = false;
      _IGRFUniquePath = String.Empty;
    }
    #endregion

    #region Méthodes d'instances privées

    internal void Load(InfFile _Inf)
    {
      // bool.Parse throws on any text other than true or false (in any case), which stops the load
      // before the path is read.
      _IGRFUnique = bool.Parse(_Inf.GetValue("Export", "IGRFUnique", "false"));
      _IGRFUniquePath = _Inf.GetValue("Export", "IGRFUniquePath", String.Empty);
    }

    internal void Save(InfFile _Inf)
    {
      _Inf.SetValue("Export", "IGRFUnique", _IGRFUnique.ToString());
      _Inf.SetValue("Export", "IGRFUniquePath", _IGRFUniquePath);
    }
    #endregion
  }
}
