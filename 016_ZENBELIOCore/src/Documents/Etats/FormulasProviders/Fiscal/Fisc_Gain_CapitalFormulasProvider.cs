/*
 * Builds the formula set for a capital gain or loss statement. Asset sub-lines from the Chiffrier
 * are mapped into rows for proceeds of disposition and for costs of disposition, in two groups:
 * ordinary and rental. Each section also gets three "Autre" rows and a Total row. The gain is
 * proceeds total minus cost total, kept separately for the federal and provincial columns; half of
 * it is then split among associates by share. All formulas are lambdas that read other cells of
 * the same statement, looked up through Etat by section, row and column name.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal
{
    public class Fisc_Gain_CapitalFormulasProvider
    {
        /// <summary>
        /// Static services shared by every instance and by the static sub-line queries; they must
        /// be assigned before construction. Initialize dereferences Etat, Proprietaires and
        /// Visibility while it runs. Fiscal and Chiffrier are read when formulas and row sources
        /// are evaluated.
        /// </summary>
        public static FiscalFormulas Fiscal { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static ProprietairesFormulas Proprietaires { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// Selection string handed as-is to Chiffrier.GetLignes, which interprets its syntax;
        /// ImmoSousLignes keeps only immobilisation sub-lines that fall under the lines it selects.
        /// </summary>
        private const String LignesImmo = "s175000/175200/175300/177750-177800";
        /// <summary>
        /// Selection string for the rental group, used the same way by ImmoLocativesSousLignes.
        /// </summary>
        private const String LignesImmoLocatives = "s840000/868600";
        /// <summary>
        /// This constant and Logiciels are used only as NoLigne values in the MoveAfter reordering
        /// of the ordinary rows.
        /// </summary>
        private const String MobilierDeBureau = "177000";
        private const String Logiciels = "177900";
        /// <summary>
        /// A sub-line whose NoLigne equals one of these numbers exactly (ordinal comparison) gets
        /// true as the second argument of Fiscal.Disposition and Fiscal.CoutDisposition. Every
        /// other sub-line, and each linked NoLigneDestineVente sub-line, gets false.
        /// </summary>
        private readonly String[] _gainSeulementLignes = new String[] { "175100", "841000" };

        /// <summary>
        /// Created and fully configured in the constructor, then exposed unchanged through the
        /// FormulasProvider property.
        /// </summary>
        private readonly FormulasProvider _provider;

        public Fisc_Gain_CapitalFormulasProvider()
        {
            _provider = new FormulasProvider();
            Initialize();
        }

        public FormulasProvider FormulasProvider { get { return _provider; } }

        private void Initialize()
        {
            _provider.SetFixedRow("main.Header");
            _provider.SetFixedRow("main.Dollars");

            // Cell handles are resolved by statement type, section path, row name and column name.
            // They point at cells whose formulas are only defined further down, so the lookup does
            // not depend on the order of SetCell calls.
            ICell gainFed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main", "Gain", "Federal");
            ICell gainProv = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main", "Gain", "Provincial");

            // The statement counts as active only while either gain column is non-zero. For
            // example, federal 0 and provincial 0 make it inactive, while federal 0 and provincial
            // -120 make it active. The handler is attached to both gain cells, so activation is
            // re-evaluated whenever either one changes.
            _provider.SetEtat(new Activated
            {
                Method = () => gainFed.GetValue<Montant>() != Montant.Zero || gainProv.GetValue<Montant>() != Montant.Zero,
                Register = h =>
                {
                    gainFed.ValueChanged += h;
                    gainProv.ValueChanged += h;
                },
                Unregister = h =>
                {
                    gainFed.ValueChanged -= h;
                    gainProv.ValueChanged -= h;
                }
            });

            #region Produits de disposition

            // Wraps the ImmoSousLignes query and reorders its result, using the two line numbers
            // as predicates for MoveAfter. The proceeds mapper and the cost mapper both read from
            // this sorter, so both sections list ordinary assets in the same order.
            ItemsSorter<ISousLigne> immoSousLignes = new ItemsSorter<ISousLigne>(ImmoSousLignes)
                .MoveAfter(sl => sl.NoLigne == MobilierDeBureau, sl => sl.NoLigne == Logiciels);

            // Turns each sub-line into a two-column item keyed by NoLigneUnique. Its label and
            // amount are formulas that re-read the sub-line each time they are evaluated.
            ItemsMapper<ISousLigne, DeuxColonnesFormulas> mapProduitImmo = new ItemsMapper<ISousLigne, DeuxColonnesFormulas>(immoSousLignes.GetItems,
                   sl => new DeuxColonnesFormulas(sl.NoLigneUnique)
                   {
                       Libelle = new AppliedValueFormula<String>(() => sl.Libelle),
                       Montant = new AppliedValueFormula<Montant>(() =>
                       {
                           // Proceeds are the disposition of the sub-line itself, plus the
                           // disposition of a linked sub-line when its line model names a
                           // NoLigneDestineVente. That linked sub-line is the first sub-line
                           // across all lines the named selection returns. For example, own 10 000
                           // plus a linked 2 500 gives 12 500; with no NoLigneDestineVente, the
                           // result is just the 10 000.
                           Montant produit = Fiscal.Disposition(sl, _gainSeulementLignes.Any(l => String.Equals(l, sl.NoLigne)))
                           + (String.IsNullOrEmpty(sl.Ligne.Model.NoLigneDestineVente)
                                ? Montant.Zero
                                : Fiscal.Disposition(Chiffrier.GetLignes(sl.Ligne.Model.NoLigneDestineVente).SelectMany(l => l.SousLignes).FirstOrDefault(), false));

                           return produit;
                       })
                   });

            // The item rows come from the mapper each time they are enumerated. Subscribing to
            // Fiscal.ImmosChanged lets the row set refresh when the list of assets changes.
            _provider.SetRow<DeuxColonnesFormulas>("main.Produits Disposition.Item", new Items<DeuxColonnesFormulas>
            {
                Method = mapProduitImmo.GetItems,
                Register = h =>
                {
                    Fiscal.ImmosChanged += h;
                },
                Unregister = h =>
                {
                    Fiscal.ImmosChanged -= h;
                }
            });
            _provider.SetCell<String, DeuxColonnesFormulas>("main.Produits Disposition.Item.Libelle", new ValueApplicator<String, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<String, DeuxColonnesFormulas>(i => i.Libelle)));
            // Both the Federal and Provincial columns read the same Montant formula, so each asset
            // row shows the same amount in both columns. The two column totals can differ only
            // through the Autre rows.
            _provider.SetCell<Montant, DeuxColonnesFormulas>("main.Produits Disposition.Item.Federal", new ValueApplicator<Montant, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)));
            _provider.SetCell<Montant, DeuxColonnesFormulas>("main.Produits Disposition.Item.Provincial", new ValueApplicator<Montant, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)));


            // Three fixed extra rows, numbered 1 to 3, whose amount cells are declared without a
            // formula.
            _provider.SetRow<int>("main.Produits Disposition.Autre", new Items<int>(() => Enumerable.Range(1, 3)));
            _provider.SetCell<Montant>("main.Produits Disposition.Autre.Federal");
            _provider.SetCell<Montant>("main.Produits Disposition.Autre.Provincial");

            // The rental items use the same proceeds rule as the ordinary ones, but they are not
            // reordered: they follow the order of ImmoLocativesSousLignes directly.
            ItemsMapper<ISousLigne, DeuxColonnesFormulas> mapProduitImmoLocative = new ItemsMapper<ISousLigne, DeuxColonnesFormulas>(ImmoLocativesSousLignes,
                   sl => new DeuxColonnesFormulas(sl.NoLigneUnique)
                   {
                       Libelle = new AppliedValueFormula<String>(() => sl.Libelle),
                       Montant = new AppliedValueFormula<Montant>(() =>
                       {
                           Montant produit =
                                Fiscal.Disposition(sl, _gainSeulementLignes.Any(l => String.Equals(l, sl.NoLigne)))
                           + (String.IsNullOrEmpty(sl.Ligne.Model.NoLigneDestineVente)
                                ? Montant.Zero
                                : Fiscal.Disposition(Chiffrier.GetLignes(sl.Ligne.Model.NoLigneDestineVente).SelectMany(l => l.SousLignes).FirstOrDefault(), false));

                           return produit;
                       })
                   });

            _provider.SetRow<DeuxColonnesFormulas>("main.Produits Disposition.Item Locatif", new Items<DeuxColonnesFormulas>
            {
                Method = mapProduitImmoLocative.GetItems,
                Register = h =>
                {
                    Fiscal.ImmosChanged += h;
                },
                Unregister = h =>
                {
                    Fiscal.ImmosChanged -= h;
                }
            });
            _provider.SetCell<String, DeuxColonnesFormulas>("main.Produits Disposition.Item Locatif.Libelle", new ValueApplicator<String, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<String, DeuxColonnesFormulas>(i => i.Libelle)));
            _provider.SetCell<Montant, DeuxColonnesFormulas>("main.Produits Disposition.Item Locatif.Federal", new ValueApplicator<Montant, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)));
            _provider.SetCell<Montant, DeuxColonnesFormulas>("main.Produits Disposition.Item Locatif.Provincial", new ValueApplicator<Montant, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)));

            // These handles address whole item columns. GetValue with an aggregator folds every
            // row instance of that column into one amount.
            ICell itemFederal = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Produits Disposition", "Item", "Federal");
            ICell itemProvincial = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Produits Disposition", "Item", "Provincial");
            ICell autreFederal = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Produits Disposition", "Autre", "Federal");
            ICell autreProvincial = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Produits Disposition", "Autre", "Provincial");
            ICell itemLocatifFederal = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Produits Disposition", "Item Locatif", "Federal");
            ICell itemLocatifProvincial = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Produits Disposition", "Item Locatif", "Provincial");

            // The section total is the sum of asset items, plus the Autre rows, plus the rental
            // items. For example, items 1 000 and 500, Autre 200 and rental 3 000 give 4 700.
            _provider.SetCell<Montant>(@"main.Produits Disposition.Total.Federal", new Value<Montant>(
                new AppliedValueFormula<Montant>(() => itemFederal.GetValue<Montant>((m1, m2) => m1 + m2) + autreFederal.GetValue<Montant>((m1, m2) => m1 + m2) + itemLocatifFederal.GetValue<Montant>((m1, m2) => m1 + m2))));
            _provider.SetCell<Montant>(@"main.Produits Disposition.Total.Provincial", new Value<Montant>(
                new AppliedValueFormula<Montant>(() => itemProvincial.GetValue<Montant>((m1, m2) => m1 + m2) + autreProvincial.GetValue<Montant>((m1, m2) => m1 + m2) + itemLocatifProvincial.GetValue<Montant>((m1, m2) => m1 + m2))));


            #endregion Produits de disposition

            #region Couts de disposition

            // Same sorted source and item keys as the proceeds mapper, but the amount uses
            // Fiscal.CoutDisposition. The linked NoLigneDestineVente sub-line is again added with
            // false.
            ItemsMapper<ISousLigne, DeuxColonnesFormulas> mapCoutImmo = new ItemsMapper<ISousLigne, DeuxColonnesFormulas>(immoSousLignes.GetItems,
                   sl => new DeuxColonnesFormulas(sl.NoLigneUnique)
                   {
                       Libelle = new AppliedValueFormula<String>(() => sl.Libelle),
                       Montant = new AppliedValueFormula<Montant>(() =>
                       {
                           Montant cout = Fiscal.CoutDisposition(sl, _gainSeulementLignes.Any(l => String.Equals(l, sl.NoLigne)))
                           + (String.IsNullOrEmpty(sl.Ligne.Model.NoLigneDestineVente)
                                ? Montant.Zero
                                : Fiscal.CoutDisposition(Chiffrier.GetLignes(sl.Ligne.Model.NoLigneDestineVente).SelectMany(l => l.SousLignes).FirstOrDefault(), false));

                           return cout;
                       })
                   });

            // Refreshes on Fiscal.ImmosChanged, in the same way as the proceeds rows.
            _provider.SetRow<DeuxColonnesFormulas>("main.Couts Disposition.Item", new Items<DeuxColonnesFormulas>
            {
                Method = mapCoutImmo.GetItems,
                Register = h =>
                {
                    Fiscal.ImmosChanged += h;
                },
                Unregister = h =>
                {
                    Fiscal.ImmosChanged -= h;
                }
            });
            _provider.SetCell<String, DeuxColonnesFormulas>("main.Couts Disposition.Item.Libelle", new ValueApplicator<String, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<String, DeuxColonnesFormulas>(i => i.Libelle)));
            _provider.SetCell<Montant, DeuxColonnesFormulas>("main.Couts Disposition.Item.Federal", new ValueApplicator<Montant, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)));
            _provider.SetCell<Montant, DeuxColonnesFormulas>("main.Couts Disposition.Item.Provincial", new ValueApplicator<Montant, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)));

            // The rental cost items combine their own cost with the cost of the linked
            // NoLigneDestineVente sub-line, like the ordinary items. The local variable is named
            // produit, but it holds a cost.
            ItemsMapper<ISousLigne, DeuxColonnesFormulas> mapCoutImmoLocative = new ItemsMapper<ISousLigne, DeuxColonnesFormulas>(ImmoLocativesSousLignes,
                   sl => new DeuxColonnesFormulas(sl.NoLigneUnique)
                   {
                       Libelle = new AppliedValueFormula<String>(() => sl.Libelle),
                       Montant = new AppliedValueFormula<Montant>(() =>
                       {
                           Montant produit = Fiscal.CoutDisposition(sl, _gainSeulementLignes.Any(l => String.Equals(l, sl.NoLigne)))
                           + (String.IsNullOrEmpty(sl.Ligne.Model.NoLigneDestineVente)
                                ? Montant.Zero
                                : Fiscal.CoutDisposition(Chiffrier.GetLignes(sl.Ligne.Model.NoLigneDestineVente).SelectMany(l => l.SousLignes).FirstOrDefault(), false));

                           return produit;
                       })
                   });

            _provider.SetRow<DeuxColonnesFormulas>("main.Couts Disposition.Item Locatif", new Items<DeuxColonnesFormulas>
            {
                Method = mapCoutImmoLocative.GetItems,
                Register = h =>
                {
                    Fiscal.ImmosChanged += h;
                },
                Unregister = h =>
                {
                    Fiscal.ImmosChanged -= h;
                }
            });

            // Three fixed extra cost rows, numbered 1 to 3, whose amount cells are declared
            // without a formula.
            _provider.SetRow<int>("main.Couts Disposition.Autre", new Items<int>(() => Enumerable.Range(1, 3)));
            _provider.SetCell<Montant>("main.Couts Disposition.Autre.Federal");
            _provider.SetCell<Montant>("main.Couts Disposition.Autre.Provincial");

            _provider.SetCell<String, DeuxColonnesFormulas>("main.Couts Disposition.Item Locatif.Libelle", new ValueApplicator<String, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<String, DeuxColonnesFormulas>(i => i.Libelle)));
            // As with proceeds, both columns of a rental cost row show the same amount.
            _provider.SetCell<Montant, DeuxColonnesFormulas>("main.Couts Disposition.Item Locatif.Federal", new ValueApplicator<Montant, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)));
            _provider.SetCell<Montant, DeuxColonnesFormulas>("main.Couts Disposition.Item Locatif.Provincial", new ValueApplicator<Montant, DeuxColonnesFormulas>(new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)));

            // The handles carry a 2 suffix only to keep them distinct from the proceeds handles
            // declared above in the same method.
            ICell itemFederal2 = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Couts Disposition", "Item", "Federal");
            ICell itemProvincial2 = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Couts Disposition", "Item", "Provincial");
            ICell autreFederal2 = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Couts Disposition", "Autre", "Federal");
            ICell autreProvincial2 = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Couts Disposition", "Autre", "Provincial");
            ICell itemLocatifFederal2 = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Couts Disposition", "Item Locatif", "Federal");
            ICell itemLocatifProvincial2 = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Couts Disposition", "Item Locatif", "Provincial");

            // Cost total is computed like the proceeds total: items plus Autre plus rental items,
            // each column summed on its own.
            _provider.SetCell<Montant>(@"main.Couts Disposition.Total.Federal", new Value<Montant>(
                new AppliedValueFormula<Montant>(() => itemFederal2.GetValue<Montant>((m1, m2) => m1 + m2) + autreFederal2.GetValue<Montant>((m1, m2) => m1 + m2) + itemLocatifFederal2.GetValue<Montant>((m1, m2) => m1 + m2))));
            _provider.SetCell<Montant>(@"main.Couts Disposition.Total.Provincial", new Value<Montant>(
                new AppliedValueFormula<Montant>(() => itemProvincial2.GetValue<Montant>((m1, m2) => m1 + m2) + autreProvincial2.GetValue<Montant>((m1, m2) => m1 + m2) + itemLocatifProvincial2.GetValue<Montant>((m1, m2) => m1 + m2))));

            #endregion Couts de disposition

            #region Gain en capital/perte

            // Reads the same cell as gainFed. The label switches to the loss wording only when the
            // federal gain is negative; the provincial sign is not consulted.
            ICell montantFed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main", "Gain", "Federal");

            _provider.SetCell<String>("main.Gain.Libelle", new Value<String>(
                new AppliedValueFormula<String>(() => montantFed.GetValue<Montant>() < Montant.Zero ? "PERTE EN CAPITAL" : "GAIN EN CAPITAL")));

            //Produits moins (Frais et autres charges)
            ICell produitsFed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Produits Disposition", "Total", "Federal");
            ICell cout = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Couts Disposition", "Total", "Federal");

            // Gain equals the proceeds total minus the cost total. For example, 4 700 - 5 200 =
            // -500, which also turns the label above into "PERTE EN CAPITAL".
            _provider.SetCell<Montant>(@"main.Gain.Federal", new Value<Montant>(
                new AppliedValueFormula<Montant>(() =>
                {
                    Montant gain = produitsFed.GetValue<Montant>() - cout.GetValue<Montant>();

                    return gain;
                })));

            ICell produitsProv = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Produits Disposition", "Total", "Provincial");
            ICell coutProv = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Couts Disposition", "Total", "Provincial");

            _provider.SetCell<Montant>(@"main.Gain.Provincial", new Value<Montant>(
                new AppliedValueFormula<Montant>(() =>
                {
                    // The provincial gain uses the provincial totals only, so it differs from the
                    // federal gain only when the Autre amounts differ between the columns.
                    Montant gain = produitsProv.GetValue<Montant>() - coutProv.GetValue<Montant>();
                    return gain;
                })));

            #endregion Gain en capital/perte

            #region Gain en capital/perte Demie

            // The label of the half-gain row follows the sign of the federal half amount.
            ICell gainDemieFed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main", "Gain Demie", "Federal");

            _provider.SetCell<String>("main.Gain Demie.Libelle", new Value<String>(
                new AppliedValueFormula<String>(
                    () =>
                        gainDemieFed.GetValue<Montant>() < Montant.Zero ? "PERTE EN CAPITAL DÉDUCTIBLE 1/2" : "GAIN EN CAPITAL IMPOSABLE 1/2")));

            ICell gainCapFed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main", "Gain", "Federal");
            ICell gainCapProv = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main", "Gain", "Provincial");

            // Half of the federal gain, rounded through Montant.Round. For example, a gain of -500
            // gives -250.
            _provider.SetCell<Montant>(
                @"main.Gain Demie.Federal",
                new Value<Montant>(new AppliedValueFormula<Montant>(() => (gainCapFed.GetValue<Montant>() * 0.5).Round())));

            // Same halving for the provincial column, computed from the provincial gain and not
            // from the federal half.
            _provider.SetCell<Montant>(
                @"main.Gain Demie.Provincial",
                new Value<Montant>(new AppliedValueFormula<Montant>(() => (gainCapProv.GetValue<Montant>() * 0.5).Round())));

            #endregion Gain en capital/perte Demie

            #region Répartition

            // The Répartition header label depends on the sign of the provincial half, while the
            // Gain and Gain Demie labels depend on the federal column.
            ICell gainDemieProv = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main", "Gain Demie", "Provincial");

            _provider.SetCell<string>("main.Repartition.Header.Libelle", new Value<string>(
                new AppliedValueFormula<string>(
                    () => gainDemieProv.GetValue<Montant>() < Montant.Zero ? "RÉPARTITION DE LA PERTE EN CAPITAL DÉDUCTIBLE" : "RÉPARTITION DU GAIN EN CAPITAL IMPOSABLE")));

            // One row per associate, in the order Proprietaires.GetAssocies returns them.
            _provider.SetRow<Associe>("main.Repartition.Item", new Items<Associe>(Proprietaires.GetAssocies));

            _provider.SetCell<String, Associe>("main.Repartition.Item.Libelle", new Value<String, Associe>(new ItemValueFormula<String, Associe>(a => a.PrenomNom)));

            // Each share is PourcentageParts, converted to double, multiplied by the federal half
            // gain and rounded for that associate alone. The product is used as-is, with no
            // rescaling in this code.
            _provider.SetCell<Montant, Associe>(
                "main.Repartition.Item.Federal",
                new Value<Montant, Associe>(new ItemValueFormula<Montant, Associe>(a => ((double)a.PourcentageParts * gainDemieFed.GetValue<Montant>()).Round())));

            // Provincial shares are computed the same way from the provincial half gain.
            _provider.SetCell<Montant, Associe>(
                "main.Repartition.Item.Provincial",
                new Value<Montant, Associe>(new ItemValueFormula<Montant, Associe>(a => ((double)a.PourcentageParts * gainDemieProv.GetValue<Montant>()).Round())));

            ICell repartFed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Repartition", "Item", "Federal");
            ICell repartProv = Etat.GetCell(EtatTypes.Fisc_Gain_Capital, "main.Repartition", "Item", "Provincial");

            // The totals are sums of the already rounded shares. They can therefore differ from
            // the Gain Demie amount by the rounding left over in each associate's share.
            _provider.SetCell<Montant>(
                @"main.Repartition.Total.Federal",
                new Value<Montant>(new AppliedValueFormula<Montant>(() => repartFed.GetValue<Montant>((m1, m2) => m1 + m2))));
            _provider.SetCell<Montant>(
                @"main.Repartition.Total.Provincial",
                new Value<Montant>(new AppliedValueFormula<Montant>(() => repartProv.GetValue<Montant>((m1, m2) => m1 + m2))));

            #endregion Répartition

            #region Visibility

            //Produits
            IRow rowProduits = Etat.GetRow(EtatTypes.Fisc_Gain_Capital, "main.Produits Disposition", "Total");

            // The proceeds header's visibility is tied to the section's Total row through
            // Visibility.Visible.
            _provider.SetRow("main.Produits Disposition.Header", new Visibility(Visibility.Visible(VisibleState.Visible, rowProduits)));

            //Couts
            IRow rowCouts = Etat.GetRow(EtatTypes.Fisc_Gain_Capital, "main.Couts Disposition", "Total");

            // The cost header's visibility is tied to the cost Total row in the same way.
            _provider.SetRow("main.Couts Disposition.Header", new Visibility(Visibility.Visible(VisibleState.Visible, rowCouts)));

            //Répartition
            IRow rowRepartition = Etat.GetRow(EtatTypes.Fisc_Gain_Capital, "main.Repartition", "Total");


            // The Répartition header's visibility follows the Répartition Total row.
            _provider.SetRow("main.Repartition.Header", new Visibility(Visibility.Visible(VisibleState.Visible, rowRepartition)));
            #endregion Visibility
        }

        /// <summary>
        /// Copies the sub-lines of the selected lines into a list once, so the Chiffrier query runs
        /// a single time per call. It then keeps the immobilisation sub-lines found in that list,
        /// matched by the default equality of ISousLigne. The result keeps the order of
        /// Fiscal.GetSousLignesImmos, not the order of the Chiffrier lines.
        /// </summary>
        private static IEnumerable<ISousLigne> ImmoSousLignes()
        {
            IEnumerable<ISousLigne> sousLignes = new List<ISousLigne>(Chiffrier.GetLignes(LignesImmo).SelectMany(l => l.SousLignes));

            return Fiscal.GetSousLignesImmos().Where(i => sousLignes.Contains(i));
        }

        /// <summary>
        /// Same filter as ImmoSousLignes, applied to the rental line selection.
        /// </summary>
        private static IEnumerable<ISousLigne> ImmoLocativesSousLignes()
        {
            IEnumerable<ISousLigne> sousLignes = new List<ISousLigne>(Chiffrier.GetLignes(LignesImmoLocatives).SelectMany(l => l.SousLignes));

            return Fiscal.GetSousLignesImmos().Where(i => sousLignes.Contains(i));
        }
    }
}
