/*
 * Builds the formulas for the sales-expense annex as a FormulasProvider whose cells and rows are
 * bound by path strings such as "main.Frais.Courant". Etat and Chiffrier are dereferenced during
 * construction, so the static sources must be assigned before any instance is created. Orders and
 * Entreprise are read only when their formulas are evaluated. Expense rows come from the lines of
 * section s755000 through GetFraisItems, and the two totals add up the Frais column. The annex
 * shows only for enterprise-type clients with a nonzero total.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Dao;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public class FraisVenteFormulasProvider
    {

        /// <summary>
        /// Shared by every instance: assigning one of these changes what every provider constructed
        /// afterwards reads.
        /// </summary>
        public static OrderFormulas Orders { get; set; }
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }

        private readonly FormulasProvider provider;

        #region Constructeur

        /// <summary>
        /// Chiffrier section that supplies the Frais rows; its handler's LignesChanged event is
        /// also what refreshes them.
        /// </summary>
        const string Sections = "s755000";
        /// <summary>
        /// Comma-separated account list passed whole to the match, current and comparative
        /// formulas, so the three accounts are handled as one group.
        /// </summary>
        const string FraisDeRepresentation = "755300,755350,755375";


        public FraisVenteFormulasProvider()
        {
            this.provider = new FormulasProvider();
            // The provider must exist before initialise runs, since every step there registers
            // into it.
            initialise();
        }

        private void initialise()
        {
            // Handles to the two total cells are taken up front, so the visibility rule and its
            // event wiring refer to the same cell objects.
            var totalCourant = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Courant");
            var totalPrecedent = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Precedent");
            var titreCell = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Titre annexe", "Libelle");

            // Pour ne pas affichées la section si tous les soldes sont à zéros
            this.provider.SetEtat(
                  new Activated
                  {
                      Method = () =>
                      {
                          // Visible only for the Entreprise activity nature with at least one
                          // nonzero period total; totals 0 and 0 hide the annex, while 0 and 150
                          // show it.
                          return
                          Entreprise.NatureActivites == ZENBELIO.Data.Entreprises.Clients.NatureActivites.Entreprise 
                          && (
                              totalCourant.GetValue<Montant>() != Montant.Zero ||
                              totalPrecedent.GetValue<Montant>() != Montant.Zero
                          );
                      },
                      Register = h =>
                      {
                          // Subscribing to both totals lets a change in either period reach the
                          // handler, and Unregister must detach exactly the same pair.
                          totalCourant.ValueChanged += h;
                          totalPrecedent.ValueChanged += h;
                      },
                      Unregister = h =>
                      {
                          totalCourant.ValueChanged -= h;
                          totalPrecedent.ValueChanged -= h;
                      }
                  },

                  new Titre
                  {
                      Method = () =>
                      {
                          // The title reads the Titre annexe cell, which is filled from
                          // GetTitreAnnexe below, so the title and that cell show the same text.
                          return titreCell.GetValue<string>();
                      },
                      Register = h =>
                      {
                          titreCell.ValueChanged += h;
                      },
                      Unregister = h =>
                      {
                          titreCell.ValueChanged -= h;
                      }
                  }
            );

            this.provider.SetCell<string>(@"main.Titre annexe.Libelle", new Value<string>(new AppliedValueFormula<string>(GetTitreAnnexe)));
            this.provider.SetCell<string>(@"main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            this.provider.SetCell<string>(@"main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));
            this.provider.SetCell<string>(@"main.PeriodeMois.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));
            this.provider.SetCell<string>(@"main.PeriodeMois.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));
            // Period, month-count and currency rows are fixed, unlike the Frais row, whose item
            // count follows the chiffrier lines.
            this.provider.SetFixedRow(@"main.Periode");
            this.provider.SetFixedRow(@"main.PeriodeMois");
            this.provider.SetFixedRow(@"main.Dollars");

            // Built once per provider; its GetItems becomes the item source of the Frais row.
            var fraisItems = GetFraisItems();

            this.provider.SetRow(@"main.Frais",
                new Items<TroisColonnesFormulas>
                {
                    Method = fraisItems.GetItems,
                    Register = h =>
                    {
                        // The item list is tied to line changes in section s755000, so adding or
                        // removing lines there reaches the row through this handler.
                        Chiffrier.Handler(Sections).LignesChanged += h;
                    },
                    Unregister = h =>
                    {
                        Chiffrier.Handler(Sections).LignesChanged -= h;
                    }
                }
            );

            // Each column reads one formula of the current TroisColonnesFormulas item, so a Frais
            // row shows that item's label, current amount and comparative amount.
            this.provider.SetCell<string, TroisColonnesFormulas>(@"main.Frais.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            this.provider.SetCell<Montant, TroisColonnesFormulas>(@"main.Frais.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            this.provider.SetCell<Montant, TroisColonnesFormulas>(@"main.Frais.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            // The total folds the Frais column over all item rows with addition; items of 200 and
            // 50 give 250. These totals also drive the visibility rule above.
            this.provider.SetCell<Montant>(@"main.Total.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.FraisDeVente, "main", "Frais", "Courant", (a, b) => a + b)));
            this.provider.SetCell<Montant>(@"main.Total.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.FraisDeVente, "main", "Frais", "Precedent", (a, b) => a + b)));
        }

        #endregion

        public FormulasProvider FormulasProvider { get { return provider; } }

        #region Méthodes

        private static string GetTitreAnnexe()
        {
            // The annex number is looked up on each evaluation, so an order of 3 yields "Annexe 3
            // - Frais de vente".
            return string.Format("Annexe {0} - Frais de vente", Orders.GetAnnexeOrder(EtatTypes.FraisDeVente));
        }

        /// <summary>
        /// Retourne la liste des ligne de frais.
        /// </summary>
        private static ItemsMapper<ILigne, TroisColonnesFormulas> GetFraisItems()
        {
            // Lines of the section are sorted, then each line expands into one item per sub-line
            // keyed by its NoLigneUnique. The special case pairs the match formula for the
            // representation accounts with one "_TAXES_VENTE" item that carries a fixed label and
            // amounts computed over the whole account list.
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(
                new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(Sections)).GetItems
                ,
                i => i.SousLignes.Select(sl =>
                new TroisColonnesFormulas(sl.NoLigneUnique)
                {
                    Libelle = Chiffrier.LibelleFormula(sl),
                    Courant = Chiffrier.CourantFormula(sl),
                    Precedent = Chiffrier.ComparatifFormula(sl)
                })
            )
            .AddSpecialCase(Chiffrier.IsMatchFormula(FraisDeRepresentation), new TroisColonnesFormulas("_TAXES_VENTE")
            {
                Libelle = new AppliedValueFormula<string>(() => "Frais de représentation"),
                Courant = Chiffrier.CourantFormula(FraisDeRepresentation),
                Precedent = Chiffrier.ComparatifFormula(FraisDeRepresentation)
            });
        }

        #endregion

    }
}
