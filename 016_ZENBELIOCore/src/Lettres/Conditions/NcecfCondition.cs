/*
 * Internal letter condition that is true when a client is loaded and the end date of its current
 * period is on or after a fixed cutoff. It subscribes to FinChanged on the current period of the
 * client present at construction and of each client the manager later switches to, and re-raises
 * every FinChanged as ResultChanged.
 */
using System;
using Commons;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Lettres.Conditions
{
  internal class NcecfCondition : ICondition
  {
    private readonly IEntrepriseClientManager entrepriseClientManager;

    #region Events

    public event EventHandler ResultChanged;

    #endregion Events

    #region Constructeurs et destructeur

    public NcecfCondition(IEntrepriseClientManager entrepriseClientManager)
    {
      this.entrepriseClientManager = entrepriseClientManager;
      if (this.entrepriseClientManager.EntrepriseClient != null)
        this.entrepriseClientManager.EntrepriseClient
          .Periodes.Courant.FinChanged += CourantFinChanged;
      this.entrepriseClientManager.EntrepriseClientChanged += 
        entrepriseClientManager_EntrepriseClientChanged;
    }

    #endregion Constructeurs et destructeur

    #region Méthodes

    private void entrepriseClientManager_EntrepriseClientChanged(
      object sender, EventArgs e)
    {
      if (entrepriseClientManager.EntrepriseClient != null)
        entrepriseClientManager.EntrepriseClient
          .Periodes.Courant.FinChanged += CourantFinChanged;
    }

    private void CourantFinChanged(object sender, EventArgs e)
    {
      ResultChanged.Raise(this);
    }

    public bool GetResult(Document document)
    {
      // The cutoff is built at midnight, so a Fin exactly on that day gives true and a Fin on the
      // day before gives false.
      return entrepriseClientManager.EntrepriseClient != null
             && entrepriseClientManager.EntrepriseClient.Periodes.Courant
                  .Fin >= new DateTime(2011, 12, 21);
    }

    #endregion Méthodes
  }
}
