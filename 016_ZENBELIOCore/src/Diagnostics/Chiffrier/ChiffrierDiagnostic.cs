/*
 * Defines the shared base for chiffrier diagnostics. It holds a required chiffrier provider and an
 * optional enterprise-client manager. Subclasses select rows of the provider's current chiffrier
 * by a selection string. GetLignes resolves that string to lines. GetSousLignes and GetDetails
 * flatten those lines down to their sub-lines and then to their details.
 */
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;


namespace ZENBELIO.Core.Diagnostics.Chiffrier
{
  public abstract class ChiffrierDiagnostic : Diagnostic
  {
    #region FIELDS
    private readonly IEntrepriseClientManager entrepriseClientManager;
    /// <summary>
    /// Required provider; every selection helper reads its Chiffrier property, so the chiffrier is
    /// fetched again on each query.
    /// </summary>
    private readonly IChiffrierProvider _ChiffrierProvider;
    #endregion

    #region PROPERTIES
    public IChiffrier Chiffrier
    {
      get { return _ChiffrierProvider.Chiffrier; }
    }

    public Data.Entreprises.Clients.IEntrepriseClient EntrepriseClient
    {
      get
      {
        // Returns null both when no manager was supplied and when the manager has no client, so
        // callers must handle null.
        if (entrepriseClientManager != null && entrepriseClientManager.EntrepriseClient != null)
          return entrepriseClientManager.EntrepriseClient;

        return null;
      }
    }
    #endregion

    #region CTOR
    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="_ChiffrierProvider">The chiffrier provider.</param>
    /// <param name="entrepriseClientManager">The entreprise client manager.</param>
    protected ChiffrierDiagnostic(IChiffrierProvider _ChiffrierProvider, IEntrepriseClientManager entrepriseClientManager)
    {
      this.entrepriseClientManager = entrepriseClientManager;

      // The assignment happens before the null test, so the field is set in the same step as it is
      // checked; a null provider aborts construction with ArgumentNullException.
      if ((this._ChiffrierProvider = _ChiffrierProvider) == null)
      {
        throw new System.ArgumentNullException("_Chiffrier");
      }
    }

    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="_ChiffrierProvider">The chiffrier.</param>
    protected ChiffrierDiagnostic(IChiffrierProvider _ChiffrierProvider)
      : this(_ChiffrierProvider, null)
    {
    }
    #endregion

    #region METHODS

    /// <summary>
    /// ListeLignes parses the selection text, and its matching against the current chiffrier
    /// decides which lines are returned.
    /// </summary>
    protected System.Collections.Generic.IEnumerable<ILigne> GetLignes(string _Selection)
    {
      ListeLignes selectLignes = new ListeLignes(_Selection);
      return selectLignes.GetMatchingLignes(Chiffrier);
    }

    protected System.Collections.Generic.IEnumerable<ISousLigne> GetSousLignes(string _Selection)
    {
      // Flattens each selected line into its sub-lines; a selection matching no line yields an
      // empty sequence.
      return from l in GetLignes(_Selection) from sl in l.SousLignes select sl;
    }

    protected System.Collections.Generic.IEnumerable<IDetail> GetDetails(string _Selection)
    {
      // Goes one level deeper than GetSousLignes, concatenating the details of every sub-line of
      // every selected line.
      return from sl in GetSousLignes(_Selection) from d in sl.Details select d;
    }
    #endregion

  }
}
