/*
 * Checks the investment section of the chiffrier and reports the results. Three independent checks
 * write into a shared local list, in this order: costs against the sub-line's current value, use
 * of the section selected by SelectionActions, then taxed and carried-forward amounts against
 * their allowed limits. If no check reports anything, a single shared success result is added.
 * Otherwise every error and warning is passed on to the caller's list.
 */
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;


namespace ZENBELIO.Core.Diagnostics.Chiffrier
{
  public class ChiffrierPlacementsDiagnostics : ChiffrierDiagnostic
  {
    #region FIELDS
    private const string GroupName = "Chiffrier";
    /// <summary>
    /// Range selection covering every line number from 100000 to 199999, which is used by both the
    /// cost check and the limits check.
    /// </summary>
    private const string SelectionAllPlacements = "100000-199999";
    private const string SelectionParts = "155200";
    /// <summary>
    /// Selection string used by Section153000, both to pick the lines and as the key and line
    /// number shown in its error.
    /// </summary>
    private const string SelectionActions = "s153000";
    #endregion


    #region PROPERTIES
    #endregion


    #region CONST
    private const string DecriptionCoutChiffrierFail = "{0}: Le total des coûts des placements n'est pas égal à la valeur courante du chiffrier (Ligne {1})";

    private const string DescriptionImposeFedPartsFail = "{0}: Le total imposé au fédéral est supérieur au montant admissible. (Ligne {1})";
    private const string DescriptionImposeProvPartsFail = "{0}: Le total imposé au provincial est supérieur au montant admissible. (Ligne {1})";

    private const string DescriptionReportFedPartsFail = "{0}: Le total reporté au fédéral est supérieur au coût de fin d'exercice. (Ligne {1})";
    private const string DescriptionReportProvPartsFail = "{0}: Le total imposé au provincial est supérieur au coût de fin d'exercice. (Ligne {1})";

    private const string DescriptionReportLigne153100Fail = "Chiffrier: Ne plus utiliser la ligne 153100, elle n'est plus intégrée. La ligne 155500 la remplace. (Ligne {0})";
    #endregion


    #region CTOR
    internal ChiffrierPlacementsDiagnostics(IChiffrierProvider chiffrier)
      : base(chiffrier)
    {
    }
    #endregion


    #region INTERNAL OVERRIDE METHODS
    /// <summary>
    /// The checks write into a private list first, so that an empty list can be told apart from the
    /// caller's list, which may already hold results from other diagnostics.
    /// </summary>
    protected override void InternalRun(List<DiagnosticResult> results)
    {
      List<DiagnosticResult> res = new List<DiagnosticResult>();

      CoutVsChiffrier(res);
      Section153000(res);
      ImposeVSMaximum(res);

      if (res.Count == 0)
        results.Add(AllSuccess);
      else
        results.AddRange(res);
    }
    #endregion

    #region METHODS


    // Ce diagnostic indique s'il y a de la valeur à la ligne 153100, qui n'est plus utilisée puisqu'elle n'est plus intégrée dans le service en ligne de la FADQ.
    // Ils doivent utiliser la ligne 155500 à la place.
    // Sert autant pour le BIC que le TESA.
    private void Section153000(List<DiagnosticResult> results)
    {
      // Sums the current value of every line matched by the selection; a single Error is added for
      // the whole selection, not one per line.
      IEnumerable<ILigne> sousLignes = GetLignes(SelectionActions);

      Montant sousLigneCourant = Montant.Zero;

      foreach (ILigne l in sousLignes)
        sousLigneCourant += l.Courant;


      // A total of zero counts as unused, so a positive and a negative line that cancel each other
      // out, such as 50 and -50, raise no error.
      if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, GroupName, SelectionActions, string.Format(DescriptionReportLigne153100Fail, SelectionActions)));
    }


    private void CoutVsChiffrier(List<DiagnosticResult> results)
    {
      // Keeps only sub-lines whose Details collection is typed as one of five placement detail
      // types; sub-lines with any other detail type are not cost-checked.
      IEnumerable<ISousLigne> sousLignes = from sl in GetSousLignes(SelectionAllPlacements) where sl.Details is IDetails<DetailPlacement> || sl.Details is IDetails<DetailPlacementAvecCourtTerme> || sl.Details is IDetails<DetailPlacementAvecGainLatent> || sl.Details is IDetails<DetailPlacementParts> || sl.Details is IDetails<DetailPlacementAvecJusteValeur> select sl;

      foreach (ISousLigne sl in sousLignes)
      {
        // Cast<DetailPlacement> requires each kept detail type to be a DetailPlacement or to
        // derive from it, or the enumeration throws InvalidCastException. Example: details with
        // CoutAnC values of 100 and 250 total 350, so a Courant of 350 passes and a Courant of 340
        // reports an Error.
        Montant sousLigneCout = sl.Details.Cast<DetailPlacement>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAnC);

        if (sl.Courant != sousLigneCout) results.Add(new DiagnosticResult(Result.Error, GroupName, sl.NoSousLigneComplet, string.Format(DecriptionCoutChiffrierFail, sl.Libelle, sl.NoLigne)));
      }
    }

    /// <summary>
    /// Only sub-lines holding DetailPlacementParts details are checked against their federal and
    /// provincial limits.
    /// </summary>
    private void ImposeVSMaximum(List<DiagnosticResult> results)
    {
      IEnumerable<ISousLigne> sousLignes =
                from sl in GetSousLignes(SelectionAllPlacements) where sl.Details is IDetails<DetailPlacementParts>
                 select sl;

      foreach (ISousLigne sl in sousLignes)
      {
        // Each of the four checks ORs its test over all details of the sub-line, so a sub-line
        // gets at most one Warning per check, however many details fail. Once a detail is true,
        // the test is no longer called for the rest, although they are still enumerated.
        if (sl.Details.Cast<DetailPlacementParts>().Aggregate(false, (a, b) => a || b.DiagnosticImposeFed())) results.Add(new DiagnosticResult(Result.Warning, GroupName, sl.NoSousLigneComplet, string.Format(DescriptionImposeFedPartsFail, sl.Libelle, sl.NoLigne)));
        if (sl.Details.Cast<DetailPlacementParts>().Aggregate(false, (a, b) => a || b.DiagnosticImposeProv())) results.Add(new DiagnosticResult(Result.Warning, GroupName, sl.NoSousLigneComplet, string.Format(DescriptionImposeProvPartsFail, sl.Libelle, sl.NoLigne)));
        if (sl.Details.Cast<DetailPlacementParts>().Aggregate(false, (a, b) => a || b.DiagnosticReportFed())) results.Add(new DiagnosticResult(Result.Warning, GroupName, sl.NoSousLigneComplet, string.Format(DescriptionReportFedPartsFail, sl.Libelle, sl.NoLigne)));
        if (sl.Details.Cast<DetailPlacementParts>().Aggregate(false, (a, b) => a || b.DiagnosticReportProv())) results.Add(new DiagnosticResult(Result.Warning, GroupName, sl.NoSousLigneComplet, string.Format(DescriptionReportProvPartsFail, sl.Libelle, sl.NoLigne)));
      }
    }
    #endregion

    #region CONST
    /// <summary>
    /// A single static instance is shared by every run and every diagnostic object, so the same
    /// reference is added each time all checks pass.
    /// </summary>
    private static readonly DiagnosticResult AllSuccess = new DiagnosticResult(Result.Success, GroupName, null, "Les placements sont valides.");

    #endregion

  }
}
