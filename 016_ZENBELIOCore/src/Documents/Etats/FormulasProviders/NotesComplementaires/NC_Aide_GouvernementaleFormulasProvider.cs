/*
 * Sets up the formulas for the NoteTypes.NC_Aide_Gouvernementale note: activation follows its
 * title checkbox cell and its number comes from Orders. Only the title is defined; there are no
 * table cells. The static Etat and Orders must be set before an instance is created, since the
 * constructor runs initialize right away.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires {
    public class NC_Aide_GouvernementaleFormulasProvider {
        private readonly FormulasProvider provider;


        public static OrderFormulas Orders { get; set; }
        public static EtatFormulas Etat { get; set; }


        public NC_Aide_GouvernementaleFormulasProvider() {
            provider = new FormulasProvider();
            initialize();
        }


        /* Properties */
        public FormulasProvider FormulasProvider { 
            get { 
                return provider; 
            } 
        }


        /* Local methods */
        private void initialize() {
            // Etat is read here, at construction, while Orders is read later, each time the
            // numbering lambda runs.
            var activated = Etat.GetCell(NoteTypes.NC_Aide_Gouvernementale, "Main", "Titre", "CheckBox");
			provider.SetEtat(
				new Activated {
					Method = () => activated.GetValue<bool>(),
					Register = h => activated.ValueChanged += h,
					Unregister = h => activated.ValueChanged -= h
				},
				(Titre)null
			);

	        // The number is recomputed on every evaluation, so reordering notes changes it without
	        // rebuilding the provider.
	        provider.SetCell<string>(
		        "Main.Titre.NoNote",
		        new Value<string>(
			        new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Aide_Gouvernementale))
		        )
	        );
        }
    }
}
