/*
 * Builds the formula set for the Fisc_Disposition_Auto statement: the constructor creates a
 * FormulasProvider and Initialize registers every row, cell, label and visibility rule on it.
 * Values start from the first ImmoFiscaleAuto in the federal and provincial asset lists, which
 * feed the Categorie rows of "Produits Disposition" and "FNACC". Each of those is added to a
 * single "Autre" row to form a total, and the proceeds total minus the FNACC total gives the
 * "Recuperation" amount. That amount is then split into a non-taxable part (PNA class) and a
 * taxable remainder. Cells refer to each other through handles taken from the static Etat, and the
 * statement is active only while a taxable amount is nonzero.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Dao;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Chiffrier.Fiscal;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal
{
    /// <summary>
    /// Exposes the configured provider after construction; nothing is added to it once the
    /// constructor returns.
    /// </summary>
    public class Fisc_Disposition_AutoFormulasProvider
    {
        /// <summary>
        /// Created once in the constructor and filled by Initialize; the FormulasProvider property
        /// hands out this same instance.
        /// </summary>
        private readonly FormulasProvider _provider;

        /// <summary>
        /// Passed to Chiffrier.LibelleFormula so that the Categorie label of both the proceeds and
        /// FNACC sections comes from the same source.
        /// </summary>
        private const string Automobile = "177500";

        /// <summary>
        /// Passed to Fiscal.GetCategorie at the start of Initialize, together with Categorie101.
        /// </summary>
        private const string Categorie10 = "10";
        private const string Categorie101 = "10,1";

        /// <summary>
        /// These static formula services are shared by every instance and are dereferenced inside
        /// Initialize, so they must be assigned before the constructor runs or construction fails
        /// with a null reference.
        /// </summary>
        public static FiscalFormulas Fiscal { get; set; }

        public static ChiffrierFormulas Chiffrier { get; set; }

        public static EtatFormulas Etat { get; set; }

        public static ProprietairesFormulas Proprietaires { get; set; }

        public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// The provider must exist before Initialize is called, because every registration in
        /// Initialize writes into _provider.
        /// </summary>
        public Fisc_Disposition_AutoFormulasProvider()
        {
            _provider = new FormulasProvider();
            Initialize();
        }

        public FormulasProvider FormulasProvider {
            get { return _provider;}
        }

        /// <summary>
        /// Registration order does not matter for cell references: handles from Etat.GetCell are
        /// captured by the lambdas and only read when a formula is evaluated, so a formula may
        /// refer to a cell whose formula is set further down.
        /// </summary>
        private void Initialize()
        {
            // Header and dollar rows are registered as fixed rows, unlike the computed and
            // visibility-driven rows below.
            _provider.SetFixedRow("main.Header");
            _provider.SetFixedRow("main.Dollars");

            // Handles on the taxable amount cells, whose formulas are set near the end of this
            // method; they drive the activation rule.
            var recupFed = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main", "Recuperation Imposable", "Federal");
            var recupProv = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main", "Recuperation Imposable", "Provincial");
            // The statement counts as active when either taxable amount is nonzero, positive or
            // negative. Register and Unregister attach the handler to both cells' ValueChanged
            // events so the state is re-evaluated whenever either amount changes. For a PNA
            // vehicle the taxable cells compute to zero, so the statement stays inactive in that
            // column.
            _provider.SetEtat(new Activated
                                  {
                                      Method = () => recupFed.GetValue<Montant>() != Montant.Zero || recupProv.GetValue<Montant>() != Montant.Zero,
                                      Register = h => { recupFed.ValueChanged += h; recupProv.ValueChanged += h; },
                                      Unregister = h => { recupFed.ValueChanged -= h; recupProv.ValueChanged -= h; }
                                  });

            Fiscal.GetCategorie(Categorie10);
            Fiscal.GetCategorie(Categorie101);
            // Label and amount of the category line of proceeds; the Federal and Provincial cells
            // follow identical rules but read different asset lists.
            _provider.SetCell("main.Produits Disposition.Categorie.Libelle", new Value<string>(Chiffrier.LibelleFormula(Automobile)));
            _provider.SetCell("main.Produits Disposition.Categorie.Federal",
                              new Value<Montant>
                                  {
                                      Method = () =>
                                                   {
                                                       
                                                       // This federal proceeds cell reads the federal
                                                       // asset list, as the federal UCC cell below does.
                                                       var item = Fiscal.GetImmosFederales(false).FirstOrDefault(i => i is ImmoFiscaleAuto);
                                                       if (item == null) return Montant.Zero;

                                                       // When the vehicle has a current-year cost (CoutAnC)
                                                       // and its class is not PNA, the category line
                                                       // contributes zero proceeds, so only the "Autre" row
                                                       // feeds the total; without a vehicle it is zero.
                                                       if (item.CoutAnC != Montant.Zero && !item.Categorie.PNA)
                                                       {
                                                           return Montant.Zero;    
                                                       }

                                                       else
                                                       {
                                                       // Sums CoutAnP over the vehicle's accounting
                                                       // details. Each detail is cast to
                                                       // DetailImmobilisation and added into an accumulator
                                                       // that starts at Montant.Zero.
                                                       var disposition =
                                                           item.Comptable.Details.Select(d => d as DetailImmobilisation).Aggregate(Montant.Zero,
                                                                                                                       (acc, d) => acc + d.CoutAnP);

                                                       // Sums the Disposition amounts of the same details
                                                       // in the same way.
                                                       var totalDisposition = 
                                                           item.Comptable.Details.Select(d => d as DetailImmobilisation).Aggregate(Montant.Zero,
                                                                                                                       (acc, d) => acc + d.Disposition);

                                                       // Proceeds are capped at the summed CoutAnP. For
                                                       // example, CoutAnP totals of 30,000 and Disposition
                                                       // totals of 35,000 give 30,000, while Disposition
                                                       // totals of 12,000 give 12,000.
                                                       return ((Montant) Math.Min(disposition.Value, totalDisposition.Value));
                                                       }
                                                       
                                                   }
                                  });
            // Provincial counterpart of the proceeds cell: same guards and same min(CoutAnP,
            // Disposition) rule, but the vehicle comes from the provincial asset list.
            _provider.SetCell("main.Produits Disposition.Categorie.Provincial",
                              new Value<Montant>
                                  {
                                      Method = () =>
                                                   {
                                                       
                                                       // Only the first ImmoFiscaleAuto is used; any
                                                       // further vehicle in the list has no effect on this
                                                       // cell.
                                                       var item = Fiscal.GetImmosProvinciales(false).FirstOrDefault(i => i is ImmoFiscaleAuto);
                                                       if (item == null) return Montant.Zero;

                                                       // Same rule as the federal cell: a current-year cost
                                                       // on a non-PNA class zeroes the category proceeds.
                                                       if (item.CoutAnC != Montant.Zero && !item.Categorie.PNA)
                                                       {
                                                           return Montant.Zero;    
                                                       }

                                                       else
                                                       {
                                                       var disposition =
                                                           item.Comptable.Details.Select(d => d as DetailImmobilisation).Aggregate(Montant.Zero,
                                                                                                                       (acc, d) => acc + d.CoutAnP);

                                                       var totalDisposition =
                                                           item.Comptable.Details.Select(d => d as DetailImmobilisation).Aggregate(Montant.Zero,
                                                                                                                       (acc, d) => acc + d.Disposition);

                                                       // The Math.Min result is cast back to Montant, so
                                                       // the cell always holds a Montant whichever side is
                                                       // smaller.
                                                       return ((Montant) Math.Min(disposition.Value, totalDisposition.Value));
                                                       }
                                                       
                                                   }
                                  });      

            // Autres
            _provider.SetRow("main.Produits Disposition.Autre",
                             new Items<int>
                             {
                                 Method = () => Enumerable.Range(1, 1)
                             });
            // The single "Autre" row created just above gets Federal and Provincial cells
            // registered without a formula, unlike the Categorie cells.
            _provider.SetCell<Montant>("main.Produits Disposition.Autre.Federal");
            _provider.SetCell<Montant>("main.Produits Disposition.Autre.Provincial");
            
            // Totaux
            var categorie = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.Produits Disposition", "Categorie", "Federal");
            // Handles on the category and "Autre" federal cells, read together by the total below.
            var autre = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.Produits Disposition", "Autre", "Federal");
            // Each GetValue call is given an addition combiner, so if a row yields several
            // instances their values are summed before the two rows are added. For example, a
            // category of 12,000 and an "Autre" of 500 give a total of 12,500.
            _provider.SetCell("main.Produits Disposition.Total.Federal",
                              new Value<Montant>
                              {
                                  Method = () => categorie.GetValue<Montant>((m1, m2) => m1 + m2) + autre.GetValue<Montant>((m1, m2) => m1 + m2)
                              });
            var categorieProv = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.Produits Disposition", "Categorie", "Provincial");
            var autreProv = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.Produits Disposition", "Autre", "Provincial");
            // Provincial proceeds total, built exactly like the federal one from the provincial
            // category and "Autre" cells.
            _provider.SetCell("main.Produits Disposition.Total.Provincial",
                              new Value<Montant>
                              {
                                  Method = () => categorieProv.GetValue<Montant>((m1, m2) => m1 + m2) + autreProv.GetValue<Montant>((m1, m2) => m1 + m2)
                              });  

            // Category line of the FNACC section, labelled from the same source as the proceeds
            // category line.
            _provider.SetCell("main.FNACC.Categorie.Libelle", new Value<string>(Chiffrier.LibelleFormula(Automobile)));
            // Federal FNACC for the vehicle, wrapped in AppliedValueFormula like the Recuperation
            // cells further down.
            _provider.SetCell("main.FNACC.Categorie.Federal",
                              new Value<Montant>(new AppliedValueFormula<Montant>(() =>
                                                                                      {
                                                                                      // Uses the same vehicle lookup as the federal
                                                                                      // proceeds cell, so both category lines always
                                                                                      // describe the same asset.
                                                                                      var item = Fiscal.GetImmosFederales(false).FirstOrDefault(i => i is ImmoFiscaleAuto);
                                                                                      if (item == null) return Montant.Zero;

                                                                                      // Same rule as the proceeds lines: a current-year
                                                                                      // cost on a non-PNA class zeroes this line, which
                                                                                      // leaves only the "Autre" row in the FNACC total.
                                                                                      if (item.CoutAnC != Montant.Zero && !item.Categorie.PNA)
                                                                                      {
                                                                                          return Montant.Zero;    
                                                                                      }

                                                                                      else
                                                                                      {
                                                                                         // FNACC is the disposition cost plus the PNA
                                                                                         // disposition cost minus the prior-year depreciation
                                                                                         // balance. For example, 30,000 + 0 − 18,000 gives
                                                                                         // 12,000.
                                                                                         return (item.CoutDisposition +
                                                                                                 item.CoutDispositionPNA -
                                                                                                 item.AmmSoldeAnP);    
                                                                                      }
                                                                                      
                                                                                      })));
            // Provincial FNACC, computed like the federal cell but from the provincial asset list.
            _provider.SetCell("main.FNACC.Categorie.Provincial",
                              new Value<Montant>(new AppliedValueFormula<Montant>(() =>
                                                                                      {
                                                                                      var item = Fiscal.GetImmosProvinciales(false).FirstOrDefault(i => i is ImmoFiscaleAuto);
                                                                                      if (item == null) return Montant.Zero;

                                                                                      if (item.CoutAnC != Montant.Zero && !item.Categorie.PNA)
                                                                                      {
                                                                                          return Montant.Zero;    
                                                                                      }

                                                                                      else
                                                                                      {
                                                                                         // Same arithmetic as the federal cell; a negative
                                                                                         // result is kept as is, which pushes the
                                                                                         // Recuperation amount up.
                                                                                         return (item.CoutDisposition +
                                                                                                 item.CoutDispositionPNA -
                                                                                                 item.AmmSoldeAnP);    
                                                                                      }
                                                                                      
                                                                                      })));

            // Autres
            _provider.SetRow("main.FNACC.Autre",
                             new Items<int>
                             {
                                 Method = () => Enumerable.Range(1, 1)
                             });

            // Free "Autre" amounts for FNACC, registered without a formula like the proceeds
            // "Autre" cells.
            _provider.SetCell<Montant>("main.FNACC.Autre.Federal");
            _provider.SetCell<Montant>("main.FNACC.Autre.Provincial");

            // Totaux
            var fnaccCategorie = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.FNACC", "Categorie", "Federal");
            var fnaccAutre = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.FNACC", "Autre", "Federal");
            // FNACC federal total: category plus "Autre", each summed over its row instances with
            // the addition combiner.
            _provider.SetCell("main.FNACC.Total.Federal",
                              new Value<Montant>
                              {
                                  Method = () => fnaccCategorie.GetValue<Montant>((m1, m2) => m1 + m2) + fnaccAutre.GetValue<Montant>((m1, m2) => m1 + m2)
                              });
            var fnaccCategorieProv = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.FNACC", "Categorie", "Provincial");
            var fnaccAutreProv = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.FNACC", "Autre", "Provincial");
            // Provincial FNACC total, built the same way from the provincial cells.
            _provider.SetCell("main.FNACC.Total.Provincial",
                              new Value<Montant>
                              {
                                  Method = () => fnaccCategorieProv.GetValue<Montant>((m1, m2) => m1 + m2) + fnaccAutreProv.GetValue<Montant>((m1, m2) => m1 + m2)
                              });  
        
            // Handles on the Recuperation amounts, read by the label below and by the non-taxable
            // and taxable splits.
            var federal = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main", "Recuperation", "Federal");
            var provincial = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main", "Recuperation", "Provincial");
            // The label follows the signs of both columns. Both ≥ 0 gives the recapture wording,
            // both ≤ 0 gives the final-loss wording, and mixed signs give the combined wording.
            // Because the first test runs first, two zero amounts take the recapture wording.
            _provider.SetCell("main.Recuperation.Libelle",
                              new Value<string>
                                  {
                                      Method = () =>
                                                   {
                                                       var f = federal.GetValue<Montant>();
                                                       var p = provincial.GetValue<Montant>();
                                                       // Example: federal 500 and provincial −200 fail both
                                                       // tests and fall through to the combined label.
                                                       if (f >= Montant.Zero && p >= Montant.Zero)
                                                           return "RÉCUPERATION D'AMORTISSEMENT";
                                                       if (f <= Montant.Zero && p <= Montant.Zero)
                                                           return "PERTE FINALE";
                                                       return "RÉCUPERATION D'AMORTISSEMENT (PERTE FINALE)";
                                                       
                                                   }
                                  });


            // Federal
            var produits = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.Produits Disposition", "Total", "Federal");
            // Recuperation is the proceeds total minus the FNACC total. For example, 12,500 −
            // 12,000 gives 500, a recapture, and 12,500 − 14,000 gives −1,500, which the label
            // shows as a final loss.
            var fnacc = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.FNACC", "Total", "Federal");
            _provider.SetCell("main.Recuperation.Federal", 
                                new Value<Montant>(new AppliedValueFormula<Montant>(()=> 
                                                                                    produits.GetValue<Montant>() - fnacc.GetValue<Montant>())));

            // Provincial
            var produitsProv = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.Produits Disposition", "Total", "Provincial");
            var fnaccProv = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main.FNACC", "Total", "Provincial");
            // Provincial Recuperation uses the same subtraction on the provincial totals.
            _provider.SetCell("main.Recuperation.Provincial", 
                                new Value<Montant>(new AppliedValueFormula<Montant>(()=> 
                                                                                    produitsProv.GetValue<Montant>() - fnaccProv.GetValue<Montant>())));

            // Handles on the non-taxable amounts, used by the label below and subtracted in the
            // taxable cells.
            var federalNonImp = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main", "Recuperation Non Imposable", "Federal");
            var provincialNonImp = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main", "Recuperation Non Imposable", "Provincial");
            // Same three-way sign rule as the Recuperation label, applied to the non-taxable
            // amounts and using the non-taxable and non-deductible wordings.
            _provider.SetCell("main.Recuperation Non Imposable.Libelle",
                              new Value<string>
                                  {
                                      Method = () =>
                                                   {
                                                       var f = federalNonImp.GetValue<Montant>();
                                                       var p = provincialNonImp.GetValue<Montant>();
                                                       if (f >= Montant.Zero && p >= Montant.Zero)
                                                           return "RÉCUPÉRATION NON IMPOSABLE";
                                                       if (f <= Montant.Zero && p <= Montant.Zero)
                                                           return "PERTE FINALE NON DÉDUCTIBLE";
                                                       return "RÉCUPÉRATION NON IMPOSABLE (PERTE FINALE NON DÉDUCTIBLE)";
                                                       
                                                   }
                                  });

            // For a PNA class, the whole federal result is non-taxable, and the taxable part below
            // becomes zero. Without a vehicle asset the non-taxable part is zero.
            _provider.SetCell("main.Recuperation Non Imposable.Federal",
                              new Value<Montant>(new AppliedValueFormula<Montant>(() => Fiscal.GetImmosFederales(false).FirstOrDefault(i => i is ImmoFiscaleAuto)?.Categorie.PNA == true ? federal.GetValue<Montant>() : Montant.Zero)));
            // Provincial counterpart of the rule above. The `?.` with `== true` makes a missing
            // vehicle take the zero branch instead of failing.
            _provider.SetCell("main.Recuperation Non Imposable.Provincial",
                              new Value<Montant>(new AppliedValueFormula<Montant>(() => Fiscal.GetImmosProvinciales(false).FirstOrDefault(i => i is ImmoFiscaleAuto)?.Categorie.PNA == true ? provincial.GetValue<Montant>() : Montant.Zero)));

            // Handles on the taxable amounts; these are the same cells watched by the activation
            // rule at the top.
            var federalImp = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main", "Recuperation Imposable", "Federal");
            var provincialImp = Etat.GetCell(EtatTypes.Fisc_Disposition_Auto, "main", "Recuperation Imposable", "Provincial");
            // Three-way sign rule again, this time with the taxable and deductible wordings.
            _provider.SetCell("main.Recuperation Imposable.Libelle",
                              new Value<string>
                                  {
                                      Method = () =>
                                                   {
                                                       var f = federalImp.GetValue<Montant>();
                                                       var p = provincialImp.GetValue<Montant>();
                                                       if (f >= Montant.Zero && p >= Montant.Zero)
                                                           return "RÉCUPÉRATION IMPOSABLE";
                                                       if (f <= Montant.Zero && p <= Montant.Zero)
                                                           return "PERTE FINALE DÉDUCTIBLE";
                                                       return "RÉCUPÉRATION IMPOSABLE (PERTE FINALE DÉDUCTIBLE)";
                                                       
                                                   }
                                  });

            // The taxable amount is whatever the non-taxable split did not take. For example,
            // Recuperation 500 on a non-PNA class gives 500 − 0 = 500, while a PNA class gives 500
            // − 500 = 0.
            _provider.SetCell("main.Recuperation Imposable.Federal",
                              new Value<Montant>(new AppliedValueFormula<Montant>(() => federal.GetValue<Montant>() - federalNonImp.GetValue<Montant>())));
            // The provincial taxable amount uses the same subtraction on the provincial cells.
            _provider.SetCell("main.Recuperation Imposable.Provincial",
                              new Value<Montant>(new AppliedValueFormula<Montant>(() => provincial.GetValue<Montant>() - provincialNonImp.GetValue<Montant>())));

            // The proceeds header is visible when any Total row of its section is visible.
            var row = Etat.GetRow(EtatTypes.Fisc_Disposition_Auto, "main.Produits Disposition", "Total");
            _provider.SetRow("main.Produits Disposition.Header", new Visibility(Visibility.AnyVisible(VisibleState.Visible, row)));

            // The FNACC header follows its own Total row in the same way.
            var row2 = Etat.GetRow(EtatTypes.Fisc_Disposition_Auto, "main.FNACC", "Total");
            _provider.SetRow("main.FNACC.Header", new Visibility(Visibility.AnyVisible(VisibleState.Visible, row2)));

            // These two rows are pinned visible regardless of their values, so the category line
            // and the Recuperation line always show.
            _provider.SetRow("main.Produits Disposition.Categorie", new Visibility(Visibility.FixedState(VisibleState.Visible)));
            _provider.SetRow("main.Recuperation", new Visibility(Visibility.FixedState(VisibleState.Visible)));
        }
    }
}
