/*
 * Sets up a FormulasProvider for the NC_Operations_Entre_Apparentes_V2 note. It holds an
 * activation flag tied to the title checkbox and a note-number cell. It also defines five blocks
 * (Ventes, Charges, Clients, Crediteurs, Billets_à_payer), each with year headers and 30 editable
 * rows, and each row has a label, a current amount and a previous amount. Two text rows are shown
 * or hidden depending on which blocks are activated. Everything is registered once, from the
 * constructor through initialize.
 */
using System;
using System.Linq;
using ZENBELIO.Data;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public class NC_Operations_Entre_Apparentes_V2FormulasProvider
    {
        #region Propriétes statiques
        /// <summary>
        /// initialize passes this object's methods as method groups, which binds them to the
        /// instance present at construction time. A null Annees at that point throws, and assigning
        /// a new Annees later does not change delegates that already exist.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        /// <summary>
        /// Dereferenced during construction for the activation checkbox. The visibility formulas
        /// only call it when they are evaluated.
        /// </summary>
        public static EtatFormulas Etat { get; set; }
        public static OrderFormulas Orders { get; set; }
        public static VisibilityFormulas Visibility { get; set; }

        #endregion

        private FormulasProvider provider;
        /// <summary>
        /// Shared by all five blocks; each Items formula yields the indices 0 through 29.
        /// </summary>
        private const int _LIGNES_DESCRIPTION_COUNT = 30;

        public NC_Operations_Entre_Apparentes_V2FormulasProvider()
        {
            provider = new FormulasProvider();
            initialize();
        }

        public FormulasProvider FormulasProvider { get { return provider; } }

        private void initialize()
        {
            // Titre
            {
                var etatChecked = Etat.GetCell(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes_V2, Sections.Main, "Titre", "CheckBox");
                // The note is active when its title checkbox is ticked. The handler is hooked to
                // the checkbox's ValueChanged so that changes propagate.
                provider.SetEtat(new Activated()
                {
                    Method = () => { return etatChecked.GetValue<bool>(); },
                    Register = h => { etatChecked.ValueChanged += h; },
                    Unregister = h => { etatChecked.ValueChanged -= h; }
                });
            }
            // Orders is only read when this cell is evaluated, so it may be assigned after
            // construction.
            provider.SetCell(Sections.Main + "." + Sections.Titre + "." + Items.NoNote, new Value<string> { Method = () => Orders.GetNoteNumberWithDot(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes_V2) });

            // Générique
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Ventes + "." + Sections.Titre + "." + MiseEnFormes.Courant,    new Value<string> { Method = Annees.AnneeCourante });
            // Column headers for the Ventes block. Method is the year formula itself, so the
            // header text is recomputed from Annees on every evaluation rather than stored now.
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Ventes + "." + Sections.Titre + "." + MiseEnFormes.Precedent,  new Value<string> { Method = Annees.AnneePrecedente });

            // Produits
            provider.SetRow<int>(Sections.Main + "." + Sections.Operations + "." + Sections.Ventes + "." + Items.Item, 
                new Items<int> { Method = () => Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT) });
            // Placeholder label and zero amounts per row. None of these cells has a Register, so
            // they signal no changes themselves.
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Ventes + "." + Items.Item + "." + Items.Libelle, new Value<string> { Method = () => "..." });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Ventes + "." + Items.Item + "." + MiseEnFormes.Courant, new Value<Montant> { Method = () => Montant.Zero });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Ventes + "." + Items.Item + "." + MiseEnFormes.Precedent, new Value<Montant> { Method = () => Montant.Zero });

            // Charges
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Charges + "." + Sections.Titre + "." + MiseEnFormes.Courant, new Value<string> { Method = Annees.AnneeCourante });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Charges + "." + Sections.Titre + "." + MiseEnFormes.Precedent, new Value<string> { Method = Annees.AnneePrecedente });
            // The Charges block repeats the Ventes layout: two year headers, 30 rows, and the same
            // per-row defaults. Only the section segment of each path differs.
            provider.SetRow<int>(Sections.Main + "." + Sections.Operations + "." + Sections.Charges + "." + Items.Item,
                new Items<int> { Method = () => Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT) });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Charges + "." + Items.Item + "." + Items.Libelle, new Value<string> { Method = () => "..." });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Charges + "." + Items.Item + "." + MiseEnFormes.Courant, new Value<Montant> { Method = () => Montant.Zero });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Charges + "." + Items.Item + "." + MiseEnFormes.Precedent, new Value<Montant> { Method = () => Montant.Zero });

            // Titres des clients
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Clients + "." + Sections.Titre + "." + MiseEnFormes.Courant, new Value<string> { Method = Annees.AnneeCourante });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Clients + "." + Sections.Titre + "." + MiseEnFormes.Precedent, new Value<string> { Method = Annees.AnneePrecedente });

            // Visibilité du compte de resultat
            Visibility compte_resultat = new Visibility(r => { return (Etat.IsSectionActivated(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes_V2, Sections.Main + "." + Sections.Operations + "." + Sections.Charges) || Etat.IsSectionActivated(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes_V2, Sections.Main + "." + Sections.Operations + "." + Sections.Ventes)) ? VisibleState.Visible : VisibleState.Hidden; });
            // This row key joins Items.Texte, a space and 1, with no dot. The row is Visible when
            // either the Charges or the Ventes section is activated and Hidden when neither is.
            // The row argument r is not used.
            provider.SetRow(Sections.Main + "." + Sections.Operations + "." + Sections.Textes + "." + Items.Texte + " " + "1", compte_resultat);

            // Visibilité du bilan
            Visibility bilan = new Visibility(r => { return(Etat.IsSectionActivated(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes_V2, Sections.Main + "." + Sections.Operations + "." + Sections.Clients) || Etat.IsSectionActivated(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Operations_Entre_Apparentes_V2, Sections.Main + "." + Sections.Operations + "." + Sections.Crediteurs)) ? VisibleState.Visible : VisibleState.Hidden; });
            // The second text row uses the same rule, but tests the Clients and Crediteurs
            // sections.
            provider.SetRow(Sections.Main + "." + Sections.Operations + "." + Sections.Textes + "." + Items.Texte + " " + "2", bilan);

            // Clients
            provider.SetRow<int>(Sections.Main + "." + Sections.Operations + "." + Sections.Clients + "." + Items.Item,
                new Items<int> { Method = () => Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT) });
            // Clients rows follow the same pattern, under the header cells defined above.
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Clients + "." + Items.Item + "." + Items.Libelle, new Value<string> { Method = () => "..." });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Clients + "." + Items.Item + "." + MiseEnFormes.Courant, new Value<Montant> { Method = () => Montant.Zero });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Clients + "." + Items.Item + "." + MiseEnFormes.Precedent, new Value<Montant> { Method = () => Montant.Zero });

            // Crediteurs
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Crediteurs + "." + Sections.Titre + "." + MiseEnFormes.Courant, new Value<string> { Method = Annees.AnneeCourante });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Crediteurs + "." + Sections.Titre + "." + MiseEnFormes.Precedent, new Value<string> { Method = Annees.AnneePrecedente });
            // Crediteurs block: year headers, 30 rows, then label and two amounts per row.
            provider.SetRow<int>(Sections.Main + "." + Sections.Operations + "." + Sections.Crediteurs + "." + Items.Item,
                new Items<int> { Method = () => Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT) });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Crediteurs + "." + Items.Item + "." + Items.Libelle, new Value<string> { Method = () => "..." });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Crediteurs + "." + Items.Item + "." + MiseEnFormes.Courant, new Value<Montant> { Method = () => Montant.Zero });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Crediteurs + "." + Items.Item + "." + MiseEnFormes.Precedent, new Value<Montant> { Method = () => Montant.Zero });

            // Billets à payer
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Billets_à_payer + "." + Sections.Titre + "." + MiseEnFormes.Courant, new Value<string> { Method = Annees.AnneeCourante });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Billets_à_payer + "." + Sections.Titre + "." + MiseEnFormes.Precedent, new Value<string> { Method = Annees.AnneePrecedente });
            // Billets_à_payer block, built like the others with its own headers, 30 rows and
            // per-row defaults.
            provider.SetRow<int>(Sections.Main + "." + Sections.Operations + "." + Sections.Billets_à_payer + "." + Items.Item,
                new Items<int> { Method = () => Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT) });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Billets_à_payer + "." + Items.Item + "." + Items.Libelle, new Value<string> { Method = () => "..." });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Billets_à_payer + "." + Items.Item + "." + MiseEnFormes.Courant, new Value<Montant> { Method = () => Montant.Zero });
            provider.SetCell(Sections.Main + "." + Sections.Operations + "." + Sections.Billets_à_payer + "." + Items.Item + "." + MiseEnFormes.Precedent, new Value<Montant> { Method = () => Montant.Zero });

        }
    }
}
