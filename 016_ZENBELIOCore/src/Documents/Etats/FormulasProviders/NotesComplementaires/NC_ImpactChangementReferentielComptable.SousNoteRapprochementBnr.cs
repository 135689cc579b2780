/*
 * Builds the sub-note that reconciles retained earnings at the start of the prior period, as shown
 * in the earlier financial statements, with the NCECF figure, and links the sub-note to the
 * balance sheet. A checkbox cell drives a sequence item, and its number prefixes both the title
 * and the balance sheet's note reference. Computed cells read the opening retained earnings and
 * the aggregated variations, and their sum gives the NCECF amount. The balance sheet's retained
 * earnings variation reuses the same aggregate.
 */
using Commons;
using ZENBELIO.Data;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Sequences;
using System;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public partial class NC_ImpactChangementReferentielComptable
    {
        private static void CreateSousNoteRapprochementBnrDebutPrecedent(FormulasProvider provider, Sequence sequence)
        {
            var activated = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement bnr debut precedent", "Titre", "CheckBox");
            // The sequence item is activated by the checkbox value and is notified through the
            // checkbox's ValueChanged event, so the numbering follows the checkbox.
            var sequenceItem = sequence.CreateItem(activated.GetValue<bool>, h => activated.ValueChanged += h, h => activated.ValueChanged -= h);
            // The title is recomputed when the sequence text changes; the date is the prior
            // period's start in LDO format, uppercased.
            provider.SetCell("Main.Sous note rapprochement bnr debut precedent.Titre.Titre", new Value<string>
            {
                Method = () => sequenceItem.Text + ". RAPPROCHEMENT DES BÉNÉFICES NON RÉPARTIS FIGURANT DANS LES ÉTATS FINANCIERS AU " + string.Format(new LongDateStringFormatter(), "{0:LDO}", Entreprise.Periodes.Precedent.Debut).ToUpper(),
                Register = h => sequenceItem.TextChanged += h,
                Unregister = h => sequenceItem.TextChanged -= h,
            });
            var bnrDebutPrecedent = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Benefices non repartis", "Initial");
            provider.SetCell("Main.Sous note rapprochement bnr debut precedent.Bnr debut precedent.Libelle", new Value<string>(() => string.Format(new LongDateStringFormatter(), "Bénéfices non répartis au {0:LDO} selon les états financiers établis antérieurement", Entreprise.Periodes.Precedent.Debut)));
            provider.SetCell("Main.Sous note rapprochement bnr debut precedent.Bnr debut precedent.Final", new Value<Montant>(bnrDebutPrecedent.GetValue<Montant>));
            var variations = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement bnr debut precedent.Variations", "Final");
            // The variations cell is read with Montant.Aggregate; this same total is added in the
            // NCECF line and copied into the balance sheet variation below.
            provider.SetCell("Main.Sous note rapprochement bnr debut precedent.Total variations.Final", new Value<Montant>(() => variations.GetValue<Montant>(Montant.Aggregate)));
            provider.SetCell("Main.Sous note rapprochement bnr debut precedent.Bnr debut precedent NCECF.Libelle", new Value<string>(() => string.Format(new LongDateStringFormatter(), "Bénéfices non répartis au {0:LDO} selon les NCECF", Entreprise.Periodes.Precedent.Debut)));
            // The NCECF amount is the earlier opening balance plus the total variations, for
            // example 100 000 + 5 000 = 105 000.
            provider.SetCell("Main.Sous note rapprochement bnr debut precedent.Bnr debut precedent NCECF.Final", new Value<Montant>(() => bnrDebutPrecedent.GetValue<Montant>() + variations.GetValue<Montant>(Montant.Aggregate)));
            // When the sub-note is unchecked, the balance sheet shows an empty reference;
            // otherwise it shows the number followed by a period, such as "3.".
            provider.SetCell("Main.Bilan.Capitaux propres.Benefices non repartis.RefNote", new Value<string>
            {
                Method = () => sequenceItem.IsActivated ? sequenceItem.Text + "." : string.Empty,
                Register = h => sequenceItem.TextChanged += h,
                Unregister = h => sequenceItem.TextChanged -= h,
            });
            var bilanCapitauxPropresVariations = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Variation");
            var bilanCapitauxPropresFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Final");
            provider.SetCell("Main.Bilan.Capitaux propres.Benefices non repartis.Variation", new Value<Montant>(() =>
            {
                // The equity variation and final cells are invalidated before the value is
                // returned, so the balance sheet totals are recomputed from this new variation.
                bilanCapitauxPropresFinal.Invalidate();
                bilanCapitauxPropresVariations.Invalidate();
                return variations.GetValue<Montant>(Montant.Aggregate);
            }));
        }
    }
}
