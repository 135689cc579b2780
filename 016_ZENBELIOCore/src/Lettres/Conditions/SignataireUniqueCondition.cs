/*
 * Letter condition that is true when the tracked owners collection yields at most one signatory
 * for the given document, and false when no owners collection is tracked. It follows the manager's
 * current client, that client's EntiteJuridiqueChanged and its owners' add and remove events. When
 * an upper level changes, the lower subscriptions are moved to the new objects, and ResultChanged
 * is raised after each change.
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
  public class SignataireUniqueCondition : ICondition
  {
    private IEntrepriseClient _currentEntrepriseClient;
    /// <summary>
    /// Reset to null on unregistration, so GetResult returns false while no client, or a client
    /// without owners, is tracked.
    /// </summary>
    private IProprietaires _currentProprietaires;
    private readonly IEntrepriseClientManager _entrepriseClientManager;

    #region Events

    public event EventHandler ResultChanged;

    #endregion Events

    #region Constructeurs et destructeur

    public SignataireUniqueCondition(IEntrepriseClientManager entrepriseClientManager)
    {
      if (entrepriseClientManager == null)
        throw new ArgumentNullException("entrepriseClientManager");

      _entrepriseClientManager = entrepriseClientManager;
      if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
        RegisterEventsEntrepriseClient(_currentEntrepriseClient);
      _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;
    }

    ~SignataireUniqueCondition()
    {
      _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerEntrepriseClientChanged;
    }

    #endregion Constructeurs et destructeur

    #region Méthodes

    /// <summary>
    /// Runs in this order so the old client's handlers are removed before the field points to the
    /// new one; a null client leaves nothing subscribed.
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
      // The assignment inside the test keeps the field and the subscription in step, including
      // when the client has no collection.
      if ((_currentProprietaires = entrepriseClient.Proprietaires) != null)
        RegisterEventsProprietaires(_currentProprietaires);
    }

    private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
    {
      entrepriseClient.EntiteJuridiqueChanged -= EntrepriseClientEntiteJuridiqueChanged;
      if (_currentProprietaires != null)
        UnregisterEventsProprietaires(_currentProprietaires);
      _currentProprietaires = null;
    }

    private void EntrepriseClientEntiteJuridiqueChanged(object sender, EventArgs e)
    {
      // Detach from the previous collection first, so only the collection now returned by the
      // client raises ResultChanged.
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

      // Counts signatories for this document, not all owners: zero or one gives true and two give
      // false, so an empty list also counts as unique.
      return _currentProprietaires.GetSignataires(document).Count() <= 1;
    }

    #endregion Méthodes

  }
}
