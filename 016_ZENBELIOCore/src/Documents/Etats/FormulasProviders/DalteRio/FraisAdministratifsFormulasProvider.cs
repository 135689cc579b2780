/*
 * Builds the formula set for the administrative expenses statement by filling one wrapped
 * FormulasProvider with an activation rule, a title, period header cells, a dynamic expense row
 * fed by chiffrier lines, per-column cell formulas, summed totals and total-row visibility rules.
 * All of this happens once, in the constructor, through the static formula services, so those
 * services must be assigned before any instance is created. The expense items are sorted, mapped
 * from sub-lines, and then overridden by special cases that merge or relabel matched lines.
 */
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public class FraisAdministratifsFormulasProvider
    {
        /// <summary>
        /// Section range whose chiffrier lines feed the expense row; the same key is used both to
        /// read the lines and to subscribe to their changes.
        /// </summary>
        private const string SECTIONS = "s710000-713000";
        private const string CHARGES_SOCIALES_LIBELLE = "711300";
        /// <summary>
        /// Range key, unlike the comma-separated list below; each key is passed unchanged to the
        /// Chiffrier match, amount and comparative formulas.
        /// </summary>
        private const string CHARGES_SOCIALES_COURANT_PRECEDENT = "711300-712200";
        private const string FRAIS_REPRESENTATION_LIBELLE = "Frais de représentation";
        private const string FRAIS_REPRESENTATION_COURANT_PRECEDENT = "715000,715100,715200";

        private const string SALAIRES_NET = "711200";
        private const string SALAIRES_DIRECTION = "711150";
        private const string REMUNERATION_BASE_ACTION = "711100";
        private const string CREANCES_DOUTEUSES = "719500";
        private const string ASSURANCES_VIE = "724000";
        private const string ASSURANCES = "726500";

        /// <summary>
        /// Target of every SetEtat, SetCell and SetRow call in initialize, exposed through the
        /// FormulasProvider property.
        /// </summary>
        private readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;

        /// <summary>
        /// These services are static, so every instance shares them; initialize dereferences them
        /// during construction.
        /// </summary>
        public static OrderFormulas Orders { get; set; }

        public static AnneesFormulas Annees { get; set; }

        public static ChiffrierFormulas Chiffrier { get; set; }

        public static EtatFormulas Etat { get; set; }

        public static VisibilityFormulas Visibility { get; set; }

        public static EntrepriseFormulas Entreprise { get; set; }

        /// <summary>
        /// The provider must exist before initialize runs, because initialize writes into it.
        /// </summary>
        public FraisAdministratifsFormulasProvider()
        {
            provider = new ZENBELIO.Documents.Etats.Formules.FormulasProvider();
            initialize();
        }

        public ZENBELIO.Documents.Etats.Formules.FormulasProvider FormulasProvider
        {
            get { return provider; }
        }

        private void initialize()
        {
            // Cells are fetched once and captured by the closures below, so registration and
            // unregistration act on the same cell objects.
            var TotalCourant = Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Total", "Courant");
            var TotalPrecedent = Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Total", "Precedent");
            var titreCell = Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Titre annexe", "Libelle"); 
            // The statement is active only when the nature of activities is Entreprise and at
            // least one total is nonzero; for example, Courant 0 with Precedent 1 500 is active.
            // Handlers are attached to both totals so the rule is re-evaluated when either
            // changes.
            provider.SetEtat
                (
                    new Activated
                    {
                        Method = () => (Entreprise.NatureActivites == NatureActivites.Entreprise || Entreprise.NatureActivites == NatureActivites.Entreprise)
                                      && (TotalCourant.GetValue<Montant>() != Montant.Zero || TotalPrecedent.GetValue<Montant>() != Montant.Zero),
                        Register = h =>
                        {
                            TotalCourant.ValueChanged += h;
                            TotalPrecedent.ValueChanged += h;
                        },
                        Unregister = h =>
                        {
                            TotalCourant.ValueChanged -= h;
                            TotalPrecedent.ValueChanged -= h;
                        }
                    },
                    new Titre
                    {
                        Method = () => TitreAnnexe(),
                        Register = h => titreCell.ValueChanged += h,
                        Unregister = h => titreCell.ValueChanged -= h
                    }
                );
            // The title cell and the Titre state both use TitreAnnexe; the state listens to this
            // cell's ValueChanged.
            provider.SetCell("main.Titre annexe.Libelle", new Value<string>(new AppliedValueFormula<string>(TitreAnnexe)));
            provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            provider.SetCell("main.Periode.Precedent", new Value<string> (new AppliedValueFormula<string>(Annees.AnneePrecedente)));
            provider.SetCell("main.PeriodeMois.Courant", new Value<string> (new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));
            provider.SetCell("main.PeriodeMois.Precedent", new Value<string> (new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));
            provider.SetFixedRow("main.Periode");
            provider.SetFixedRow("main.PeriodeMois");
            provider.SetFixedRow("main.Dollars");
            // The mapper is built once; its GetItems is re-run through the row's Method whenever
            // the SECTIONS handler raises LignesChanged.
            var items = getFraisItems();
            provider.SetRow
                (
                    "main.Frais",
                    new Items<TroisColonnesFormulas>
                    {
                        Method = items.GetItems,
                        Register = h => Chiffrier.Handler(SECTIONS).LignesChanged += h,
                        Unregister = h => Chiffrier.Handler(SECTIONS).LignesChanged -= h
                    }
                );
            // Each column cell applies a selector to its row's TroisColonnesFormulas item, so the
            // Libelle, Courant and Precedent columns read from the same mapped object.
            provider.SetCell
                (
                    "main.Frais.Libelle",
                    new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle))
                );
            provider.SetCell
                (
                    "main.Frais.Courant",
                    new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant))
                );
            provider.SetCell
                (
                    "main.Frais.Precedent",
                    new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent))
                );
            // Sums every Frais Courant cell with (a, b) => a + b; items of 100, 250 and -50 give
            // 300. The activation rule reads this total.
            provider.SetCell
                (
                    "main.Total.Courant",
                    new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.FraisAdministratifs, "main", "Frais", "Courant", (a, b) => a + b))
                );
            provider.SetCell
                (
                    "main.Total.Precedent",
                    new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.FraisAdministratifs, "main", "Frais", "Precedent", (a, b) => a + b))
                );
            // The Total ligne and Total rows share the same rule with argument 2, while the
            // double-line row uses 1. Each rule depends on the Frais row.
            provider.SetRow
                (
                    "main.Total ligne",
                    new Visibility
                    (
                        new AppliedVisibilityFormula(r => Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(EtatTypes.FraisAdministratifs, "main", "Frais")).Invoke(r))
                    )
                );
            provider.SetRow
                (
                    "main.Total",
                    new Visibility
                    (
                        new AppliedVisibilityFormula(r => Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(EtatTypes.FraisAdministratifs, "main", "Frais")).Invoke(r))
                    )
                );
            provider.SetRow
                (
                    "main.Total double lignes",
                    new Visibility
                    (
                        new AppliedVisibilityFormula(r => Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(EtatTypes.FraisAdministratifs, "main", "Frais")).Invoke(r))
                    )
                );
        }

        /// <summary>
        /// Inserts the annex order number; an order of 4 gives "Annexe 4 - Frais d'administration".
        /// </summary>
        private string TitreAnnexe()
        {
            return string.Format("Annexe {0} - Frais d'administration", Orders.GetAnnexeOrder(EtatTypes.FraisAdministratifs));
        }

        /// <summary>
        /// Moves are applied in sequence. First 711150 is placed before 711100, then 711200 before
        /// 711150, which chains the three salary lines as 711200, 711150, 711100. Separately,
        /// 724000 is placed after 726500. Each line then expands into one item per sub-line, keyed
        /// by NoLigneUnique, so a line with three sub-lines yields three rows.
        /// </summary>
        private ItemsMapper<ILigne, TroisColonnesFormulas> getFraisItems()
        {
            var itemsMapping = new ItemsMapper<ILigne, TroisColonnesFormulas>
                (
                    new GetItemsFunction<ILigne>
                        (
                            new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(SECTIONS))
                            .MoveBefore(Chiffrier.IsMatchFormula(SALAIRES_DIRECTION), Chiffrier.IsMatchFormula(REMUNERATION_BASE_ACTION))
                            .MoveBefore(Chiffrier.IsMatchFormula(SALAIRES_NET), Chiffrier.IsMatchFormula(SALAIRES_DIRECTION))
                            .MoveAfter(Chiffrier.IsMatchFormula(ASSURANCES_VIE), Chiffrier.IsMatchFormula(ASSURANCES))
                            .GetItems
                        ),
                    new GetMappedItemListFunction<ILigne, TroisColonnesFormulas>
                        (
                            i => i.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique)
                            {
                                Libelle = Chiffrier.LibelleFormula(sl),
                                Courant = Chiffrier.CourantFormula(sl),
                                Precedent = Chiffrier.ComparatifFormula(sl)
                            })
                        )
                );

            // Lines matching the 711300-712200 range are replaced by a single CHARGES_SOCIALES
            // item. Its label comes from 711300, and its amounts are taken over the whole range.
            return itemsMapping
                .AddSpecialCase
                        (
                            Chiffrier.IsMatchFormula(CHARGES_SOCIALES_COURANT_PRECEDENT),
                            new TroisColonnesFormulas("CHARGES_SOCIALES")
                            {
                                Libelle = Chiffrier.LibelleFormula(CHARGES_SOCIALES_LIBELLE),
                                Courant = Chiffrier.CourantFormula(CHARGES_SOCIALES_COURANT_PRECEDENT),
                                Precedent = Chiffrier.ComparatifFormula(CHARGES_SOCIALES_COURANT_PRECEDENT)
                            }
                        )
                 .AddSpecialCase
                        (
                            Chiffrier.IsMatchFormula(FRAIS_REPRESENTATION_COURANT_PRECEDENT),
                            new TroisColonnesFormulas("FRAIS_REPRESENTATION")
                            {
                                Libelle = new AppliedValueFormula<string>(() => FRAIS_REPRESENTATION_LIBELLE),
                                Courant = Chiffrier.CourantFormula(FRAIS_REPRESENTATION_COURANT_PRECEDENT),
                                Precedent = Chiffrier.ComparatifFormula(FRAIS_REPRESENTATION_COURANT_PRECEDENT)
                            }
                        )
                .AddSpecialCase
                        (
                            Chiffrier.IsMatchFormula(CREANCES_DOUTEUSES),
                            new GetMappedItemFunction<ILigne, TroisColonnesFormulas>
                                (
                                    l => new TroisColonnesFormulas("CREANCES_DOUTEUSES")
                                    {
                                        Libelle = new AppliedValueFormula<string>(() => Chiffrier.Libelle(l) + (Chiffrier.Courant(l) < Montant.Zero || Chiffrier.Comparatif(l) < Montant.Zero ? " (recouvrées)" : string.Empty)),
                                        Courant = Chiffrier.CourantFormula(l),
                                        Precedent = Chiffrier.ComparatifFormula(l)
                                    }
                                )
                        );
        }
    }
}
