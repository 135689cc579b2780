/*
 * Checks the chiffrier's stock lines and reports the results. ValeurVsChiffrier compares each
 * stock sub-line's current value with the total computed from its stock details. LignesObsoletes,
 * depending on the year the current period ends, flags stock and revenue lines or model-specific
 * sub-lines that carry a nonzero value. Both checks write into a local list. A shared success
 * result is added only when that list stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Types;


namespace ZENBELIO.Core.Diagnostics.Chiffrier
{
  public class ChiffrierStocksDiagnostics : ChiffrierDiagnostic
  {
    #region FIELDS
    /// <summary>
    /// Keeps its own copies of the manager and the provider, alongside the copies the base class
    /// already holds; the methods shown read the chiffrier and the client through the base
    /// properties.
    /// </summary>
    private readonly IEntrepriseClientManager _entrepriseClientManager;
    private readonly IChiffrierProvider _ChiffrierProvider;

    private const string _GROUP = "Chiffrier";

    /// <summary>
    /// Selection string used to gather every stock sub-line for the value check.
    /// </summary>
    private const string _SELECTION_ALL_STOCKS = "s140000";
    private const string LIGNE_STOCK_VENTE = "140200";
    private const string LIGNE_STOCK_ANIMAUX = "140600";

    /// <summary>
    /// Model identifiers are compared as strings against sl.Model.ModelID, and only on sub-lines
    /// where HasModel is true.
    /// </summary>
    private const string MODEL_FRAISE_STANDARD = "43";
    private const string LIGNE_FRAISES_REV = "420290";
    private const string LIGNE_FRAISES_STANDARD_REV = "420300";
    private const string MODEL_GAZON_PLAQUES = "45";
    private const string MODEL_CAPRINS = "10";
    private const string MODEL_DINDONS_1 = "16";
    private const string MODEL_DINDONS_2 = "17";
    private const string MODEL_OVINS_1 = "28";
    private const string MODEL_OVINS_2 = "29";
    private const string MODEL_PORCELETS = "33";


    #endregion

    #region PROPERTIES
    #endregion

    #region CONST
    /// <summary>
    /// Format placeholders: {0} is a label, {1} is a line reference, and, for the replacement
    /// message only, {2} is the replacing line.
    /// </summary>
    private const string _DECRIPTION_VALEUR_CHIFFRIER_FAIL = "{0} : La valeur totale du stock n'égale pas celle du chiffrier (Ligne {1})";
    private const string _DECRIPTION_FRAISES_STANDARD_FAIL = "{0} : Cette ligne ne doit pas être utilisée pour les années postérieures à 2015 (La financière agricole). (Ligne {1})";
    private const string _DECRIPTION_FADQ2017_FAIL = "{0} : Cette ligne n'est plus utilisée dans le nouveau service en ligne (La financière agricole). (Ligne {1})";
    private const string _DECRIPTION_NOUVELLE_LIGNE_FAIL = "{0} : Cette ligne (Ligne {1}) a été remplacée dans le nouveau service en ligne (La financière agricole) par : (Ligne {2})";
    #endregion

    #region CTOR
    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="_ChiffrierProvider">The chiffrier provider.</param>
    /// <param name="_entrepriseClientManager">The entreprise client manager.</param>
    /// <exception cref="ArgumentNullException">_Chiffrier</exception>
    internal ChiffrierStocksDiagnostics(IChiffrierProvider _ChiffrierProvider, IEntrepriseClientManager _entrepriseClientManager)
      : base(_ChiffrierProvider, _entrepriseClientManager)
    {
      this._entrepriseClientManager = _entrepriseClientManager;

      // The base constructor has already rejected a null provider; this check repeats that test
      // for the local field.
      if ((this._ChiffrierProvider = _ChiffrierProvider) == null)
      {
        throw new ArgumentNullException("_Chiffrier");
      }
    }
    #endregion

    #region INTERNAL OVERRIDE METHODS
    /// <summary>
    /// Values are collected privately so that a run with no findings can be turned into the single
    /// success result.
    /// </summary>
    protected override void InternalRun(List<DiagnosticResult> results)
    {
      List<DiagnosticResult> res = new List<DiagnosticResult>();

      ValeurVsChiffrier(res);
      LignesObsoletes(res);

      if (res.Count == 0) results.Add(_AllSuccess);
      else results.AddRange(res);
    }
    #endregion

    #region METHODS
    private void ValeurVsChiffrier(List<DiagnosticResult> _results)
    {
      IEnumerable<ISousLigne> sousLignes = GetSousLignes(_SELECTION_ALL_STOCKS);

      foreach (ISousLigne sl in sousLignes)
      {
        // For each detail, the expected value is BilanDebit plus VariationTotale.
        // Cast<DetailStock> throws if any detail under the selection is not a DetailStock.
        // Example: details of (1000, +200) and (500, -50) give 1650, and any other Courant reports
        // an Error for that sub-line.
        Montant sousLigneCourant = sl.Details.Cast<DetailStock>().Aggregate(Montant.Zero, (a, b) => a + b.BilanDebit + b.VariationTotale);

        if (sl.Courant != sousLigneCourant) _results.Add(new DiagnosticResult(Result.Error, _GROUP, sl.NoSousLigneComplet, String.Format(_DECRIPTION_VALEUR_CHIFFRIER_FAIL, sl.Libelle, sl.NoLigne)));
      }
    }

    private void LignesObsoletes(List<DiagnosticResult> results)
    {
      // Reads the end year of the current period through EntrepriseClient, so this check needs a
      // manager that holds a client. A year greater than 2015 means from 2016 onward.
      if (EntrepriseClient.Periodes.Courant.Fin.Year > 2015)
      {
        IEnumerable<ISousLigne> sousLignes = GetSousLignes(LIGNE_STOCK_VENTE);

        Montant sousLigneCourant = Montant.Zero;
        foreach (ISousLigne sl in sousLignes)
        {
          // Only sub-lines using the MODEL_FRAISE_STANDARD model contribute; values of other
          // models on the same line are ignored.
          if (sl.HasModel && sl.Model.ModelID == MODEL_FRAISE_STANDARD) sousLigneCourant += sl.Courant;
        }

        // One Error covers the whole line, not each sub-line, and a total that nets to zero, such
        // as 80 and -80, raises nothing.
        if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, _GROUP, LIGNE_STOCK_VENTE, String.Format(_DECRIPTION_FRAISES_STANDARD_FAIL, "Fraises standard", LIGNE_STOCK_VENTE)));


        sousLigneCourant = Montant.Zero;
        // The revenue checks use whole lines through GetLignes and sum their Courant without
        // filtering by model.
        IEnumerable<ILigne> sousLignesRev = GetLignes(LIGNE_FRAISES_REV);
        foreach (ILigne sl in sousLignesRev)
        {
          sousLigneCourant += sl.Courant;
        }
        if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, _GROUP, LIGNE_FRAISES_REV, String.Format(_DECRIPTION_FRAISES_STANDARD_FAIL, "Fraises standard", LIGNE_FRAISES_REV)));

        sousLigneCourant = Montant.Zero;
        sousLignesRev = GetLignes(LIGNE_FRAISES_STANDARD_REV);
        foreach (ILigne sl in sousLignesRev)
        {
          sousLigneCourant += sl.Courant;
        }
        if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, _GROUP, LIGNE_FRAISES_STANDARD_REV, String.Format(_DECRIPTION_FRAISES_STANDARD_FAIL, "Fraises standard", LIGNE_FRAISES_STANDARD_REV)));

      }


      // This block is independent of the one above, so for years 2017 and later both blocks run
      // and both sets of errors can appear.
      if (EntrepriseClient.Periodes.Courant.Fin.Year >= 2017)
      {
        IEnumerable<ISousLigne> sousLignes = GetSousLignes(LIGNE_STOCK_VENTE);

        Montant sousLigneCourant = Montant.Zero;
        foreach (ISousLigne sl in sousLignes)
        {
          if (sl.HasModel && sl.Model.ModelID == MODEL_GAZON_PLAQUES) sousLigneCourant += sl.Courant;
        }

        if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, _GROUP, LIGNE_STOCK_VENTE, String.Format(_DECRIPTION_FADQ2017_FAIL, "Gazon en plaques", LIGNE_STOCK_VENTE)));



        sousLigneCourant = Montant.Zero;
        // Each animal model re-queries the same line and sums only its own model, so each model
        // yields at most one Error keyed on LIGNE_STOCK_ANIMAUX. The specific sub-line is named
        // only in the message text.
        IEnumerable<ISousLigne> sousLignesAnimaux = GetSousLignes(LIGNE_STOCK_ANIMAUX);
        foreach (ISousLigne sl in sousLignesAnimaux)
        {
          if (sl.HasModel && sl.Model.ModelID == MODEL_CAPRINS) sousLigneCourant += sl.Courant;
        }
        if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, _GROUP, LIGNE_STOCK_ANIMAUX, String.Format(_DECRIPTION_FADQ2017_FAIL, "Caprins", "140600-10")));

        sousLigneCourant = Montant.Zero;
        sousLignesAnimaux = GetSousLignes(LIGNE_STOCK_ANIMAUX);
        foreach (ISousLigne sl in sousLignesAnimaux)
        {
          if (sl.HasModel && sl.Model.ModelID == MODEL_DINDONS_1) sousLigneCourant += sl.Courant;
        }
        // The replacement form of the message also names the sub-line that should now be used.
        if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, _GROUP, LIGNE_STOCK_ANIMAUX, String.Format(_DECRIPTION_NOUVELLE_LIGNE_FAIL, "Dindons (5.4-9.0 kg)", "140600-16", "140600-18")));


        sousLigneCourant = Montant.Zero;
        sousLignesAnimaux = GetSousLignes(LIGNE_STOCK_ANIMAUX);
        foreach (ISousLigne sl in sousLignesAnimaux)
        {
          if (sl.HasModel && sl.Model.ModelID == MODEL_DINDONS_2) sousLigneCourant += sl.Courant;
        }
        if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, _GROUP, LIGNE_STOCK_ANIMAUX, String.Format(_DECRIPTION_NOUVELLE_LIGNE_FAIL, "Dindons (moins de 5.4 kg)", "140600-17", "140600-18")));


        sousLigneCourant = Montant.Zero;
        sousLignesAnimaux = GetSousLignes(LIGNE_STOCK_ANIMAUX);
        foreach (ISousLigne sl in sousLignesAnimaux)
        {
          if (sl.HasModel && sl.Model.ModelID == MODEL_OVINS_1) sousLigneCourant += sl.Courant;
        }
        if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, _GROUP, LIGNE_STOCK_ANIMAUX, String.Format(_DECRIPTION_FADQ2017_FAIL, "Ovins (30 kg et plus)", "140600-28")));


        sousLigneCourant = Montant.Zero;
        sousLignesAnimaux = GetSousLignes(LIGNE_STOCK_ANIMAUX);
        foreach (ISousLigne sl in sousLignesAnimaux)
        {
          if (sl.HasModel && sl.Model.ModelID == MODEL_OVINS_2) sousLigneCourant += sl.Courant;
        }
        if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, _GROUP, LIGNE_STOCK_ANIMAUX, String.Format(_DECRIPTION_FADQ2017_FAIL, "Ovins (moins de 30 kg)", "140600-29")));


        sousLigneCourant = Montant.Zero;
        sousLignesAnimaux = GetSousLignes(LIGNE_STOCK_ANIMAUX);
        foreach (ISousLigne sl in sousLignesAnimaux)
        {
          if (sl.HasModel && sl.Model.ModelID == MODEL_PORCELETS) sousLigneCourant += sl.Courant;
        }
        if (sousLigneCourant != Montant.Zero) results.Add(new DiagnosticResult(Result.Error, _GROUP, LIGNE_STOCK_ANIMAUX, String.Format(_DECRIPTION_NOUVELLE_LIGNE_FAIL, "Porcelets (moins de 14 kg)", "140600-33", "140600-32")));
      }
    }
    #endregion

    #region CONST
    /// <summary>
    /// One static success result is shared by all instances and all runs.
    /// </summary>
    private static readonly DiagnosticResult _AllSuccess = new DiagnosticResult(Result.Success, _GROUP, null, "Les stocks sont valides.");
    #endregion
  }
}
