/*
 * Builds a generic three-column note for whichever Document it is given, using the same pattern of
 * activation checkbox, note number, period labels, item rows and totals. The rows do not come from
 * ledger data: they are a fixed set of placeholder rows labelled "..." with zero current and prior
 * amounts. The two totals still sum the item cells and follow their ValueChanged events. The
 * static properties must be set before construction, since the constructor runs initialize, which
 * reads them.
 */
using System;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	public class NC_Additionnelle_3ColFormulasProvider
	{
		public static AnneesFormulas Annees { get; set; }
		public static EtatFormulas Etat { get; set; }
		public static OrderFormulas Orders { get; set; }
		
		private readonly Document noteType;
		/// <summary>
		/// Enumerable.Range(0, 40) yields row keys 0 to 39.
		/// </summary>
		private const int _LIGNES_DESCRIPTION_COUNT = 40;
		private readonly FormulasProvider provider;



		public NC_Additionnelle_3ColFormulasProvider(Document noteType)
		{
			this.noteType = noteType;
			provider = new FormulasProvider();
			initialize();
		}

		public FormulasProvider FormulasProvider { get { return provider; } }
		#region METHODS

		private void initialize()
		{
			var activated = Etat.GetCell(noteType, "Main", "Titre", "CheckBox");
			provider.SetEtat(new Activated()
			{
				Method = () => activated.GetValue<bool>(),
				Register = h => activated.ValueChanged += h,
				Unregister = h => activated.ValueChanged -= h
			});
			
			provider.SetCell("Main.Titre.NoNote", new Value<string>(() => Orders.GetNoteNumberWithDot(noteType)));
			provider.SetCell("Main.Tableau.Periode.Courant", new Value<string>(Annees.AnneeCourante));
			provider.SetCell("Main.Tableau.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));
			
			// The Items has no Register delegate, so nothing here triggers the row list to be
			// recomputed.
			provider.SetRow<int>("Main.Tableau.Item", new Items<int>(() => Enumerable.Range(0, _LIGNES_DESCRIPTION_COUNT)));
			// These constant formulas give every row the same value, whatever its index.
			provider.SetCell("Main.Tableau.Item.Libelle", new Value<string>(() => "..."));
			provider.SetCell("Main.Tableau.Item.Courant", new Value<Montant>(() => Montant.Zero));
			provider.SetCell("Main.Tableau.Item.Precedent", new Value<Montant>(() => Montant.Zero));
			
			// The totals sum all 40 item cells with addition. While the items stay Montant.Zero,
			// each total adds up 40 zero amounts.
			var ItemCourant = Etat.GetCell(noteType, "Main.Tableau", "Item", "Courant");
			provider.SetCell("Main.Tableau.Total.Courant", new Value<Montant>()
			{
				Method = () => ItemCourant.GetValue<Montant>((a, b) => a + b),
				Register = h => ItemCourant.ValueChanged += h,
				Unregister = h => ItemCourant.ValueChanged -= h
			});
			
			var ItemPrecedent = Etat.GetCell(noteType, "Main.Tableau", "Item", "Precedent");
			provider.SetCell("Main.Tableau.Total.Precedent", new Value<Montant>()
			{
				Method = () => ItemPrecedent.GetValue<Montant>((a, b) => a + b),
				Register = h => ItemPrecedent.ValueChanged += h,
				Unregister = h => ItemPrecedent.ValueChanged -= h
			});
		}
		#endregion
	}
}
