/*
 * Builds the formulas for the sales-expenses (FraisDeVente) statement: the constructor creates a
 * FormulasProvider, and Initialize fills it with the statement's activation and title rules, its
 * header cells, a list of detail rows and two totals. The detail rows come from the worksheet
 * lines of section s755000, and each sub-line becomes a three-column item. Lines matching the
 * representation-expense accounts go through a special case that yields one fixed-label item. The
 * static Etat, Annees, Chiffrier, Entreprise and Orders properties are shared by all instances and
 * are read both during construction and later, when the formulas are evaluated.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public class FraisVenteFormulaProvider
    {
        /// <summary>
        /// Section key used both to read the detail lines and to subscribe to their LignesChanged
        /// event, so the rows and their refresh stay tied to the same section.
        /// </summary>
        private const String Sections = "s755000";
        /// <summary>
        /// Comma-separated account list passed as one string to IsMatchFormula, CourantFormula and
        /// ComparatifFormula, which drives the "_TAXES_VENTE" special case.
        /// </summary>
        private const String FraisDeRepresentation = "755300,755350,755375";

        private readonly FormulasProvider provider;
        public FormulasProvider FormulasProvider
        {
            get
            {
                return this.provider;
            }
        }

        /// <summary>
        /// Shared across instances: Etat, Annees and Chiffrier are dereferenced inside the
        /// constructor, so they must be set before any instance is created, while Orders and
        /// Entreprise are only read inside the formula delegates.
        /// </summary>
        public static OrderFormulas Orders { get; set; }
        public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }

        public FraisVenteFormulaProvider()
        {
            this.provider = new FormulasProvider();
            this.Initialize();
        }

        private void Initialize()
        {
            var totalCourant = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Courant");
            var totalPrecedent = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Precedent");
            var titreCell = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Titre annexe", "Libelle");

            // The statement is active only for clients whose activity nature is Entreprise and
            // when either total is non-zero. Registering on both total cells lets activation be
            // re-evaluated whenever either total changes. The title follows the Titre annexe cell,
            // which is itself filled by GetTitreAnnexe below.
            this.provider.SetEtat(
                new Activated()
                {
                    Method = () => { return Entreprise.NatureActivites == ZENBELIO.Data.Entreprises.Clients.NatureActivites.Entreprise && (totalCourant.GetValue<Montant>() != Montant.Zero || totalPrecedent.GetValue<Montant>() != Montant.Zero); },
				    Register = (h) => { totalCourant.ValueChanged += h; totalPrecedent.ValueChanged += h; },
				    Unregister = (h) => { totalCourant.ValueChanged -= h; totalPrecedent.ValueChanged -= h; }
                }, 
                new Titre()
                {
                    Method = () => { return titreCell.GetValue<String>(); },
                    Register = (h) => { titreCell.ValueChanged += h; },
                    Unregister = (h) => { titreCell.ValueChanged -= h; }
                }
            );

            this.provider.SetCell("main.Titre annexe.Libelle", new Value<String>(GetTitreAnnexe));
            this.provider.SetCell("main.Periode.Courant", new Value<String>(Annees.AnneeCourante));
            this.provider.SetCell("main.Periode.Precedent", new Value<String>(Annees.AnneePrecedente));
            this.provider.SetCell("main.PeriodeMois.Courant", new Value<String>(Annees.TotalMoisAnneeCourante));
            this.provider.SetCell("main.PeriodeMois.Precedent", new Value<String>(Annees.TotalMoisAnneePrecedente));

            this.provider.SetFixedRow("main.Periode");
            this.provider.SetFixedRow("main.PeriodeMois");
            this.provider.SetFixedRow("main.Dollars");

            var mappedItems = GetFraisItems();

            // Rows are produced by mappedItems.GetItems and requested again when the section's
            // LignesChanged fires; the three applicators that follow read Libelle, Courant and
            // Precedent from each item.
            this.provider.SetRow(
                "main.Frais",
                new Items<TroisColonnesFormulas>()
                {
                    Method = mappedItems.GetItems,
				    Register = (h) => { Chiffrier.Handler(Sections).LignesChanged += h; },
				    Unregister = (h) => { Chiffrier.Handler(Sections).LignesChanged -= h; }
                }
            );

            this.provider.SetCell<String, TroisColonnesFormulas>("main.Frais.Libelle", new ValueApplicator<String, TroisColonnesFormulas>(new ItemValueFormulaApplicator<String, TroisColonnesFormulas>(f => f.Libelle)));
            this.provider.SetCell<Montant, TroisColonnesFormulas>("main.Frais.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            this.provider.SetCell<Montant, TroisColonnesFormulas>("main.Frais.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));
            // Totals combine the Frais column across rows with addition; for example, detail
            // amounts of 100 and 250 give a Courant total of 350. These are the cells watched by
            // the activation rule.
            this.provider.SetCell("main.Total.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.FraisDeVente, "main", "Frais", "Courant", (a, b) => a + b)));
            this.provider.SetCell("main.Total.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.FraisDeVente, "main", "Frais", "Precedent", (a, b) => a + b)));
        }

        /// <summary>
        /// The annex number is read from Orders when the title is evaluated; for example, an order
        /// of 4 gives "Annexe 4 - Frais de vente".
        /// </summary>
        private static String GetTitreAnnexe()
        {
            return String.Format("Annexe {0} - Frais de vente", Orders.GetAnnexeOrder(EtatTypes.FraisDeVente));
        }

		private static ItemsMapper<ILigne, TroisColonnesFormulas> GetFraisItems()
		{
			// ItemsSorter wraps the section's lines, and its GetItems is the source the mapper
			// below reads from.
			var secondaryItems = new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(Sections));

			// Each worksheet line yields one item per sub-line, keyed by its NoLigneUnique, with
			// the comparative amount as Precedent. Lines matching FraisDeRepresentation get a
			// special case: one item with a fixed label whose amounts are computed over the whole
			// account list.
			return new ItemsMapper<ILigne, TroisColonnesFormulas>(secondaryItems.GetItems, i =>
				i.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique) { Libelle = Chiffrier.LibelleFormula(sl), Courant = Chiffrier.CourantFormula(sl), Precedent = Chiffrier.ComparatifFormula(sl) })
			).AddSpecialCase(Chiffrier.IsMatchFormula(FraisDeRepresentation), new TroisColonnesFormulas("_TAXES_VENTE") { Libelle = new AppliedValueFormula<String>(() => { return "Frais de représentation"; }), Courant = Chiffrier.CourantFormula(FraisDeRepresentation), Precedent = Chiffrier.ComparatifFormula(FraisDeRepresentation) });
		}
    }
}
