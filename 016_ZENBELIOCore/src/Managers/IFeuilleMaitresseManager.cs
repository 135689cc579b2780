/*
 * Exposes the FeuilleMaitresse sequence with New, Load, Save, Close and DecalerAnnee calls and a
 * Changed event.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;

namespace ZENBELIO.Core.Managers
{
  public interface IFeuilleMaitresseManager : IManagerBase
  {
    IEnumerable<FeuilleMaitresse> FeuillesMaitresses { get; }
    void New();
    void Load();
    void Save();
    void Close();
    void DecalerAnnee();

    event EventHandler Changed;
  }
}
