/*
 * Builds the formulas for the note on shares by category, as one FormulasProvider per instance.
 * The note's on/off state comes from the title checkbox cell. The note also gets its number and
 * the two period labels. Its rows are the sub-lines of ledger line group "284000", each showing a
 * label, a current amount and a prior amount, and two totals fold those item cells. The static
 * properties are shared by every instance and must be assigned before construction, because the
 * constructor runs initialize, which reads all four at once.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	public class NC_Actions_CategorieFormulasProvider
	{
		public static AnneesFormulas Annees { get; set; }
		public static ChiffrierFormulas Chiffrier { get; set; }
		public static EtatFormulas Etat { get; set; }
		public static OrderFormulas Orders { get; set; }


		/// <summary>
		/// The same key feeds GetLignes for the row source and Handler for the change subscription,
		/// so the row list is rebuilt when those ledger lines change.
		/// </summary>
		private const string _LIGNES_ACTIONS = "284000";
		private readonly FormulasProvider provider;



		public NC_Actions_CategorieFormulasProvider()
		{
			provider = new FormulasProvider();
			initialize();
		}

		public FormulasProvider FormulasProvider { get { return provider; } }
		#region METHODS

		private void initialize()
		{
			// Register and Unregister let the provider follow the checkbox's ValueChanged event
			// rather than reading it only once.
			var activated = Etat.GetCell(NoteTypes.NC_Actions_Categorie, "Main", "Titre", "CheckBox");
			provider.SetEtat(new Activated()
			{
				Method = () => activated.GetValue<bool>(),
				Register = h => activated.ValueChanged += h,
				Unregister = h => activated.ValueChanged -= h
			});
			
			provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Actions_Categorie)));
			provider.SetCell("Main.Actions.Periode.Courant", new Value<string>(Annees.AnneeCourante));
			provider.SetCell("Main.Actions.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));
			
			#region ITEMS
			// Rows are re-enumerated through LignesActions whenever LignesChanged fires on the
			// handler for the same key.
			provider.SetRow("Main.Actions.Item", new Items<ISousLigne>()
			{
				Method = LignesActions,
				Register = h => Chiffrier.Handler(_LIGNES_ACTIONS).LignesChanged += h,
				Unregister = h => Chiffrier.Handler(_LIGNES_ACTIONS).LignesChanged -= h
			});
			// Each ValueApplicator turns a sub-line into that row's formula, so every row computes
			// its own label and amounts.
			provider.SetCell("Main.Actions.Item.Libelle", new ValueApplicator<string, ISousLigne>(GetDescriptionAction));
			provider.SetCell("Main.Actions.Item.Courant", new ValueApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula));
			provider.SetCell("Main.Actions.Item.Precedent", new ValueApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula));
			#endregion
			
			#region TOTALS
			// The total reduces every row's Courant cell with addition, and it is recomputed when
			// any of those cells raises ValueChanged.
			var ActionsCourant = Etat.GetCell(NoteTypes.NC_Actions_Categorie, "Main.Actions", "Item", "Courant");
			provider.SetCell("Main.Actions.Total.Courant", new Value<Montant>()
			{
				Method = () => ActionsCourant.GetValue<Montant>((a, b) => a + b),
				Register = h => ActionsCourant.ValueChanged += h,
				Unregister = h => ActionsCourant.ValueChanged -= h
			});
			
			var ActionsPrecedent = Etat.GetCell(NoteTypes.NC_Actions_Categorie, "Main.Actions", "Item", "Precedent");
			provider.SetCell("Main.Actions.Total.Precedent", new Value<Montant>()
			{
				Method = () => ActionsPrecedent.GetValue<Montant>((a, b) => a + b),
				Register = h => ActionsPrecedent.ValueChanged += h,
				Unregister = h => ActionsPrecedent.ValueChanged -= h
			});
			#endregion
		}

		
		private IEnumerable<ISousLigne> LignesActions()
		{
			// Lines are flattened in order, so two lines with 2 and 3 sub-lines give 5 rows.
			return Chiffrier.GetLignes(_LIGNES_ACTIONS).SelectMany(l => l.SousLignes);
		}

		private AppliedValueFormula<string> GetDescriptionAction(ISousLigne sl)
		{
			// Details are read when the formula is evaluated, not when the row is created.
			return () =>
			{
				// Only the first DetailActions detail counts. If there is none, or its Description
				// is null or empty, the sub-line's Libelle is shown instead.
				var details = sl.Details.Where(d => d is DetailActions);
				if (details.Count() != 0)
				{
					string description = ((Detail)details.Cast<DetailActions>().First()).Description;
					if (string.IsNullOrEmpty(description)) return sl.Libelle;
					return description;
				}
				else return sl.Libelle;
			};
		}
		#endregion
	}
}
