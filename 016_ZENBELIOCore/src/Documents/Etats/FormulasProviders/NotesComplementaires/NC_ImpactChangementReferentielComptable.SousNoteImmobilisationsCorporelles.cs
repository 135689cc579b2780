/*
 * Builds the formulas for the property, plant and equipment sub-note of the accounting-framework
 * change note, then links its totals into the balance sheet and the retained-earnings
 * reconciliation. A sequence item bound to the title checkbox supplies the sub-note number. That
 * number appears in the title and in two reference-note cells. Cost rows come from mapping the
 * chiffrier lines of "s175000". Fair-value rows are five free lines, each with Initial, Variation
 * and Final cells. Totals aggregate the columns, and some total formulas invalidate downstream
 * totals first so dependent figures recompute.
 */
using System;
using System.Linq;

using Commons;

using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Sequences;


namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	public partial class NC_ImpactChangementReferentielComptable
	{
		private static void CreateSousNoteImmobilisationCorporelles(FormulasProvider provider, Sequence sequence)
		{
			// CreateItem receives a getter for the checkbox state and add/remove delegates for its
			// ValueChanged event, so the item follows the box. IsActivated and Text, read below,
			// come from this item.
			var checkBoxFormula = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles", "Titre", "CheckBox");
			var item = sequence.CreateItem
			(
				checkBoxFormula.GetValue<bool>,
				h => checkBoxFormula.ValueChanged += h,
				h => checkBoxFormula.ValueChanged -= h
			);

			// Recomputed whenever the item's text changes; for example, if item.Text is "5" the
			// title reads "5. IMMOBILISATIONS CORPORELLES".
			provider.SetCell<string>("Main.Sous note immo corporelles.Titre.Titre", new()
			{
				Method = () => item.Text + ". IMMOBILISATIONS CORPORELLES",
				Register = h => item.TextChanged += h,
				Unregister = h => item.TextChanged -= h
			});

			// The date is the start of the previous period, formatted with the LDO long-date
			// format. Change notification is hooked only to the item's TextChanged event.
			provider.SetCell<string>("Main.Sous note immo corporelles.Explications.Texte", new()
			{
				Method = () => "Au " + String.Format(new LongDateStringFormatter(), "{0:LDO}", Entreprise.Periodes.Precedent.Debut) + ", la société a décidé de réévaluer la valeur de certaines immobilisations à la date de transition aux Normes comptables pour les entreprises à capital fermé. Cette valeur devient le nouveau coût réputé.",
				Register = h => item.TextChanged += h,
				Unregister = h => item.TextChanged -= h
			});


			// Yields an empty string while the sub-note is not activated, otherwise the number
			// followed by a period, such as "5.".
			provider.SetCell<string>("Main.Bilan.Actif.Immobilisations corporelles.RefNote", new()
			{
				Method = () => item.IsActivated ? item.Text + "." : String.Empty,
				Register = h => item.TextChanged += h,
				Unregister = h => item.TextChanged -= h
			});


			// One row is produced per mapped item, and the row list is rebuilt when the
			// immobilisation handler for "s175000" raises LignesChanged.
			var itemsMapper = getImmoCorporellesItems();
			provider.SetRow<CinqColonnesImmoFormulas>("Main.Sous note immo corporelles.Cout.Item", new()
			{
				Method = itemsMapper.GetItems,
				Register = h => Immos.Handler("s175000").LignesChanged += h,
				Unregister = h => Immos.Handler("s175000").LignesChanged -= h
			});

			// Initial and Variation are declared without a formula, unlike Final. Final adds the
			// two; GetCellValue returns a delegate that is invoked at evaluation time. For
			// example, Initial 1 000 with Variation 250 gives Final 1 250.
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 1.Initial");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 1.Variation");
			// Kept for the grand Final total further down.
			var totalJusteValeurFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles", "Total juste valeur", "Final");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 1.Final", new(() => Etat.GetCellValue<Montant>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Free 1", "Initial").Invoke() + Etat.GetCellValue<Montant>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Free 1", "Variation").Invoke()));

			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 2.Initial");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 2.Variation");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 2.Final", new(() => Etat.GetCellValue<Montant>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Free 2", "Initial").Invoke() + Etat.GetCellValue<Montant>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Free 2", "Variation").Invoke()));

			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 3.Initial");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 3.Variation");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 3.Final", new(() => Etat.GetCellValue<Montant>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Free 3", "Initial").Invoke() + Etat.GetCellValue<Montant>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Free 3", "Variation").Invoke()));

			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 4.Initial");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 4.Variation");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 4.Final", new(() => Etat.GetCellValue<Montant>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Free 4", "Initial").Invoke() + Etat.GetCellValue<Montant>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Free 4", "Variation").Invoke()));

			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 5.Initial");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 5.Variation");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Juste valeur.Free 5.Final", new(() => Etat.GetCellValue<Montant>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Free 5", "Initial").Invoke() + Etat.GetCellValue<Montant>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Free 5", "Variation").Invoke()));


			// Column cells spanning every fair-value row; their values are combined with
			// Montant.Aggregate below.
			var justeValeurFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Final");
			var justeValeurInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Initial");

			// Recomputing the Initial total marks the Final column stale before summing, since
			// each free line's Final depends on its Initial.
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Total juste valeur.Initial", new(() => { justeValeurFinal.Invalidate(); return justeValeurInitial.GetValue<Montant>(Montant.Aggregate); }));

			var justeValeurVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Juste valeur", "Variation");

			// Same invalidation as the Initial total, because each Final also depends on its
			// Variation.
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Total juste valeur.Variation", new(() => { justeValeurFinal.Invalidate(); return justeValeurVariation.GetValue<Montant>(Montant.Aggregate); }));

			// Sum of the Final column of the fair-value rows.
			provider.SetCell("Main.Sous note immo corporelles.Total juste valeur.Final", new Value<Montant>(() => justeValeurFinal.GetValue<Montant>(Montant.Aggregate)));

			// Initial and Final both read the item's Cout formula, so each cost row shows the same
			// amount in both columns and has no variation cell.
			provider.SetCell<string, CinqColonnesImmoFormulas>("Main.Sous note immo corporelles.Cout.Item.Libelle", new ValueApplicator<string, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<string, CinqColonnesImmoFormulas>(f => f.Libelle)));
			provider.SetCell<Montant, CinqColonnesImmoFormulas>("Main.Sous note immo corporelles.Cout.Item.Initial", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cout)));
			provider.SetCell<Montant, CinqColonnesImmoFormulas>("Main.Sous note immo corporelles.Cout.Item.Final", new ValueApplicator<Montant, CinqColonnesImmoFormulas>(new ItemValueFormulaApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cout)));

			// Column totals of the cost rows, combined with Montant.Aggregate.
			var coutInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Cout", "Initial");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Total cout.Initial", new(() => coutInitial.GetValue<Montant>(Montant.Aggregate)));
			var coutFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles.Cout", "Final");
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Total cout.Final", new(() => coutFinal.GetValue<Montant>(Montant.Aggregate)));


			// Handles on the subtotals, read by the grand totals just below.
			var totalJusteValeurInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles", "Total juste valeur", "Initial");
			var totalJusteValeurVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles", "Total juste valeur", "Variation");
			var totalCoutInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles", "Total cout", "Initial");
			var totalCoutFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles", "Total cout", "Final");

			// Grand Initial is the fair-value total plus the cost total, and grand Final likewise.
			// Variation comes only from fair value, because cost rows have none. For example, fair
			// value 1 250 plus cost 4 000 gives a Final of 5 250.
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Total.Initial", new(() => totalJusteValeurInitial.GetValue<Montant>() + totalCoutInitial.GetValue<Montant>()));
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Total.Variation", new(totalJusteValeurVariation.GetValue<Montant>));
			provider.SetCell<Montant>("Main.Sous note immo corporelles.Total.Final", new(() => totalJusteValeurFinal.GetValue<Montant>() + totalCoutFinal.GetValue<Montant>()));

			// The grand variation is what flows into the balance sheet and the reconciliation.
			var total = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note immo corporelles", "Total", "Variation");
			var bilanActifVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Variation");
			var bilanActifFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Final");

			// Copies the sub-note's total variation into the balance-sheet asset line. It
			// invalidates the Actif Variation and Final columns first so their totals pick up the
			// new amount.
			provider.SetCell<Montant>("Main.Bilan.Actif.Immobilisations corporelles.Variation", new(() => { bilanActifVariation.Invalidate(); bilanActifFinal.Invalidate(); return total.GetValue<Montant>(); }));
			// Same rule as the balance-sheet reference: empty when not activated, otherwise the
			// number plus a period.
			provider.SetCell<string>("Main.Sous note rapprochement bnr debut precedent.Variations.Variation immo corporelles.RefNote", new()
			{
				Method = () => item.IsActivated ? item.Text + "." : String.Empty,
				Register = h => item.TextChanged += h,
				Unregister = h => item.TextChanged -= h
			});
			// Final column of the reconciliation's Variations block; it is invalidated whenever
			// the line below is recomputed.
			var variations = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement bnr debut precedent.Variations", "Final");
			// Uses the same total variation as the balance-sheet line, so both places show the
			// same amount.
			provider.SetCell<Montant>("Main.Sous note rapprochement bnr debut precedent.Variations.Variation immo corporelles.Final", new(() => { variations.Invalidate(); return total.GetValue<Montant>(); }));
		}


		/// <summary>
		/// Expands each "s175000" line into its sub-lines, one five-column item per sub-line keyed
		/// by its unique line number. Libelle and Cout come from the Immos formulas, and Cumule and
		/// the two valeur fields stay null. Lines matching either listed account group are instead
		/// mapped to one fixed-key item per group, with cost taken over the whole group.
		/// </summary>
		private static ItemsMapper<ILigne, CinqColonnesImmoFormulas> getImmoCorporellesItems()
		{
			return new ItemsMapper<ILigne, CinqColonnesImmoFormulas>(Chiffrier.GetLignesFormula("s175000"),
				l => Immos.GetSousLignes(l).Select(sl => new CinqColonnesImmoFormulas(sl.NoLigneUnique) { Libelle = Immos.LibelleFormula(sl), Cout = Immos.Precedent2Formula(sl), Cumule = null, ValeurCourante = null, ValeurPrecedente = null }))
					.AddSpecialCase(Chiffrier.IsMatchFormula("177700,177750,177800"), new CinqColonnesImmoFormulas("IMMO_CORPORELLES_INFORMATIQUE") { Libelle = new(() => "Matériel informatique"), Cout = Immos.Precedent2Formula("177700,177750,177800"), Cumule = null, ValeurCourante = null, ValeurPrecedente = null })
					.AddSpecialCase(Chiffrier.IsMatchFormula("176900,176950,176960"), new CinqColonnesImmoFormulas("IMMO_CORPORELLES_EQUIPEMENT") { Libelle = new(() => Immos.GetSousLignes("176900,176950,176960").FirstOrDefault()?.Ligne.Libelle), Cout = Immos.Precedent2Formula("176900,176950,176960"), Cumule = null, ValeurCourante = null, ValeurPrecedente = null });
		}
	}
}
