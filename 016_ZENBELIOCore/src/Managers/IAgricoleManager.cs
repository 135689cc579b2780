/*
 * Manager contract for Agricole data collections, with a Changed event, the New, Load, Save and
 * Close lifecycle calls, and StartLoad and FinishLoad inherited from IManagerBase.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Data.Agricole.Superficies;
using ZENBELIO.Data.Agricole.UnitesProductives;
using ZENBELIO.Data.Agricole;
using ZENBELIO.Data.Agricole.Contingents;

namespace ZENBELIO.Core.Managers
{
  public interface IAgricoleManager : IManagerBase
  {
    IEnumerable<UniteProductive> UnitesProductives { get; }
    UniteProductiveClientCollection UniteProductivesClient { get; }
    ContingentCollection Contingents { get; }
    SuperficieCollection Superficies { get; }
    RenseignementsAgri RenseignementsAgri { get; }

    event EventHandler Changed;

    void New();
    void Load();
    void Save();
    void Close();
  }
}
