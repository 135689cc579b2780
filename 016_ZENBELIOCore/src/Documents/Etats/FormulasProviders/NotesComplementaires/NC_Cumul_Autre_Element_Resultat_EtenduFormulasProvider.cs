/*
 * Builds the formula set for note NC_Cumul_Autre_Element_Resultat_Etendu by filling one
 * FormulasProvider in the constructor. The note's activation follows its title checkbox, and its
 * number and period headers are computed. Its Cumul rows mirror five rows of the ResultatEtendu
 * state, and its two totals are derived from those Cumul rows. Because initialize reads the four
 * static formula sources, they must be assigned before any instance is created; callers then take
 * the filled provider through the FormulasProvider property.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Data;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	public class NC_Cumul_Autre_Element_Resultat_EtenduFormulasProvider
	{
		/// <summary>
		/// Created once per instance and returned as is by FormulasProvider, so every cell set in
		/// initialize lives here.
		/// </summary>
		private readonly FormulasProvider provider;

		/// <summary>
		/// These four sources are shared by every instance; if Annees, Etat or Orders is still null
		/// when the constructor runs, initialize throws a NullReferenceException.
		/// </summary>
		public static  AnneesFormulas Annees { get; set; }
		public static ChiffrierFormulas Chiffrier { get; set; }
		public static EtatFormulas Etat { get; set; }
		public static OrderFormulas Orders { get; set; }

		public NC_Cumul_Autre_Element_Resultat_EtenduFormulasProvider()
		{
			provider = new FormulasProvider();
			initialize();
		}

		public FormulasProvider FormulasProvider { get { return provider; } }

		private void initialize()
		{
			var activated = Etat.GetCell(NoteTypes.NC_Cumul_Autre_Element_Resultat_Etendu, "Main", "Titre", "CheckBox");
			// The note counts as activated while the checkbox holds true; Register and Unregister
			// attach and detach the provider's handler on the checkbox's ValueChanged event.
			provider.SetEtat(new Activated
			{
				Method = () => activated.GetValue<bool>(),
				Register = h => activated.ValueChanged += h,
				Unregister = h => activated.ValueChanged -= h
			});
			// Orders is read inside the lambda rather than at this point, so the note number comes
			// from GetNoteNumberWithDot whenever the formula is applied.
			provider.SetCell("Main.Titre.NoNote", new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Cumul_Autre_Element_Resultat_Etendu))));
			provider.SetCell("Main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
			provider.SetCell("Main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));
			// Each of the five Cumul rows copies Libelle, Courant and Precedent from the
			// same-named row of the ResultatEtendu main section; adding a row takes three such
			// lines with the row name spelled identically on both sides.
			provider.SetCell("Main.Cumul.Gains Pertes Latents Change.Libelle", new Value<string>(Etat.GetCellValue<string>(EtatTypes.ResultatEtendu, "main", "Gains Pertes Latents Change", "Libelle")));
			provider.SetCell("Main.Cumul.Gains Pertes Latents Change.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.ResultatEtendu, "main", "Gains Pertes Latents Change", "Courant")));
			provider.SetCell("Main.Cumul.Gains Pertes Latents Change.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.ResultatEtendu, "main", "Gains Pertes Latents Change", "Precedent")));
			provider.SetCell("Main.Cumul.Gains Pertes Couverture Change.Libelle", new Value<string>(Etat.GetCellValue<string>(EtatTypes.ResultatEtendu, "main", "Gains Pertes Couverture Change", "Libelle")));
			provider.SetCell("Main.Cumul.Gains Pertes Couverture Change.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.ResultatEtendu, "main", "Gains Pertes Couverture Change", "Courant")));
			provider.SetCell("Main.Cumul.Gains Pertes Couverture Change.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.ResultatEtendu, "main", "Gains Pertes Couverture Change", "Precedent")));
			provider.SetCell("Main.Cumul.Ajustement Actifs Financiers.Libelle", new Value<string>(Etat.GetCellValue<string>(EtatTypes.ResultatEtendu, "main", "Ajustement Actifs Financiers", "Libelle")));
			provider.SetCell("Main.Cumul.Ajustement Actifs Financiers.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.ResultatEtendu, "main", "Ajustement Actifs Financiers", "Courant")));
			provider.SetCell("Main.Cumul.Ajustement Actifs Financiers.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.ResultatEtendu, "main", "Ajustement Actifs Financiers", "Precedent")));
			provider.SetCell("Main.Cumul.Variation Gains Pertes Actifs Financiers.Libelle", new Value<string>(Etat.GetCellValue<string>(EtatTypes.ResultatEtendu, "main", "Variation Gains Pertes Actifs Financiers", "Libelle")));
			provider.SetCell("Main.Cumul.Variation Gains Pertes Actifs Financiers.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.ResultatEtendu, "main", "Variation Gains Pertes Actifs Financiers", "Courant")));
			provider.SetCell("Main.Cumul.Variation Gains Pertes Actifs Financiers.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.ResultatEtendu, "main", "Variation Gains Pertes Actifs Financiers", "Precedent")));
			provider.SetCell("Main.Cumul.Variation Gains Pertes Flux.Libelle", new Value<string>(Etat.GetCellValue<string>(EtatTypes.ResultatEtendu, "main", "Variation Gains Pertes Flux", "Libelle")));
			provider.SetCell("Main.Cumul.Variation Gains Pertes Flux.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.ResultatEtendu, "main", "Variation Gains Pertes Flux", "Courant")));
			provider.SetCell("Main.Cumul.Variation Gains Pertes Flux.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.ResultatEtendu, "main", "Variation Gains Pertes Flux", "Precedent")));
			// SET TOTAL USING CUMUL
			provider.SetCell("Main.Total.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Cumul_Autre_Element_Resultat_Etendu, "Main.Cumul", "Courant", (Montant a, Montant b) => a + b)));
			// Both totals pass this note's Main.Cumul section, a column name and an addition
			// reducer, so Courant amounts of 100, -40, 0, 25 and 15 give a Courant total of 100.
			provider.SetCell("Main.Total.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Cumul_Autre_Element_Resultat_Etendu, "Main.Cumul", "Precedent", (Montant a, Montant b) => a + b)));
		}
	}
}
