/*
 * Builds the formulas for the fixed-costs annex statement. It has a title, period header rows, one
 * detail row per sub-line of the ledger lines in the section range, two special rows, and a total
 * row that sums the detail columns. The static formula helpers must be assigned before
 * construction, because the constructor runs initialize, which reads them at once. The statement
 * is active only for agricultural businesses whose current or previous total is non-zero. That
 * test is re-run whenever either total cell changes, and the detail rows are refreshed when the
 * section range raises LignesChanged.
 */
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio {
    public class FraisFixesFormulasProvider {
        #region Constantes

        /// <summary>
        /// Section range that supplies the detail lines and whose LignesChanged event refreshes the
        /// detail rows.
        /// </summary>
        private const string SECTIONS = "s545000-570000";
        private const string SECTION_ENTRETIEN_FERME = "s545000";
        private const string ENTRETIEN_FERME = "s545000";
        private const string SECTION_DOTATION_AMORTISSEMENTS = "s570000";
        /// <summary>
        /// Used for matching and amounts, while the row label comes from
        /// SECTION_DOTATION_AMORTISSEMENTS.
        /// </summary>
        private const string DOTATION_AMORTISSEMENTS = "570200-570800";

        #endregion

        #region Attributs
        private readonly FormulasProvider provider;
        #endregion
        #region Proprietes

        /// <summary>
        /// Static and shared by every instance, so each must be set before any instance is
        /// constructed.
        /// </summary>
        public static OrderFormulas Orders { get; set; }
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat  { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }
        #endregion

        #region Constructeur
        public FraisFixesFormulasProvider() {
            provider = new FormulasProvider();
            initialize();
        }

        #endregion

        #region Methodes

        public FormulasProvider FormulasProvider {
            get {
                return provider;
            }
        }
        private void initialize() {
            // The cells are fetched once, and the activation and title lambdas close over these
            // same instances.
            var TotalCourant = Etat.GetCell(EtatTypes.FraisFixes, "main", "Total", "Courant");
            var TotalPrecedent = Etat.GetCell(EtatTypes.FraisFixes, "main", "Total", "Precedent");
            var titreCell = Etat.GetCell(EtatTypes.FraisFixes, "main", "Titre annexe", "Libelle");

            // Register and Unregister subscribe the same handler to both total cells, so a change
            // to either one re-evaluates activation. Both totals must equal Montant.Zero for the
            // statement to be inactive.
            provider.SetEtat(new Activated { Method = () => Entreprise.NatureActivites == NatureActivites.Agricole && (TotalCourant.GetValue<Montant>() != Montant.Zero || TotalPrecedent.GetValue<Montant>() != Montant.Zero), Register = h => { TotalCourant.ValueChanged += h; TotalPrecedent.ValueChanged += h; }, Unregister = h => { TotalCourant.ValueChanged -= h; TotalPrecedent.ValueChanged -= h; } }, new Titre { Method = () => titreCell.GetValue<string>(), Register = h => titreCell.ValueChanged += h, Unregister = h => titreCell.ValueChanged -= h });

            // The title text is recomputed from the annex order each time the formula is applied.
            provider.SetCell("main.Titre annexe.Libelle", new Value<string>(new AppliedValueFormula<string>(titreAnnexe)));

            provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            provider.SetCell("main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));
            provider.SetCell("main.PeriodeMois.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));
            provider.SetCell("main.PeriodeMois.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));

            // The header rows are marked fixed, unlike main.Frais, whose rows come from the items
            // formula.
            provider.SetFixedRow("main.Periode");
            provider.SetFixedRow("main.PeriodeMois");
            provider.SetFixedRow("main.Dollars");

            // The mapper is built once and its GetItems method is used as the row source below.
            var items = getItems();

            // Section détail
            provider.SetRow("main.Frais", new Items<TroisColonnesFormulas>
            {
                Method = items.GetItems,
                Register = h => Chiffrier.Handler(SECTIONS).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(SECTIONS).LignesChanged -= h
            });
            // Each column cell picks its matching formula from the TroisColonnesFormulas item
            // behind that row.
            provider.SetCell("main.Frais.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            provider.SetCell("main.Frais.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            provider.SetCell("main.Frais.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            // Ligne total de l'état
            provider.SetCell("main.Total.Courant", new Value<Montant> (Etat.GetCellValue<Montant>(EtatTypes.FraisFixes, "main", "Frais", "Courant", (a, b) => a + b)));
            // Totals fold the Frais column with addition; for example, detail rows of 100 and 250
            // give 350. These totals feed the activation test above.
            provider.SetCell("main.Total.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.FraisFixes, "main", "Frais", "Precedent", (a, b) => a + b)));
        }

        private string titreAnnexe() {
            // For example, an annex order of 3 gives "Annexe 3 - Frais fixes".
            return string.Format("Annexe {0} - Frais fixes", Orders.GetAnnexeOrder(EtatTypes.FraisFixes));
        }

        private ItemsMapper<ILigne, TroisColonnesFormulas> getItems() {
            // Each ledger line expands into one item per sub-line, keyed by the sub-line's
            // NoLigneUnique. The current amount comes from CourantFormula and the previous one
            // from ComparatifFormula.
            var items = new ItemsMapper<ILigne, TroisColonnesFormulas>(Chiffrier.GetLignesFormula(SECTIONS), l => l.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique) { Libelle = Chiffrier.LibelleFormula(sl), Courant = Chiffrier.CourantFormula(sl), Precedent = Chiffrier.ComparatifFormula(sl) }));
            // Ligne de l'Entretien fermé
            items = items.AddSpecialCase(Chiffrier.IsMatchFormula(SECTION_ENTRETIEN_FERME), new TroisColonnesFormulas("ENTRETIEN_FERME") { Libelle = Chiffrier.LibelleSectionFormula(SECTION_ENTRETIEN_FERME), Courant = Chiffrier.CourantFormula(SECTION_ENTRETIEN_FERME), Precedent = Chiffrier.ComparatifFormula(SECTION_ENTRETIEN_FERME)});
            // Ligne de Dotation aux amortissements
            return items.AddSpecialCase(Chiffrier.IsMatchFormula(DOTATION_AMORTISSEMENTS), new TroisColonnesFormulas("DOTATION_AMORTISSEMENTS") { Libelle = Chiffrier.LibelleSectionFormula(SECTION_DOTATION_AMORTISSEMENTS), Courant = Chiffrier.CourantFormula(DOTATION_AMORTISSEMENTS), Precedent = Chiffrier.ComparatifFormula(DOTATION_AMORTISSEMENTS)});
        }
        #endregion
    }
}
