/*
 * Builds the provider for the unaudited prior-year figures note. Activation follows the note's
 * title checkbox, and the title's number cell is filled from Orders for this note type.
 */
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	/// <summary>
	/// Provides the formulas for the unaudited prior-year figures note: its activation and its number; the text is
	/// entered by the user.
	/// </summary>
	public class NC_Chiffres_Exercice_Precedent_Non_VerifieFormulasProvider
	{
		public static OrderFormulas Orders { get; set; }
		/// <summary>
		/// Etat has to be set before any instance is created, since the constructor reads the
		/// checkbox cell through it. Orders is only needed when the number is evaluated.
		/// </summary>
		public static EtatFormulas Etat { get; set; }

		public NC_Chiffres_Exercice_Precedent_Non_VerifieFormulasProvider()
		{
			provider = new FormulasProvider();
			initialize();
		}

		private void initialize()
		{
			var activated = Etat.GetCell(NoteTypes.NC_Chiffres_Exercice_Precedent_Non_Verifie, "Main", "Titre", "CheckBox");
			provider.SetEtat(new Activated
			{
				Method = () => activated.GetValue<bool>(),
				Register = h => activated.ValueChanged += h,
				Unregister = h => activated.ValueChanged -= h
			});
			provider.SetCell<string>("Main.Titre.NoNote", new Value<string>() { Method = () => Orders.GetNoteNumberWithDot(NoteTypes.NC_Chiffres_Exercice_Precedent_Non_Verifie) });
		}

		private readonly FormulasProvider provider;
		public FormulasProvider FormulasProvider { get { return provider; } }
	}
}
