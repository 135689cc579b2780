using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;


namespace ZENBELIO.Core.Diagnostics.Chiffrier
{
  /// <summary>
  /// For DecClient clients only, reports used sub-lines that have a missing or malformed TEDF
  /// number.
  /// </summary>
  public class ChiffrierTEDFDiagnostics : ChiffrierDiagnostic
  {
    #region FIELDS
    private const string GroupName = "Chiffrier";
    #endregion

    private readonly IEntrepriseClientManager entrepriseClientManager;


    #region CONST
    private const string DecriptionTEDFFail = "{0} : la ligne n'a pas de numéro TEDF (Ligne {1})";
    private const string DecriptionTEDFCode = "{0} : la ligne n'a pas un code TEDF dans un format valide (Ligne {1})";
    #endregion

    #region PROPERTIES
    /// <summary>
    /// Line numbers left out of the TEDF check. Contains works the same even if an entry is listed
    /// twice.
    /// </summary>
    private List<string> CODES_EXCLUS = new List<string>(new string[] {
      "468000", "468500", "469000", "469100", "469500", "469600", "469600", "469700", "469800", "470000", "470100", "470500", "470600", "500200", "505000", "505200"
    });
    #endregion


    #region CTOR
    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="chiffrier">The chiffrier.</param>
    /// <param name="entrepriseClientManager">The entreprise client manager.</param>
    /// <exception cref="ArgumentNullException">entrepriseClientManager</exception>
    internal ChiffrierTEDFDiagnostics(IChiffrierProvider chiffrier, IEntrepriseClientManager entrepriseClientManager) : base(chiffrier)
    {
      if (entrepriseClientManager == null)
        throw new ArgumentNullException("entrepriseClientManager");

      this.entrepriseClientManager = entrepriseClientManager;
    }
    #endregion

    #region INTERNAL OVERRIDE METHODS
    /// <summary>
    /// Internal run.
    /// </summary>
    /// <param name="results">The results.</param>
    protected override void InternalRun(List<DiagnosticResult> results)
    {
      List<DiagnosticResult> res = new List<DiagnosticResult>();

      UsedLinesHaveIGRF(res);

      if (res.Count == 0)
        results.Add(AllSuccess);
      else
        results.AddRange(res);
    }
    #endregion

    #region METHODS
    // Une validation qui indique si une ligne du chiffrier utilisée n'a pas de numéro de compte TEDF no 356.

    // C'est une nouvelle validation que nous allons donc appliquer à toutes les lignes utilisées du chiffrier tel que : Si Valeur courante est <> à 0 et si NoTEDF n'existe pas alors indiquez l’erreur.
    // Application seulement si le client provenance de la DAIC (Pour le multidepartement, c'est la premiere entreprise du regroupement qui determine)
    private void UsedLinesHaveIGRF(List<DiagnosticResult> results)
    {
      // With no client, or another activity type, the check produces nothing, so the run reports
      // success.
      if (entrepriseClientManager.EntrepriseClient == null || entrepriseClientManager.EntrepriseClient.NatureActivites != Data.Entreprises.Clients.NatureActivites.Agricole) return;

      // Covers every line of the worksheet, not a selection. The query is lazy and runs once for
      // each loop below.
      IEnumerable<ISousLigne> lignes =
        from l in Chiffrier.Lignes from sl in l.SousLignes where LigneValide(sl.NoLigne) select sl;

      // Missing codes are reported first, then malformed ones. A sub-line can never be in both,
      // because the second loop requires a nonempty code.
      foreach (ISousLigne l in lignes)
        if (String.IsNullOrEmpty(l.NoTEDF) && l.Courant != Data.Types.Montant.Zero)
          results.Add(new DiagnosticResult(Result.Error, GroupName, l.NoSousLigneComplet, String.Format(DecriptionTEDFFail, l.Libelle, l.NoLigne)));

      foreach (ISousLigne l in lignes)
        if (l.Courant != Data.Types.Montant.Zero &&
                 !String.IsNullOrEmpty(l.NoTEDF) &&
                 !CodeValide(l.NoTEDF))
          results.Add(new DiagnosticResult(Result.Error, GroupName, l.NoSousLigneComplet, String.Format(DecriptionTEDFCode, l.Libelle, l.NoLigne)));
    }

    private bool LigneValide(string no)
    {
      return !CODES_EXCLUS.Contains(no);
    }

    /// <summary>
    /// Valid means exactly six ASCII digits '0' to '9'. Example: "123456" passes, while "12345" or
    /// "12a456" fail. Non-ASCII digits are rejected.
    /// </summary>
    private bool CodeValide(string no)
    {
      if (no.Length != 6)
        return false;

      foreach (char c in no)
      {
        if (c < 0x30 || c > 0x39)
          return false;
      }

      return true;
    }

    #endregion

    #region CONST
    private static readonly DiagnosticResult AllSuccess = new DiagnosticResult(Result.Success, GroupName, null, "Toutes les lignes utilisées ont un numéro TEDF");
    #endregion
  }
}
