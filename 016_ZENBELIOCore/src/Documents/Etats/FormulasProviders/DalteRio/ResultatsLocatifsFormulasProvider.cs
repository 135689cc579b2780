/*
 * Builds the formula set for the rental results statement by wiring every row and cell of that
 * statement to a single FormulasProvider. The constructor calls Initialize, which reads the static
 * Etat, Entreprise, Annees, Chiffrier, Orders and Visibility properties, so all of them must be
 * assigned before any instance is created. Product lines come from the worksheet (Chiffrier) and
 * are shown per sub-line, charge lines go through a sorting and mapping step, and totals, pre-tax
 * profit, taxes and net rental profit are then derived from cells of the same statement. Each
 * derived cell subscribes to ValueChanged on the cells it reads, so edits upstream flow down
 * through the totals to the net result and the row visibility.
 */
namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    using System;
    using System.Linq;
    using ZENBELIO.Core.Documents.Etats.Formulas;
    using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
    using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
    using ZENBELIO.Data.Chiffrier;
    using ZENBELIO.Data.Entreprises.Clients;
    using ZENBELIO.Data.Types;
    using ZENBELIO.Documents.Etats;
    using ZENBELIO.Documents.Etats.Formules;

    /// <summary>
    /// Fournisseur de formules pour l'état des résultats locatifs
    /// </summary>
    public class ResultatsLocatifsFormulasProvider
	{
		/// <summary>
		/// Worksheet keys passed to Chiffrier to fetch lines and amounts; ImpotsExigibles holds two
		/// keys in one comma-separated string, and the other constants hold one key each.
		/// </summary>
		private const string Produits = "s800000";
		private const string Charges = "s820000";
		private const string ImpotsExigibles = "794250, 794600";
		private const string ImpotsFuturs = "794500";
		private const string GainCessionImmo = "829750";
		private const string AutresDepenses = "829500";
		private const string AmmortissementImmoLocatives = "829250";

		/// <summary>
		/// Fournisseur de formules
		/// </summary>
		private readonly FormulasProvider _provider;

		/// <summary>
		/// Éléments de commande
		/// </summary>
		public static OrderFormulas Orders { get; set; }

		/// <summary>
		/// Éléments pour les années
		/// </summary>
		public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees { get; set; }

		/// <summary>
		/// Éléments pour le chiffrier
		/// </summary>
		public static ChiffrierFormulas Chiffrier { get; set; }

		/// <summary>
		/// Éléments pour l'état
		/// </summary>
		public static ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }

		/// <summary>
		/// Éléments pour l'entreprise
		/// </summary>
		public static ZENBELIO.Core.Documents.Etats.Formulas.EntrepriseFormulas Entreprise { get; set; }

		/// <summary>
		/// Éléments pour la visibilité
		/// </summary>
		public static VisibilityFormulas Visibility { get; set; }

		/// <summary>
		/// Constructeur de la classe ResultatsLocatifsFormulasProvider.
		/// </summary>
		public ResultatsLocatifsFormulasProvider()
		{
			this._provider = new FormulasProvider();

			// Must run after _provider is created, because Initialize registers everything on it.
			this.Initialize();
		}

		/// <summary>
		/// Fournisseur de formules
		/// </summary>
		public FormulasProvider FormulasProvider { get => this._provider; }

		/// <summary>
		/// Retourne la formule d'activation selon que l'année fiscale est unique ou non
		/// </summary>
		private static Activated GetActivatedFormula(bool anneeFiscaleUnique)
		{
			// Cells are resolved once here and captured by the closure below, so the activation
			// test reads live values without looking them up again.
			ICell totalProduitsCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Total produits", "Courant");
			ICell totalProduitsPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Total produits", "Precedent");

			ICell totalChargesCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Total charges", "Courant");
			ICell totalChargesPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Total charges", "Precedent");

			ICell totalBenImpotCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice avant impot", "Courant");
			ICell totalBenImpotPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice avant impot", "Precedent");

			ICell totalBenNetCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Courant");
			ICell totalBenNetPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Precedent");

			// The statement is active when any current-year total is non-zero, and the
			// previous-year totals count only when the fiscal year is not unique. Example: with a
			// unique fiscal year, all current totals at zero and previous products at 500, the
			// result is false.
			return new Activated(
				new ActivatedFormula(
					() =>
					{
						return
							totalProduitsCourant.GetValue<Montant>() != Montant.Zero ||
							totalChargesCourant.GetValue<Montant>() != Montant.Zero ||
							totalBenImpotCourant.GetValue<Montant>() != Montant.Zero ||
							totalBenNetCourant.GetValue<Montant>() != Montant.Zero ||

							(!anneeFiscaleUnique &&

							(
							totalProduitsPrecedent.GetValue<Montant>() != Montant.Zero ||
							totalChargesPrecedent.GetValue<Montant>() != Montant.Zero ||
							totalBenImpotPrecedent.GetValue<Montant>() != Montant.Zero ||
							totalBenNetPrecedent.GetValue<Montant>() != Montant.Zero));
					}));
		}

		/// <summary>
		/// Initialize le fournisseur d'états.
		/// </summary>
		private void Initialize()
		{
			Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Courant");
			Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Precedent");

			var titreCell = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Titre annexe", "Libelle");

			// The unique-year flag is read once, while Initialize runs, and is passed by value
			// into the activation formula, so later changes to Entreprise.Periodes are not seen by
			// it.
			this._provider.SetEtat(
				GetActivatedFormula(Entreprise.Periodes.AnneeFiscaleUnique),
				new Titre
				{
					Method = new TitreFormula(
						() =>
						{
							// The title text comes from the "Titre annexe" cell, whose own formula
							// is TitreAnnexe below; Register and Unregister hook that cell's
							// ValueChanged so the heading follows it.
							var titre = titreCell.GetValue<string>();

							if (Entreprise.NatureActivites == NatureActivites.Location)
							{
								// Only for rental companies is the first character forced to upper
								// case and the rest left as it is.
								titre = char.ToUpper(titre[0]) + titre.Substring(1, titre.Length - 1);
							}

							return titre;
						}),
					Register = h => titreCell.ValueChanged += h,
					Unregister = h => titreCell.ValueChanged -= h
				});

			// For rental companies the annex title row is hidden; the statement heading above
			// carries the title instead.
			this._provider.SetRow(
				"main.Titre annexe",
				new Visibility(new AppliedVisibilityFormula(r => Entreprise.NatureActivites == NatureActivites.Location ? VisibleState.Hidden : VisibleState.Visible)));

			this._provider.SetCell("main.Titre annexe.Libelle", new Value<string>(new AppliedValueFormula<string>(() => TitreAnnexe())));

			// Period headers take their text straight from the year formulas, one for the current
			// year and one for the previous year.
			this._provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
			this._provider.SetCell("main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

			this._provider.SetCell("main.PeriodeMois.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));
			this._provider.SetCell("main.PeriodeMois.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));

			// These header rows are marked fixed, so they are set apart from the data-driven rows.
			this._provider.SetFixedRow("main.Periode");
			this._provider.SetFixedRow("main.PeriodeMois");
			this._provider.SetFixedRow("main.Dollars");

			// Ligne des Produits
			this._provider.SetRow(
				"main.Produits",
				new Items<ISousLigne>
				{
					Method = new ItemsFormula<ISousLigne>(
						() => Chiffrier.GetLignes(Produits)
							.SelectMany(l => l.SousLignes)),
					Register = h => Chiffrier.Handler(Produits).LignesChanged += h,
					Unregister = h => Chiffrier.Handler(Produits).LignesChanged -= h
				});

			// Rental companies get upper-case section titles; all others get mixed case. The
			// charges title follows the same rule.
			this._provider.SetCell(
				"main.Titre produits.Libelle",
				new Value<string>(new AppliedValueFormula<string>(() => Entreprise.NatureActivites == NatureActivites.Location ? "PRODUITS" : "Produits")));

			// Each Produits item draws its label, current amount and comparative amount from the
			// same Chiffrier formulas applied to that sub-line.
			this._provider.SetCell("main.Produits.Libelle", new ValueApplicator<string, ISousLigne>(new ItemValueFormulaApplicator<string, ISousLigne>(Chiffrier.LibelleFormula)));
			this._provider.SetCell("main.Produits.Courant", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula)));
			this._provider.SetCell("main.Produits.Precedent", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula)));

			// These cells stand for the whole repeated Produits column; the addition lambda passed
			// to GetValue folds the per-item amounts into one total.
			var produitsCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Produits", "Courant");
			var produitsPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Produits", "Precedent");

			// Example: items of 600 and 400 in the current column give a total of 1000, recomputed
			// whenever any of them raises ValueChanged.
			this._provider.SetCell(
				"main.Total produits.Courant",
				new Value<Montant>
				{
					Method = new AppliedValueFormula<Montant>(
						() => produitsCourant.GetValue<Montant>((m1, m2) => m1 + m2)),

					Register = h => produitsCourant.ValueChanged += h,
					Unregister = h => produitsCourant.ValueChanged -= h
				});

			this._provider.SetCell(
				"main.Total produits.Precedent",
				new Value<Montant>
				{
					Method = new AppliedValueFormula<Montant>(
						() => produitsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2)),

					Register = h => produitsPrecedent.ValueChanged += h,
					Unregister = h => produitsPrecedent.ValueChanged -= h
				});

			var rowProduits = Etat.GetRow(EtatTypes.ResultatsLocatifs, "main", "Produits");
			// The total row's visibility is tied to the Produits row through Visibility.Visible,
			// so it follows what that row shows.
			this._provider.SetRow("main.Total produits", new Visibility(Visibility.Visible(VisibleState.Visible, 2, rowProduits)));

			// Ligne des charges
			var mapper = GetChargesMapper();
			this._provider.SetRow("main.Charges",
				new Items<TroisColonnesFormulas>
				{
					Method = new ItemsFormula<TroisColonnesFormulas>(mapper.GetItems),
					Register = h => Chiffrier.Handler(Charges).LignesChanged += h,
					Unregister = h => Chiffrier.Handler(Charges).LignesChanged -= h
				});

			this._provider.SetCell(
				"main.Titre charges.Libelle",
				new Value<string>(new AppliedValueFormula<string>(() => Entreprise.NatureActivites == NatureActivites.Location ? "CHARGES" : "Charges")));

			// Charge items already carry their own label and amount formulas, so each cell just
			// picks the matching one off the item.
			this._provider.SetCell("main.Charges.Libelle", new ValueApplicator<string, TroisColonnesFormulas>(new ItemValueFormulaApplicator<string, TroisColonnesFormulas>(f => f.Libelle)));
			this._provider.SetCell("main.Charges.Courant", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Courant)));
			this._provider.SetCell("main.Charges.Precedent", new ValueApplicator<Montant, TroisColonnesFormulas>(new ItemValueFormulaApplicator<Montant, TroisColonnesFormulas>(f => f.Precedent)));

			var chargesCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Charges", "Courant");
			var chargesPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Charges", "Precedent");

			this._provider.SetCell(
				"main.Total charges.Courant",
				new Value<Montant>
				{
					Method = new AppliedValueFormula<Montant>(
						() => chargesCourant.GetValue<Montant>((m1, m2) => m1 + m2)),

					Register = h => chargesCourant.ValueChanged += h,
					Unregister = h => chargesCourant.ValueChanged -= h
				});

			this._provider.SetCell(
				"main.Total charges.Precedent",
				new Value<Montant>
				{
					Method = new AppliedValueFormula<Montant>(
						() => chargesPrecedent.GetValue<Montant>((m1, m2) => m1 + m2)),

					Register = h => chargesPrecedent.ValueChanged += h,
					Unregister = h => chargesPrecedent.ValueChanged -= h
				});

			var rowCharges = Etat.GetRow(EtatTypes.ResultatsLocatifs, "main", "Charges");
			// The separator line above the charges total is shown when any Charges row is visible,
			// through AnyVisible.
			this._provider.SetRow(
				"main.Total charges ligne",
				new Visibility(Visibility.AnyVisible(VisibleState.Visible, rowCharges)));

			this._provider.SetRow("main.Total charges", new Visibility(Visibility.Visible(VisibleState.Visible, 2, rowCharges)));

			// Ligne des bénéfices avant impôts
			this._provider.SetCell(
				"main.Benefice avant impot.Courant",
				new Value<Montant>
				{
					Method = new AppliedValueFormula<Montant>(
						() => produitsCourant.GetValue<Montant>((m1, m2) => m1 + m2) - chargesCourant.GetValue<Montant>((m1, m2) => m1 + m2)),

					Register = h =>
					{
						produitsCourant.ValueChanged += h;
						chargesCourant.ValueChanged += h;
					},

					Unregister = h =>
					{
						produitsCourant.ValueChanged -= h;
						chargesCourant.ValueChanged -= h;
					}
				});

			this._provider.SetCell(
				"main.Benefice avant impot.Precedent",
				new Value<Montant>
				{
					Method = new AppliedValueFormula<Montant>(
						() => produitsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2) - chargesPrecedent.GetValue<Montant>((m1, m2) => m1 + m2)),

					Register = h =>
					{
						produitsPrecedent.ValueChanged += h;
						chargesPrecedent.ValueChanged += h;
					},

					Unregister = h =>
					{
						produitsPrecedent.ValueChanged -= h;
						chargesPrecedent.ValueChanged -= h;
					}
				});

            // Both profit-before-tax and income-tax rows show only while some row under
            // main.Impots is visible.
            var rows = Etat.GetRow(EtatTypes.ResultatsLocatifs, "main.Impots");
            this._provider.SetRow("main.Benefice avant impot", new Visibility(Visibility.AnyVisible(VisibleState.Visible, rows)));

            var rowsImpotBenef = Etat.GetRow(EtatTypes.ResultatsLocatifs, "main.Impots");
			this._provider.SetRow("main.Impot sur benefices", new Visibility(Visibility.AnyVisible(VisibleState.Visible, rowsImpotBenef)));

			// The label is built once from ImpotsExigiblesLibelle, which fixes the worksheet line
			// it reads while Initialize runs.
			this._provider.SetCell("main.Impots.Impots exigibles.Libelle", new Value<string>(ImpotsExigiblesLibelle()));
			// Tax amounts are read from the worksheet only for rental companies; for any other
			// nature of activity both columns stay at zero.
			this._provider.SetCell(
				"main.Impots.Impots exigibles.Courant",
				new Value<Montant>(
					new AppliedValueFormula<Montant>(
						() => Entreprise.NatureActivites == NatureActivites.Location
						? Chiffrier.Courant(ImpotsExigibles)
						: Montant.Zero)));

			this._provider.SetCell(
				"main.Impots.Impots exigibles.Precedent",
				new Value<Montant>(
					new AppliedValueFormula<Montant>(
						() => Entreprise.NatureActivites == NatureActivites.Location
						? Chiffrier.Comparatif(ImpotsExigibles)
						: Montant.Zero)));

			this._provider.SetCell(
				"main.Impots.Impots futurs.Libelle",
				new Value<string>(Chiffrier.LibelleFormula(ImpotsFuturs)));

			this._provider.SetCell(
				"main.Impots.Impots futurs.Courant",
				new Value<Montant>(
					new AppliedValueFormula<Montant>(
						() => Entreprise.NatureActivites == NatureActivites.Location
						? Chiffrier.Courant(ImpotsFuturs)
						: Montant.Zero)));

			this._provider.SetCell(
				"main.Impots.Impots futurs.Precedent",
				new Value<Montant>(
					new AppliedValueFormula<Montant>(
						() =>
						Entreprise.NatureActivites == NatureActivites.Location
						? Chiffrier.Comparatif(ImpotsFuturs)
						: Montant.Zero)));

			// These cells span every cell of the main.Impots group in one column, so the subtotal
			// adds current taxes and deferred taxes together.
			var impotsCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main.Impots", "Courant");
			var impotsPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main.Impots", "Precedent");

			this._provider.SetCell(
				"main.Soustotal impots.Courant",
				new Value<Montant>
				{
					Method = new AppliedValueFormula<Montant>(
						() => impotsCourant.GetValue<Montant>((m1, m2) => m1 + m2)),

					Register = h => impotsCourant.ValueChanged += h,
					Unregister = h => impotsCourant.ValueChanged -= h
				});

			this._provider.SetCell(
				"main.Soustotal impots.Precedent",
				new Value<Montant>
				{
					Method = new AppliedValueFormula<Montant>(
						() => impotsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2)),

					Register = h => impotsPrecedent.ValueChanged += h,
					Unregister = h => impotsPrecedent.ValueChanged -= h
				});

            this._provider.SetRow("main.Soustotal impots spacer", new Visibility(Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.ResultatsLocatifs, "main.Impots"))));

            var rowImpotExigibles = Etat.GetRow(EtatTypes.ResultatsLocatifs, "main.Impots", "Impots exigibles");
			var rowImpotFutur = Etat.GetRow(EtatTypes.ResultatsLocatifs, "main.Impots", "Impots futurs");
			// The subtotal row is shown only when both the current-tax and deferred-tax rows are
			// visible; if either one is hidden, it is hidden too.
			this._provider.SetRow(
				"main.Soustotal impots",
				new Visibility(
					new AppliedVisibilityFormula(
						r =>
						{
							var valide1 = rowImpotExigibles.IsVisible(VisibleState.Visible);
							var valide2 = rowImpotFutur.IsVisible(VisibleState.Visible);

							return valide1 && valide2
								? VisibleState.Visible
								: VisibleState.Hidden;
						})));

			// Ligne des bénéfices nets de location
			this._provider.SetCell(
				"main.Benefice net de location.Libelle",
				new Value<string>(
					new AppliedValueFormula<string>(
						() =>
						{
							// The label is chosen from both years' pre-tax results (products minus
							// charges), not from the after-tax amounts shown in the row.
							var produitsCourantValeur = produitsCourant.GetValue<Montant>((m1, m2) => m1 + m2);
							var chargesCourantValeur = chargesCourant.GetValue<Montant>((m1, m2) => m1 + m2);

							var produitsPrecedentValeur = produitsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2);
							var chargesPrecedentValeur = chargesPrecedent.GetValue<Montant>((m1, m2) => m1 + m2);

							var benefCourant = produitsCourantValeur - chargesCourantValeur;
							var benefPrecedent = produitsPrecedentValeur - chargesPrecedentValeur;

							// A zero result counts as a profit here because this test runs first:
							// both years at zero give "BÉNÉFICE". Example: current 600 and
							// previous -50 fail both tests and fall through to the mixed label.
							if (benefCourant >= Montant.Zero && benefPrecedent >= Montant.Zero)
							{
								return "BÉNÉFICE NET DE LOCATION";
							}

							if (benefCourant <= Montant.Zero && benefPrecedent <= Montant.Zero)
							{
								return "PERTE NETTE DE LOCATION";
							}

							return "BÉNÉFICE NET (PERTE NETTE) DE LOCATION";
						})));

			var sousTotalImpotsCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Soustotal impots", "Courant");
			var sousTotalImpotsPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Soustotal impots", "Precedent");

            // Net profit is products minus charges minus the tax subtotal; for example 1000 - 400
            // - 150 gives 450. It listens to all three cells so a change to taxes also recomputes
            // it.
            this._provider.SetCell(
                "main.Benefice net de location.Courant",
                new Value<Montant>
                {
                    Method = new AppliedValueFormula<Montant>(
                        () => produitsCourant.GetValue<Montant>((m1, m2) => m1 + m2) - chargesCourant.GetValue<Montant>((m1, m2) => m1 + m2) - sousTotalImpotsCourant.GetValue<Montant>()),

                    Register = h =>
					{
						produitsCourant.ValueChanged += h;
						chargesCourant.ValueChanged += h;
						sousTotalImpotsCourant.ValueChanged += h;
					},

					Unregister = h =>
					{
						produitsCourant.ValueChanged -= h;
						chargesCourant.ValueChanged -= h;
						sousTotalImpotsCourant.ValueChanged -= h;
					}
				});

			this._provider.SetCell(
				"main.Benefice net de location.Precedent",
				new Value<Montant>
				{
                    Method = new AppliedValueFormula<Montant>(
                        () => produitsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2) - chargesPrecedent.GetValue<Montant>((m1, m2) => m1 + m2) - sousTotalImpotsPrecedent.GetValue<Montant>()),

                    Register = h =>
					{
						produitsPrecedent.ValueChanged += h;
						chargesPrecedent.ValueChanged += h;
						sousTotalImpotsPrecedent.ValueChanged += h;
					},

					Unregister = h =>
					{
						produitsPrecedent.ValueChanged -= h;
						chargesPrecedent.ValueChanged -= h;
						sousTotalImpotsPrecedent.ValueChanged -= h;
					}
				});

			var totalProduitsCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Total produits", "Courant");
			var totalProduitsPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Total produits", "Precedent");
			var totalBenNetCourant = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Courant");
			var totalBenNetPrecedent = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Precedent");

			// The row is hidden only when all four amounts are zero: net profit in both years and
			// total products in both years. Any one non-zero value keeps it visible.
			this._provider.SetRow(
				"main.Benefice net de location",
				new Visibility
				{
					Method = new AppliedVisibilityFormula(h =>
					{
						var v1 = totalBenNetCourant.GetValue<Montant>().Value != Montant.Zero ||
						totalBenNetPrecedent.GetValue<Montant>().Value != Montant.Zero;

						var v2 = totalProduitsCourant.GetValue<Montant>().Value != Montant.Zero ||
						totalProduitsPrecedent.GetValue<Montant>().Value != Montant.Zero;

						if (!(v1 || v2))
						{
							return VisibleState.Hidden;
						}
						else
						{
							return VisibleState.Visible;
						}
					}),

					Register = h =>
					{
						totalBenNetCourant.ValueChanged += h;
						totalBenNetPrecedent.ValueChanged += h;
						totalProduitsCourant.ValueChanged += h;
						totalProduitsPrecedent.ValueChanged += h;
					},

					Unregister = h =>
					{
						totalBenNetCourant.ValueChanged -= h;
						totalBenNetPrecedent.ValueChanged -= h;
						totalProduitsCourant.ValueChanged -= h;
						totalProduitsPrecedent.ValueChanged -= h;
					}
				});
		}

		/// <summary>
		/// Retourne la formule du libellé des impôts exigibles
		/// </summary>
		private static AppliedValueFormula<string> ImpotsExigiblesLibelle()
		{
			// Only the first line matched by the two-key string is kept, and it is fixed at the
			// time this method is called; the amount cells, by contrast, pass the whole string to
			// Chiffrier.
			var ligne = ResultatsLocatifsFormulasProvider.Chiffrier.GetLignes(ImpotsExigibles).FirstOrDefault();

			if (ligne != null)
			{
				return new AppliedValueFormula<string>(
					() =>
					{
						// Sign rules for the label: both years at or above zero give "Exigibles",
						// both at or below zero give "Recouvrés", and mixed signs give the
						// combined label. Both years at zero therefore read "Exigibles".
						if (ResultatsLocatifsFormulasProvider.Chiffrier.Courant(ligne) >= Montant.Zero && ResultatsLocatifsFormulasProvider.Chiffrier.Comparatif(ligne) >= Montant.Zero)
						{
							return "Exigibles";
						}

						if (ResultatsLocatifsFormulasProvider.Chiffrier.Courant(ligne) <= Montant.Zero && ResultatsLocatifsFormulasProvider.Chiffrier.Comparatif(ligne) <= Montant.Zero)
						{
							return "Recouvrés";
						}

						return "Exigibles (recouvrés)";
					});
			}

			// Without a matching worksheet line, the label is fixed to "Exigibles" whatever the
			// amounts are.
			return new AppliedValueFormula<string>(() => "Exigibles");
		}

		/// <summary>
		/// Retourne le collecteur de données des charges
		/// </summary>
		private static ItemsMapper<ILigne, TroisColonnesFormulas> GetChargesMapper() =>
				new ItemsMapper<ILigne, TroisColonnesFormulas>(
					new GetItemsFunction<ILigne>(
						new ItemsSorter<ILigne>(ResultatsLocatifsFormulasProvider.Chiffrier.GetLignesFormula(Charges))
							.MoveBefore(
								ResultatsLocatifsFormulasProvider.Chiffrier.IsMatchFormula(AutresDepenses),
								ResultatsLocatifsFormulasProvider.Chiffrier.IsMatchFormula(AmmortissementImmoLocatives))
							.GetItems),
					new GetMappedItemListFunction<ILigne, TroisColonnesFormulas>(l => l.SousLignes.Select(sl => new TroisColonnesFormulas(sl.NoLigneUnique)
					{
						Libelle = Chiffrier.LibelleFormula(sl),
						Courant = Chiffrier.CourantFormula(sl),
						Precedent = Chiffrier.ComparatifFormula(sl)
					}))).AddSpecialCase(
						ResultatsLocatifsFormulasProvider.Chiffrier.IsMatchFormula(GainCessionImmo),
						new GetMappedItemFunction<ILigne, TroisColonnesFormulas>(l => new TroisColonnesFormulas("GAIN_CESSION_IMMO")
						{
							Libelle = new AppliedValueFormula<string>(
								() =>
								{
									// Amounts are read each time the label is evaluated, so the
									// wording follows the current signs of the line.
									Montant c = ResultatsLocatifsFormulasProvider.Chiffrier.Courant(l);
									Montant p = ResultatsLocatifsFormulasProvider.Chiffrier.Comparatif(l);

									// The sign tests run in this order: both years at or below
									// zero read "Gain", both at or above zero read "Perte", and
									// mixed signs read "(Gain) perte". Because the gain test comes
									// first, both years at zero read "Gain".
									return $"{(c <= Montant.Zero && p <= Montant.Zero ? "Gain" : (c >= Montant.Zero && p >= Montant.Zero ? "Perte" : "(Gain) perte"))} sur cession d'immobilisations";
								}),
							Courant = Chiffrier.CourantFormula(l),
							Precedent = Chiffrier.ComparatifFormula(l)
						}));

		/// <summary>
		/// Retourne le titre de l'annexe
		/// </summary>
		private static string TitreAnnexe()
		{
			// Rental companies get a fixed upper-case heading; all others get a heading numbered
			// by this statement's annex order from Orders.
			if (Entreprise.NatureActivites == NatureActivites.Location)
			{
				return $"RÉSULTATS DE LOCATION";
			}

			return $"Annexe {Orders.GetAnnexeOrder(EtatTypes.ResultatsLocatifs)} - Résultats de location";
		}
	}
}
