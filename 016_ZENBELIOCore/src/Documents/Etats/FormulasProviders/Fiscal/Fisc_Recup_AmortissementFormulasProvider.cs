/*
 * Builds the formulas for a depreciation recapture statement with two sections, "Produits
 * Disposition" and "FNACC". Each section has one row per selected depreciation category, followed
 * by three "Autre" rows that have no formula. Federal and provincial totals sum both kinds of row
 * in a section. The Recuperation row subtracts the FNACC total from the Produits Disposition
 * total. The static Etat source must be assigned before construction, because Initialize reads
 * cells from it at once, while Fiscal is only read later when rows and values are evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal
{
    public class Fisc_Recup_AmortissementFormulasProvider
    {
        /// <summary>
        /// Category ids are compared as strings, so any category whose Id is not exactly one of
        /// these entries is left out of both category sections.
        /// </summary>
        private static readonly string[] IncludedCategoriesIds = new string[] { "1", "3", "6", "8", "9", "10", "12", "13", "14", "17", "24" };
        private readonly FormulasProvider _provider;

        /// <summary>
        /// These static sources are shared by every instance, so replacing one changes the formulas
        /// of every provider created from this class.
        /// </summary>
        public static FiscalFormulas Fiscal { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static ProprietairesFormulas Proprietaires { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// The constructor runs Initialize, which calls Etat.GetCell directly, so a null Etat
        /// throws here rather than at evaluation time.
        /// </summary>
        public Fisc_Recup_AmortissementFormulasProvider()
        {
            _provider = new FormulasProvider();
            Initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get { return _provider; }
        }

        private void Initialize()
        {
            _provider.SetFixedRow("main.Header");
            _provider.SetFixedRow("main.Dollars");

            // Fiscal.RecuperationProduitFederal(c), Fiscal.RecuperationProduitProvincial
            var maps = new ItemsMapper<CategorieAmortissement, TroisColonnesFormulas>(
            () =>
            {
                return Categories();
            }, (c) =>
            {
                // The Courant slot carries the federal amount and Precedent carries the provincial
                // amount; the Federal and Provincial cells below read them back through those two
                // selectors.
                return new TroisColonnesFormulas(c.Id)
                {
                    Libelle = new AppliedValueFormula<string>(() => c.Nom),
                    Courant = new AppliedValueFormula<Montant>(() => Fiscal.RecuperationProduitFederal(c, false)),
                    Precedent = new AppliedValueFormula<Montant>(() => Fiscal.RecuperationProduitProvincial(c, false)),
                };
            });

            // main.Produits Disposition.Categorie
            _provider.SetRow("main.Produits Disposition.Categorie", new Items<TroisColonnesFormulas>(
                new ItemsFormula<TroisColonnesFormulas>(maps.GetItems)));

            // Each cell applicator pulls one formula from the row's TroisColonnesFormulas item, so
            // a column value comes from the same mapped object as its row.
            _provider.SetCell("main.Produits Disposition.Categorie.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(
                                                                                  new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(i => i.Libelle)));
            _provider.SetCell("main.Produits Disposition.Categorie.Federal", new ValueApplicator<Montant, TroisColonnesFormulas>(
                                                                                  new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(i => i.Courant)));
            _provider.SetCell("main.Produits Disposition.Categorie.Provincial", new ValueApplicator<Montant, TroisColonnesFormulas>
                                                                                      (new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(i => i.Precedent)));

            // Creates three extra rows indexed 1 to 3 whose Federal and Provincial cells are
            // declared only by type, with no computing method, so their values must come from
            // elsewhere.
            _provider.SetRow("main.Produits Disposition.Autre", new Items<int>(new ItemsFormula<int>(() => Enumerable.Range(1, 3))));
            _provider.SetCell<Montant>("main.Produits Disposition.Autre.Federal");
            _provider.SetCell<Montant>("main.Produits Disposition.Autre.Provincial");

            var producFederal = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.Produits Disposition", "Categorie", "Federal");
            var producAferal = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.Produits Disposition", "Autre", "Federal");
            // The lambda passed to GetValue folds the values of every row under the cell by
            // addition. For example, categories of 100 and 50 plus Autre rows of 0, 0 and 25 give
            // a federal total of 175.
            _provider.SetCell("main.Produits Disposition.Total.Federal", new Value<Montant>
            {
                Method = () =>
                         producFederal.GetValue<Montant>((m1, m2) => m1 + m2) + producAferal.GetValue<Montant>((m1, m2) => m1 + m2)
            });

            var producProv = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.Produits Disposition", "Categorie", "Provincial");
            var producAprov = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.Produits Disposition", "Autre", "Provincial");
            _provider.SetCell("main.Produits Disposition.Total.Provincial", new Value<Montant>
            {
                Method = () => producProv.GetValue<Montant>((m1, m2) => m1 + m2) + producAprov.GetValue<Montant>((m1, m2) => m1 + m2)
            });

            // The header row's visibility is derived from the section's Total row through
            // Visibility.Visible with VisibleState.Visible.
            _provider.SetRow("main.Produits Disposition.Header", new Visibility(Visibility.Visible(VisibleState.Visible, Etat.GetRow(EtatTypes.Fisc_Recup_Amortissement, "main.Produits Disposition", "Total"))));

            var fnaccTotalProvincial = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.FNACC", "Total", "Provincial");
            var fnaccTotalFederal = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.FNACC", "Total", "Federal");
            var produitsDispositionTotalProvincial = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.Produits Disposition", "Total", "Provincial");
            var produitsDispositionTotalFederal = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.Produits Disposition", "Total", "Federal");
            // The statement is active when any of the four section totals is nonzero. Register and
            // Unregister attach a handler to those same four cells so activation is re-evaluated
            // when one changes, which means a cell added to Method must also be added to both
            // lists.
            var getActivated = new Activated()
            {
                Method = () => fnaccTotalProvincial.GetValue<Montant>() != Montant.Zero ||
                               fnaccTotalFederal.GetValue<Montant>() != Montant.Zero ||
                               produitsDispositionTotalProvincial.GetValue<Montant>() != Montant.Zero ||
                               produitsDispositionTotalFederal.GetValue<Montant>() != Montant.Zero,
                Register = h =>
                {
                    fnaccTotalProvincial.ValueChanged += h;
                    fnaccTotalFederal.ValueChanged += h;
                    produitsDispositionTotalProvincial.ValueChanged += h;
                    produitsDispositionTotalFederal.ValueChanged += h;
                },
                Unregister = (h) =>
                {
                    fnaccTotalProvincial.ValueChanged -= h;
                    fnaccTotalFederal.ValueChanged -= h;
                    produitsDispositionTotalProvincial.ValueChanged -= h;
                    produitsDispositionTotalFederal.ValueChanged -= h;
                },
            };

            // The cast gives the null title the type Titre.
            _provider.SetEtat(getActivated, (Titre)null);

            // main.FNACC.Categorie
            var mapsFnacc = new ItemsMapper<CategorieAmortissement, TroisColonnesFormulas>
                            (() =>
            {
                return Categories();
            }, (c) =>
            {
                return new TroisColonnesFormulas(c.Id)
                {
                    Libelle = new AppliedValueFormula<string>(() => c.Nom),
                    Courant = new AppliedValueFormula<Montant>(() => Fiscal.RecuperationFNACCFederal(c, false)),
                    Precedent = new AppliedValueFormula<Montant>(() => Fiscal.RecuperationFNACCProvincial(c, false)),
                };
            });
            _provider.SetRow("main.FNACC.Categorie", new Items<TroisColonnesFormulas>(
                new ItemsFormula<TroisColonnesFormulas>(mapsFnacc.GetItems)));
            _provider.SetCell("main.FNACC.Categorie.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(i => i.Libelle)));
            _provider.SetCell("main.FNACC.Categorie.Federal",
                              new ValueApplicator<Montant, TroisColonnesFormulas>(
                                  new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(i => i.Courant)));
            _provider.SetCell("main.FNACC.Categorie.Provincial", new ValueApplicator<Montant, TroisColonnesFormulas>(
                                                                      new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(i => i.Precedent)));

            _provider.SetRow("main.FNACC.Autre", new Items<int>(new ItemsFormula<int>(() => Enumerable.Range(1, 3))));
            _provider.SetCell<Montant>("main.FNACC.Autre.Federal");
            _provider.SetCell<Montant>("main.FNACC.Autre.Provincial");

            // The FNACC totals follow the same pattern as the disposal totals: the category rows
            // folded by addition, plus the Autre rows folded the same way.
            var fnaccFederal = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.FNACC", "Categorie", "Federal");
            var fnaccAferal = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.FNACC", "Autre", "Federal");
            _provider.SetCell("main.FNACC.Total.Federal", new Value<Montant>
            {
                Method = () => fnaccFederal.GetValue<Montant>((m1, m2) => m1 + m2) + fnaccAferal.GetValue<Montant>((m1, m2) => m1 + m2)
            });

            var fnaccProv = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.FNACC", "Categorie", "Provincial");
            var fnaccAprov = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.FNACC", "Autre", "Provincial");
            _provider.SetCell("main.FNACC.Total.Provincial", new Value<Montant>
            {
                Method = () => fnaccProv.GetValue<Montant>((m1, m2) => m1 + m2) + fnaccAprov.GetValue<Montant>((m1, m2) => m1 + m2)
            });

            // As with the disposal section, the FNACC header's visibility follows the FNACC Total
            // row.
            _provider.SetRow("main.FNACC.Header", new Visibility(Visibility.Visible(VisibleState.Visible, Etat.GetRow(EtatTypes.Fisc_Recup_Amortissement, "main.FNACC", "Total"))));

            var recuperationFederal = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main", "Recuperation", "Federal");
            var recuperationProvincial = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main", "Recuperation", "Provincial");
            _provider.SetCell("main.Recuperation.Libelle", new Value<string>
            {
                Method = () =>
                         {
                             var federal = recuperationFederal.GetValue<Montant>();
                             var provincial = recuperationProvincial.GetValue<Montant>();
                             // The label is chosen from the signs of both amounts. Because the
                             // first test runs first, both at zero yields the recapture label.
                             // Federal 500 and provincial -200 match neither test and yield the
                             // combined label, and both negative yields the terminal loss label.
                             return federal >= Montant.Zero && provincial >= Montant.Zero ? "RÉCUPERATION D'AMORTISSEMENT" :
                                    federal <= Montant.Zero && provincial <= Montant.Zero ? "PERTE FINALE DÉDUCTIBLE" :
                                    "RÉCUPERATION D'AMORTISSEMENT (PERTE FINALE DÉDUCTIBLE)";
                         }
            });

            var produitsFederal = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.Produits Disposition", "Total", "Federal");
            var fnaccTotalFederalRecup = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.FNACC", "Total", "Federal");
            // Recapture is the disposal total minus the FNACC total. For example, 175 - 200 = -25,
            // and a negative result on both sides selects the terminal loss label above.
            _provider.SetCell("main.Recuperation.Federal", new Value<Montant>()
            {
                Method = () => produitsFederal.GetValue<Montant>() -
                               fnaccTotalFederalRecup.GetValue<Montant>()
            });

            var produitsProvincial = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.Produits Disposition", "Total", "Provincial");
            var fnaccTotalProvincialRecup = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement, "main.FNACC", "Total", "Provincial");
            _provider.SetCell("main.Recuperation.Provincial", new Value<Montant>()
            {
                Method = () => produitsProvincial.GetValue<Montant>() -
                               fnaccTotalProvincialRecup.GetValue<Montant>()
            });
        }

        /// <summary>
        /// The Where is deferred, so the category list is re-read from Fiscal each time the result
        /// is enumerated, and Fiscal must be set by then.
        /// </summary>
        private static IEnumerable<CategorieAmortissement> Categories()
        {
            return Fiscal.GetCategories().Where(c => IncludedCategoriesIds.Contains(c.Id));
        }
    }
}
