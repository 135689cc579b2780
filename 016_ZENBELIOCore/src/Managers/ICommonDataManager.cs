/*
 * Exposes the Cabinet, the Comptable and Appellation providers and the common data file
 * information; Open returns a bool, and CabinetChanged accompanies cabinet updates.
 */
using System;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises;

namespace ZENBELIO.Core.Managers
{
  public interface ICommonDataManager
  {
    ICabinet Cabinet { get;  }
    IComptableProvider ComptableProvider { get; }
    IAppellationProvider AppellationProvider { get; }
    CommonDataFileInformations FileInformations {  get; }
    string CommonDataFile { get; }
    bool Open();
    void Save();
    event EventHandler CabinetChanged;
  }
}
