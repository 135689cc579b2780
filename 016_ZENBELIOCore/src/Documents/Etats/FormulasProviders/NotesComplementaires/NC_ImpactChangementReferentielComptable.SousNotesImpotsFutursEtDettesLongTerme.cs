/*
 * Wires formulas for two sub-notes of the NC_Impact_Changement_Referentiel_Comptable note: the
 * "IMPÔTS FUTURS" sub-note and the "DETTES À LONG TERME" sub-note. Each method creates an item in
 * the shared Sequence whose activation follows the sub-note's title checkbox. The item's text
 * feeds the sub-note title and the RefNote cells in the balance-sheet section and in the
 * "rapprochement bnr" reconciliation. In each sub-note, Initial comes from Chiffrier, Variation
 * has no formula, and Final adds the two. Derived variation formulas invalidate the totals that
 * read them.
 */
using Commons;

using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Sequences;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	#region class NC_ImpactChangementReferentielComptable

	public partial class NC_ImpactChangementReferentielComptable
	{
		#region Private methods

		/// <summary>
		/// Registers the future-taxes formulas against the provider; the sequence item created here
		/// is captured by every title and RefNote formula below.
		/// </summary>
		private static void CreateSousNoteActifImpotFutur(FormulasProvider provider, Sequence sequence)
		{
			// Overwrites the initial title of the sub note to include the sequence
			ICell isActivated = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Sous note actif impots futurs", @"Titre", "CheckBox");
			// The sequence gets the checkbox getter plus add and remove delegates for its
			// ValueChanged event, so the item's IsActivated tracks the checkbox.
			ISequenceItem sequenceItem = sequence.CreateItem(isActivated.GetValue<bool>, h => isActivated.ValueChanged += h, h => isActivated.ValueChanged -= h);
			// Recomputed whenever the item text changes; an item text of "3" gives the title "3.
			// IMPÔTS FUTURS".
			provider.SetCell<string>(@"Main.Sous note actif impots futurs.Titre.Titre", () => sequenceItem.Text + @". IMPÔTS FUTURS", new ApplyEventHandler(h => sequenceItem.TextChanged += h), new ApplyEventHandler(h => sequenceItem.TextChanged -= h));

			// Initial of sub note
			provider.SetCell<Montant>(@"Main.Sous note actif impots futurs.Actifs impots futurs.Initial", () => Chiffrier.Comparatif2(ImpotsFutursActifsLt));
			// Registered with no formula, so nothing in this method computes it; every formula
			// below reads whatever value the cell holds.
			provider.SetCell<Montant>(@"Main.Sous note actif impots futurs.Actifs impots futurs.Variation");
			ICell actifsImpotsFutursInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Sous note actif impots futurs", @"Actifs impots futurs", @"Initial");
			ICell actifsImpotsFutursVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Sous note actif impots futurs", @"Actifs impots futurs", @"Variation");
			// Final is Initial plus Variation; for example 10 000 + 2 500 gives 12 500.
			provider.SetCell<Montant>(@"Main.Sous note actif impots futurs.Actifs impots futurs.Final", () => actifsImpotsFutursInitial.GetValue<Montant>() + actifsImpotsFutursVariation.GetValue<Montant>());

			provider.SetCell<Montant>(@"Main.Sous note actif impots futurs.Passifs impots futurs.Initial", () => Chiffrier.Comparatif2(ImpotsFutursPassifLt));
			provider.SetCell<Montant>(@"Main.Sous note actif impots futurs.Passifs impots futurs.Variation");
			ICell passifsImpotsFutursInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Sous note actif impots futurs", @"Passifs impots futurs", @"Initial");
			ICell passifsImpotsFutursVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Sous note actif impots futurs", @"Passifs impots futurs", @"Variation");
			provider.SetCell<Montant>(@"Main.Sous note actif impots futurs.Passifs impots futurs.Final", () => passifsImpotsFutursInitial.GetValue<Montant>() + passifsImpotsFutursVariation.GetValue<Montant>());

			// Variation & reference
			provider.SetCell<Montant>(@"Main.Sous note actif impots futurs.Total.Variation", () => actifsImpotsFutursVariation.GetValue<Montant>() - passifsImpotsFutursVariation.GetValue<Montant>());

			// && binds tighter than ?:, so the label shows only when the asset variation is
			// nonzero and the sub-note is activated, otherwise empty. The formula refreshes on
			// both text and variation changes because both feed that condition.
			provider.SetCell<string>(@"Main.Bilan.Actif.Impots futurs actif LT.RefNote", () => (actifsImpotsFutursVariation.GetValue<Montant>() != Montant.Zero) && sequenceItem.IsActivated ? sequenceItem.Text + @"." : string.Empty, new ApplyEventHandler(h => { sequenceItem.TextChanged += h; actifsImpotsFutursVariation.ValueChanged += h; }), h => { sequenceItem.TextChanged -= h; actifsImpotsFutursVariation.ValueChanged -= h; });
			ICell bilanActifVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Bilan.Actif", @"Variation");
			ICell bilanPassifVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Bilan.Passif", @"Variation");
			ICell bilanActifFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Bilan.Actif", @"Final");
			ICell bilanPassifFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Bilan.Passif", @"Final");
			// Mirrors the sub-note's asset variation into the balance-sheet asset line.
			provider.SetCell<Montant>(@"Main.Bilan.Actif.Impots futurs actif LT.Variation", () =>
			{
				// Each evaluation marks the balance-sheet asset Final and Variation totals as
				// stale, so they are recomputed with the value returned here.
				bilanActifFinal.Invalidate();
				bilanActifVariation.Invalidate();
				return actifsImpotsFutursVariation.GetValue<Montant>();
			}, new ApplyEventHandler(h => sequenceItem.TextChanged += h), h => sequenceItem.TextChanged -= h);

			// Same rule as the asset RefNote, driven by the liability variation instead.
			provider.SetCell<string>(@"Main.Bilan.Passif.Impots futurs passif LT.RefNote", () => (passifsImpotsFutursVariation.GetValue<Montant>() != Montant.Zero) && sequenceItem.IsActivated ? sequenceItem.Text + @"." : string.Empty, new ApplyEventHandler(h => { sequenceItem.TextChanged += h; passifsImpotsFutursVariation.ValueChanged += h; }), h => { sequenceItem.TextChanged -= h; passifsImpotsFutursVariation.ValueChanged -= h; });
			provider.SetCell<Montant>(@"Main.Bilan.Passif.Impots futurs passif LT.Variation", () =>
			{
				// Invalidates the balance-sheet liability totals before the new liability
				// variation is returned.
				bilanPassifFinal.Invalidate();
				bilanPassifVariation.Invalidate();
				return passifsImpotsFutursVariation.GetValue<Montant>();
			}, new ApplyEventHandler(h => sequenceItem.TextChanged += h), h => sequenceItem.TextChanged -= h);

			// This reference depends only on activation, not on whether any amount is nonzero.
			provider.SetCell<string>(@"Main.Sous note rapprochement bnr debut precedent.Variations.Variation impots futurs.RefNote", () => sequenceItem.IsActivated ? sequenceItem.Text + @"." : string.Empty, new ApplyEventHandler(h => sequenceItem.TextChanged += h), h => sequenceItem.TextChanged -= h);
			ICell variations = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Sous note rapprochement bnr debut precedent.Variations", @"Final");
			provider.SetCell<Montant>(@"Main.Sous note rapprochement bnr debut precedent.Variations.Variation impots futurs.Final", () =>
			{
				// The reconciliation's Final total is invalidated on each evaluation so it picks
				// up this line.
				variations.Invalidate();
				// Net effect is assets minus liabilities; for example 3 000 − 1 000 gives 2 000,
				// the same expression as the sub-note's Total.Variation.
				return actifsImpotsFutursVariation.GetValue<Montant>() - passifsImpotsFutursVariation.GetValue<Montant>();
			});
		}

		/// <summary>
		/// Registers the long-term debt formulas; it follows the same pattern as the future-taxes
		/// sub-note, with a single debt line and no net total.
		/// </summary>
		private static void CreateSousNoteDettesLongTerme(FormulasProvider provider, Sequence sequence)
		{
			// Overwrites the initial title of the sub note to include the sequence
			ICell isActivated = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Sous note dettes long terme", @"Titre", "CheckBox");
			ISequenceItem sequenceItem = sequence.CreateItem(isActivated.GetValue<bool>, h => isActivated.ValueChanged += h, h => isActivated.ValueChanged -= h);
			// An item text of "4" gives the title "4. DETTES À LONG TERME".
			provider.SetCell<string>(@"Main.Sous note dettes long terme.Titre.Titre", () => sequenceItem.Text + @". DETTES À LONG TERME", new ApplyEventHandler(h => sequenceItem.TextChanged += h), new ApplyEventHandler(h => sequenceItem.TextChanged -= h));

			// Initial of sub note
			provider.SetCell<string>(@"Main.Sous note dettes long terme.Explications.Texte", () => @"Au " + string.Format(new LongDateStringFormatter(), "{0:LDO}", Entreprise.Periodes.Precedent.Debut) + @", la société....", new ApplyEventHandler(h => sequenceItem.TextChanged += h), h => sequenceItem.TextChanged -= h);
			// Chiffrier supplies the formula object directly here rather than a lambda around
			// Comparatif2.
			provider.SetCell<Montant>(@"Main.Sous note dettes long terme.Dette LT.Initial", Chiffrier.Comparatif2Formula(DetteLtRenegociable));
			provider.SetCell<Montant>(@"Main.Sous note dettes long terme.Dette LT.Variation");
			ICell detteInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Sous note dettes long terme", @"Dette LT", @"Initial");
			ICell detteVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Sous note dettes long terme", @"Dette LT", @"Variation");
			// Final is Initial plus the debt variation, e.g. 50 000 + (−5 000) gives 45 000.
			provider.SetCell<Montant>(@"Main.Sous note dettes long terme.Dette LT.Final", () => detteInitial.GetValue<Montant>() + detteVariation.GetValue<Montant>());

			// Unlike the tax references, the label does not test the amount: it shows whenever the
			// sub-note is activated, though it still refreshes when the debt variation changes.
			provider.SetCell<string>(@"Main.Bilan.Passif.Dette LT.RefNote", () => sequenceItem.IsActivated ? sequenceItem.Text + @"." : string.Empty, new ApplyEventHandler(h => { sequenceItem.TextChanged += h; detteVariation.ValueChanged += h; }), h => { sequenceItem.TextChanged -= h; detteVariation.ValueChanged -= h; });
			ICell bilanPassifVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Bilan.Passif", @"Variation");
			ICell bilanPassifFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Bilan.Passif", @"Final");
			provider.SetCell<Montant>(@"Main.Bilan.Passif.Dette LT.Variation", () =>
			{
				// Invalidates the balance-sheet liability Final and Variation totals, which also
				// receive the future-tax liability line.
				bilanPassifFinal.Invalidate();
				bilanPassifVariation.Invalidate();
				return detteVariation.GetValue<Montant>();
			}, new ApplyEventHandler(h => sequenceItem.TextChanged += h), h => sequenceItem.TextChanged -= h);

			provider.SetCell<string>(@"Main.Sous note rapprochement bnr debut precedent.Variations.Variation dettes long terme.RefNote", () => sequenceItem.IsActivated ? sequenceItem.Text + @"." : string.Empty, new ApplyEventHandler(h => sequenceItem.TextChanged += h), h => sequenceItem.TextChanged -= h);
			ICell variations = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, @"Main.Sous note rapprochement bnr debut precedent.Variations", @"Final");
			// The reconciliation line takes the debt variation as is, with no offsetting amount.
			provider.SetCell<Montant>(@"Main.Sous note rapprochement bnr debut precedent.Variations.Variation dettes long terme.Final", () =>
			{
				// The same reconciliation Final total is invalidated by both sub-notes, so either
				// one's change triggers its recomputation.
				variations.Invalidate();
				return detteVariation.GetValue<Montant>();
			});
		}

		#endregion
	}

	#endregion
}
