/*
 * Builds the formulas for a statement that works out, per depreciation category, the disposal
 * proceeds and FNACC amounts in federal and provincial columns, and then their difference as a
 * recapture or a deductible loss. The constructor creates a FormulasProvider, and Initialize fills
 * it section by section: Produits Disposition, FNACC, then Perte, whose cells read the two section
 * totals. Cells are looked up through the static Etat object once, during Initialize, and read
 * only inside the lambdas, so values are computed when the statement evaluates them. Etat and
 * Visibility are used directly during construction and must already be set; Fiscal is needed once
 * the category rows and amounts are evaluated.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using System;
using System.Collections.Generic;
using System.Linq;
using FormulasProvider = ZENBELIO.Documents.Etats.Formules.FormulasProvider;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal {
   public class Fisc_Recup_Amortissement_LocationFormulasProvider {
      private readonly FormulasProvider _provider;
      /// <summary>
      /// These static formula sets are shared by every instance and are read both during Initialize
      /// and later, whenever a formula runs.
      /// </summary>
      public static FiscalFormulas Fiscal { get; set; }
      public static ChiffrierFormulas Chiffrier { get; set; }
      public static EtatFormulas Etat { get; set; }
      public static ProprietairesFormulas Proprietaires { get; set; }
      public static VisibilityFormulas Visibility { get; set; }

      public Fisc_Recup_Amortissement_LocationFormulasProvider() {
         _provider = new FormulasProvider();
         Initialize();
      }
      /// <summary>
      /// Callers get the formulas only through this property; Initialize has already registered
      /// every row and cell by then.
      /// </summary>
      public FormulasProvider FormulasProvider { get { return _provider; } }

      private void Initialize() {
         // Header and Dollars are registered as fixed rows ahead of the sections.
         _provider.SetFixedRow("main.Header");
         _provider.SetFixedRow("main.Dollars");

         #region Produit de disposition
         { // Loading local variables to increase readability of the formulas
            var perteFed      = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte", "Federal");
            var perteProv     = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte", "Provincial");
            // The statement is active only while either loss cell is non-zero; for example,
            // federal 0 and provincial -500 activate it. Register and Unregister attach the
            // handler to both cells' ValueChanged, so activation is re-checked when either amount
            // changes.
            _provider.SetEtat(new Activated { Method = () => perteFed.GetValue<Montant>() != Montant.Zero || perteProv.GetValue<Montant>() != Montant.Zero, Register = (h) => { perteFed.ValueChanged += h; perteProv.ValueChanged += h; }, Unregister = (h) => { perteFed.ValueChanged -= h; perteProv.ValueChanged -= h; } }, null);
            // One TroisColonnesFormulas is built per included category, keyed by its Id. Its
            // Courant slot carries the federal proceeds and its Precedent slot the provincial
            // ones, so the column names do not mean current and previous here.
            var cs   = new ItemsMapper<CategorieAmortissement, TroisColonnesFormulas>(Categories,
                                    c => new TroisColonnesFormulas(c.Id) {
                                          Libelle       = () => c.Nom,
                                          Courant       = () => Fiscal.RecuperationProduitFederal(c, true),
                                          Precedent     = () => Fiscal.RecuperationProduitProvincial(c, true)
                                    });
            // The Categorie row repeats once for each mapped item, and each cell below pulls its
            // value from that row's item.
            _provider.SetRow("main.Produits Disposition.Categorie", new Items<TroisColonnesFormulas>(() =>  cs.GetItems()));
            _provider.SetCell("main.Produits Disposition.Categorie.Libelle",    new ValueApplicator<string,           TroisColonnesFormulas>(c => c.Libelle));
            _provider.SetCell("main.Produits Disposition.Categorie.Federal",    new ValueApplicator<Montant,          TroisColonnesFormulas>(c => c.Courant));
            _provider.SetCell("main.Produits Disposition.Categorie.Provincial", new ValueApplicator<Montant,          TroisColonnesFormulas>(c => c.Precedent));
         }

         // Three extra rows, indexed 1 to 3, sit beside the categories for amounts that are not
         // tied to a category.
         _provider.SetRow("main.Produits Disposition.Autre", new Items<int>(() => Enumerable.Range(start: 1, count: 3)));
         // Registering the cell with only a type gives it no formula, so its value comes from
         // entry rather than computation.
         _provider.SetCell<Montant>("main.Produits Disposition.Autre.Federal");
         _provider.SetCell<Montant>("main.Produits Disposition.Autre.Provincial");
         { // Loading local variables to increase readability of the formulas
            var categorie   = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.Produits Disposition", "Categorie", "Federal");
            var autre       = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.Produits Disposition", "Autre", "Federal");
            // The federal total adds every Categorie row's Federal value, then every Autre row's.
            // For example, categories at 1000 and 2000 plus one Autre row at 500 give 3500.
            _provider.SetCell("main.Produits Disposition.Total.Federal",    new Value<Montant>(() => categorie.GetValue(new Func<Montant, Montant, Montant>((m1, m2) => m1 + m2)) + autre.GetValue(new Func<Montant, Montant, Montant>((m1, m2) => m1 + m2))));
         }
         { // Loading local variables to increase readability of the formulas
            var categorie   = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.Produits Disposition", "Categorie", "Provincial");
            var autre       = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.Produits Disposition", "Autre", "Provincial");
            // Same sum as the federal total, over the Provincial column.
            _provider.SetCell("main.Produits Disposition.Total.Provincial", new Value<Montant>(() => categorie.GetValue(new Func<Montant, Montant, Montant>((m1, m2) => m1 + m2)) + autre.GetValue(new Func<Montant, Montant, Montant>((m1, m2) => m1 + m2))));
         }
         #endregion
         #region FNACC
         // Same layout as the proceeds section, but each category shows its FNACC amounts, federal
         // in Courant and provincial in Precedent.
         var reste   = new ItemsMapper<CategorieAmortissement, TroisColonnesFormulas>(Categories,
                                    c => new TroisColonnesFormulas(c.Id) {
                                          Libelle       = () => c.Nom,
                                          Courant       = () => Fiscal.RecuperationFNACCFederal(c, true),
                                          Precedent     = () => Fiscal.RecuperationFNACCProvincial(c, true)
                                    });
         _provider.SetRow("main.FNACC.Categorie", new Items<TroisColonnesFormulas>(() =>  reste.GetItems()));
         _provider.SetCell("main.FNACC.Categorie.Libelle",    new ValueApplicator<string,           TroisColonnesFormulas>(c => c.Libelle));
         _provider.SetCell("main.FNACC.Categorie.Federal",    new ValueApplicator<Montant,          TroisColonnesFormulas>(c => c.Courant));
         _provider.SetCell("main.FNACC.Categorie.Provincial", new ValueApplicator<Montant,          TroisColonnesFormulas>(c => c.Precedent));

         _provider.SetRow("main.FNACC.Autre", new Items<int>(() => Enumerable.Range(start: 1, count: 3)));
         _provider.SetCell<Montant>("main.FNACC.Autre.Federal");
         _provider.SetCell<Montant>("main.FNACC.Autre.Provincial");
         { // Loading local variables to increase readability of the formulas
            var categorie   = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.FNACC", "Categorie", "Federal");
            var autre       = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.FNACC", "Autre", "Federal");
            // The FNACC total is summed the same way as the proceeds total: all category rows,
            // then the three Autre rows.
            _provider.SetCell("main.FNACC.Total.Federal",    new Value<Montant>(() => categorie.GetValue(new Func<Montant, Montant, Montant>((m1, m2) => m1 + m2)) + autre.GetValue(new Func<Montant, Montant, Montant>((m1, m2) => m1 + m2))));
         }
         { // Loading local variables to increase readability of the formulas
            var categorie   = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.FNACC", "Categorie", "Provincial");
            var autre       = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.FNACC", "Autre", "Provincial");
            _provider.SetCell("main.FNACC.Total.Provincial", new Value<Montant>(() => categorie.GetValue(new Func<Montant, Montant, Montant>((m1, m2) => m1 + m2)) + autre.GetValue(new Func<Montant, Montant, Montant>((m1, m2) => m1 + m2))));
         }
         #endregion

         #region Perte
         { // Loading local variables to increase readability of the formulas
            var federal       = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte", "Federal");
            var provincial    = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte", "Provincial");
            // The label is chosen from the signs of the two loss amounts. Both at zero or above
            // gives the recapture text, and both at zero or below gives the deductible loss text.
            // Mixed signs give the combined text, for example federal 200 with provincial -50.
            // Both exactly zero fall into the first branch.
            _provider.SetCell("main.Perte.Libelle", new Value<string>(() => {
                  var f    = federal.GetValue<Montant>();
                  var p    = provincial.GetValue<Montant>();
                  return f >= Montant.Zero && p >= Montant.Zero ? "RÉCUPERATION D'AMORTISSEMENT" :
                         f <= Montant.Zero && p <= Montant.Zero ? "PERTE FINALE DÉDUCTIBLE" :
                                                                  "RÉCUPERATION D'AMORTISSEMENT (PERTE FINALE DÉDUCTIBLE)";
            }));
         }
         { // Loading local variables to increase readability of the formulas
            var produits      = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.Produits Disposition", "Total", "Federal");
            var fnacc         = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.FNACC", "Total", "Federal");
            // Federal loss is proceeds total minus FNACC total. For example, 3500 - 3000 = 500,
            // which is positive and so takes the recapture label.
            _provider.SetCell("main.Perte.Federal", new Value<Montant>(() => produits.GetValue<Montant>() - fnacc.GetValue<Montant>()));
         }
         { // Loading local variables to increase readability of the formulas
            var produits      = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.Produits Disposition", "Total", "Provincial");
            var fnacc         = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main.FNACC", "Total", "Provincial");
            // Provincial loss is the provincial proceeds total minus the provincial FNACC total,
            // the same difference as the federal cell.
            _provider.SetCell("main.Perte.Provincial", new Value<Montant>(() => produits.GetValue<Montant>() - fnacc.GetValue<Montant>()));
         }
         #endregion

         // Visibility
         var totalDispositions = Etat.GetRow(EtatTypes.Fisc_Recup_Amortissement_Location, "main.Produits Disposition", "Total");
         // The section header's visibility is passed through Visibility.Visible together with the
         // section's Total row, so the header follows that row rather than having a fixed state.
         _provider.SetRow("main.Produits Disposition.Header",
                                                     new Visibility(Visibility.Visible(VisibleState.Visible, totalDispositions)));
         var totalFNACC = Etat.GetRow(EtatTypes.Fisc_Recup_Amortissement_Location, "main.FNACC", "Total");
         // The FNACC header is set up the same way, with that section's Total row.
         _provider.SetRow(
               "main.FNACC.Header",
               new Visibility(Visibility.Visible(VisibleState.Visible, totalFNACC)));
      }

      /// <summary>
      /// Only categories returned by Fiscal.GetCategories whose Id appears in IncludedCategoriesIds
      /// are kept, in the order GetCategories yields them. Both mappers take this method, so the
      /// two sections list the same categories.
      /// </summary>
      private static IEnumerable<CategorieAmortissement> Categories() {
         return Fiscal.GetCategories().Where(c => IncludedCategoriesIds.Contains(c.Id));
      }

      #region IncludedCategoriesIds
      /// <summary>
      /// Ids are matched as exact strings with Contains, so a category whose Id is written
      /// differently, such as "01", is not kept.
      /// </summary>
      private static readonly string[] IncludedCategoriesIds = new [] {
            "1",
            "3",
            "6",
            "8",
            "10",
            "12",
            "17",
      };
      #endregion
   }
}
