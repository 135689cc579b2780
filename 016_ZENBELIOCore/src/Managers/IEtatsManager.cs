/*
 * Manages Etat objects looked up by Document, with lifecycle calls, RefreshEtats, DecalerAnnee,
 * and load-completed and refresh-requested events.
 */
using System;

using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Core.Managers
{
  public interface IEtatsManager : IManagerBase
  {
    Etat GetEtat(Document type);

    event EventHandler LoadCompleted;

    event EventHandler RefreshEtatsRequested;

    void New();
    void Load();
    void Save();
    void Close();
    void RefreshEtats();
    void DecalerAnnee();
  }
}
