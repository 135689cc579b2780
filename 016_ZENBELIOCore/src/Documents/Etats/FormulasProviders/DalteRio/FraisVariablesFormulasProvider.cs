/*
 * Builds the formulas for the variable-expenses annex of a financial statement
 * (EtatTypes.FraisVariables) and registers them on a FormulasProvider. The constructor creates the
 * provider and runs initialize at once. initialize reads the static Etat, Annees and Chiffrier
 * properties, and lambdas later read Orders and Entreprise, so all five must be set before any
 * instance is built. Expense lines come from the worksheet sections in SECTIONS. They are
 * reordered, then mapped to three-column items, and some are merged or relabelled through special
 * cases. The two totals add up the line columns, and the annex is active only for agricultural
 * businesses with a non-zero total.
 */
using System;
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public class FraisVariablesFormulasProvider
    {
        #region Constants

        /// <summary>
        /// Selector for the worksheet lines in the annex. The same string feeds GetLignesFormula
        /// for the items and Chiffrier.Handler for change notification, so editing it changes both
        /// what is listed and what triggers a refresh.
        /// </summary>
        private const string SECTIONS = "s510000-543000/537900, 470000, 470500";

        /// <summary>
        /// Matching lines keep their own amounts. Their label gets " (recouvrées)" when the current
        /// or the comparative amount is below zero: a current amount of -150 with a comparative of
        /// 0 adds the suffix, while 200 and 0 do not.
        /// </summary>
        private const string CREANCES_DOUTEUSES = "543800";

        private const string ALIMENTS = "511200";
        private const string SUPPLEMENTS = "511400";
        /// <summary>
        /// Concatenation gives "511080-511400". This selector is both the match test and the amount
        /// source of one merged line. Its label is the ALIMENTS label, then " et ", then the
        /// SUPPLEMENTS label in lower case, so "Aliments" and "Suppléments" give "Aliments et
        /// suppléments".
        /// </summary>
        private const string ALIMENTS_SUPPLEMENTS_COURANT_PRECEDENT = "511080-" + SUPPLEMENTS;

        /// <summary>
        /// Lines matching these four codes give one item with the fixed label "Semences et plants"
        /// and amounts taken from the same four codes.
        /// </summary>
        private const string SEMENCES_ET_PLANTS = "510600,510610,510800,510810"; 

        /// <summary>
        /// POUSSINS and SEMENCES_ANIMALES each give one item with a fixed label, with match and
        /// amounts from the same codes.
        /// </summary>
        private const string POUSSINS = "518600,518610";
        private const string SEMENCES_ANIMALES = "521500,521510";

        private const string ELEVAGE_FORFAIT_LIBELLE = "528900";
        /// <summary>
        /// Gives "528900-528910". The merged line takes its amounts from this whole selector and
        /// its label only from ELEVAGE_FORFAIT_LIBELLE.
        /// </summary>
        private const string ELEVAGE_FORFAIT_COURANT_PRECEDENT = ELEVAGE_FORFAIT_LIBELLE + "-528910";

        private const string SECTION_SALAIRES_CHARGES_SOCIALES = "s530000";
        /// <summary>
        /// Gives "s530000/530400", used for both the match and the amounts of the merged wage line,
        /// whose label comes from the section selector alone. Code 530400 is also
        /// SALAIRES_ACTIONNAIRES, which is used to reorder lines.
        /// </summary>
        private const string SALAIRES_CHARGES_SOCIALES = SECTION_SALAIRES_CHARGES_SOCIALES + "/530400";

        private const string SECTION_EQUIPEMENT = "s536000";
        private const string EQUIPEMENT_COURANT_PRECEDENT = "536200-536600";

        private const string SECTION_TRAVAUX_FORFAIT = "s539000";
        /// <summary>
        /// Equal to the section selector, so the match, the amounts and the label of this merged
        /// line all come from "s539000".
        /// </summary>
        private const string TRAVAUX_FORFAIT = SECTION_TRAVAUX_FORFAIT;

        private const string STABILISATION_REVENUS_LIBELLE = "541410";
        /// <summary>
        /// Gives "541400-541410". Amounts come from the whole selector, the label only from
        /// STABILISATION_REVENUS_LIBELLE.
        /// </summary>
        private const string STABILISATION_REVENUS_COURANT_PRECEDENT = "541400-" + STABILISATION_REVENUS_LIBELLE;

        private const string FRAIS_REPRESENTATION_LIBELLE = "543200";
        private const string FRAIS_REPRESENTATION_COURANT_PRECEDENT = "543200,543400";

        private const string VARIATION_STOCK_PRODUCTION_LIBELLE = "470000";
        /// <summary>
        /// The line matched by the LIBELLE code keeps its own label, but its amounts come from the
        /// Inverse formula variants over this selector. VARIATION_STOCK_INTRANT_COURANT is used the
        /// same way.
        /// </summary>
        private const string VARIATION_STOCK_PRODUCTION_COURANT_PRECEDENT = "470000-470100";

        private const string VARIATION_STOCK_INTRANT_LIBELLE = "470500";
        private const string VARIATION_STOCK_INTRANT_COURANT = "470500-470600";

        // TPS-CIRI : Exclure les dépenses d'élevage et la paille
        private const string DEPENSES_ELEVAGE = "511700";
        /// <summary>
        /// DEPENSES_ELEVAGE and PAILLE serve only to reorder lines through MoveAfter in getLignes.
        /// They select no amounts.
        /// </summary>
        private const string PAILLE = "513000";

        //reclasser les $ entre les salaires en 2019-05-14 demandé à la suite refusé TPS (2019-05-20)
        //redemandé en 2019-06-20, refait en 2019-06-21
        private const string SALAIRES_ACTIONNAIRES = "530400";

        #endregion

        /// <summary>
        /// These static sources are shared by all instances. Etat, Annees and Chiffrier are
        /// dereferenced while the constructor runs, so a null there makes construction fail. Orders
        /// and Entreprise are read only when the title or activation formulas are evaluated.
        /// </summary>
        public static OrderFormulas Orders { get; set; }
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }

        /// <summary>
        /// provider must be assigned before initialize runs, because initialize registers every
        /// state, cell and row on it.
        /// </summary>
        public FraisVariablesFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        #region Fields

        private readonly FormulasProvider provider;

        #endregion

        #region Properties

        public FormulasProvider FormulasProvider
        {
            get
            {
                return provider;
            }
        }

        #endregion

        #region Private

        private void initialize()
        {
            // The cell handles are fetched once here and captured by the lambdas below, so
            // activation and title track these specific cells.
            var totalCourant = Etat.GetCell(EtatTypes.FraisVariables, "main", "Total", "Courant");
            var totalPrecedent = Etat.GetCell(EtatTypes.FraisVariables, "main", "Total", "Precedent");
            var titreCell = Etat.GetCell(EtatTypes.FraisVariables, "main", "Titre annexe", "Libelle");

            // Activation is re-evaluated whenever either total changes, because the handler is
            // hooked to both cells. It needs an agricultural business and at least one non-zero
            // total: totals of 0 and 1200 still activate the annex. Unregister detaches the same
            // handler from both cells.
            provider.SetEtat(
                new Activated
                {
                    Method = () => Entreprise.NatureActivites == NatureActivites.Agricole && (totalCourant.GetValue<Montant>() != Montant.Zero || totalPrecedent.GetValue<Montant>() != Montant.Zero),
                    Register = (h) => { totalCourant.ValueChanged += h; totalPrecedent.ValueChanged += h; },
                    Unregister = (h) => { totalCourant.ValueChanged -= h; totalPrecedent.ValueChanged -= h; }
                },
                new Titre
                {
                    Method = () => titreCell.GetValue<string>(),
                    Register = (h) => titreCell.ValueChanged += h,
                    Unregister = (h) => titreCell.ValueChanged -= h
                });

            // The title cell computes its text through titreAnnexe, and the Titre state above
            // reads it back from that cell, so the state title follows the annex order.
            provider.SetCell("main.Titre annexe.Libelle", new Value<string>(new AppliedValueFormula<string>(titreAnnexe)));
            provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            provider.SetCell("main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

            //Demandé par la personne responsable du projet MCA.
            provider.SetCell("main.PeriodeMois.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));
            provider.SetCell("main.PeriodeMois.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));

            provider.SetFixedRow("main.Periode");
            provider.SetFixedRow("main.PeriodeMois");
            provider.SetFixedRow("main.Dollars");

            // Built once. The row's Method calls GetItems on this same mapper at each evaluation,
            // so line changes are picked up without rebuilding it.
            var lignes = getLignes();

            // The row refreshes when the worksheet signals a line change for SECTIONS. Register
            // and Unregister each look up the handler for that selector.
            provider.SetRow(
                "main.Lignes frais.Frais",
                new Items<TroisColonnesFormulas>
                {
                    Method = () => lignes.GetItems(),
                    Register = (h) => Chiffrier.Handler(SECTIONS).LignesChanged += h,
                    Unregister = (h) => Chiffrier.Handler(SECTIONS).LignesChanged -= h
                });
            // Each column cell projects one formula of the current TroisColonnesFormulas item:
            // Libelle here, then Courant and Precedent below.
            provider.SetCell("main.Lignes frais.Frais.Libelle",
                new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
            provider.SetCell("main.Lignes frais.Frais.Courant",
                new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
            provider.SetCell("main.Lignes frais.Frais.Precedent",
                new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

            // Each total combines one line column with addition. These totals drive the activation
            // rule, so lines summing to zero in both periods leave the annex inactive.
            provider.SetCell("main.Total.Courant",
                new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.FraisVariables, "main.Lignes frais", "Courant", (a, b) => a + b)));
            provider.SetCell("main.Total.Precedent",
                new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.FraisVariables, "main.Lignes frais", "Precedent", (a, b) => a + b)));
        }

        private string titreAnnexe()
        {
            // If Orders.GetAnnexeOrder returns 4, the title is "Annexe 4 - Frais variables".
            return string.Format("Annexe {0} - Frais variables", Orders.GetAnnexeOrder(EtatTypes.FraisVariables));
        }

        /// <summary>
        /// Works in two stages. An ItemsSorter over the SECTIONS lines applies two moves:
        /// DEPENSES_ELEVAGE relative to PAILLE, then SALAIRES_ACTIONNAIRES relative to
        /// SALAIRES_CHARGES_SOCIALES. The mapper then turns lines into items, by default one
        /// TroisColonnesFormulas per sub-line, keyed by its NoLigneUnique, carrying that sub-line's
        /// label, current and comparative formulas.
        /// </summary>
        private ItemsMapper<ILigne, TroisColonnesFormulas> getLignes()
        {
            // Special cases are registered per match test. Three pass a lambda that builds the
            // item from the matched line: the two stock variations and CREANCES_DOUTEUSES. The
            // other ten pass one prebuilt item whose formulas read fixed selectors, so its values
            // do not depend on which line matched. The receivables label and its suffix test run
            // inside AppliedValueFormula, so they are recomputed at each evaluation.
            return new ItemsMapper<ILigne, TroisColonnesFormulas>(new ItemsSorter<ILigne>(Chiffrier.GetLignesFormula(SECTIONS))
                .MoveAfter(Chiffrier.IsMatchFormula(DEPENSES_ELEVAGE), Chiffrier.IsMatchFormula(PAILLE))
                .MoveBefore(Chiffrier.IsMatchFormula(SALAIRES_ACTIONNAIRES), Chiffrier.IsMatchFormula(SALAIRES_CHARGES_SOCIALES))
                .GetItems, l => l.SousLignes.Select(sl =>
                    new TroisColonnesFormulas(sl.NoLigneUnique)
                    {
                        Libelle = Chiffrier.LibelleFormula(sl),
                        Courant = Chiffrier.CourantFormula(sl),
                        Precedent = Chiffrier.ComparatifFormula(sl)
                    }))
                .AddSpecialCase(Chiffrier.IsMatchFormula(VARIATION_STOCK_PRODUCTION_LIBELLE), l => new TroisColonnesFormulas("VARIATION_STOCK_PRODUCTION")
                {
                    Libelle = Chiffrier.LibelleFormula(l),
                    Courant = Chiffrier.CourantInverseFormula(VARIATION_STOCK_PRODUCTION_COURANT_PRECEDENT),
                    Precedent = Chiffrier.ComparatifInverseFormula(VARIATION_STOCK_PRODUCTION_COURANT_PRECEDENT)
                })
                .AddSpecialCase(Chiffrier.IsMatchFormula(VARIATION_STOCK_INTRANT_LIBELLE), l => new TroisColonnesFormulas("VARIATION_STOCK_INTRANT")
                {
                    Libelle = Chiffrier.LibelleFormula(l),
                    Courant = Chiffrier.CourantInverseFormula(VARIATION_STOCK_INTRANT_COURANT),
                    Precedent = Chiffrier.ComparatifInverseFormula(VARIATION_STOCK_INTRANT_COURANT)
                })
                //Tache 1561 si pas affiché lieu de valeurs différentes des icones dans l'écran de saisi des valeurs pour le rapport financier annuel ########### Annexe frais variable
                .AddSpecialCase(Chiffrier.IsMatchFormula(CREANCES_DOUTEUSES), l => new TroisColonnesFormulas("CREANCES_DOUTEUSES")
                {
                    Libelle = new AppliedValueFormula<string>(() => Chiffrier.Libelle(l) + ((Chiffrier.Courant(l) < Montant.Zero) || (Chiffrier.Comparatif(l) < Montant.Zero) ? " (recouvrées)" : string.Empty)),
                    Courant = Chiffrier.CourantFormula(l),
                    Precedent = Chiffrier.ComparatifFormula(l)
                })
                .AddSpecialCase(Chiffrier.IsMatchFormula(ALIMENTS_SUPPLEMENTS_COURANT_PRECEDENT),
                                new TroisColonnesFormulas("ALIMENTS_SUPPLEMENTS")
                                    {
                                        Libelle = new AppliedValueFormula<string>(() => Chiffrier.Libelle(ALIMENTS) + " et " + Chiffrier.Libelle(SUPPLEMENTS).ToLower()),
                                        Courant = Chiffrier.CourantFormula(ALIMENTS_SUPPLEMENTS_COURANT_PRECEDENT),
                                        Precedent = Chiffrier.ComparatifFormula(ALIMENTS_SUPPLEMENTS_COURANT_PRECEDENT)
                                    })
                //Ajoutées les deux sous-lignes manquantes dans le "Par défaut"
                .AddSpecialCase(Chiffrier.IsMatchFormula(SEMENCES_ET_PLANTS),
                                new TroisColonnesFormulas("SEMENCES_ET_PLANTS")
                                    {
                                        Libelle = new AppliedValueFormula<string>(() => "Semences et plants"),
                                        Courant = Chiffrier.CourantFormula(SEMENCES_ET_PLANTS),
                                        Precedent = Chiffrier.ComparatifFormula(SEMENCES_ET_PLANTS)
                                    })
                //Tache 1559 : Memo correction du libelle elevage pour etre intégré au spécificité de la Sarl elevage au libelle distinct en 2009
                .AddSpecialCase(Chiffrier.IsMatchFormula(ELEVAGE_FORFAIT_COURANT_PRECEDENT),
                                new TroisColonnesFormulas("ELEVAGE_FORFAIT")
                                    {
                                        Libelle = Chiffrier.LibelleFormula(ELEVAGE_FORFAIT_LIBELLE),
                                        Courant = Chiffrier.CourantFormula(ELEVAGE_FORFAIT_COURANT_PRECEDENT),
                                        Precedent = Chiffrier.ComparatifFormula(ELEVAGE_FORFAIT_COURANT_PRECEDENT)
                                    })
                //reclasser les $ entre les salaires en 2019-05-14 demandé à la suite refusé TPS (2019-05-20)
                //redemandé en 2019-06-20, refait en 2019-06-21
                .AddSpecialCase(Chiffrier.IsMatchFormula(SALAIRES_CHARGES_SOCIALES),
                                new TroisColonnesFormulas("SALAIRES_CHARGES_SOCIALES")
                                {
                                    Libelle = Chiffrier.LibelleSectionFormula(SECTION_SALAIRES_CHARGES_SOCIALES),
                                    Courant = Chiffrier.CourantFormula(SALAIRES_CHARGES_SOCIALES),
                                    Precedent = Chiffrier.ComparatifFormula(SALAIRES_CHARGES_SOCIALES)
                                })
                //Equipements mineurs : Impossible de rejeter directement #w7384 ajouté equipement mineur 3ème ligne ayant la même case numéro #w0360 Ajouté périodes comparatives
                .AddSpecialCase(Chiffrier.IsMatchFormula(EQUIPEMENT_COURANT_PRECEDENT),
                                new TroisColonnesFormulas("EQUIPEMENT")
                                {
                                    Libelle = Chiffrier.LibelleSectionFormula(SECTION_EQUIPEMENT),
                                    Courant = Chiffrier.CourantFormula(EQUIPEMENT_COURANT_PRECEDENT),
                                    Precedent = Chiffrier.ComparatifFormula(EQUIPEMENT_COURANT_PRECEDENT)
                                })
                 //#w3583 fusion en une ligne TRAVAUX_FORFAIT
                .AddSpecialCase(Chiffrier.IsMatchFormula(TRAVAUX_FORFAIT),
                                new TroisColonnesFormulas("TRAVAUX_FORFAIT")
                                {
                                    Libelle = Chiffrier.LibelleSectionFormula(SECTION_TRAVAUX_FORFAIT),
                                    Courant = Chiffrier.CourantFormula(TRAVAUX_FORFAIT),
                                    Precedent = Chiffrier.ComparatifFormula(TRAVAUX_FORFAIT)
                                })
                //Ajouté une ligne pour la stabilisation des revenus
                .AddSpecialCase(Chiffrier.IsMatchFormula(STABILISATION_REVENUS_COURANT_PRECEDENT),
                                new TroisColonnesFormulas("STABILISATION_REVENUS")
                                {
                                    Libelle = Chiffrier.LibelleFormula(STABILISATION_REVENUS_LIBELLE),
                                    Courant = Chiffrier.CourantFormula(STABILISATION_REVENUS_COURANT_PRECEDENT),
                                    Precedent = Chiffrier.ComparatifFormula(STABILISATION_REVENUS_COURANT_PRECEDENT)
                                })
                    .AddSpecialCase(Chiffrier.IsMatchFormula(FRAIS_REPRESENTATION_COURANT_PRECEDENT),
                                new TroisColonnesFormulas("FRAIS_REPRESENTATION")
                                {
                                    Libelle = new AppliedValueFormula<string>(() => "Frais de représentation"),
                                    Courant = Chiffrier.CourantFormula(FRAIS_REPRESENTATION_COURANT_PRECEDENT),
                                    Precedent = Chiffrier.ComparatifFormula(FRAIS_REPRESENTATION_COURANT_PRECEDENT)
                                })
                .AddSpecialCase(Chiffrier.IsMatchFormula(POUSSINS),
                                new TroisColonnesFormulas("POUSSINS")
                                    {
                                        Libelle = new AppliedValueFormula<string>(() => "Poussins"),
                                        Courant = Chiffrier.CourantFormula(POUSSINS),
                                        Precedent = Chiffrier.ComparatifFormula(POUSSINS)
                                    })
                .AddSpecialCase(Chiffrier.IsMatchFormula(SEMENCES_ANIMALES),
                                new TroisColonnesFormulas("SEMENCES_ANIMALES")
                                    {
                                        Libelle = new AppliedValueFormula<string>(() => "Semences animales et embryons"),
                                        Courant = Chiffrier.CourantFormula(SEMENCES_ANIMALES),
                                        Precedent = Chiffrier.ComparatifFormula(SEMENCES_ANIMALES)
                                    });

        }
        #endregion
    }
}
