/*
 * Builds the formulas for the lease-purchase obligations note and registers them on one
 * FormulasProvider as cell, row and visibility formulas. The constructor runs Initialize at once,
 * and Initialize reads the static Etat, Annees, Chiffrier and Visibility sources, so these must be
 * assigned before any instance is created; Orders and Entreprise are read only later, when
 * formulas are evaluated. The obligations table lists the chiffrier sub-lines of the obligation
 * accounts and adds accessory fees to reach a subtotal. It then adds the current-maturity account
 * to give the total. The payments table builds six Portion rows, years one to five and "Autre",
 * from DetailObligation entries, then subtracts their interest from the sum.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Update;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
  public class NC_Obligations_Contrats_Location_AcquisitionFormulasProvider
  {
    #region Champs privés

    /// <summary>
    /// Comma-separated account numbers handed as one selection to Chiffrier.Handler and
    /// Chiffrier.GetLignes; the same list feeds both the obligation item rows and every Portion.
    /// </summary>
    const string Obligations = "249100,249300,249500,249700";
    /// <summary>
    /// Accessory-fee accounts, read only as a whole through Courant and Comparatif, never listed
    /// line by line.
    /// </summary>
    const string FraisAccessoires = "249110,249310,249510";
    /// <summary>
    /// Single account whose balance fills the Echeant row and also decides whether the payment
    /// schedule is shown at all.
    /// </summary>
    const string ObligationsCt = "249900";

    /// <summary>
    /// Receives every registration made in Initialize and is exposed unchanged through
    /// FormulasProvider.
    /// </summary>
    readonly FormulasProvider provider;

    #endregion

    #region Propriétés publiques

    /// <summary>
    /// Shared by every instance, so assigning a new source affects formulas created afterwards and
    /// any existing lambdas that dereference the property when they run.
    /// </summary>
    public static AnneesFormulas Annees { get; set; }
    public static Formulas.ChiffrierFormulas Chiffrier { get; set; }
    public static EtatFormulas Etat { get; set; }
    public static EntrepriseFormulas Entreprise { get; set; }
    public static OrderFormulas Orders { get; set; }
    public static VisibilityFormulas Visibility { get; set; }

    public FormulasProvider FormulasProvider => this.provider;

    #endregion

    #region Construction

    public NC_Obligations_Contrats_Location_AcquisitionFormulasProvider()
    {
      // The provider must exist before Initialize, because every step there calls SetCell or
      // SetRow on it.
      this.provider = new FormulasProvider();

      this.Initialize();
    }

    #endregion

    #region Méthodes privées

    private void Initialize()
    {
      // The note's activation follows the title checkbox; Register and Unregister attach the
      // provider's handler to ValueChanged so it can re-evaluate when the box is toggled.
      var ctActived = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main", "Titre", "CheckBox");
      this.provider.SetEtat(new Activated()
      {
        Method = () => ctActived.GetValue<bool>(),
        Register = h => ctActived.ValueChanged += h,
        Unregister = h => ctActived.ValueChanged -= h
      });

      // The note number is looked up through Orders at evaluation time, so a renumbering is picked
      // up without rebuilding.
      this.provider.SetCell("Main.Titre.NoNote", new Value<string>() { Method = () => Orders.GetNoteNumberWithDot(NoteTypes.NC_Obligations_Contrats_Location_Acquisition) });

      // AnneeCourante is bound as a method group here, so Annees must already be non-null when the
      // constructor runs.
      this.provider.SetCell("Main.Obligations.Periode.Courant", new Value<string>() { Method = Annees.AnneeCourante });
      this.provider.SetCell("Main.Obligations.Periode.Precedent", new Value<string>() { Method = Annees.AnneePrecedente });

      // One row per sub-line of the obligation accounts. The handler is fetched again through
      // Chiffrier.Handler(Obligations) on every register and unregister.
      this.provider.SetRow("Main.Obligations.Item",
        new Items<ISousLigne>
        {
          Method = LignesObligations,
          Register = h => Chiffrier.Handler(Obligations).LignesChanged += h,
          Unregister = h => Chiffrier.Handler(Obligations).LignesChanged -= h
        });
      this.provider.SetCell("Main.Obligations.Item.Libelle", new ValueApplicator<string, ISousLigne>
      {
        Method = GetDescriptionObligation
      });
      this.provider.SetCell("Main.Obligations.Item.Courant", new ValueApplicator<Montant, ISousLigne>
      {
        Method = Chiffrier.CourantFormula
      });
      this.provider.SetCell("Main.Obligations.Item.Precedent", new ValueApplicator<Montant, ISousLigne>
      {
        Method = Chiffrier.ComparatifFormula
      });

      // GetCellValue combines the Courant cells of all Item rows with the (a, b) => a + b
      // aggregator, so this row is the sum of the listed obligations.
      this.provider.SetCell("Main.Obligations.Paiements minimum.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Item", "Courant", (a, b) => a + b)));
      this.provider.SetCell("Main.Obligations.Paiements minimum.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Item", "Precedent", (a, b) => a + b)));
      this.provider.SetCell("Main.Obligations.Frais accessoires.Courant", new Value<Montant>() { Method = () => Chiffrier.Courant(FraisAccessoires) });
      this.provider.SetCell("Main.Obligations.Frais accessoires.Precedent", new Value<Montant>() { Method = () => Chiffrier.Comparatif(FraisAccessoires) });

      // These cell handles are fetched after their formulas are set and are only read inside the
      // Sous Total lambdas, so each evaluation uses the current values.
      var paiementMinCourant = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Paiements minimum", "Courant");
      var paiementMinPrecedent = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Paiements minimum", "Precedent");
      var fraisCourant = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Frais accessoires", "Courant");
      var fraisPrecedent = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Frais accessoires", "Precedent");

      // Example: Paiements minimum 10,000 plus Frais accessoires 500 gives a Sous Total of 10,500.
      this.provider.SetCell("Main.Obligations.Sous Total.Courant", new Value<Montant> { Method = () => paiementMinCourant.GetValue<Montant>() + fraisCourant.GetValue<Montant>() });
      this.provider.SetCell("Main.Obligations.Sous Total.Precedent", new Value<Montant> { Method = () => paiementMinPrecedent.GetValue<Montant>() + fraisPrecedent.GetValue<Montant>() });

      // Subtotal visibility is derived from the Paiements minimum and Frais accessoires rows.
      this.provider.SetRow("Main.Obligations.Sous Total", new Visibility(
        Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Paiements minimum"),
        Etat.GetRow(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Frais accessoires"))
      ));
      // The spacer row follows the visibility of the Sous Total row.
      this.provider.SetRow("Main.Obligations.Espace Sous Total", new Visibility(
        Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Sous Total"))
      ));

      this.provider.SetCell("Main.Obligations.Echeant.Courant", new Value<Montant>(Chiffrier.CourantFormula($"{ObligationsCt}")));
      this.provider.SetCell("Main.Obligations.Echeant.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula($"{ObligationsCt}")));

      var sousTotalCourant = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Sous Total", "Courant");
      var sousTotalPrecedent = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Sous Total", "Precedent");
      var ctCourant = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Echeant", "Courant");
      var ctPrecedent = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Obligations", "Echeant", "Precedent");
      // The Total row is pinned visible, whatever its value.
      this.provider.SetRow("Main.Obligations.Total", new Visibility(Visibility.FixedState(VisibleState.Visible)));
      // Example: a Sous Total of 10,500 plus an Echeant of 2,000 gives a Total of 12,500.
      this.provider.SetCell("Main.Obligations.Total.Courant", new Value<Montant> { Method = () => sousTotalCourant.GetValue<Montant>() + ctCourant.GetValue<Montant>() });
      this.provider.SetCell("Main.Obligations.Total.Precedent", new Value<Montant> { Method = () => sousTotalPrecedent.GetValue<Montant>() + ctPrecedent.GetValue<Montant>() });

      // paiements

      var items = GetLignesPaiements();
      // A payment row is hidden when its own amount is zero or when the current Echeant amount is
      // zero, so a zero current maturity hides the whole schedule.
      var itemsVisibility = new Visibility<DeuxColonnesFormulas>(new VisibilityFormula<DeuxColonnesFormulas>((r, i) => i.Montant() == Montant.Zero || ctCourant.GetValue<Montant>() == Montant.Zero ? VisibleState.Hidden : VisibleState.Visible));
      // The header and the explanatory text row appear or hide together with the payment Item
      // rows.
      this.provider.SetRow("Main.Paiements.Header", new Visibility(Visibility.Visible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Paiements", "Item"))));
      this.provider.SetRow("Main.Texte paiements minimums", new Visibility(Visibility.Visible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Paiements", "Item"))));
      // Payment rows are rebuilt on the same LignesChanged event as the obligation items, since
      // both read the Obligations accounts.
      this.provider.SetRow("Main.Paiements.Item",
        itemsVisibility,
        new Items<DeuxColonnesFormulas>
        {
          Method = items.GetItems,
          Register = h => Chiffrier.Handler(Obligations).LignesChanged += h,
          Unregister = h => Chiffrier.Handler(Obligations).LignesChanged -= h
        });
      this.provider.SetCell<string, DeuxColonnesFormulas>("Main.Paiements.Item.Libelle", new ValueApplicator<string, DeuxColonnesFormulas>
      {
        Method = f => f.Libelle
      });
      this.provider.SetCell<Montant, DeuxColonnesFormulas>("Main.Paiements.Item.Montant", new ValueApplicator<Montant, DeuxColonnesFormulas>
      {
        Method = f => f.Montant
      });
      // Single handle over the Montant cells of all payment rows; the aggregator passed to
      // GetValue adds them up.
      var portionMontants = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Paiements", "Item", "Montant");
      this.provider.SetCell("Main.Paiements.Sous Total.Montant", new Value<Montant>
      {
        Method = () => portionMontants.GetValue<Montant>((a, b) => a + b)
      });
      // Interest is summed over six Portion objects freshly created by GetPortions on each
      // evaluation, not read from the displayed rows.
      this.provider.SetCell("Main.Paiements.Interets.Montant", new Value<Montant>
      {
        Method = () => GetPortions().Aggregate(Montant.Zero, (a, b) => a+ b.Interet)
      });
      var portionSousTotal = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Paiements", "Sous Total", "Montant");
      var portionInterets = Etat.GetCell(NoteTypes.NC_Obligations_Contrats_Location_Acquisition, "Main.Paiements", "Interets", "Montant");
      // Example: payments of 12,000 less interest of 1,500 gives 10,500.
      this.provider.SetCell("Main.Paiements.Total.Montant", new Value<Montant>
      {
        Method = () => portionSousTotal.GetValue<Montant>() - portionInterets.GetValue<Montant>()
      });
    }

    static IEnumerable<ISousLigne> LignesObligations()
    {
      // Flattens the sub-lines of all obligation accounts and sorts them by current amount,
      // largest first, breaking ties by comparative amount.
      return Chiffrier.GetLignes(Obligations).SelectMany(l => l.SousLignes).OrderByDescending(l => l.Courant).ThenByDescending(l => l.Comparatif);
    }

    /// <summary>
    /// Returns a deferred formula, so the sub-line's Details are inspected again on each
    /// evaluation.
    /// </summary>
    static AppliedValueFormula<string> GetDescriptionObligation(ISousLigne sousLigne)
    {
      return new AppliedValueFormula<string>(() =>
      {
        var detailsObligation = sousLigne.Details.Where(d => d is DetailObligation);
        var countDetailsObligation = detailsObligation.Count();
        if (countDetailsObligation == 0)
        {
          // With no DetailObligation, the sub-line's own label is used, preceded by a line break.
          return Environment.NewLine + sousLigne.Libelle;
        }
        else
        {
          // Only the first DetailObligation's description is used when several are attached.
          var description = detailsObligation.Cast<DetailObligation>().First().Description;
          if (string.IsNullOrEmpty(description))
          {
            // An empty or null description falls back to the sub-line label, and in this branch no
            // line break is added.
            return sousLigne.Libelle;
          }
          else
          {
            return Environment.NewLine + description;
          }
        }
      });
    }

    static ItemsMapper<Portion, DeuxColonnesFormulas> GetLignesPaiements()
    {
      // Sorted portions are mapped to two-column rows keyed by Plus as text ("1" to "6"); Plus 6
      // is labelled "Autre", and the others show their year followed by " :".
      return new ItemsMapper<Portion, DeuxColonnesFormulas>(
        new ItemsSorter<Portion>(
          new GetItemsFunction<Portion>(GetPortions)
          ).GetItems,
        i => new DeuxColonnesFormulas(i.Plus.ToString())
        {
          Libelle = () => i.Plus == 6 ? "Autre" : i.Annee + " :",
          Montant = () => i.Montant
        });
    }

    static IEnumerable<Portion> GetPortions()
    {
      // Six portions are built on each call, all over the same Obligations accounts; any other
      // Plus value would throw in the Portion constructor.
      var items = new List<Portion>();

      items.Add(new Portion(1, Obligations));
      items.Add(new Portion(2, Obligations));
      items.Add(new Portion(3, Obligations));
      items.Add(new Portion(4, Obligations));
      items.Add(new Portion(5, Obligations));
      items.Add(new Portion(6, Obligations));

      return items;
    }

    #endregion

    #region Portion
    /// <summary>
    /// One future-year slice of the obligation schedule, totalled from every DetailObligation under
    /// the selected accounts.
    /// </summary>
    class Portion
    {
      readonly int plus;
      readonly string[] selectionStr;
      readonly Func<string> anneeFct;
      /// <summary>
      /// Both aggregators are chosen once in the constructor from plus, so Montant and Interet read
      /// the matching CT1 to CT5 or CTAutre fields.
      /// </summary>
      readonly Func<Montant, DetailObligation, Montant> montantAggregator;
      readonly Func<Montant, DetailObligation, Montant> interetAggregator;

      public int Plus => plus;
      public string Annee => anneeFct();
      /// <summary>
      /// Walks the chiffrier again on every read; nothing is cached.
      /// </summary>
      public Montant Montant => GetLignes().Aggregate(Montant.Zero, montantAggregator);
      public Montant Interet => GetLignes().Aggregate(Montant.Zero, interetAggregator);

      #region Aggragators
      /// <summary>
      /// Years 1 to 5 read the capital portion straight from DetailObligation. Each amount is
      /// capital plus interest.
      /// </summary>
      static readonly Func<Montant, DetailObligation, Montant> Plus1 = (m, d) => m + d.CapitalPortionCT1 + d.InteretPortionCT1;
      static readonly Func<Montant, DetailObligation, Montant> Plus2 = (m, d) => m + d.CapitalPortionCT2 + d.InteretPortionCT2;
      static readonly Func<Montant, DetailObligation, Montant> Plus3 = (m, d) => m + d.CapitalPortionCT3 + d.InteretPortionCT3;
      static readonly Func<Montant, DetailObligation, Montant> Plus4 = (m, d) => m + d.CapitalPortionCT4 + d.InteretPortionCT4;
      static readonly Func<Montant, DetailObligation, Montant> Plus5 = (m, d) => m + d.CapitalPortionCT5 + d.InteretPortionCT5;
      static readonly Func<Montant, DetailObligation, Montant> Autre = (m, d) => m + d.CapitalPortionCTAutre + d.InteretPortionCTAutre;
      /// <summary>
      /// Interest-only counterparts, used for the Interets row that is subtracted from the payment
      /// total.
      /// </summary>
      static readonly Func<Montant, DetailObligation, Montant> InteretPlus1 = (m, d) => m + d.InteretPortionCT1;
      static readonly Func<Montant, DetailObligation, Montant> InteretPlus2 = (m, d) => m + d.InteretPortionCT2;
      static readonly Func<Montant, DetailObligation, Montant> InteretPlus3 = (m, d) => m + d.InteretPortionCT3;
      static readonly Func<Montant, DetailObligation, Montant> InteretPlus4 = (m, d) => m + d.InteretPortionCT4;
      static readonly Func<Montant, DetailObligation, Montant> InteretPlus5 = (m, d) => m + d.InteretPortionCT5;
      static readonly Func<Montant, DetailObligation, Montant> InteretAutre = (m, d) => m + d.InteretPortionCTAutre;
      #endregion

      public Portion(int plus, params string[] selectionStr)
      {
        this.plus = plus;
        this.selectionStr = selectionStr;

        // Example: with the current period ending in year N, plus 3 yields N + 3. Entreprise is
        // read only when Annee is requested.
        this.anneeFct = () =>
        {
          var date = Entreprise.Periodes.Courant.Fin;
          date = date.AddYears(this.plus);
          return date.Year.ToString();
        };

        switch (this.plus)
        {
          case 1:
            this.montantAggregator = Plus1;
            this.interetAggregator = InteretPlus1;
            break;
          case 2:
            this.montantAggregator = Plus2;
            this.interetAggregator = InteretPlus2;
            break;
          case 3:
            this.montantAggregator = Plus3;
            this.interetAggregator = InteretPlus3;
            break;
          case 4:
            this.montantAggregator = Plus4;
            this.interetAggregator = InteretPlus4;
            break;
          case 5:
            this.montantAggregator = Plus5;
            this.interetAggregator = InteretPlus5;
            break;
          case 6:
            this.montantAggregator = Autre;
            this.interetAggregator = InteretAutre;
            break;
          default:
            // Any plus outside 1 to 6 is rejected, so no Portion exists without aggregators.
            throw new ArgumentException($"la portion {plus}n'est pas possible");
        }
      }

      private IEnumerable<DetailObligation> GetLignes()
      {
        // Collects every DetailObligation across all sub-lines of the selected accounts; other
        // detail types are filtered out before the cast.
        return Chiffrier.GetLignes(this.selectionStr)
                        .SelectMany(l => l.SousLignes)
                        .SelectMany(sl => sl.Details)
                        .Where(d => d is DetailObligation)
                        .Cast<DetailObligation>();
      }
    }
    #endregion
  }
}
