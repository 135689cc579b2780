/*
 * Builds the formula set for the note on future changes to accounting conventions. It holds only
 * the activation state, taken from the note's title checkbox, and the note number from the order
 * formulas, with no rows or amounts. Both static sources must be assigned before construction,
 * since the constructor reads them.
 */
using ZENBELIO.Data;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	public class NC_Modification_Comptables_FuturesFormulasProvider
	{
		readonly FormulasProvider provider;

		//--------------------------------------------------------------------------
		public static OrderFormulas Orders { get; set; }
		public static EtatFormulas Etat { get; set; }

		//--------------------------------------------------------------------------
		public NC_Modification_Comptables_FuturesFormulasProvider()
		{
			provider = new FormulasProvider();
			initialize();
		}

		//--------------------------------------------------------------------------
		public FormulasProvider FormulasProvider { get { return provider; } }

		//--------------------------------------------------------------------------
		void initialize()
		{
			// Register and Unregister hook the provider to the checkbox's ValueChanged event, so
			// the note's active state follows the box.
			var activated = Etat.GetCell( NoteTypes.NC_Modification_Future_Conventions_Comptables, "Main", "Titre", "CheckBox" );

			provider.SetEtat( new Activated
			{
				Method = () => activated.GetValue<bool>(),
				Register = h => activated.ValueChanged += h,
				Unregister = h => activated.ValueChanged -= h,
			} );

			provider.SetCell( "Main.Titre.NoNote", new Value<string>( new AppliedValueFormula<string>( () => Orders.GetNoteNumberWithDot( NoteTypes.NC_Modification_Future_Conventions_Comptables ) ) ) );
		}
	}
}
