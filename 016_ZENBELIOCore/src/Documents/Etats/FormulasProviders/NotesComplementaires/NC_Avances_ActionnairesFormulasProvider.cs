/*
 * Builds the formula set for the shareholder advances note. Activation follows a title checkbox,
 * and the note title is the section label in upper case. The advance item rows are the sub-lines
 * of every ledger line in one section, refreshed when that section's lines change, with totals
 * formed by adding the item amounts. A second block, for receivable bills, holds gross value and
 * provision cells, shows its text row only while one of those rows is visible, and keeps
 * per-period totals that recompute when either input changes. The static properties must be set
 * before construction.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Avances_ActionnairesFormulasProvider
    {
        public static AnneesFormulas Annees { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.ChiffrierFormulas Chiffrier { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.OrderFormulas Orders { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.VisibilityFormulas Visibility { get; set; }

        private readonly FormulasProvider provider;

        /// <summary>
        /// A single section code, unlike the array form used by the other note. Title, item rows
        /// and their change subscription all read this one value.
        /// </summary>
        private readonly string _SECTION = "s130000";

        public NC_Avances_ActionnairesFormulasProvider()
        {
            provider = new FormulasProvider();
            this.initialize();
        }

        public FormulasProvider FormulasProvider => provider;

        private void initialize()
        {
            var activated = Etat.GetCell(NoteTypes.NC_Avances_Actionnaires, "Main", "Titre", "CheckBox");
            provider.SetEtat(new Activated
            {
                Method = () => activated.GetValue<bool>(),
                Register = h => activated.ValueChanged += h,
                Unregister = h => activated.ValueChanged -= h
            });

            provider.SetCell<string>("Main.Titre.NoNote", () => Orders.GetNoteNumberWithDot(NoteTypes.NC_Avances_Actionnaires));
            // ToUpper runs on whatever LibelleSection returns, so a null label would throw here
            // when the title is evaluated.
            provider.SetCell("Main.Titre.Titre", () => Chiffrier.LibelleSection(_SECTION).ToUpper());
            provider.SetCell("Main.Avances.Periode.Courant", Annees.AnneeCourante);
            provider.SetCell("Main.Avances.Periode.Precedent", Annees.AnneePrecedente);
            // The rows are typed ISousLigne, so the Libelle, Courant and Precedent formulas below
            // apply per sub-line, not per ledger line.
            provider.SetRow("Main.Avances.Item", new Items<ISousLigne>()
            {
                Method = LignesAvances,
                Register = h => Chiffrier.Handler(_SECTION).LignesChanged += h,
                Unregister = h => Chiffrier.Handler(_SECTION).LignesChanged -= h
            });
            provider.SetCell<string, ISousLigne>("Main.Avances.Item.Libelle", Chiffrier.LibelleFormula);
            provider.SetCell<Montant, ISousLigne>("Main.Avances.Item.Courant", Chiffrier.CourantFormula);
            provider.SetCell<Montant, ISousLigne>("Main.Avances.Item.Precedent", Chiffrier.ComparatifFormula);
            provider.SetCell("Main.Avances.Total.Courant", Etat.GetCellValue<Montant>(NoteTypes.NC_Avances_Actionnaires, "Main.Avances", "Item", "Courant", (a, b) => a + b));
            provider.SetCell("Main.Avances.Total.Precedent", Etat.GetCellValue<Montant>(NoteTypes.NC_Avances_Actionnaires, "Main.Avances", "Item", "Precedent", (a, b) => a + b));
            // The text row is Visible only if at least one of the gross value or provision rows is
            // Visible, and Hidden when both are not, so the heading text never stands alone.
            provider.SetRow("Main.Effets Recevoir.Texte", new Visibility
            {
                Method = r =>
                {
                    if (Etat.GetRow(NoteTypes.NC_Avances_Actionnaires, "Main.Effets Recevoir", "Valeur brute").IsVisible(VisibleState.Visible) 
                        || Etat.GetRow(NoteTypes.NC_Avances_Actionnaires, "Main.Effets Recevoir", "Provision").IsVisible(VisibleState.Visible)) return VisibleState.Visible;
                    else return VisibleState.Hidden;
                }
            });
            // These four amount cells are registered with no formula argument. The totals below
            // read them by looking up the same paths.
            provider.SetCell<Montant>("Main.Effets Recevoir.Valeur brute.Courant");
            provider.SetCell<Montant>("Main.Effets Recevoir.Valeur brute.Precedent");
            provider.SetCell<Montant>("Main.Effets Recevoir.Provision.Courant");
            provider.SetCell<Montant>("Main.Effets Recevoir.Provision.Precedent");

            // The two current-period cells are looked up once and captured by the closures below,
            // so the total keeps using these cell instances.
            var ValeurCourant = Etat.GetCell(NoteTypes.NC_Avances_Actionnaires, "Main.Effets Recevoir", "Valeur brute", "Courant");
            var ProvisionCourant = Etat.GetCell(NoteTypes.NC_Avances_Actionnaires, "Main.Effets Recevoir", "Provision", "Courant");
            // The total adds the two amounts, so a gross value of 1000 and a provision of 200 give
            // 1200. Register and Unregister attach and detach the handler on both cells as a pair,
            // so a change to either input recomputes the total and no subscription is left behind.
            provider.SetCell("Main.Effets Recevoir.Total.Courant", new Value<Montant>
            {
                Method = () => ValeurCourant.GetValue<Montant>() + ProvisionCourant.GetValue<Montant>(),
                Register = h =>
                {
                    ValeurCourant.ValueChanged += h;
                    ProvisionCourant.ValueChanged += h;
                },
                Unregister = h =>
                {
                    ValeurCourant.ValueChanged -= h;
                    ProvisionCourant.ValueChanged -= h;
                }
            });
            // The same pattern is repeated for the comparative period, with its own pair of
            // captured cells.
            var ValeurPrecedent = Etat.GetCell(NoteTypes.NC_Avances_Actionnaires, "Main.Effets Recevoir", "Valeur brute", "Precedent");
            var ProvisionPrecedent = Etat.GetCell(NoteTypes.NC_Avances_Actionnaires, "Main.Effets Recevoir", "Provision", "Precedent");
            provider.SetCell("Main.Effets Recevoir.Total.Precedent", new Value<Montant>
            {
                Method = () => ValeurPrecedent.GetValue<Montant>() + ProvisionPrecedent.GetValue<Montant>(),
                Register = h =>
                {
                    ValeurPrecedent.ValueChanged += h;
                    ProvisionPrecedent.ValueChanged += h;
                },
                Unregister = h =>
                {
                    ValeurPrecedent.ValueChanged -= h;
                    ProvisionPrecedent.ValueChanged -= h;
                }
            });
        }
        private IEnumerable<ISousLigne> LignesAvances()
        {
            // SelectMany flattens each line's sub-lines into one sequence, so two lines with 3 and
            // 0 sub-lines yield 3 rows. Lines with no sub-lines add none.
            return Chiffrier.GetLignes(_SECTION).SelectMany(l => l.SousLignes);
        }
    }
}
