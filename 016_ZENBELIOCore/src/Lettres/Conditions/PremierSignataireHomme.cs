/*
 * Letter condition that is false only when the document's first signatory has a feminine
 * Appellation; with no client, no owners collection or no signatory it returns true. It follows
 * three levels of state: the manager's current client, that client's EntiteJuridiqueChanged, and
 * the client's owners collection for additions and removals. Whenever an upper level changes, the
 * lower subscriptions are moved to the new objects and ResultChanged is raised.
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
  public class PremierSignataireHomme : ICondition
  {
    private IEntrepriseClient _currentEntrepriseClient;
    /// <summary>
    /// Owners collection currently subscribed for additions and removals; re-read from the client
    /// whenever the client or its EntiteJuridique changes.
    /// </summary>
    private IProprietaires _currentProprietaires;
    private readonly IEntrepriseClientManager _entrepriseClientManager;

    #region Events

    public event EventHandler ResultChanged;

    #endregion Events

    #region Constructeurs et destructeur

    public PremierSignataireHomme(IEntrepriseClientManager entrepriseClientManager)
    {
      if (entrepriseClientManager == null)
        throw new ArgumentNullException("entrepriseClientManager");

      _entrepriseClientManager = entrepriseClientManager;
      if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
        RegisterEventsEntrepriseClient(_currentEntrepriseClient);
      // Registered after the initial client subscription, so the constructor itself raises no
      // ResultChanged.
      _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;
    }

    ~PremierSignataireHomme()
    {
      _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerEntrepriseClientChanged;
    }

    #endregion Constructeurs et destructeur

    #region Méthodes

    private void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
    {
      if (_currentEntrepriseClient != null)
        UnregisterEventsEntrepriseClient(_currentEntrepriseClient);
      if ((_currentEntrepriseClient = this._entrepriseClientManager.EntrepriseClient) != null)
        RegisterEventsEntrepriseClient(_currentEntrepriseClient);
      ResultChanged.Raise(this);
    }

    private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
    {
      entrepriseClient.EntiteJuridiqueChanged += EntrepriseClientEntiteJuridiqueChanged;
      _currentProprietaires = entrepriseClient.Proprietaires;
      RegisterEventsProprietaires(_currentProprietaires);
    }

    private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
    {
      entrepriseClient.EntiteJuridiqueChanged -= EntrepriseClientEntiteJuridiqueChanged;
      if (_currentProprietaires != null)
        UnregisterEventsProprietaires(_currentProprietaires);
      // Cleared so the next registration or EntiteJuridiqueChanged starts with no owners
      // subscription.
      _currentProprietaires = null;
    }

    /// <summary>
    /// Detaches from the previous collection before reassigning, so additions and removals on it no
    /// longer raise ResultChanged.
    /// </summary>
    private void EntrepriseClientEntiteJuridiqueChanged(object sender, EventArgs e)
    {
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

    /// <summary>
    /// Additions and removals are handled alike; the event arguments are not inspected.
    /// </summary>
    private void ProprietairesChanged(object sender, ProprietairesEventArgs e)
    {
      ResultChanged.Raise(this);
    }

    public bool GetResult(Document document)
    {
      if (_currentEntrepriseClient == null)
        return true;

      var proprietaires = _currentEntrepriseClient.Proprietaires;
      if (proprietaires == null)
        return true;
      // Only the first signatory returned for this document counts: with a feminine signatory
      // first and a masculine one second the result is false, and with the order swapped it is
      // true.
      var premierSignataire = proprietaires.GetSignataires(document).FirstOrDefault();
      return premierSignataire == null || !premierSignataire.Appellation.Feminin;
    }

    #endregion Méthodes
  }
}
