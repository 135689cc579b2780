/*
 * Sets up the formula provider for note NC_Dependance_Economique, whose activation follows the
 * note's title checkbox and whose only computed cell is the note number taken from Orders. The
 * constructor reads the static Etat and Orders, so both must be assigned before an instance is
 * created.
 */
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	public class NC_Dependance_EconomiqueFormulasProvider
	{
		private readonly FormulasProvider provider;

		public static OrderFormulas Orders { get; set; }
		public static EtatFormulas Etat { get; set; }

		public NC_Dependance_EconomiqueFormulasProvider()
		{
			provider = new FormulasProvider();
			initialize();
		}

		public FormulasProvider FormulasProvider { get { return provider; } }

		private void initialize()
		{
			var activated = Etat.GetCell(NoteTypes.NC_Dependance_Economique, "Main", "Titre", "CheckBox");
			provider.SetEtat(new Activated
			{
				Method = () => activated.GetValue<bool>(),
				Register = h => activated.ValueChanged += h,
				Unregister = h => activated.ValueChanged -= h
			});
			provider.SetCell("Main.Titre.NoNote", new Value<string>(new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Dependance_Economique))));
		}
	}
}
