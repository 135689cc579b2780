/*
 * Fiscal manager combining three provider interfaces; GetPartiePersonnelle returns a Montant for
 * each PartieType, and SousLigneParPartieType groups ISousLigne lists by that same key.
 */
using System.Collections.Generic;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Managers
{
  public interface IFiscalManager : IManagerBase, IPartiePersonnellesProvider, ICategoriesAmortissementProvider, ICeduleFiscaleProvider
  {
    void New();
    void Load();
    void Save();
    void Close();

    Montant GetPartiePersonnelle(PartieType partieType);

    void DecalerAnnee();

    Dictionary<PartieType, List<ISousLigne>> SousLigneParPartieType { get; }
  }
}
