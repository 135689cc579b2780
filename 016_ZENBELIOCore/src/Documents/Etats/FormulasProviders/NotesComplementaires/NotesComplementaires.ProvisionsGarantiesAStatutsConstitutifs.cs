/*
 * Builds formula sets for five notes, one class per note, each filling its own FormulasProvider in
 * the constructor. Every class reads its static Etat (and, depending on the class, Orders, Annees,
 * Entreprise and Proprietaires) set from outside, so those statics must be assigned before any
 * instance is created. The notes that set one tie their on/off state to their
 * "Main.Titre.CheckBox" cell, and all five compute "Main.Titre.NoNote" from the note order. The
 * loss carry-forward note also defines twenty dated rows with summed totals. The
 * articles-and-activities note composes its French text from the legal form of the business.
 */
using Commons;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Provisions_GarantiesFormulasProvider
    {
        private readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;
        /// <summary>
        /// Static, so every instance of this class shares the same order source; it is only read
        /// inside the NoNote lambda, when that formula is evaluated.
        /// </summary>
        public static OrderFormulas Orders { get; set; }
        /// <summary>
        /// Dereferenced right away by initialize in the constructor, so it must be set before the
        /// first instance is created.
        /// </summary>
        public static EtatFormulas Etat { get; set; }

        public NC_Provisions_GarantiesFormulasProvider()
        {
            provider = new FormulasProvider();
            // Runs after the provider is created because initialize writes its cells and
            // activation state into it.
            initialize();
        }

        /// <summary>
        /// Exposes the provider filled by initialize; callers get the same instance on every
        /// access.
        /// </summary>
        public FormulasProvider FormulasProvider => provider;

        private void initialize()
        {
            ICell activated = Etat.GetCell(NoteTypes.NC_Provisions_Garanties, "Main", "Titre", "CheckBox");
            // Method reads the checkbox's current bool, while Register and Unregister let whoever
            // consumes the Activated attach to and detach from that cell's ValueChanged event.
            provider.SetEtat(new Activated { Method = () => activated.GetValue<bool>(), Register = (h) => activated.ValueChanged += h, Unregister = (h) => activated.ValueChanged -= h });

            // Main.Titre.NoNote = Orders.NoteNumber(NoteTypes.NC_Provisions_Garanties) + '.'
            provider.SetCell("Main.Titre.NoNote", new Value<string> { Method = new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Provisions_Garanties)) });
        }
    }


    public class NC_Redressement_Exercices_AnterieursFormulasProvider
    {
        private readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;
        public static OrderFormulas Orders { get; set; }
        public static EtatFormulas Etat { get; set; }


        public NC_Redressement_Exercices_AnterieursFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider => provider;

        private void initialize()
        {
            // The cell is looked up once, here, and captured by the three lambdas below, so they
            // all refer to this same cell.
            ICell activated = Etat.GetCell(NoteTypes.NC_Redressement_Exercices_Anterieurs, "Main", "Titre", "CheckBox");
            provider.SetEtat(new Activated { Method = () => activated.GetValue<bool>(), Register = (h) => activated.ValueChanged += h, Unregister = (h) => activated.ValueChanged -= h });

            // Main.Titre.NoNote = Orders.NoteNumber(NoteTypes.NC_Redressement_Exercices_Anterieurs) + '.'
            provider.SetCell("Main.Titre.NoNote", new Value<string> { Method = new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Redressement_Exercices_Anterieurs)) });
        }
    }


    public class NC_Regles_ComptablesFormulasProvider
    {
        private readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;
        public static OrderFormulas Orders { get; set; }
        public static EtatFormulas Etat { get; set; }

        public NC_Regles_ComptablesFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider => provider;

        private void initialize()
        {
            ICell activated = Etat.GetCell(NoteTypes.NC_Regles_Comptables, "Main", "Titre", "CheckBox");
            // Same activation wiring as the other notes, bound to this note's own title checkbox.
            provider.SetEtat(new Activated { Method = () => activated.GetValue<bool>(), Register = (h) => activated.ValueChanged += h, Unregister = (h) => activated.ValueChanged -= h });

            // Main.Titre.NoNote = Orders.NoteNumber(NoteTypes.NC_Regles_Comptables) + '.'
            provider.SetCell("Main.Titre.NoNote", new Value<string> { Method = new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Regles_Comptables)) });
        }
    }


    public class NC_Report_PertesFormulasProvider
    {
        /// <summary>
        /// Number of loss rows: Enumerable.Range(1, 20) in initialize yields items 1 through 20.
        /// </summary>
        private const int _LIGNES_PERTES_COUNT = 20;
        private readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;

        /// <summary>
        /// Read by GetLibelle each time a row label is evaluated, not when the provider is built.
        /// </summary>
        public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }

        public NC_Report_PertesFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider => provider;

        /// <summary>
        /// Beyond the title, sets up the Pertes rows: items 1 to 20, each labelled by GetLibelle.
        /// The four amount columns are constant zero formulas. Each total is a formula that Etat
        /// builds now by folding that column over the items with a + b. The Calcul1 and Calcul2
        /// columns get a visibility formula that always answers Visible.
        /// </summary>
        private void initialize()
        {
            ICell activated = Etat.GetCell(NoteTypes.NC_Report_Pertes, "Main", "Titre", "CheckBox");
            // Registered after the title checkbox lookup, which needs Etat to be set already.
            provider.SetEtat(new Activated { Method = () => activated.GetValue<bool>(), Register = (h) => activated.ValueChanged += h, Unregister = (h) => activated.ValueChanged -= h });

            // Main.Titre.NoNote = Orders.NoteNumber(NoteTypes.NC_Report_Pertes) + '.'
            provider.SetCell("Main.Titre.NoNote", new Value<string> { Method = new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Report_Pertes)) });

            // Main.Pertes.Item = [1..20]
            provider.SetRow("Main.Pertes.Item", new Items<int> { Method = new ItemsFormula<int>(() => Enumerable.Range(1, _LIGNES_PERTES_COUNT)) });

            // Main.Pertes.Item.Libelle = GetLibelle(Item)
            provider.SetCell("Main.Pertes.Item.Libelle", new Value<string, int> { Method = new ItemValueFormula<string, int>(i => GetLibelle(i)) });

            // Main.Pertes.Item.Federal = 0
            provider.SetCell("Main.Pertes.Item.Federal", new Value<Montant> { Method = new AppliedValueFormula<Montant>(() => Montant.Zero) });

            // Main.Pertes.Item.Provincial = 0
            provider.SetCell("Main.Pertes.Item.Provincial", new Value<Montant> { Method = new AppliedValueFormula<Montant>(() => Montant.Zero) });

            // Main.Pertes.Item.Federal Calcul = 0
            provider.SetCell("Main.Pertes.Item.Federal Calcul", new Value<Montant> { Method = new AppliedValueFormula<Montant>(() => Montant.Zero) });

            // Main.Pertes.Item.Provincial Calcul = 0
            provider.SetCell("Main.Pertes.Item.Provincial Calcul", new Value<Montant> { Method = new AppliedValueFormula<Montant>(() => Montant.Zero) });

            // Main.Pertes.Total.Federal = Sum(Main.Pertes.Item.Federal)
            provider.SetCell("Main.Pertes.Total.Federal", new Value<Montant> { Method = Etat.GetCellValue<Montant>(NoteTypes.NC_Report_Pertes, "Main.Pertes", "Item", "Federal", (a, b) => a + b) });

            // Main.Pertes.Total.Provincial = Sum(Main.Pertes.Item.Provincial)
            provider.SetCell("Main.Pertes.Total.Provincial", new Value<Montant> { Method = Etat.GetCellValue<Montant>(NoteTypes.NC_Report_Pertes, "Main.Pertes", "Item", "Provincial", (a, b) => a + b) });

            // Main.Pertes.Total.Federal Calcul = Sum(Main.Pertes.Item.Federal Calcul)
            provider.SetCell("Main.Pertes.Total.Federal Calcul", new Value<Montant> { Method = Etat.GetCellValue<Montant>(NoteTypes.NC_Report_Pertes, "Main.Pertes", "Item", "Federal Calcul", (a, b) => a + b) });

            // Main.Pertes.Total.Provincial Calcul = Sum(Main.Pertes.Item.Provincial Calcul)
            provider.SetCell("Main.Pertes.Total.Provincial Calcul", new Value<Montant> { Method = Etat.GetCellValue<Montant>(NoteTypes.NC_Report_Pertes, "Main.Pertes", "Item", "Provincial Calcul", (a, b) => a + b) });

            // Main.Pertes.Calcul1.Visible = Visible
            // Main.Pertes.Calcul2.Visible = Visible
            provider.SetColumn(new[] { "Main.Pertes.Calcul1", "Main.Pertes.Calcul2" },
                               new Visibility { Method = new AppliedVisibilityFormula(r => VisibleState.Visible) });
        }

        /// <summary>
        /// Turns a row number into that row's label. The row number is the count of years added to
        /// the end of the current period.
        /// </summary>
        private string GetLibelle(int _plus)
        {
            // Item 1 gives the end of the current period plus one year, and item 20 gives it plus
            // twenty years. Each date is rendered through LongDateStringFormatter with the "LDO"
            // format.
            return string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.FinPeriodeCouranteDate().AddYears(_plus));
        }
    }


    public class NC_Status_Constitutifs_Nature_ActivitesFormulasProvider
    {
        private readonly ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;

        /// <summary>
        /// Its legal form drives both the title and the body text, and it is read on every
        /// evaluation.
        /// </summary>
        public static EntrepriseFormulas Entreprise { get; set; }
        /// <summary>
        /// Supplies the owner for a sole proprietorship and the partner list for partnerships.
        /// </summary>
        public static ProprietairesFormulas Proprietaires { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }

        public NC_Status_Constitutifs_Nature_ActivitesFormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider => provider;

        /// <summary>
        /// Unlike the other notes, this one sets its cells first and the activation last. The title
        /// only checks whether the legal form is Societe_Capital_Action; every other form gets the
        /// shorter title.
        /// </summary>
        private void initialize()
        {
            // Main.Titre.NoNote = Orders.NoteNumber(NoteTypes.NC_Status_Constitutifs_Nature_Activites) + '.'
            provider.SetCell("Main.Titre.NoNote", new Value<string> { Method = new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Status_Constitutifs_Nature_Activites)) });

            // Main.Titre.Titre = if(isPPM = True ; 'STATUTS CONSTITUTIFS ET NATURE DES ACTIVITÉS'; 'NATURE DES ACTIVITÉS')
            provider.SetCell("Main.Titre.Titre", new Value<string> { Method = new AppliedValueFormula<string>(() => Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action ? "STATUTS CONSTITUTIFS ET NATURE DES ACTIVITÉS" : "NATURE DES ACTIVITÉS") });

            // Main.Texte.Libelle = GetStatus_Constitutifs_Nature_Activites()
            provider.SetCell("Main.Texte.Libelle", new Value<string> { Method = new AppliedValueFormula<string>(GetStatus_Constitutifs_Nature_Activites) });

            {
                // The inner block limits the captured cell variable to the activation wiring.
                ICell activated = Etat.GetCell(NoteTypes.NC_Status_Constitutifs_Nature_Activites, "Main", "Titre", "CheckBox");

                provider.SetEtat(new Activated { Method = () => activated.GetValue<bool>(), Register = (h) => activated.ValueChanged += h, Unregister = (h) => activated.ValueChanged -= h });
            }
        }

        /// <summary>
        /// Picks one text per legal form and joins its sentences with Environment.NewLine. The
        /// three partnership forms share one text, and any other form returns the placeholder "À
        /// venir".
        /// </summary>
        private string GetStatus_Constitutifs_Nature_Activites()
        {
            switch(Entreprise.EntiteJuridique)
            {
                case EntiteJuridique.Particulier_En_Affaires:
                    // Uses the first owner returned, and string.Format prints a null as empty. The
                    // final sentence adds a period only when the business name lacks one, so a
                    // name already ending in "inc." is not given a second dot.
                    return string.Format("Cette entreprise est la propriété de {0} depuis {1}.", Proprietaires.GetProprietaire().FirstOrDefault(), string.Format(new LongDateStringFormatter(), "{0:LDO}", Entreprise.DateCreation)) + Environment.NewLine +
                           string.Format("Elle exploite {0}.", Entreprise.ResumeExploitation) + Environment.NewLine +
                           string.Format("La raison sociale utilisée est {0}{1}", Entreprise.RaisonSociale, !Entreprise.RaisonSociale.EndsWith(".") ? "." : "");
                case EntiteJuridique.Societe_Capital_Action:
                    // Corporations get a single sentence with the full formatted incorporation
                    // date and the activity summary.
                    return string.Format("La société, constituée le {0} en vertu de la Partie IA de la Loi sur les compagnies du Québec et régie par la Loi sur les sociétés par actions du Québec, exploite {1}.", string.Format(new LongDateStringFormatter(), "{0:LDO}", Entreprise.DateCreation), Entreprise.ResumeExploitation);
                case EntiteJuridique.Societe_Nom_Collectif:
                case EntiteJuridique.Societe_Commandite:
                case EntiteJuridique.Societe_Participation :
                    // Partnerships show only the year of DateCreation, and the partner names come
                    // from GetAssocies.
                    return string.Format("Cette entreprise, constituée sous la forme d'une société civile en {0}, exploite {1}.", Entreprise.DateCreation.Year, Entreprise.ResumeExploitation) + Environment.NewLine +
                           string.Format("La raison sociale utilisée est {0} et les associés sont {1}.", Entreprise.RaisonSociale, GetAssocies());
                default:
                    return "À venir";
            }
        }

        /// <summary>
        /// Joins the partner names the French way: the first name is bare, the last is preceded by
        /// " et ", and any others by ", ". For example, three partners A, B and C give "A, B et C".
        /// Two give "A et B", one gives just that name, and none gives an empty string.
        /// </summary>
        private string GetAssocies()
        {
            string _associes = string.Empty;
            // Copied into a list so the loop can index entries and compare against Count to spot
            // the last one.
            List<Associe> _listAssocies = new List<Associe>(Proprietaires.GetAssocies());
            for(int i = 0; i < _listAssocies.Count; i++)
            {
                // The first test wins, so with a single partner the name is added bare and no " et
                // " appears.
                if(i == 0)
                    _associes += _listAssocies[i].PrenomNom;
                else if(i == _listAssocies.Count - 1)
                    _associes += " et " + _listAssocies[i].PrenomNom;
                else
                    _associes += ", " + _listAssocies[i].PrenomNom;
            }

            return _associes;
        }
    }
}
