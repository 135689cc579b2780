/*
 * Builds the formulas for the principal-residence capital gain statement
 * (EtatTypes.Fisc_Gain_Capital_Residence) and registers them on one FormulasProvider. Two parallel
 * sections, proceeds of disposition and costs of disposition, each list one item row per
 * qualifying fixed-asset sub-line, plus an "Autre" cell and a Federal/Provincial total. The gain
 * cells subtract the cost totals from the proceeds totals, and a label cell reads those gains. The
 * statement's activation also depends on the gain cells. Cells are addressed through the static
 * Etat, while Fiscal and Chiffrier are read inside lambdas when formulas are evaluated or handlers
 * are registered.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal
{
    public class Fisc_Gain_Capital_ResidenceFormulasProvider
    {
        #region Static fields

        /// <summary>
        /// Chiffrier line key whose sub-lines, and only those, may appear as disposed assets in
        /// this statement.
        /// </summary>
        private const string LignesImmo = "175300";

        #endregion

        #region Formulas

        /// <summary>
        /// The formula sources are static, so every instance shares them. Etat must be assigned
        /// before construction because Initialize calls it immediately. Fiscal and Chiffrier are
        /// only reached later, from lambdas.
        /// </summary>
        public static FiscalFormulas Fiscal { get; set; }

        public static ChiffrierFormulas Chiffrier { get; set; }

        public static EtatFormulas Etat { get; set; }

        public static ProprietairesFormulas Proprietaires { get; set; }

        public static VisibilityFormulas Visibility { get; set; }

        #endregion

        #region Members

        /// <summary>
        /// Created once in the constructor and exposed as-is through FormulasProvider, so callers
        /// receive the instance filled by Initialize.
        /// </summary>
        private readonly FormulasProvider _provider;

        #endregion

        #region Constructors

        public Fisc_Gain_Capital_ResidenceFormulasProvider()
        {
            _provider = new FormulasProvider();
            // Runs after _provider exists, since Initialize writes every row and cell into it.
            Initialize();
        }

        #endregion

        #region Properties

        public FormulasProvider FormulasProvider
        {
            get { return _provider; }
        }

        // ===========================================================================
        //     Initialize
        // -------
        private void Initialize()
        {
            // Header and dollar-sign rows are registered as fixed rows with no formula attached.
            _provider.SetFixedRow("main.Header");
            _provider.SetFixedRow("main.Dollars");

            //
            // Produits de disposition
            //

            {
                // These gain cells are only read inside the lambdas below, when the state is
                // evaluated. Their formulas can therefore be set further down in Initialize.
                var gainFed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main", "Gain", "Federal");
                var gainProv = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main", "Gain", "Provincial");

                // The statement counts as active when either gain is nonzero. For example, federal
                // 0 and provincial -5 activates it; both at zero does not. The same handler is
                // attached to both gain cells, so a change in either column re-evaluates the
                // state.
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

                //
                // Item
                //
                var mapper = new ItemsMapper<ISousLigne, DeuxColonnesFormulas>(
                    () => ImmoSousLignes(),
                    sl => new DeuxColonnesFormulas(sl.NoLigneUnique)
                    {
                        Libelle = new AppliedValueFormula<string>(() => sl.Libelle),
                        Montant = new AppliedValueFormula<Montant>(() =>
                            Fiscal.Disposition(sl, true))
                    });

                // The item list is rebuilt through the mapper from ImmoSousLignes. It refreshes
                // when Fiscal raises ImmosChanged, not when a chiffrier line changes on its own.
                _provider.SetRow("main.Produits Disposition.Item", new Items<DeuxColonnesFormulas>
                {
                    Method = () => mapper.GetItems(),
                    Register = h =>
                    {
                        Fiscal.ImmosChanged += h;
                    },
                    Unregister = h =>
                    {
                        Fiscal.ImmosChanged -= h;
                    }
                });

                _provider.SetCell("main.Produits Disposition.Item.Libelle", new ValueApplicator<string, DeuxColonnesFormulas>(
                    new ItemValueFormulaApplicator<string, DeuxColonnesFormulas>(i => i.Libelle)
                ));

                // Federal and Provincial both apply the same i.Montant, so each item shows one
                // amount in both columns. The columns can only differ through their Autre cells.
                _provider.SetCell("main.Produits Disposition.Item.Federal", new ValueApplicator<Montant, DeuxColonnesFormulas>(
                    new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)
                ));

                _provider.SetCell("main.Produits Disposition.Item.Provincial", new ValueApplicator<Montant, DeuxColonnesFormulas>(
                    new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)
                ));

                // The Autre cells are declared with a type only and no formula, unlike the
                // computed cells around them.
                _provider.SetCell<Montant>("main.Produits Disposition.Autre.Federal");
                _provider.SetCell<Montant>("main.Produits Disposition.Autre.Provincial");

                //
                // Total
                //

                var item_fed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Produits Disposition", "Item", "Federal");
                var autre_fed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Produits Disposition", "Autre", "Federal");
                // The item cell is read with an addition combiner, which folds all item rows into
                // one sum before the Autre amount is added. For example, items 100 and 50 with
                // Autre 10 give a federal total of 160.
                _provider.SetCell("main.Produits Disposition.Total.Federal",
                    new Value<Montant>(new AppliedValueFormula<Montant>(() =>
                        item_fed.GetValue<Montant>((m1, m2) => m1 + m2) + autre_fed.GetValue<Montant>())));

                var item_prov = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Produits Disposition", "Item", "Provincial");
                var autre_prov = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Produits Disposition", "Autre", "Provincial");
                // Provincial total, built the same way from the provincial item and Autre cells.
                _provider.SetCell("main.Produits Disposition.Total.Provincial",
                    new Value<Montant>(new AppliedValueFormula<Montant>(() =>
                        item_prov.GetValue<Montant>((m1, m2) => m1 + m2) + autre_prov.GetValue<Montant>())));
            }

            //
            // Couts de disposition
            //

            {
                //
                // Item
                //
                var mapper = new ItemsMapper<ISousLigne, DeuxColonnesFormulas>(
                    () => ImmoSousLignes(),
                    sl => new DeuxColonnesFormulas(sl.NoLigneUnique)
                    {
                        Libelle = new AppliedValueFormula<string>(() => sl.Libelle),
                        Montant = new AppliedValueFormula<Montant>(() =>
                            Fiscal.CoutDisposition(sl, true))
                    });

                // Mirrors the proceeds item row, except each item's amount comes from
                // Fiscal.CoutDisposition. It refreshes on the same ImmosChanged event.
                _provider.SetRow("main.Couts Disposition.Item", new Items<DeuxColonnesFormulas>
                {
                    Method = () => mapper.GetItems(),
                    Register = h =>
                    {
                        Fiscal.ImmosChanged += h;
                    },
                    Unregister = h =>
                    {
                        Fiscal.ImmosChanged -= h;
                    }
                });

                _provider.SetCell("main.Couts Disposition.Item.Libelle", new ValueApplicator<string, DeuxColonnesFormulas>(
                    new ItemValueFormulaApplicator<string, DeuxColonnesFormulas>(i => i.Libelle)
                ));

                _provider.SetCell("main.Couts Disposition.Item.Federal", new ValueApplicator<Montant, DeuxColonnesFormulas>(
                    new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)
                ));

                _provider.SetCell("main.Couts Disposition.Item.Provincial", new ValueApplicator<Montant, DeuxColonnesFormulas>(
                    new ItemValueFormulaApplicator<Montant, DeuxColonnesFormulas>(i => i.Montant)
                ));

                _provider.SetCell<Montant>("main.Couts Disposition.Autre.Federal");
                _provider.SetCell<Montant>("main.Couts Disposition.Autre.Provincial");

                //
                // Total
                //

                var item_fed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Couts Disposition", "Item", "Federal");
                var autre_fed = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Couts Disposition", "Autre", "Federal");
                // Sums the federal cost items and the federal cost Autre cell. This total is
                // subtracted in main.Gain.Federal.
                _provider.SetCell("main.Couts Disposition.Total.Federal",
                    new Value<Montant>(new AppliedValueFormula<Montant>(() =>
                        item_fed.GetValue<Montant>((m1, m2) => m1 + m2) + autre_fed.GetValue<Montant>())));

                var item_prov = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Couts Disposition", "Item", "Provincial");
                var autre_prov = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Couts Disposition", "Autre", "Provincial");
                _provider.SetCell("main.Couts Disposition.Total.Provincial",
                    new Value<Montant>(new AppliedValueFormula<Montant>(() =>
                        item_prov.GetValue<Montant>((m1, m2) => m1 + m2) + autre_prov.GetValue<Montant>())));
            }

            // ======
            //  Gain
            //

            var federal = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main", "Gain", "Federal");
            var provincial = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main", "Gain", "Provincial");
            // The wording depends on the signs of both gain columns. For example, federal 100 and
            // provincial 80 gives the non-taxable gain text, and -30 with -10 gives the
            // non-deductible loss text.
            _provider.SetCell("main.Gain.Libelle", new Value<string>(new AppliedValueFormula<string>(() =>
            {
                var fed = federal.GetValue<Montant>();
                var prov = provincial.GetValue<Montant>();

                // The first test wins on ties, so two zero gains produce the gain wording rather
                // than the loss wording.
                if (fed >= Montant.Zero && prov >= Montant.Zero)
                    return "GAIN EN CAPITAL NON IMPOSABLE";
                else if (fed <= Montant.Zero && prov <= Montant.Zero)
                    return "PERTE EN CAPITAL NON DÉDUCTIBLE";
                // Reached only with mixed signs, e.g. federal 100 and provincial -20.
                return "GAIN EN CAPITAL NON IMPOSABLE (perte en capital non déductible)";
            })));
            {
                var produits = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Produits Disposition", "Total", "Federal");
                var couts = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Couts Disposition", "Total", "Federal");
                // Federal gain is the proceeds total minus the cost total. For example, 300 - 200
                // = 100, and a negative result means a loss.
                _provider.SetCell("main.Gain.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
                    produits.GetValue<Montant>() - couts.GetValue<Montant>())));
            }

            {
                var produits = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Produits Disposition", "Total", "Provincial");
                var couts = Etat.GetCell(EtatTypes.Fisc_Gain_Capital_Residence, "main.Couts Disposition", "Total", "Provincial");
                // Same subtraction for the provincial column, kept independent so the two columns
                // can have different signs.
                _provider.SetCell("main.Gain.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
                    produits.GetValue<Montant>() - couts.GetValue<Montant>())));
            }

            //
            // Visibilité d'une sous-section
            // Si aucun immo, alors la section entière doit être invisible
            //

            {
                var row = Etat.GetRow(EtatTypes.Fisc_Gain_Capital_Residence, "main.Produits Disposition", "Total");
                // Each section header's visibility is derived from that section's Total row
                // through the Visibility formulas, instead of being set on its own.
                _provider.SetRow("main.Produits Disposition.Header", new ZENBELIO.Documents.Etats.Formules.Visibility(
                    Visibility.Visible(VisibleState.Visible, row)));

                row = Etat.GetRow(EtatTypes.Fisc_Gain_Capital_Residence, "main.Couts Disposition", "Total");
                _provider.SetRow("main.Couts Disposition.Header", new ZENBELIO.Documents.Etats.Formules.Visibility(
                    Visibility.Visible(VisibleState.Visible, row)));
            }
        }

        /// <summary>
        /// Immobilisations disposées
        /// </summary>
        private static IEnumerable<ISousLigne> ImmoSousLignes()
        {
            // Collects every sub-line under the LignesImmo chiffrier lines into a list at call
            // time. The list is then used only for membership tests.
            var sousLignes = new List<ISousLigne>(from l in Chiffrier.GetLignes(LignesImmo)
                                                  from sl in l.SousLignes
                                                  select sl);

            // Keeps Fiscal's fixed-asset sub-lines, in Fiscal's order, that also belong to the
            // LignesImmo lines. The query is deferred, so Fiscal.GetSousLignesImmos is read when
            // the mapper enumerates the result.
            return from i in Fiscal.GetSousLignesImmos()
                   where sousLignes.Contains(i)
                   select i;
        }

        #endregion
    }
}
