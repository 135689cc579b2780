/*
 * Builds the cells of a cash-flow supplementary note. The constructor creates a FormulasProvider
 * and registers a value under each cell key, such as "Main.Interets.Courant"; most values are
 * delegates that run when the cell is read. Amounts come from the static Chiffrier, Etat and
 * Entreprise objects. The label methods read the note's own cells back through Etat, so their
 * wording follows the amounts those cells hold. All three "Precedent" amounts are fixed at zero,
 * so only current-year amounts can make interest, tax or dividends non-zero.
 */
using System;

using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Flux_TresorieFormulasProvider
    {
        /// <summary>
        /// Each instance owns its provider, created in the constructor and exposed read-only
        /// through the FormulasProvider property.
        /// </summary>
        private readonly FormulasProvider provider;

        /// <summary>
        /// These statics are shared by every instance. Etat and Annees must be assigned before
        /// construction, because initialize calls Etat.GetCell and binds the Annees method groups
        /// right away. Chiffrier, Orders and Entreprise are only used when a cell is evaluated.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }


        // Section, Lignes pour les impots
        private const string _SECTION_IMPOTS_PASSIF = "s240000";
        private const string _SECTION_IMPOTS_ACTIF = "s135000";
        private const string _LIGNE_IMPOTS_EXIGIBLES = "794250";

        // Ligne, section pour les dividendes
        private const string _LIGNE_ACTIONS_CAPITAUX = "333500";
        private const string _LIGNE_DIVIDENDES_CAPITAUX = "334500";
        private const string _SECTION_DIVIDENDES_PASSIF = "s235000";
        private const string _LIGNE_DIVIDENDES_DEPENSE_AGRICOLE = "575200";
        private const string _LIGNE_DIVIDENDES_DEPENSE_ENTREPRISE = "761000";

        // Les lignes a additionner pour le calcul des intérêts
        private const string _LIGNES_DIVIDENTES = "575200, 761000";
        private const string _LIGNES_FRAIS_BANCAIRES = "576200, 766000";
        private const string _LIGNE_INTERETS_DETTE_LONG_TERME = "218800";
        private const string _LIGNE_INTERETS_FRAIS_COURUS = "230100";
        private const string _LIGNE_INTERETS_BILLETS = "337500";

        /// <summary>
        /// The provider has to exist before initialize runs, since every registration goes through
        /// it.
        /// </summary>
        public NC_Flux_TresorieFormulasProvider()
        {
            // Créer le provider de formulas
            provider = new FormulasProvider();

            // Initialiser les formulas
            initialize();
        }
        public FormulasProvider FormulasProvider { get { return provider; } }

        private void initialize()
        {
            // Utiliser libellé comme checkbox pour savoir si cette note doit être affichée
            ICell activated = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Titre", "CheckBox");

            // The note's visibility is tied to the title checkbox cell. The Register and
            // Unregister delegates connect its ValueChanged event so that changes to the checkbox
            // reach whoever subscribes.
            provider.SetEtat(new Activated()
            {
                Method = delegate() { return activated.GetValue<bool>(); },
                Register = delegate(EventHandler h) { activated.ValueChanged += h; },
                Unregister = delegate(EventHandler h) { activated.ValueChanged -= h; },
            }, null);

            // Valeur pour le no de page de la note
            provider.SetCell<string>("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Flux_Tresorie)));
            provider.SetCell<string>("Main.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            provider.SetCell<string>("Main.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

            // Libelle
            provider.SetCell<string>("Main.Texte.Libelle", new Value<string>(Texte_Libelle));

            // Intérêts
            provider.SetCell<string>("Main.Interets.Libelle", new Value<string>(Interets_Libelle));
            provider.SetCell<Montant>("Main.Interets.Courant", new Value<Montant>(Interets));
            // The comparative interest amount is a constant zero.
            provider.SetCell<Montant>("Main.Interets.Precedent", new Value<Montant>(() => Montant.Zero));

            // Impots sur les bénéfices
            provider.SetCell<string>("Main.Impots.Libelle", new Value<string>(Impots_Libelle));
            provider.SetCell<Montant>("Main.Impots.Courant", new Value<Montant>(Impots));
            provider.SetCell<Montant>("Main.Impots.Precedent", new Value<Montant>(() => Montant.Zero));

            // Dividendes
            provider.SetCell<Montant>("Main.Dividendes.Courant", new Value<Montant>(Dividendes));
            provider.SetCell<Montant>("Main.Dividendes.Precedent", new Value<Montant>(() => Montant.Zero));
        }

        /// <summary>
        /// Builds the introductory sentence from the six amount cells of this note, which Etat
        /// reads back after the provider has computed them.
        /// </summary>
        private string Texte_Libelle()
        {
            // Récupérer les valeurs
            Montant interetsCourant = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Interets", "Courant").GetValue<Montant>();
            Montant interetsPrecedent = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Interets", "Precedent").GetValue<Montant>();

            Montant impotsCourant = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Impots", "Courant").GetValue<Montant>();
            Montant impotsPrecedent = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Impots", "Precedent").GetValue<Montant>();

            Montant dividendesCourant = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Dividendes", "Courant").GetValue<Montant>();
            Montant dividendesPrecedent = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Dividendes", "Precedent").GetValue<Montant>();

            // Concaténer le texte selon les artéfacts
            string result = "Les flux de trésorerie liés ";

            // A topic is mentioned when either its current or its comparative amount is non-zero.
            bool artefactInterets = (interetsCourant != Montant.Zero || interetsPrecedent != Montant.Zero);
            bool artefactImpots = (impotsCourant != Montant.Zero || impotsPrecedent != Montant.Zero);
            bool artefactDividendes = (dividendesCourant != Montant.Zero || dividendesPrecedent != Montant.Zero);

            if (artefactInterets)
                result += "aux intérêts ";

            if (artefactImpots)
            {
                if (artefactDividendes && artefactInterets)
                    result += ", aux impôts sur les bénéfices et aux dividendes ";
                else if (artefactInterets)
                    result += "et aux impôts sur les bénéfices ";
                else
                    result += "aux impôts sur les bénéfices ";
            }

            // Handles dividends when tax does not apply. The else branch covers dividends with tax
            // but no interest; dividends with both tax and interest were already written by the
            // tax branch above.
            if (artefactDividendes && !artefactImpots)
            {
                if (artefactInterets)
                    result += "et aux dividendes ";
                else
                    result += "aux dividendes ";
            }
            else if (artefactDividendes && artefactImpots && !artefactInterets)
            {
                result += "et aux dividendes ";
            }

            result += "se détaillent comme suit :";

            // Removes the space that "aux intérêts " leaves before the comma in the three-topic
            // case.
            result = result.Replace(" ,", ",");

            return result;
        }

        /// <summary>
        /// Interest is total financial expenses minus the dividend and bank-fee lines, plus the
        /// inverse variations of three interest lines. Example: 1000 - 200 - 50 + 10 + (-5) + 0 =
        /// 755.
        /// </summary>
        private Montant Interets()
        {
            // Extraire les intérêts de l'état
            Montant fraisFinanciers = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total frais financiers", "Courant").GetValue<Montant>();
            
            // Extraire les dividendes du chiffrier
            Montant dividendesCourant = Chiffrier.Courant(_LIGNES_DIVIDENTES);
            
            // Extraire les frais bancaires du chiffrier
            Montant fraisBancaireCourant = Chiffrier.Courant(_LIGNES_FRAIS_BANCAIRES);
            
            // Extraire les variations de montant dans les lignes d'intérêts
            Montant variationDetteLongTerme = Chiffrier.VariationInverse(_LIGNE_INTERETS_DETTE_LONG_TERME);
            Montant variationFraisCourus = Chiffrier.VariationInverse(_LIGNE_INTERETS_FRAIS_COURUS);
            Montant variationInterets = Chiffrier.VariationInverse(_LIGNE_INTERETS_BILLETS);

            // Retourner le résultat
            return fraisFinanciers - dividendesCourant - fraisBancaireCourant +
                variationDetteLongTerme + variationFraisCourus + variationInterets;
        }

        private string Interets_Libelle()
        {
            // Récupérer les valeurs courantes
            Montant courant = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Interets", "Courant").GetValue<Montant>();
            Montant precedent = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Interets", "Precedent").GetValue<Montant>();

            // Zero counts as paid. Both amounts non-negative gives "versés", both negative gives
            // "encaissés", and a mix of signs gives the combined wording.
            if (courant >= Montant.Zero && precedent >= Montant.Zero)
                return "Intérêts versés";
            else if (courant < Montant.Zero && precedent < Montant.Zero)
                return "Intérêts encaissés";
            else
                return "Intérêts versés (encaissés)";
        }

        /// <summary>
        /// Non-zero only for EntiteJuridique.Particulier_En_Affaires. For any other entity the tax
        /// line stays zero in both years, so the introductory text leaves tax out.
        /// </summary>
        private Montant Impots()
        {
            if (Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires)
                return Montant.Zero;

            // Current tax due, minus the change in the liability section (current minus
            // comparative), plus the change in the asset section. Example: 500 - 300 + 200 + 50 -
            // 80 = 370.
            return
                Chiffrier.Courant(_LIGNE_IMPOTS_EXIGIBLES) - Chiffrier.Courant(_SECTION_IMPOTS_PASSIF) +
                Chiffrier.Comparatif(_SECTION_IMPOTS_PASSIF) + Chiffrier.Courant(_SECTION_IMPOTS_ACTIF) -
                Chiffrier.Comparatif(_SECTION_IMPOTS_ACTIF);
        }

        private string Impots_Libelle()
        {
            // Récupérer les valeurs courantes
            Montant courant = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Impots", "Courant").GetValue<Montant>();
            Montant precedent = Etat.GetCell(NoteTypes.NC_Flux_Tresorie, "Main", "Impots", "Precedent").GetValue<Montant>();

            if (courant >= Montant.Zero && precedent >= Montant.Zero)
                return "Impôts sur les bénéfices versés";
            else if (courant < Montant.Zero && precedent < Montant.Zero)
                return "Impôts sur les bénéfices encaissés";
            else
                return "Impôts sur les bénéfices versés (encaissés)";
        }

        private Montant Dividendes()
        {
            if (Entreprise.EntiteJuridique != EntiteJuridique.Particulier_En_Affaires)
                return Montant.Zero;

            // Both expense lines, agricultural and company, are taken as current and subtracted,
            // and the liability section as comparative minus current.
            return
                Chiffrier.CourantInverse(_LIGNE_ACTIONS_CAPITAUX) +
                Chiffrier.Courant(_LIGNE_DIVIDENDES_CAPITAUX) +
                Chiffrier.Comparatif(_SECTION_DIVIDENDES_PASSIF) - Chiffrier.Courant(_SECTION_DIVIDENDES_PASSIF) -
                Chiffrier.Courant(_LIGNE_DIVIDENDES_DEPENSE_AGRICOLE) -
                Chiffrier.Courant(_LIGNE_DIVIDENDES_DEPENSE_ENTREPRISE);
        }
    }
}
