/*
 * Supplies the formulas for a note whose state follows its title checkbox and whose title cell
 * shows the note number from Orders. Orders and Etat must be assigned before construction, because
 * initialize reads them at once.
 */
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	public class NC_Engagements_ContractuelsFormulasProvider
	{
		public static OrderFormulas Orders { get; set; }
		public static EtatFormulas Etat { get; set; }

		public NC_Engagements_ContractuelsFormulasProvider()
		{
			provider = new FormulasProvider();
			initialize();
		}

		private void initialize()
		{
			var activated = Etat.GetCell(NoteTypes.NC_Engagements_Contractuels, "Main", "Titre", "CheckBox");
			provider.SetEtat(new Activated
			{
				Method = () => activated.GetValue<bool>(),
				Register = h => activated.ValueChanged += h,
				Unregister = h => activated.ValueChanged -= h
			}, null);
			provider.SetCell<string>("Main.Titre.NoNote", new Value<string>() { Method = () => Orders.GetNoteNumberWithDot(NoteTypes.NC_Engagements_Contractuels) });
			// The lambda ignores its argument and always returns Hidden, so this title row stays
			// hidden whatever the data.
			provider.SetRow("Main.Afficher au bilan.Titre", new Visibility(r => VisibleState.Hidden));
		}

		private readonly FormulasProvider provider;
		public FormulasProvider FormulasProvider { get { return provider; } }
	}
}
