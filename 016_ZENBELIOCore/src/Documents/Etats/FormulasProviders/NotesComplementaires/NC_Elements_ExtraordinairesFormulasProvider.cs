/*
 * Builds the formula set for the extraordinary-items note. The note is switched on by its title
 * checkbox and numbered by the order formulas. It shows the current and previous year headers, and
 * one row per sub-line of the chiffrier section in SECTIONS. Each row carries a prefixed label and
 * its current and comparative amounts, and the totals sum those row amounts.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using ZENBELIO.Data;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	public class NC_Elements_ExtraordinairesFormulasProvider
	{
		/// <summary>
		/// The same section array feeds both the row query and the LignesChanged subscription, so
		/// the rows are re-read whenever that section's lines change.
		/// </summary>
		readonly string[] SECTIONS = new[] { "s796000" };
		const string _LIBELLE_PREFIX = "Gains sur ";
		readonly FormulasProvider provider;

		//--------------------------------------------------------------------------
		public static AnneesFormulas Annees { get; set; }
		/// <summary>
		/// These static formula sources are read inside the constructor, so they must be assigned
		/// before any instance is created.
		/// </summary>
		public static ChiffrierFormulas Chiffrier { get; set; }
		public static EtatFormulas Etat { get; set; }
		public static OrderFormulas Orders { get; set; }

		//--------------------------------------------------------------------------
		public NC_Elements_ExtraordinairesFormulasProvider()
		{
			provider = new FormulasProvider();
			initialize();
		}

		//--------------------------------------------------------------------------
		public FormulasProvider FormulasProvider { get { return provider; } }

		//--------------------------------------------------------------------------
		void initialize()
		{
			// The note's active state follows the title checkbox; Register and Unregister let the
			// provider listen to its ValueChanged event.
			var activated = Etat.GetCell( NoteTypes.NC_Elements_Extraordinaires, "Main", "Titre", "CheckBox" );

			provider.SetEtat( new Activated
			{
				Method = () => activated.GetValue<bool>(),
				Register = h => activated.ValueChanged += h,
				Unregister = h => activated.ValueChanged -= h,
			} );

			provider.SetCell( "Main.Titre.NoNote", new Value<string>( new AppliedValueFormula<string>( () => Orders.GetNoteNumberWithDot( NoteTypes.NC_Elements_Extraordinaires ) ) ) );

			// Années.
			provider.SetCell( "Main.Gains.Periode.Courant", new Value<string>( new AppliedValueFormula<string>( Annees.AnneeCourante ) ) );
			provider.SetCell( "Main.Gains.Periode.Precedent", new Value<string>( new AppliedValueFormula<string>( Annees.AnneePrecedente ) ) );

			// Gains.
			provider.SetRow( "Main.Gains.Gains", new Items<ISousLigne>
			{
				Method = LignesGains,
				Register = h => Chiffrier.Handler( SECTIONS ).LignesChanged += h,
				Unregister = h => Chiffrier.Handler( SECTIONS ).LignesChanged -= h,
			} );
			// Each row gets its own label formula, built by GetLibelle for that sub-line.
			provider.SetCell( "Main.Gains.Gains.Libelle", new ValueApplicator<string, ISousLigne>( new ItemValueFormulaApplicator<string, ISousLigne>( GetLibelle ) ) );
			provider.SetCell( "Main.Gains.Gains.Courant", new ValueApplicator<Montant, ISousLigne>( new ItemValueFormulaApplicator<Montant, ISousLigne>( Chiffrier.CourantFormula ) ) );
			provider.SetCell( "Main.Gains.Gains.Precedent", new ValueApplicator<Montant, ISousLigne>( new ItemValueFormulaApplicator<Montant, ISousLigne>( Chiffrier.ComparatifFormula ) ) );
			// The total folds the Courant values of every Gains row with addition; the
			// previous-year total below does the same with Precedent.
			provider.SetCell( "Main.Gains.Total.Courant", new Value<Montant>( Etat.GetCellValue<Montant>( NoteTypes.NC_Elements_Extraordinaires, "Main.Gains", "Gains", "Courant", ( a, b ) => a + b ) ) );
			provider.SetCell( "Main.Gains.Total.Precedent", new Value<Montant>( Etat.GetCellValue<Montant>( NoteTypes.NC_Elements_Extraordinaires, "Main.Gains", "Gains", "Precedent", ( a, b ) => a + b ) ) );
		}
		IEnumerable<ISousLigne> LignesGains()
		{
			// Flattens the sub-lines of every line in the section, so a line without sub-lines
			// adds no row.
			return Chiffrier.GetLignes( SECTIONS ).SelectMany( l => l.SousLignes );
		}
		AppliedValueFormula<string> GetLibelle( ISousLigne _sl )
		{
			// The whole chiffrier label is lowercased after the prefix, so a label "Vente Actif"
			// becomes "Gains sur vente actif".
			return new AppliedValueFormula<string>( () => _LIBELLE_PREFIX + Chiffrier.Libelle( _sl ).ToLower() );
		}
	}
}
