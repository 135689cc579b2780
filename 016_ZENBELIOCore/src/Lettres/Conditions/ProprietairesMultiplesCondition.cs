/*
 * Letter condition that is true when the tracked owners collection lists more than one owner, and
 * false when no owners collection is tracked. A client switch on the manager moves the
 * EntiteJuridiqueChanged subscription and the owners' add and remove subscriptions to the new
 * client. An EntiteJuridiqueChanged re-reads the client's owners collection and re-subscribes to
 * it. Every one of these changes, and each owner added or removed, raises ResultChanged.
 */
using System;
using System.Linq;
using Commons;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Lettres.Conditions
{
  public class ProprietairesMultiplesCondition : ICondition
  {
    private IEntrepriseClient _currentEntrepriseClient;
    /// <summary>
    /// Collection whose add and remove events are subscribed; GetResult reads owners from this
    /// field rather than from the client, so it is re-read whenever the client or its
    /// EntiteJuridique changes.
    /// </summary>
    private IProprietaires _currentProprietaires;
    private readonly IEntrepriseClientManager _entrepriseClientManager;

    #region Events

    public event EventHandler ResultChanged;

    #endregion Events

    #region Constructeurs et destructeur

    public ProprietairesMultiplesCondition(IEntrepriseClientManager entrepriseClientManager)
    {
      if (entrepriseClientManager == null)
        throw new ArgumentNullException("entrepriseClientManager");

      _entrepriseClientManager = entrepriseClientManager;
      if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
        RegisterEventsEntrepriseClient(_currentEntrepriseClient);
      // Registered after the initial client subscription, so the constructor raises no
      // ResultChanged.
      _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;
    }

    ~ProprietairesMultiplesCondition()
    {
      _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerEntrepriseClientChanged;
    }

    #endregion Constructeurs et destructeur

    #region Méthodes

    /// <summary>
    /// Detach from the old client and its owners, then read and attach the new client, then notify;
    /// a null client leaves both tracked fields null.
    /// </summary>
    private void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
    {
      if (_currentEntrepriseClient != null)
        UnregisterEventsEntrepriseClient(_currentEntrepriseClient);
      if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
        RegisterEventsEntrepriseClient(_currentEntrepriseClient);
      ResultChanged.Raise(this);
    }

    private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
    {
      entrepriseClient.EntiteJuridiqueChanged += EntrepriseClientEntiteJuridiqueChanged;
      // A null collection is allowed: nothing is subscribed and GetResult returns false.
      if ((_currentProprietaires = entrepriseClient.Proprietaires) != null)
        RegisterEventsProprietaires(_currentProprietaires);
    }

    /// <summary>
    /// Detaches the legal-entity handler and the owners collection handlers, and clears
    /// _currentProprietaires.
    /// </summary>
    private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
    {
      entrepriseClient.EntiteJuridiqueChanged -= EntrepriseClientEntiteJuridiqueChanged;
      if (_currentProprietaires != null)
        UnregisterEventsProprietaires(_currentProprietaires);
      _currentProprietaires = null;
    }

    private void EntrepriseClientEntiteJuridiqueChanged(object sender, EventArgs e)
    {
      // Only the owners subscription moves here; the tracked client stays the same.
      if (_currentProprietaires != null)
        UnregisterEventsProprietaires(_currentProprietaires);
      if ((_currentProprietaires = _currentEntrepriseClient.Proprietaires) != null)
        RegisterEventsProprietaires(_currentProprietaires);
      ResultChanged.Raise(this);
    }

    private void RegisterEventsProprietaires(IProprietaires proprietaires)
    {
      proprietaires.ProprietaireAdded += ProprietairesChanged;
      proprietaires.ProprietaireRemoved += ProprietairesChanged;
    }

    private void UnregisterEventsProprietaires(IProprietaires proprietaires)
    {
      proprietaires.ProprietaireAdded -= ProprietairesChanged;
      proprietaires.ProprietaireRemoved -= ProprietairesChanged;
    }

    private void ProprietairesChanged(object sender, ProprietairesEventArgs e)
    {
      ResultChanged.Raise(this);
    }

    public bool GetResult(Document document)
    {
      if (_currentProprietaires == null)
        return false;

      // Counts every owner, not only signatories: two owners give true, one or none gives false.
      return _currentProprietaires.GetProprietaires().Count() > 1;
    }

    #endregion Méthodes
  }
}
