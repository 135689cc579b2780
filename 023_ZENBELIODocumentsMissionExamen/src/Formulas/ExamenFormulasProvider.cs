/*
 * Declares a contract exposing a formulas provider and a copy operation, plus a three-column
 * wrapper whose columns each hold an applied-value formula of its own type.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Documents.MissionExamen.Formulas {
	public interface IMissionExamenFormulasProvider {
		FormulasProvider FormulasProvider { get; }
		bool CanCopyValues { get; }
		void CopyValues();
	}

	internal class TroisColonnesGeneriqueFormulas<T1, T2, T3> : ColonnesWrapper {
		public AppliedValueFormula<T1> Colonne1Data { get; set; }
		public AppliedValueFormula<T2> Colonne2Data { get; set; }
		public AppliedValueFormula<T3> Colonne3Data { get; set; }

		/// <summary>
		/// The identifier goes unchanged to the ColonnesWrapper base; this constructor leaves the
		/// column formulas for their setters.
		/// </summary>
		public TroisColonnesGeneriqueFormulas(string identifier) : base(identifier) {
		}
	}
}
