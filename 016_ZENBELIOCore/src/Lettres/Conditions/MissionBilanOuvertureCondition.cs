/*
 * Letter condition that is true when a client is loaded and its mandate's TypeRapport is anything
 * other than Aucun. It follows the manager's current client only through the chiffrier manager's
 * ContraintesChanged: each such event moves the TypeRapportChanged subscription from the
 * previously tracked client to the current one and raises ResultChanged. A TypeRapportChanged on
 * the tracked mandate also raises ResultChanged.
 */
using System;
using Commons;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Lettres.Conditions
{
  public class MissionBilanOuvertureCondition : ICondition
  {
    /// <summary>
    /// Client whose mandate holds the TypeRapportChanged subscription; kept so the handler is later
    /// removed from this same instance rather than from whatever the manager holds then.
    /// </summary>
    private IEntrepriseClient _currentEntrepriseClient;
    private readonly IEntrepriseClientManager _entrepriseClientManager;

    #region Events

    public event EventHandler ResultChanged;

    #endregion Events

    #region Constructeurs et destructeur

    public MissionBilanOuvertureCondition(IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager)
    {
      if (chiffrierManager == null)
        throw new ArgumentNullException("chiffrierManager");
      if (entrepriseClientManager == null)
        throw new ArgumentNullException("entrepriseClientManager");

      _entrepriseClientManager = entrepriseClientManager;
      // Subscribes to the client present at construction; with none loaded, GetResult stays false
      // until a ContraintesChanged picks one up.
      if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
        RegisterEventsEntrepriseClient(_currentEntrepriseClient);
      chiffrierManager.ContraintesChanged += ClientManagerContraintesChanged;
    }

    #endregion Constructeurs et destructeur

    #region Méthodes

    private void ClientManagerContraintesChanged(object sender, EventArgs e)
    {
      // Unsubscribe before the field is overwritten, otherwise the old mandate would stay attached
      // and its reference would be lost.
      if (_currentEntrepriseClient != null)
        UnregisterEventsEntrepriseClient(_currentEntrepriseClient);
      if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
        RegisterEventsEntrepriseClient(_currentEntrepriseClient);
      ResultChanged.Raise(this);
    }

    private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
    {
      entrepriseClient.Mandat.TypeRapportChanged += Mandat_TypeRapportChanged;
    }

    private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
    {
      entrepriseClient.Mandat.TypeRapportChanged -= Mandat_TypeRapportChanged;
    }

    private void Mandat_TypeRapportChanged(object sender, EventArgs e)
    {
      ResultChanged.Raise(this);
    }

    public bool GetResult(Document document)
    {
      if (_currentEntrepriseClient == null)
        return false;

      return _currentEntrepriseClient.Mandat.TypeRapport != TypeRapport.Aucun;
    }

    #endregion Méthodes
  }
}
