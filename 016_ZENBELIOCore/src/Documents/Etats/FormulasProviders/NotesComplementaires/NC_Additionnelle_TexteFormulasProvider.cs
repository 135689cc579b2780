/*
 * Sets up the formulas for the fixed NoteTypes.NC_Additionnelle_Texte note: activation comes from
 * the title checkbox cell and the note number from Orders. No table cells are defined here. Etat
 * and Orders are static and must be assigned before construction, because the constructor calls
 * initialize at once.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires {
    public class NC_Additionnelle_TexteFormulasProvider {
        private readonly FormulasProvider provider;


        public static OrderFormulas Orders { get; set; }
        public static EtatFormulas Etat { get; set; }


        public NC_Additionnelle_TexteFormulasProvider() {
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
            // The document type is fixed here, unlike the five-column provider, which takes it as
            // a constructor argument.
            var activated = Etat.GetCell(NoteTypes.NC_Additionnelle_Texte, "Main", "Titre", "CheckBox");
			// Casting null to Titre picks the overload; the activation handlers follow the
			// checkbox's ValueChanged.
			provider.SetEtat(
				new Activated {
					Method = () => activated.GetValue<bool>(),
					Register = h => activated.ValueChanged += h,
					Unregister = h => activated.ValueChanged -= h
				},
				(Titre)null
			);

	        provider.SetCell<string>(
		        "Main.Titre.NoNote",
		        new Value<string>(
			        new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Additionnelle_Texte))
		        )
	        );
        }
    }
}
