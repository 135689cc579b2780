/*
 * Builds every formula of the complementary note on tangible fixed assets: each cell or row path
 * of the note is bound in a FormulasProvider to a value, an item source or a visibility rule. The
 * six static formula services must be assigned before construction, because initialize reads them
 * at once and also captures them in lambdas evaluated later. Item rows come from ItemsMapper
 * instances over the chiffrier lines of "s175000" and "s840000", with some account lists mapped to
 * one fixed item each. Sub-totals, totals and visibility rules read other cells and rows of the
 * same note back through Etat by path, so those path strings must match the ones passed to SetCell
 * and SetRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
	/// <summary>
	/// Each instance owns one FormulasProvider that is filled once in the constructor; callers read
	/// it through the FormulasProvider property.
	/// </summary>
	public class NC_Immobilisations_CorporellesFormulasProvider
	{
		/// <summary>
		/// Count of fixed subvention rows; titreSubventions holds exactly this many labels, so
		/// raising the count without adding labels makes the Libelle lookup throw
		/// IndexOutOfRangeException.
		/// </summary>
		private const int LignesSubventionCount = 10;

		/// <summary>
		/// Filled by initialize and never replaced, so the property below always returns the same
		/// instance.
		/// </summary>
		private readonly FormulasProvider provider;

		/// <summary>
		/// These services are static and shared by every instance; if any is still null when the
		/// constructor runs, initialize throws a NullReferenceException (Etat is dereferenced
		/// first).
		/// </summary>
		public static ImmoFormulas Immos { get; set; }
		public static AnneesFormulas Annees { get; set; }
		public static ChiffrierFormulas Chiffrier { get; set; }
		public static EtatFormulas Etat { get; set; }
		public static OrderFormulas Orders { get; set; }
		public static VisibilityFormulas Visibility { get; set; }

		/// <summary>
		/// The provider must exist before initialize runs, because every step of initialize writes
		/// into it.
		/// </summary>
		public NC_Immobilisations_CorporellesFormulasProvider()
		{
			provider = new FormulasProvider();
			initialize();
		}

		/// <summary>
		/// Exposes the provider built in the constructor; callers get the fully configured
		/// instance.
		/// </summary>
		public FormulasProvider FormulasProvider { get { return provider; } }

		/// <summary>
		/// Runs once per instance and registers every cell and row of the note in a single pass;
		/// the Etat.GetCell and GetRow handles fetched here are read only when a formula is
		/// evaluated.
		/// </summary>
		private void initialize()
		{
			// Activation of the note follows the title checkbox; Register and Unregister let the
			// provider subscribe to ValueChanged so it can react when the box is ticked or
			// cleared.
			var activated = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main", "Titre", "CheckBox");
			provider.SetEtat(new Activated
							{
								Method = () => activated.GetValue<bool>(),
								Register = h => activated.ValueChanged += h,
								Unregister = h => activated.ValueChanged -= h
							}, null);

			// Titre 
			provider.SetCell("Main.Titre.NoNote",
				new Value<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Immobilisations_Corporelles)));

			// Both period headers take their labels from Annees, so the amount columns and the
			// subvention columns below show the same years.
			provider.SetCell("Main.Header.Periode.Courant",
				new Value<string>(Annees.AnneeCourante));
			provider.SetCell("Main.Header.Periode.Precedent",
				new Value<string>(Annees.AnneePrecedente));

			// Immo Corporelles
			var immoCorporellesItems = getImmoCorporellesItems();
			// The set of Corporelles rows is recomputed by GetItems, and the provider is told to
			// refresh when the "s175000" handler raises LignesChanged; the handler is looked up
			// again on every Register and Unregister call.
			provider.SetRow("Main.Corporelles.Item",
							new Items<CinqColonnesImmoFormulas>
							{
								Method = immoCorporellesItems.GetItems,
								Register = h => Immos.Handler("s175000").LignesChanged += h,
								Unregister = h => Immos.Handler("s175000").LignesChanged -= h
							});
			// Each column cell applies a selector to the item object of its row, so the five cells
			// of a row read the five formulas built for the same sous-ligne or special case.
			provider.SetCell("Main.Corporelles.Item.Libelle",
							new ValueApplicator<string, CinqColonnesImmoFormulas>(f => f.Libelle));
			provider.SetCell("Main.Corporelles.Item.Cout",
							new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cout));
			provider.SetCell("Main.Corporelles.Item.Cumule",
							new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cumule));
			provider.SetCell("Main.Corporelles.Item.Valeur Courant",
							new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurCourante));
			provider.SetCell("Main.Corporelles.Item.Valeur Precedent",
							new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurPrecedente));

			// Immo Corporelles Sous Total
			provider.SetCell("Main.Corporelles.Sous Total.Cout",
							new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Item", "Cout", (a, b) => a + b)));
			// Each sub-total column folds the matching Item cells of Main.Corporelles with (a, b)
			// => a + b; for example, item costs of 1000 and 2500 give a sub-total cost of 3500.
			provider.SetCell("Main.Corporelles.Sous Total.Cumule",
							new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Item", "Cumule", (a, b) => a + b)));
			provider.SetCell("Main.Corporelles.Sous Total.Valeur Courant",
							new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Item", "Valeur Courant", (a, b) => a + b)));
			provider.SetCell("Main.Corporelles.Sous Total.Valeur Precedent",
							new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Item", "Valeur Precedent", (a, b) => a + b)));

			// Immo Corporelles Vente
			provider.SetCell("Main.Corporelles.Vente.Cout",
							new Value<Montant>(Immos.CoutFormula(GetLignesVentes())));
			// The Vente row is computed from the sous-lignes returned by GetLignesVentes, called
			// once for each of the four columns.
			provider.SetCell("Main.Corporelles.Vente.Cumule",
							new Value<Montant>(Immos.CumuleFormula(GetLignesVentes())));
			provider.SetCell("Main.Corporelles.Vente.Valeur Courant",
							new Value<Montant>(Immos.CourantFormula(GetLignesVentes())));
			provider.SetCell("Main.Corporelles.Vente.Valeur Precedent",
							new Value<Montant>(Immos.PrecedentFormula(GetLignesVentes())));

			// Titre Immo Corporelles
			provider.SetCell("Main.Titre.Titre", new Value<string>(ImmoCorporellesLibelle()));

			// Immo Corporelles Total
			var corporellesSousTotalCout = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Sous Total", "Cout");
			// Total per column is Sous Total plus Vente, read through cell handles fetched here
			// once; for example, a sub-total of 3500 and a sale value of 500 give 4000.
			var corporellesVenteCout = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Vente", "Cout");
			provider.SetCell("Main.Corporelles.Total.Cout",
							new Value<Montant>(() => corporellesSousTotalCout.GetValue<Montant>() + corporellesVenteCout.GetValue<Montant>()));
			var corporellesSousTotalCumule = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Sous Total", "Cumule");
			var corporellesVenteCumule = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Vente", "Cumule");
			provider.SetCell("Main.Corporelles.Total.Cumule",
							new Value<Montant>(() => corporellesSousTotalCumule.GetValue<Montant>() + corporellesVenteCumule.GetValue<Montant>()));
			var corporellesSousTotalValeurCourant = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Sous Total", "Valeur Courant");
			var corporellesVenteValeurCourant = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Vente", "Valeur Courant");
			provider.SetCell("Main.Corporelles.Total.Valeur Courant",
							new Value<Montant>(() => corporellesSousTotalValeurCourant.GetValue<Montant>() + corporellesVenteValeurCourant.GetValue<Montant>()));
			var corporellesSousTotalValeurPrecedent = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Sous Total", "Valeur Precedent");
			var corporellesVenteValeurPrecedent = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Vente", "Valeur Precedent");
			provider.SetCell("Main.Corporelles.Total.Valeur Precedent",
							new Value<Montant>(() => corporellesSousTotalValeurPrecedent.GetValue<Montant>() + corporellesVenteValeurPrecedent.GetValue<Montant>()));

			// Immo Location
			var immoLocationItems = getImmoLocationItems();
			// The Location title is shown through NotEmpty on the Location Total row, so it
			// follows what that total row holds.
			provider.SetRow("Main.Location.Titre", 
							new Visibility(Visibility.NotEmpty(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Total"))));
			// Location items use the same pattern as Corporelles, but over "s840000" and its own
			// LignesChanged event.
			provider.SetRow("Main.Location.Item",
							new Items<CinqColonnesImmoFormulas>
							{
								Method = immoLocationItems.GetItems,
								Register = h => Immos.Handler("s840000").LignesChanged += h,
								Unregister = h => Immos.Handler("s840000").LignesChanged -= h
							});
			provider.SetCell("Main.Location.Item.Libelle",
							new ValueApplicator<string, CinqColonnesImmoFormulas>(f => f.Libelle));
			provider.SetCell("Main.Location.Item.Cout",
							new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cout));
			provider.SetCell("Main.Location.Item.Cumule",
							new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.Cumule));
			provider.SetCell("Main.Location.Item.Valeur Courant",
							new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurCourante));
			provider.SetCell("Main.Location.Item.Valeur Precedent",
							new ValueApplicator<Montant, CinqColonnesImmoFormulas>(f => f.ValeurPrecedente));

			// Immo Location Total
			provider.SetCell("Main.Location.Total.Cout",
							new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Item", "Cout", (a, b) => a + b)));
			// Location has no sub-total or sale row, so its Total is directly the fold of its Item
			// cells.
			provider.SetCell("Main.Location.Total.Cumule",
							new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Item", "Cumule", (a, b) => a + b)));
			provider.SetCell("Main.Location.Total.Valeur Courant",
							new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Item", "Valeur Courant", (a, b) => a + b)));
			provider.SetCell("Main.Location.Total.Valeur Precedent",
							new Value<Montant>(Etat.GetCellValue<Montant>(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Item", "Valeur Precedent", (a, b) => a + b)));

			// Total
			var corporellesTotalCout = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Total", "Cout");
			// Grand total per column adds the Corporelles Total and the Location Total; for
			// example, 4000 and 1500 give 5500.
			var locationTotalCout = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Total", "Cout");
			provider.SetCell("Main.Total.Total.Cout",
							new Value<Montant>(() => corporellesTotalCout.GetValue<Montant>() + locationTotalCout.GetValue<Montant>()));
			var corporellesTotalCumule = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Total", "Cumule");
			var locationTotalCumule = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Total", "Cumule");
			provider.SetCell("Main.Total.Total.Cumule",
							new Value<Montant>(() => corporellesTotalCumule.GetValue<Montant>() + locationTotalCumule.GetValue<Montant>()));
			var corporellesTotalCourant = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Total", "Valeur Courant");
			var locationTotalCourant = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Total", "Valeur Courant");
			provider.SetCell("Main.Total.Total.Valeur Courant",
							new Value<Montant>(() => corporellesTotalCourant.GetValue<Montant>() + locationTotalCourant.GetValue<Montant>()));
			var corporellesTotalPrecedent = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Total", "Valeur Precedent");
			var locationTotalPrecedent = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Total", "Valeur Precedent");
			provider.SetCell("Main.Total.Total.Valeur Precedent",
							new Value<Montant>(() => corporellesTotalPrecedent.GetValue<Montant>() + locationTotalPrecedent.GetValue<Montant>()));

			// Visibility lignes de chiffre
			provider.SetRow("Main.Corporelles.Ligne corporelle",
							new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Sous Total"))));
			// The separator registered just above follows Sous Total through AnyVisible, and Sous
			// Total itself depends on the Item row through Visibility.Visible.
			provider.SetRow("Main.Corporelles.Sous Total",
							new Visibility(Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Item"))));
			// Shown only when both the item rows and the sale row have a visible row; the rows are
			// looked up inside the lambda, so each evaluation uses the current rows.
			provider.SetRow("Main.Corporelles.Ligne sous total",
							new Visibility(new AppliedVisibilityFormula(r =>
							{
								var itemsRow = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Item");
								var ventesRow = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Vente");

								var itemsLigneVisibility = Visibility.AnyVisible(VisibleState.Visible, itemsRow).Invoke(r);
								var ventesLigneVisibility = Visibility.AnyVisible(VisibleState.Visible, ventesRow).Invoke(r);

								return (itemsLigneVisibility == VisibleState.Visible && ventesLigneVisibility == VisibleState.Visible)?
									VisibleState.Visible : VisibleState.Hidden;
							})));
			provider.SetRow("Main.Corporelles.Ligne vente",
							new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Total"))));
			// Same rule as the separator above: with items but no visible sale row, the Total
			// would repeat the sub-total, and it stays hidden.
			provider.SetRow("Main.Corporelles.Total",
							new Visibility(new AppliedVisibilityFormula(r =>
							{
								var itemsRow = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Item");
								var ventesRow = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Vente");

								var itemsLigneVisibility = Visibility.AnyVisible(VisibleState.Visible, itemsRow).Invoke(r);
								var ventesLigneVisibility = Visibility.AnyVisible(VisibleState.Visible, ventesRow).Invoke(r);

								return (itemsLigneVisibility == VisibleState.Visible && ventesLigneVisibility == VisibleState.Visible)?
									VisibleState.Visible : VisibleState.Hidden;
							})));
			// Unlike the single lines, the double line uses OR: it shows when items or the sale
			// row are visible, so the section always closes once it has any content.
			provider.SetRow("Main.Corporelles.Ligne total double",
							new Visibility(new AppliedVisibilityFormula(r =>
							{
								var itemsRow = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Item");
								var venteRow = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Vente");

								var itemsLigneVisibility = Visibility.AnyVisible(VisibleState.Visible, itemsRow).Invoke(r);
								var venteLigneVisibility = Visibility.AnyVisible(VisibleState.Visible, venteRow).Invoke(r);

								return (itemsLigneVisibility == VisibleState.Visible || venteLigneVisibility == VisibleState.Visible)?
									VisibleState.Visible : VisibleState.Hidden;
							})));
			
			// The Location separator follows the Location Total row.
			provider.SetRow("Main.Location.Ligne location",
							new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Total"))));
			provider.SetRow("Main.Location.Total", 
							new Visibility(Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Item"))));
			// Together with the next rule, exactly one closing line shows under visible Location
			// items: the single line when the grand total is visible, the double line when it is
			// hidden; with no visible items, neither shows.
			provider.SetRow("Main.Location.Ligne total location",
							new Visibility(new AppliedVisibilityFormula(r =>
							{
								var itemsRow = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Item");
								var totalRow = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Total", "Total");

								var itemsLigneVisibility = Visibility.AnyVisible(VisibleState.Visible, itemsRow).Invoke(r);
								var totalLigneVisibility = Visibility.AnyVisible(VisibleState.Visible, totalRow).Invoke(r);

								return (itemsLigneVisibility == VisibleState.Visible && totalLigneVisibility == VisibleState.Visible)?
									VisibleState.Visible : VisibleState.Hidden;
							})));
			// Complement of the rule above for visible Location items: a hidden grand total means
			// the Location total is the last total, so it gets the double line.
			provider.SetRow("Main.Location.Ligne total location double",
							new Visibility(new AppliedVisibilityFormula(r =>
							{
								var itemsRow = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Item");
								var totalRow = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Total", "Total");

								var itemsLigneVisibility = Visibility.AnyVisible(VisibleState.Visible, itemsRow).Invoke(r);
								var totalLigneVisibility = Visibility.AnyVisible(VisibleState.Visible, totalRow).Invoke(r);

								return (itemsLigneVisibility == VisibleState.Visible && totalLigneVisibility == VisibleState.Hidden)?
									VisibleState.Visible : VisibleState.Hidden;
							})));

			// The grand total shows only when both sections have content: Corporelles items or
			// sale rows, and Location items; for example, with Corporelles items only, it is
			// hidden.
			provider.SetRow("Main.Total.Total",
							new Visibility(new AppliedVisibilityFormula(r =>
							{
								var itemsRowCorporelles = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Item");
								var venteRowCorporelles = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Vente");
								var itemsRowLocation = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Location", "Item");

								var itemsLigneVisibilityCorporelles = Visibility.AnyVisible(VisibleState.Visible, itemsRowCorporelles).Invoke(r);
								var venteLigneVisibilityCorporelles = Visibility.AnyVisible(VisibleState.Visible, venteRowCorporelles).Invoke(r);
								var itemsLigneVisibilityLocation = Visibility.AnyVisible(VisibleState.Visible, itemsRowLocation).Invoke(r);

								return ((itemsLigneVisibilityCorporelles == VisibleState.Visible || venteLigneVisibilityCorporelles == VisibleState.Visible) && itemsLigneVisibilityLocation == VisibleState.Visible)?
									VisibleState.Visible : VisibleState.Hidden;
							})));

			// Subventions
			provider.SetRow("Main.Subventions.Subventions.Periode",
							new Visibility(Visibility.NotEmpty(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Subventions.Subventions", "Total"))));
			// The period header and the title of the subventions block both follow NotEmpty on the
			// subventions Total row.
			provider.SetRow("Main.Subventions.Subventions.Titre",
							new Visibility(Visibility.NotEmpty(VisibleState.Visible, Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Subventions.Subventions", "Total"))));

			provider.SetCell("Main.Subventions.Subventions.Periode.Courant", new Value<string>(Annees.AnneeCourante));
			provider.SetCell("Main.Subventions.Subventions.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));

			// The ten subvention rows are the indexes 0 to 9; each index is the item value that
			// the Libelle cell uses to pick its label.
			provider.SetRow("Main.Subventions.Subventions.Item", new Items<int>(() => Enumerable.Range(0, LignesSubventionCount)));
			string[] titreSubventions = new string[] { "Bâtisses", "Équipements", "Contingent de lait",
														"...", "...", "...", "...", "...", "...", "..." };
			provider.SetCell("Main.Subventions.Subventions.Item.Libelle",
							new Value<string, int>(i => titreSubventions[i]));
			// Both amount columns of every subvention row are built from the constant
			// Montant.Zero.
			provider.SetCell<Montant>("Main.Subventions.Subventions.Item.Courant",
							new Value<Montant>(() => Montant.Zero));
			provider.SetCell("Main.Subventions.Subventions.Item.Precedent",
							new Value<Montant>(() => Montant.Zero));

			// Handles on the Item cells: GetValue folds every row of the column with a + b, and
			// ValueChanged registration lets the total follow changes to any item.
			var Courant = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Subventions.Subventions", "Item", "Courant");
			provider.SetCell("Main.Subventions.Subventions.Total.Courant",
							new Value<Montant>
							{
								Method = () => Courant.GetValue((Montant a, Montant b) => a + b),
								Register = h => Courant.ValueChanged += h,
								Unregister = h => Courant.ValueChanged -= h
							});
			var Precedent = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Subventions.Subventions", "Item", "Precedent");
			provider.SetCell("Main.Subventions.Subventions.Total.Precedent",
							new Value<Montant>
							{
								Method = () => Precedent.GetValue((Montant a, Montant b) => a + b),
								Register = h => Precedent.ValueChanged += h,
								Unregister = h => Precedent.ValueChanged -= h
							});

			// Methodes
			var immoMethodesItems = new ItemsMapper<ILigne, TroisColonnesImmoMethodesFormulas>(Chiffrier.GetLignesFormula("s175000"),
				l => Immos.GetSousLignes(l).Select(
					sl => new TroisColonnesImmoMethodesFormulas(sl.NoLigneUnique)
					{
						Libelle = Immos.LibelleFormula(sl),
						Type = Immos.TypeTexteFormula(sl),
						Taux = Immos.TauxTexteFormula(sl),
					}
				))
				.AddSpecialCase(Chiffrier.IsMatchFormula("177700,177750,177800"),
				new TroisColonnesImmoMethodesFormulas("IMMO_CORPORELLES_INFORMATIQUE")
				{
					Libelle = new AppliedValueFormula<string>(() => "Matériel informatique"),
					Type = Immos.TypeTexteFormula(Immos.GetSousLignes("177700,177750,177800").First()),
					Taux = Immos.TauxTexteFormula(Immos.GetSousLignes("177700,177750,177800")),
				})
				.AddSpecialCase(Chiffrier.IsMatchFormula("176900,176950,176960"),
				new TroisColonnesImmoMethodesFormulas("IMMO_CORPORELLES_EQUIPEMENT")
				{
					Libelle = new AppliedValueFormula<string>(
						() => ((ILigneChiffrierInfos)Immos.GetSousLignes("176900,176950,176960")
								.First().Ligne).Libelle),
					Type = Immos.TypeTexteFormula(Immos.GetSousLignes("176900,176950,176960").First()),
					Taux = Immos.TauxTexteFormula(Immos.GetSousLignes("176900,176950,176960")),
				});

			// The Methodes title row is fetched once and its IsActivated flag is read each time an
			// item is evaluated.
			var methodesSection = Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Methodes", "Titre");
			// Parsed as (!IsActivated) || Taux starts with "0": every method line is hidden while
			// the Methodes section is inactive, and otherwise any line whose rate text begins with
			// "0" is hidden. Shared by the Corporelles and Location method rows.
			var methodesVisibility = new Visibility<TroisColonnesImmoMethodesFormulas>(
								(r, i) => !methodesSection.IsActivated || i.Taux().StartsWith("0") ? VisibleState.Hidden : VisibleState.Visible);

			// The method sub-title shows only when at least one Corporelles method item is
			// visible.
			provider.SetRow("Main.Methodes.Methodes Corporelles.Titre",
							new Visibility(Visibility.AnyVisible(VisibleState.Visible,
											Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Methodes.Methodes Corporelles", "Item"))));
			// Items come from the method mapper built above over "s175000", which reuses the
			// special-case keys of the amount rows. Its Type formulas for the special cases call
			// First() while initialize runs, so those account lists must already have sous-lignes
			// at construction or First throws InvalidOperationException.
			provider.SetRow("Main.Methodes.Methodes Corporelles.Item",
							methodesVisibility,
							new Items<TroisColonnesImmoMethodesFormulas>
							{
								Method = () => immoMethodesItems.GetItems(),
								Register = h => Immos.Handler("s175000").LignesChanged += h,
								Unregister = h => Immos.Handler("s175000").LignesChanged -= h
							});
			// The three method columns apply selectors to the same item object, like the amount
			// columns.
			provider.SetCell("Main.Methodes.Methodes Corporelles.Item.Libelle",
								new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Libelle));
			provider.SetCell("Main.Methodes.Methodes Corporelles.Item.Type",
								new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Type));
			provider.SetCell("Main.Methodes.Methodes Corporelles.Item.Taux",
								new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Taux));

			// The plural sentence is the base and the singular is derived from it by Replace, so
			// both stay identical apart from the number; only Corporelles method items with a rate
			// not starting with "0" are counted, and a count of exactly one selects the singular
			// (zero or two and more keep the plural).
			provider.SetCell("Main.Methodes.Texte.Libelle", new Value<string>(() =>
			{
				string phraseMultiple = "Les immobilisations corporelles sont comptabilisées au coût et elles sont amorties en fonction de leur durée de vie utile respective " +
				"selon les méthodes et les taux indiqués ci-dessous.";
				// Replace needs the exact phrase "les méthodes et les taux indiqués" in
				// phraseMultiple; if that wording changes, the singular silently becomes a copy of
				// the plural.
				string phraseSimple = phraseMultiple.Replace("les méthodes et les taux indiqués", "la méthode et le taux indiqué");
				return immoMethodesItems.GetItems().Where(i=>!i.Taux().StartsWith("0")).Count() == 1 ? phraseSimple : phraseMultiple;
			}));

			// Uses the same count as the sentence above, so the column heading and the text agree:
			// one counted item gives "Méthode", any other count "Méthodes".
			provider.SetCell("Main.Methodes.Methodes Corporelles.Titre.Type",
							new Value<string>(() =>
							{
								return immoMethodesItems.GetItems().Where(i => !i.Taux().StartsWith("0")).Count() == 1 ? "Méthode" : "Méthodes";
							}));

			var immoLocationMethodesItems = new ItemsMapper<ILigne, TroisColonnesImmoMethodesFormulas>(Chiffrier.GetLignesFormula("s840000"),
				l => Immos.GetSousLignes(l).Select(
					sl => new TroisColonnesImmoMethodesFormulas(sl.NoLigneUnique)
					{
						Libelle = Immos.LibelleFormula(sl),
						Type = Immos.TypeTexteFormula(sl),
						Taux = Immos.TauxTexteFormula(sl),
					}
				))
				.AddSpecialCase(Chiffrier.IsMatchFormula("868500, 868600"),
				new TroisColonnesImmoMethodesFormulas("IMMO_CORPORELLES_LOCATION_INFORMATIQUE")
				{
					Libelle = new AppliedValueFormula<string>(() => "Matériel informatique"),
					Type = Immos.TypeTexteFormula(Immos.GetSousLignes("868500").First()),
					Taux = Immos.TauxTexteFormula(Immos.GetSousLignes("868500").First()),
				});

			// The Location method sub-title follows its items, like the Corporelles one.
			provider.SetRow("Main.Methodes.Methodes Location.Titre",
							new Visibility(Visibility.AnyVisible(VisibleState.Visible,
											Etat.GetRow(NoteTypes.NC_Immobilisations_Corporelles, "Main.Methodes.Methodes Location", "Item"))));
			// Location method items share methodesVisibility; in their mapper the informatique
			// case matches "868500, 868600" but takes Type and Taux from the first sous-ligne of
			// "868500" alone, also evaluated during initialize.
			provider.SetRow("Main.Methodes.Methodes Location.Item",
							methodesVisibility,
							new Items<TroisColonnesImmoMethodesFormulas>
							{
								Method = immoLocationMethodesItems.GetItems,
								Register = h => Immos.Handler("s840000").LignesChanged += h,
								Unregister = h => Immos.Handler("s840000").LignesChanged -= h
							});
			provider.SetCell("Main.Methodes.Methodes Location.Item.Libelle",
								new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Libelle));
			provider.SetCell("Main.Methodes.Methodes Location.Item.Type",
								new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Type));
			provider.SetCell("Main.Methodes.Methodes Location.Item.Taux",
								new ValueApplicator<string, TroisColonnesImmoMethodesFormulas>(f => f.Taux));
							
			// Counts only Location method items with a rate not starting with "0"; exactly one
			// gives "Méthode".
			provider.SetCell("Main.Methodes.Methodes Location.Titre.Type",
							new Value<string>(() =>
							{
								return immoLocationMethodesItems.GetItems().Where(i => !i.Taux().StartsWith("0")).Count() == 1 ? "Méthode" : "Méthodes";
							}));
		}

		/// <summary>
		/// Called once per Vente column, so each formula receives the result of its own call for
		/// "s178400".
		/// </summary>
		private IEnumerable<ISousLigne> GetLignesVentes()
		{
			return Immos.GetSousLignes("s178400");
		}

		/// <summary>
		/// Cell handles are fetched when the formula is built, and the values are read at each
		/// evaluation; the suffix is added when either sale value is non-zero, for example current
		/// 0 and previous 1200 give the suffix, while both 0 give the bare title.
		/// </summary>
		private static AppliedValueFormula<string> ImmoCorporellesLibelle()
		{
			var cour = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Vente", "Valeur Courant");
			var prec = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Vente", "Valeur Precedent");

			return new AppliedValueFormula<string>(() =>
														$@"IMMOBILISATIONS CORPORELLES{
															(cour.GetValue<Montant>() != Montant.Zero || prec.GetValue<Montant>() != Montant.Zero ? " ET DISPONIBLES À LA VENTE" : "")}");
		}

		/// <summary>
		/// Each chiffrier line of "s175000" becomes one item per sous-ligne, keyed by
		/// NoLigneUnique; the two special cases pair a match formula on an account list with one
		/// fixed-key item whose amounts are computed over the whole list.
		/// </summary>
		private ItemsMapper<ILigne, CinqColonnesImmoFormulas> getImmoCorporellesItems()
		{
			var items = new ItemsMapper<ILigne, CinqColonnesImmoFormulas>(Chiffrier.GetLignesFormula("s175000"),
				l => Immos.GetSousLignes(l).Select(
					sl => new CinqColonnesImmoFormulas(sl.NoLigneUnique)
					{
						Libelle = Immos.LibelleFormula(sl),
						Cout = Immos.CoutFormula(sl),
						Cumule = Immos.CumuleFormula(sl),
						ValeurCourante = Immos.CourantFormula(sl),
						ValeurPrecedente = Immos.PrecedentFormula(sl),
					}
				));
			// The fixed keys here are the same as those of the Corporelles method mapper, so an
			// amount row and its method row share one key. The equipment label reads the label of
			// the first sous-ligne's line at evaluation time, and First throws if the list has no
			// sous-ligne by then.
			return items
				.AddSpecialCase(Chiffrier.IsMatchFormula("177700,177750,177800"),
				new CinqColonnesImmoFormulas("IMMO_CORPORELLES_INFORMATIQUE")
				{
					Libelle = new AppliedValueFormula<string>(() => "Matériel informatique"),
					Cout = Immos.CoutFormula("177700,177750,177800"),
					Cumule = Immos.CumuleFormula("177700,177750,177800"),
					ValeurCourante = Immos.CourantFormula("177700,177750,177800"),
					ValeurPrecedente = Immos.PrecedentFormula("177700,177750,177800"),
				})
				.AddSpecialCase(Chiffrier.IsMatchFormula("176900,176950,176960"),
				new CinqColonnesImmoFormulas("IMMO_CORPORELLES_EQUIPEMENT")
				{
					Libelle = new AppliedValueFormula<string>(
						() => ((ILigneChiffrierInfos)Immos.GetSousLignes("176900,176950,176960")
								.First().Ligne).Libelle),
					Cout = Immos.CoutFormula("176900,176950,176960"),
					Cumule = Immos.CumuleFormula("176900,176950,176960"),
					ValeurCourante = Immos.CourantFormula("176900,176950,176960"),
					ValeurPrecedente = Immos.PrecedentFormula("176900,176950,176960"),
				});
		}

		/// <summary>
		/// Same mapping as the Corporelles rows over "s840000", with one special case whose amounts
		/// are computed over the "868500, 868600" list and whose label is fixed.
		/// </summary>
		private ItemsMapper<ILigne, CinqColonnesImmoFormulas> getImmoLocationItems()
		{
			return new ItemsMapper<ILigne, CinqColonnesImmoFormulas>(Chiffrier.GetLignesFormula("s840000"),
				l => Immos.GetSousLignes(l).Select(
					sl => new CinqColonnesImmoFormulas(sl.NoLigneUnique)
					{
						Libelle = Immos.LibelleFormula(sl),
						Cout = Immos.CoutFormula(sl),
						Cumule = Immos.CumuleFormula(sl),
						ValeurCourante = Immos.CourantFormula(sl),
						ValeurPrecedente = Immos.PrecedentFormula(sl),
					}
				))
				.AddSpecialCase(Chiffrier.IsMatchFormula("868500, 868600"),
				new CinqColonnesImmoFormulas("IMMO_CORPORELLES_LOCATION_INFORMATIQUE")
				{
					Libelle = new AppliedValueFormula<string>(() => "Matériel informatique"),
					Cout = Immos.CoutFormula("868500, 868600"),
					Cumule = Immos.CumuleFormula("868500, 868600"),
					ValeurCourante = Immos.CourantFormula("868500, 868600"),
					ValeurPrecedente = Immos.PrecedentFormula("868500, 868600"),
				});
		}
	}
}
