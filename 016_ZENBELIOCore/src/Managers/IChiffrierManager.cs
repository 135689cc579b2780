/*
 * Chiffrier manager lifecycle, plus DecalerAnnee from a start date and a ContraintesChanged event.
 */
using System;
using ZENBELIO.Data.Chiffrier;

namespace ZENBELIO.Core.Managers
{
  public interface IChiffrierManager : IManagerBase, IChiffrierProvider
  {
    void New();
    void Load();
    void Save();
    void Close();
    void DecalerAnnee(DateTime dateDebut);

    event EventHandler ContraintesChanged;
  }
}
