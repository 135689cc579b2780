/*
 * Tracks the manager's current client so that changes to its mandate's TypeDalteRio can be
 * reported. EntrepriseClientChanged and the chiffrier manager's ContraintesChanged both go to one
 * handler, which moves the TypeDalteRioChanged subscription from the previously tracked client to
 * the current one and raises ResultChanged; a TypeDalteRioChanged on the tracked mandate raises it
 * too. The finalizer detaches from both managers and from the tracked mandate.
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
  /// <summary>
  /// GetResult returns true only when the financial statements are non-consolidated.
  /// With no client loaded it returns false.
  /// </summary>
  public class NonConsolideCondition : ICondition
  {
    /// <summary>
    /// Client whose mandate holds the TypeDalteRioChanged subscription; the handler and the
    /// finalizer unsubscribe from this instance, not from whatever the manager holds at that time.
    /// </summary>
    private IEntrepriseClient _currentEntrepriseClient;
    /// <summary>
    /// Stored so the finalizer can detach from ContraintesChanged.
    /// </summary>
    private readonly IChiffrierManager _chiffrierManager;
    private readonly IEntrepriseClientManager _entrepriseClientManager;

    #region Events

    public event EventHandler ResultChanged;

    #endregion Events

    #region Constructeurs et destructeur

    public NonConsolideCondition(IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager)
    {
      if (chiffrierManager == null)
        throw new ArgumentNullException("chiffrierManager");
      if (entrepriseClientManager == null)
        throw new ArgumentNullException("entrepriseClientManager");

      _chiffrierManager = chiffrierManager;
      _entrepriseClientManager = entrepriseClientManager;
      if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
        RegisterEventsEntrepriseClient(_currentEntrepriseClient);

      _entrepriseClientManager.EntrepriseClientChanged += ClientManagerClientChanged;
      chiffrierManager.ContraintesChanged += ClientManagerClientChanged;
    }

    ~NonConsolideCondition()
    {
      _entrepriseClientManager.EntrepriseClientChanged -= ClientManagerClientChanged;
      _chiffrierManager.ContraintesChanged -= ClientManagerClientChanged;
      if (_currentEntrepriseClient != null)
        UnregisterEventsEntrepriseClient(_currentEntrepriseClient);
    }

    #endregion Constructeurs et destructeur

    #region Méthodes

    private void ClientManagerClientChanged(object sender, EventArgs e)
    {
      // Order matters: the old client is unsubscribed before the field is overwritten, otherwise
      // its mandate would stay attached with no reference left to detach it.
      if (_currentEntrepriseClient != null)
        UnregisterEventsEntrepriseClient(_currentEntrepriseClient);
      if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
        RegisterEventsEntrepriseClient(_currentEntrepriseClient);
      // Raised on every call, even when a ContraintesChanged arrives with the same client still
      // loaded.
      ResultChanged.Raise(this);
    }

    private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
    {
      entrepriseClient.Mandat.TypeDalteRioChanged += Mandat_TypeDalteRioChanged;
    }

    private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
    {
      entrepriseClient.Mandat.TypeDalteRioChanged -= Mandat_TypeDalteRioChanged;
    }

    private void Mandat_TypeDalteRioChanged(object sender, EventArgs e)
    {
      ResultChanged.Raise(this);
    }

    public bool GetResult(Document document)
    {
      if (_currentEntrepriseClient == null)
        return false;

      return _currentEntrepriseClient.Mandat.TypeDalteRio == TypeDalteRio.NonConsolides;
    }

    #endregion Méthodes
  }
}
