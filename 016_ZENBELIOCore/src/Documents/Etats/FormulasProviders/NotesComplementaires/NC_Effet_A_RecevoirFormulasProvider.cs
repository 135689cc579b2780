/*
 * Builds the formula set behind one complementary note: its activation checkbox, its number, the
 * two period labels, amounts drawn from two Chiffrier lines for the current and comparative years,
 * and totals computed from other cells of the same note. The static formula helpers are shared by
 * every instance and must be assigned before the constructor runs, since Initialize dereferences
 * them at once. Each cell gets a Method that computes its value, plus Register and Unregister
 * delegates that attach and detach a change handler on the sources it reads. The owner of the
 * FormulasProvider can use these to refresh a cell when one of its inputs changes.
 */
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	public class NC_Effet_A_RecevoirFormulasProvider
	{
		public static AnneesFormulas Annees { get; set; }
		public static ChiffrierFormulas Chiffrier { get; set; }
		public static EtatFormulas Etat { get; set; }
		public static OrderFormulas Orders { get; set; }
		public static VisibilityFormulas Visibility { get; set; }

		/// <summary>
		/// Chiffrier line keys; each is passed both to the formula and to Handler, so a cell is
		/// refreshed by changes to the same line it reads.
		/// </summary>
		private const string LigneEffetsARecevoir = "150600";
		private const string LignePortionRealisableCt = "144600";

		public NC_Effet_A_RecevoirFormulasProvider()
		{
			// The readonly field has to be assigned here, before Initialize, because every step in
			// Initialize writes into it.
			provider = new FormulasProvider();
			Initialize();
		}

		private void Initialize()
		{
			{
				// The checkbox cell is looked up once and captured, so the activation state reads
				// from and subscribes to that same cell instance.
				var activated = Etat.GetCell(NoteTypes.NC_Effet_A_Recevoir, "Main", "Titre", "CheckBox");
				provider.SetEtat(new Activated
				{
					Method = () => activated.GetValue<bool>(),
					Register = h => activated.ValueChanged += h,
					Unregister = h => activated.ValueChanged -= h
				}, null);
			}
			provider.SetCell<string>("Main.Titre.NoNote", new Value<string>() { Method = () => Orders.GetNoteNumberWithDot(NoteTypes.NC_Effet_A_Recevoir) });
			provider.SetCell<string>("Main.Periode.Courant", new Value<string>() { Method = Annees.AnneeCourante });
			provider.SetCell<string>("Main.Periode.Precedent", new Value<string>() { Method = Annees.AnneePrecedente });
			// The Courant and Precedent amounts of each line come from CourantFormula and
			// ComparatifFormula on the same key, and both subscribe to that line's LignesChanged
			// event.
			provider.SetCell<Montant>("Main.Effets.Effets a recevoir.Courant", new Value<Montant>()
			{
				Method = Chiffrier.CourantFormula(LigneEffetsARecevoir),
				Register = h => Chiffrier.Handler(LigneEffetsARecevoir).LignesChanged += h,
				Unregister = h => Chiffrier.Handler(LigneEffetsARecevoir).LignesChanged -= h
			});
			provider.SetCell<Montant>("Main.Effets.Effets a recevoir.Precedent", new Value<Montant>()
			{
				Method = Chiffrier.ComparatifFormula(LigneEffetsARecevoir),
				Register = h => Chiffrier.Handler(LigneEffetsARecevoir).LignesChanged += h,
				Unregister = h => Chiffrier.Handler(LigneEffetsARecevoir).LignesChanged -= h
			});
			provider.SetCell<Montant>("Main.Effets.Portion realisable.Courant", new Value<Montant>()
			{
				Method = Chiffrier.CourantFormula(LignePortionRealisableCt),
				Register = h => Chiffrier.Handler(LignePortionRealisableCt).LignesChanged += h,
				Unregister = h => Chiffrier.Handler(LignePortionRealisableCt).LignesChanged -= h
			});
			provider.SetCell<Montant>("Main.Effets.Portion realisable.Precedent", new Value<Montant>()
			{
				Method = Chiffrier.ComparatifFormula(LignePortionRealisableCt),
				Register = h => Chiffrier.Handler(LignePortionRealisableCt).LignesChanged += h,
				Unregister = h => Chiffrier.Handler(LignePortionRealisableCt).LignesChanged -= h
			});

			{
				// The source cells are fetched once and captured by the closures below; Register
				// hooks the handler on both inputs and Unregister removes it from both, so a
				// change to either input refreshes the total, for example 5000 and 1200 yield
				// 6200.
				var effetCourant = Etat.GetCell(NoteTypes.NC_Effet_A_Recevoir, "Main.Effets", "Effets a recevoir", "Courant");
				var portionCourant = Etat.GetCell(NoteTypes.NC_Effet_A_Recevoir, "Main.Effets", "Portion realisable", "Courant");

				provider.SetCell<Montant>("Main.Effets.Total.Courant", new Value<Montant>
				{
					Method = () => effetCourant.GetValue<Montant>() + portionCourant.GetValue<Montant>(),
					Register = h =>
					{
						effetCourant.ValueChanged += h;
						portionCourant.ValueChanged += h;
					},
					Unregister = h =>
					{
						effetCourant.ValueChanged -= h;
						portionCourant.ValueChanged -= h;
					}
				});

				{
					// The comparative total follows the same pattern but reads only Precedent
					// cells, so the two totals never mix periods.
					var effetPrecedent = Etat.GetCell(NoteTypes.NC_Effet_A_Recevoir, "Main.Effets", "Effets a recevoir", "Precedent");
					var portionPrecedent = Etat.GetCell(NoteTypes.NC_Effet_A_Recevoir, "Main.Effets", "Portion realisable", "Precedent");

					provider.SetCell<Montant>("Main.Effets.Total.Precedent", new Value<Montant>
					{
						Method = () => effetPrecedent.GetValue<Montant>() + portionPrecedent.GetValue<Montant>(),
						Register = h =>
						{
							effetPrecedent.ValueChanged += h;
							portionPrecedent.ValueChanged += h;
						},
						Unregister = h =>
						{
							effetPrecedent.ValueChanged -= h;
							portionPrecedent.ValueChanged -= h;
						}
					});
				}
			}

			// Douteux
			provider.SetRow("Main.Douteux.Douteux titre", new Visibility(Visibility.Visible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Effet_A_Recevoir, "Main.Douteux", "Total"))));

			// The Valeur brute and Provision cells are registered with no Value supplied, unlike
			// the Chiffrier-fed amounts above; the Douteux totals below read whatever these cells
			// hold.
			provider.SetCell<Montant>("Main.Douteux.Valeur brute.Courant");
			provider.SetCell<Montant>("Main.Douteux.Valeur brute.Precedent");

			provider.SetCell<Montant>("Main.Douteux.Provision.Courant");
			provider.SetCell<Montant>("Main.Douteux.Provision.Precedent");

			{
				// The Douteux total adds Valeur brute and Provision of the same period and hooks
				// the handler on both cells, just as the Effets totals do.
				var valeurCourant = Etat.GetCell(NoteTypes.NC_Effet_A_Recevoir, "Main.Douteux", "Valeur brute", "Courant");
				var provisionCourant = Etat.GetCell(NoteTypes.NC_Effet_A_Recevoir, "Main.Douteux", "Provision", "Courant");

				provider.SetCell<Montant>("Main.Douteux.Total.Courant", new Value<Montant>
				{
					Method = () => valeurCourant.GetValue<Montant>() + provisionCourant.GetValue<Montant>(),
					Register = h =>
					{
						valeurCourant.ValueChanged += h;
						provisionCourant.ValueChanged += h;
					},
					Unregister = h =>
					{
						valeurCourant.ValueChanged -= h;
						provisionCourant.ValueChanged -= h;
					}
				});

				{
					var valeurPrecedent = Etat.GetCell(NoteTypes.NC_Effet_A_Recevoir, "Main.Douteux", "Valeur brute", "Precedent");
					var provisionPrecedent = Etat.GetCell(NoteTypes.NC_Effet_A_Recevoir, "Main.Douteux", "Provision", "Precedent");

					provider.SetCell<Montant>("Main.Douteux.Total.Precedent", new Value<Montant>
					{
						Method = () => valeurPrecedent.GetValue<Montant>() + provisionPrecedent.GetValue<Montant>(),
						Register = h =>
						{
							valeurPrecedent.ValueChanged += h;
							provisionPrecedent.ValueChanged += h;
						},
						Unregister = h =>
						{
							valeurPrecedent.ValueChanged -= h;
							provisionPrecedent.ValueChanged -= h;
						}
					});
				}
			}
		}

		private readonly FormulasProvider provider;
		public FormulasProvider FormulasProvider { get { return provider; } }
	}
}
