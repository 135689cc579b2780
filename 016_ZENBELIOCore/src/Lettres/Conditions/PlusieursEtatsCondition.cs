/*
 * Letter condition that is true when the static Etat reports EtatTypes.FluxTresorerie activated
 * together with at least one of BNR, CapitalProprietaire or CapitalAssocies.
 */
using System;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats;

namespace ZENBELIO.Core.Lettres.Conditions
{
  public class PlusieursEtatsCondition : ICondition
  {
    #region Events

    public event EventHandler ResultChanged;

    #endregion Events

    #region Propriétés

    /// <summary>
    /// Static, so one value is shared by every instance; it has to be set before GetResult is
    /// called, since GetResult reads it directly.
    /// </summary>
    public static EtatFormulas Etat { get; set;}

    #endregion Propriétés

    public bool GetResult(Document document)
    {
      return (Etat.IsActivated(EtatTypes.FluxTresorerie)) &&
             (Etat.IsActivated(EtatTypes.BNR) ||
              Etat.IsActivated(EtatTypes.CapitalProprietaire) ||
              Etat.IsActivated(EtatTypes.CapitalAssocies));

    }
  }
}
