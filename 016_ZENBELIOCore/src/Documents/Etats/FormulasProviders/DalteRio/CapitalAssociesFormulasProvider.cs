/*
 * Builds the formulas for a partners' capital statement by filling a FormulasProvider at
 * construction with cell, row, column and visibility formulas, each keyed by a dotted path such as
 * "main.Ajouts.Benefice net.Associe". Per-partner cells split ledger totals by each partner's
 * percentage. The first partner returned by Proprietaires.GetAssocies takes the remainder, so the
 * partner cells add up to the full amount unless that cell is marked manual. Each Courant cell
 * sums its partner cells, each Precedent cell reads comparative ledger amounts, and Solde Fin adds
 * additions to the opening balance and subtracts deductions. Every formula registers handlers on
 * the ledger lines or cells it reads, so it is recomputed when they change.
 */
using System;
using System.Linq;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;
using Commons.Utils;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
	/// <summary>
	/// Holds no per-partner state of its own; all values are read through the static formula
	/// sources when a formula is evaluated.
	/// </summary>
	public class CapitalAssociesFormulasProvider
	{
		/// <summary>
		/// Created once in the constructor and filled by Initialize; callers get it through
		/// FormulasProvider.
		/// </summary>
		private readonly FormulasProvider provider;

		/// <summary>
		/// Account selectors passed to the Chiffrier methods GetLignes, Handler, Courant and
		/// Comparatif; some hold a comma-separated list.
		/// </summary>
		private const string SoldeDebut = "310500";
		private const string BeneficeNet = "312500";
		private const string AutresProduits = "s580000-581300, s770000-775500";
		private const string RevenusLocation = "s800000";
		private const string ChargesLocation = "s820000";
		private const string Apports = "313000-313010";
		private const string Prelevements = "315000, 319000";

		/// <summary>
		/// Initialize reads Etat, Annees, Proprietaires, Chiffrier, Entreprise and Visibility right
		/// away, so these static properties must be assigned before any instance is created.
		/// </summary>
		public CapitalAssociesFormulasProvider()
		{
			this.provider = new FormulasProvider();
			Initialize();
		}

		/// <summary>
		/// Static, so every instance and every formula built here reads the same sources at
		/// evaluation time, not at registration time.
		/// </summary>
		public static AnneesFormulas Annees { get; set; }

		public static ProprietairesFormulas Proprietaires { get; set; }

		public static ChiffrierFormulas Chiffrier { get; set; }

		public static EtatFormulas Etat { get; set; }

		public static EntrepriseFormulas Entreprise { get; set; }

		public static VisibilityFormulas Visibility { get; set; }

		/// <summary>
		/// Returns the provider only after Initialize has registered all formulas on it.
		/// </summary>
		public FormulasProvider FormulasProvider
		{
			get { return this.provider; }
		}

		/// <summary>
		/// The statement is active only when ImprimerBnr is set and the legal entity is one of the
		/// four partnership kinds tested below.
		/// </summary>
		private void Initialize()
		{
			// donnees communes
			this.provider.SetEtat(
				new Activated {
				Method = () => (Entreprise.ImprimerBnr && (Entreprise.EntiteJuridique == EntiteJuridique.Societe_Nom_Collectif
					|| Entreprise.EntiteJuridique == EntiteJuridique.Co_Exploitation
					|| Entreprise.EntiteJuridique == EntiteJuridique.Societe_Participation
					|| Entreprise.EntiteJuridique == EntiteJuridique.Societe_Commandite))
				},
				new Titre {
				Method = () =>
				{
					// The title follows the legal entity, and its handler is tied to
					// EntiteJuridiqueChanged so the heading refreshes when the entity changes.
					switch (Entreprise.EntiteJuridique)
					{
						case EntiteJuridique.Co_Exploitation:
							return "Capital des copropriétaires";
						case EntiteJuridique.Succession:
							return "Capital des héritiers";
						default:
							return "Capital des associés";
					}
				},
				Register = h => { Entreprise.EntiteJuridiqueChanged += h; },
				Unregister = h => { Entreprise.EntiteJuridiqueChanged -= h; }
				});

			// The three sections each get their own partner column, all listing GetAssocies and
			// refreshed when the owners change.
			this.provider.SetColumn("main.associesCol", new Items<Associe> {
				Method = Proprietaires.GetAssocies,
				Register = h => { Proprietaires.ProprietairesChanged += h; },
				Unregister = h => { Proprietaires.ProprietairesChanged -= h; },
			});

			this.provider.SetColumn("main.Ajouts.associesCol", new Items<Associe> {
				Method = Proprietaires.GetAssocies,
				Register = h => { Proprietaires.ProprietairesChanged += h; },
				Unregister = h => { Proprietaires.ProprietairesChanged -= h; },
			});

			this.provider.SetColumn("main.Deductions.associesCol", new Items<Associe> {
				Method = Proprietaires.GetAssocies,
				Register = h => { Proprietaires.ProprietairesChanged += h; },
				Unregister = h => { Proprietaires.ProprietairesChanged -= h; },
			});

			// Partner header cell puts the first name and last name on two lines.
			this.provider.SetCell("main.Periode.Associe", new Value<string, Associe>(
				new ItemValueFormula<string, Associe>(a => String.Format("{0}\r\n{1}", a.Prenom, a.Nom))
));


			// TitreAnnee puts "Total" above the year text, and the year is read each time the cell
			// is evaluated.
			this.provider.SetCell("main.Periode.Courant", new Value<string> {
				Method = TitreAnnee(Annees.AnneeCourante),
			});
			this.provider.SetCell("main.Periode.Precedent", new Value<string> {
				Method = TitreAnnee(Annees.AnneePrecedente),
			});

			this.provider.SetCell("main.PeriodeMois.Courant", new Value<string> {
				Method = new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante),
			});
			this.provider.SetCell("main.PeriodeMois.Precedent", new Value<string> {
				Method = new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente),
			});

			this.provider.SetFixedRow("main.Periode");
			this.provider.SetFixedRow("main.PeriodeMois");
			this.provider.SetFixedRow("main.Dollars");

			// This handle is used both for the IsManual check of the first partner and as a change
			// source, so a manual edit on any partner recomputes the others.
			var soldeDebutAssocie = Etat.GetCell(EtatTypes.CapitalAssocies, "main", "Solde Debut", "Associe");
			this.provider.SetCell("main.Solde Debut.Associe", new ValueApplicator<Montant, Associe> {
					Method = a =>
					{
						// The ledger lines are loaded on first evaluation through the ??
						// assignment and then reused by f and by the first partner's formula,
						// which share this closure.
						ILigne[] lignes = null;
						// Each partner's rounded share of the opening balance: a balance of 1000
						// with PourcentageParts 0.25 gives 250.
						Func<Associe, Montant> f =
							p => ((double)p.PourcentageParts*Chiffrier.Courant(lignes ?? (lignes = Chiffrier.GetLignes(new[] { SoldeDebut }).ToArray()))).Round();
						// Every partner except the first gets its own share directly;
						// FirstOrDefault yields null on an empty list, so no partner matches in
						// that case.
						if (a != Proprietaires.GetAssocies().FirstOrDefault())
						{
							return new AppliedValueFormula<Montant>(() => f(a));
						}
						// The first partner gets the total minus the others' rounded shares: 1000
						// split in thirds gives others 333.33 each and the first 333.34, so the
						// column adds back to 1000.
						return new AppliedValueFormula<Montant>(() => {
							// When the partner cell is manual, the first partner is no longer the
							// balancing entry and gets its plain share.
							if (!soldeDebutAssocie.IsManual)
							{
								return (Chiffrier.Courant(lignes ?? (lignes = Chiffrier.GetLignes(new[] { SoldeDebut }).ToArray()))
									- Proprietaires.GetAssocies()
										.Where(p => p != a)
										.Select(f)
										.Aggregate(Montant.Zero, (m1, m2) => m1 + m2)).Round();
							}
							return f(a);
						});
					},
					Register = h => { Chiffrier.Handler(SoldeDebut).LignesChanged += h; soldeDebutAssocie.ValueChanged += h; },
					Unregister = h => { Chiffrier.Handler(SoldeDebut).LignesChanged -= h; soldeDebutAssocie.ValueChanged -= h; },
			});

			// GetValue with an accumulator sums the partner cells of the row, so the total follows
			// any manual or rounded split.
			this.provider.SetCell("main.Solde Debut.Courant", new Value<Montant> {
				Method = new AppliedValueFormula<Montant>(() => soldeDebutAssocie.GetValue<Montant>((a, b) => a + b)),
					Register = h => { soldeDebutAssocie.ValueChanged += h; },
					Unregister = h => { soldeDebutAssocie.ValueChanged -= h; },
			});
			// The previous-year opening balance comes straight from the comparative credit of the
			// same account.
			this.provider.SetCell("main.Solde Debut.Precedent", new Value<Montant>(Chiffrier.ComparatifCreditFormula(SoldeDebut)));

			var beneficeNetAssocie = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Benefice net", "Associe");
			var beneficeNetCourant = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Benefice net", "Courant");
			var beneficeNetPrecedent = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Benefice net", "Precedent");

			// The label is derived from the signs of the current and previous totals and is
			// refreshed when either changes.
			this.provider.SetCell("main.Ajouts.Benefice net.Libelle", new Value<string> {
				Method = BeneficeNetLibelle(),
				Register = h => { beneficeNetCourant.ValueChanged += h; beneficeNetPrecedent.ValueChanged += h; },
				Unregister = h => { beneficeNetCourant.ValueChanged -= h; beneficeNetPrecedent.ValueChanged -= h; },
			});

			// Net profit is read from the Resultat statement, so this statement depends on that
			// one being available.
			var beneficeResultats = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");

			var deductionsCourant = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Courant");
			var deductionPrelevements = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Prelevement des associes", "Courant");
			var deductionAdditionnel = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Additionnel", "Courant");

			this.provider.SetCell("main.Ajouts.Benefice net.Associe", new ValueApplicator<Montant, Associe> {
					Method = a =>
					{
						// Share of net profit after total drawings, plus the partner's own
						// drawings: a profit of 10000, total drawings of 4000, share 0.5 and own
						// drawings of 1500 give 3000 + 1500 = 4500.
						Func<Associe, Montant> f = p =>
						{
							// These cells are fetched on every evaluation, so the partner p is
							// resolved each time f runs.
							var prelevementsCourant = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Prelevement des associes", "Courant");
							var prelevementsAssocie = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Prelevement des associes", "Associe", p);
							var benefice = beneficeResultats.GetValue<Montant>();
							var prelevementsTotal = prelevementsCourant.GetValue<Montant>((m1, m2) => m1 + m2);
							return (benefice - prelevementsTotal)*(double)p.PourcentageParts + prelevementsAssocie.GetValue<Montant>();
						};
						// Partners other than the first get f directly.
						if (a != Proprietaires.GetAssocies().FirstOrDefault())
						{
							return new AppliedValueFormula<Montant>(() => f(a));
						}
						return new AppliedValueFormula<Montant>(() => {
							// Unless the cell is manual, the first partner gets the income
							// statement's net profit minus the others' amounts, which makes the
							// partner cells sum to that profit.
							if (!beneficeNetAssocie.IsManual)
							{
								return beneficeResultats.GetValue<Montant>()
									- Proprietaires.GetAssocies()
										.Where(p => p != a)
										.Select(f)
										.Aggregate(Montant.Zero, (m1, m2) => m1 + m2);
							}
							return f(a);
						});
					},
					Register = h => { Chiffrier.Handler(AutresProduits).LignesChanged += h; deductionPrelevements.ValueChanged += h; deductionAdditionnel.ValueChanged += h; beneficeNetAssocie.ValueChanged += h; beneficeResultats.ValueChanged += h; },
					Unregister = h => { Chiffrier.Handler(AutresProduits).LignesChanged -= h; deductionPrelevements.ValueChanged -= h; deductionAdditionnel.ValueChanged -= h; beneficeNetAssocie.ValueChanged -= h; beneficeResultats.ValueChanged -= h; },
			});

			// Current net profit is the sum of the partner cells, not the income statement figure,
			// so a manual split shows here.
			this.provider.SetCell("main.Ajouts.Benefice net.Courant", new Value<Montant> {
				Method = new AppliedValueFormula<Montant>(() => beneficeNetAssocie.GetValue<Montant>((m1, m2) => m1 + m2)),
				Register = h => { beneficeNetAssocie.ValueChanged += h; },
				Unregister = h => { beneficeNetAssocie.ValueChanged -= h; },
			});
			// The previous year reads the comparative amount of the net profit account.
			this.provider.SetCell("main.Ajouts.Benefice net.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(BeneficeNet)));
			this.provider.SetCell("main.Ajouts.Benefice net location.Libelle", new Value<string>(BeneficeNetLocationLibelle()));

			var beneficeNetLocationAssocies = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Benefice net location", "Associe");
			this.provider.SetCell("main.Ajouts.Benefice net location.Associe", new ValueApplicator<Montant, Associe> {
					Method = a =>
					{
						// The revenue and charge lines are cached separately, each loaded on first
						// use and shared by f and by the first partner's formula.
						ILigne[] lignesRevenus = null;
						ILigne[] lignesCharges = null;
						// Rounded share of rental revenue minus rental charges: revenue 5000,
						// charges 2000 and share 0.5 give 1500.
						Func<Associe, Montant> f =
							p => ((Chiffrier.Courant(lignesRevenus ?? (lignesRevenus = Chiffrier.GetLignes(new[] { RevenusLocation }).ToArray()))
								- Chiffrier.Courant(lignesCharges ?? (lignesCharges = Chiffrier.GetLignes(new[] { ChargesLocation }).ToArray())))*(double)p.PourcentageParts).Round();
						// First() throws on an empty partner list, so this cell needs at least one
						// partner.
						if (Proprietaires.GetAssocies().First() != a)
						{
							return new AppliedValueFormula<Montant>(() => f(a));
						}
						return new AppliedValueFormula<Montant>(() => {
							// The first partner gets the unrounded net rental amount minus the
							// others' rounded shares, unless the cell is manual.
							if (!beneficeNetLocationAssocies.IsManual)
							{
								return Chiffrier.Courant(lignesRevenus ?? (lignesRevenus = Chiffrier.GetLignes(new[] { RevenusLocation }).ToArray()))
									- Chiffrier.Courant(lignesCharges ?? (lignesCharges = Chiffrier.GetLignes(new[] { ChargesLocation }).ToArray()))
									- Proprietaires.GetAssocies()
										.Where(p => p != a)
										.Select(f)
										.Aggregate(Montant.Zero, (m1, m2) => m1 + m2);
							}
							return f(a);
						});
					},
				Register = h => { Chiffrier.Handler(RevenusLocation).LignesChanged += h; Chiffrier.Handler(ChargesLocation).LignesChanged += h; beneficeNetLocationAssocies.ValueChanged += h; },
				Unregister = h => { Chiffrier.Handler(RevenusLocation).LignesChanged -= h; Chiffrier.Handler(ChargesLocation).LignesChanged -= h; beneficeNetLocationAssocies.ValueChanged -= h; },
			});

			// This is the same partner cell as beneficeNetLocationAssocies; its partner values are
			// summed for the total.
			var beneficeLocation = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Benefice net location", "Associe");

			this.provider.SetCell("main.Ajouts.Benefice net location.Courant", new Value<Montant> {
				Method = new AppliedValueFormula<Montant>(() => beneficeLocation.GetValue<Montant>((m1, m2) => m1 + m2)),
				Register = h => { beneficeLocation.ValueChanged += h; },
				Unregister = h => { beneficeLocation.ValueChanged -= h; },
			});
			// Previous-year rental result is comparative revenue minus comparative charges,
			// recomputed when either account's lines change.
			this.provider.SetCell("main.Ajouts.Benefice net location.Precedent", new Value<Montant> {
				Method = new AppliedValueFormula<Montant>(() => Chiffrier.Comparatif(RevenusLocation) - Chiffrier.Comparatif(ChargesLocation)),
				Register = h => { Chiffrier.Handler(RevenusLocation).LignesChanged += h; Chiffrier.Handler(ChargesLocation).LignesChanged += h; },
				Unregister = h => { Chiffrier.Handler(RevenusLocation).LignesChanged -= h; Chiffrier.Handler(ChargesLocation).LignesChanged -= h; }
			});

			// Seven extra addition rows, indexed 0 to 6, whose partner cells are declared with a
			// type only and no formula.
			this.provider.SetRow("main.Ajouts.Additionnel", new Items<int>(new ItemsFormula<int>(() => Enumerable.Range(0, 7))));
			this.provider.SetCell<Montant>("main.Ajouts.Additionnel.Associe");
			var ajoutAdditionnelAssocie = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Additionnel", "Associe");
			// For each row index, the total sums that row's partner cells.
			this.provider.SetCell("main.Ajouts.Additionnel.Courant", new ValueApplicator<Montant, int> {
				Method = i =>
				{
					var additionnel = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Additionnel", i, "Associe");
					return new AppliedValueFormula<Montant>(() => additionnel.GetValue<Montant>((m1, m2) => m1 + m2));
				},
				Register = h => { ajoutAdditionnelAssocie.ValueChanged += h; },
				Unregister = h => { ajoutAdditionnelAssocie.ValueChanged -= h; },
			});
			// The previous-year cell of the extra rows is declared with a type only and has no
			// formula.
			this.provider.SetCell<Montant>("main.Ajouts.Additionnel.Precedent");

			// The label switches between co-owners and partners with the legal entity.
			this.provider.SetCell("main.Ajouts.Apport des associes.Libelle", new Value<string> {
					Method = ApportAssociesLibelle,
					Register = h => { Entreprise.EntiteJuridiqueChanged += h; },
					Unregister = h => { Entreprise.EntiteJuridiqueChanged -= h; },
			});
			// Rounded share of contributions minus the partner's extra additions over all rows, so
			// amounts entered there are taken off this line: contributions 2000, share 0.5 and
			// extra additions 300 give 700.
			this.provider.SetCell("main.Ajouts.Apport des associes.Associe", new ValueApplicator<Montant, Associe> {
					Method = a =>
					{
						var additionnel = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Additionnel", "Associe", a);
						return new AppliedValueFormula<Montant>(() => (Chiffrier.Courant(Apports)*(double)a.PourcentageParts).Round() - additionnel.GetValue<Montant>((m1, m2) => m1 + m2));
					},
					Register = h => { Chiffrier.Handler(Apports).LignesChanged += h; ajoutAdditionnelAssocie.ValueChanged += h; },
					Unregister = h => { Chiffrier.Handler(Apports).LignesChanged -= h; ajoutAdditionnelAssocie.ValueChanged -= h; },
			});

			var apportAssocies = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Apport des associes", "Associe");

			// The current contributions total sums the partner cells.
			this.provider.SetCell("main.Ajouts.Apport des associes.Courant", new Value<Montant> {
				Method = new AppliedValueFormula<Montant>(() => apportAssocies.GetValue<Montant>((m1, m2) => m1 + m2)),
				Register = h => { apportAssocies.ValueChanged += h; },
				Unregister = h => { apportAssocies.ValueChanged -= h; },
			});
			var ajoutAdditionnelPrecedent = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Additionnel", "Precedent");
			// Previous-year contributions are the comparative credit minus the sum of the extra
			// addition rows' previous values.
			this.provider.SetCell("main.Ajouts.Apport des associes.Precedent", new Value<Montant> {
				Method = new AppliedValueFormula<Montant>(() => {
					var additionnel = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Additionnel", "Precedent");
					return Chiffrier.ComparatifCredit(Apports) - additionnel.GetValue<Montant>((m1, m2) => m1 + m2);
				}),
				Register = h => { Chiffrier.Handler(Apports).LignesChanged += h; ajoutAdditionnelPrecedent.ValueChanged += h; },
				Unregister = h => { Chiffrier.Handler(Apports).LignesChanged -= h; ajoutAdditionnelPrecedent.ValueChanged -= h; },
			});

			this.provider.SetCell("main.Deductions.Prelevement des associes.Libelle", new Value<string> {
					Method = PrelevementAssociesLibelle,
					Register = h => { Entreprise.EntiteJuridiqueChanged += h; },
					Unregister = h => { Entreprise.EntiteJuridiqueChanged -= h; },
			});
			var deductionsAdditionnelAssocie = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Additionnel", "Associe");
			// Drawings are split by PourcentageRetraits, and the first partner takes the remainder
			// so the partner cells plus the extra deduction rows equal the total drawings.
			this.provider.SetCell("main.Deductions.Prelevement des associes.Associe", new ValueApplicator<Montant, Associe> {
					Method = associe =>
					{
						ILigne[] lignes = null;
						// The first partner is looked up when the applicator is built, and that
						// object is captured for the formula.
						var premierAsssocie = Proprietaires.GetAssocies().First();
						if (premierAsssocie == associe)
						{
							return new AppliedValueFormula<Montant>(
								() => {
									// CourantInverse gives the current drawings amount of the
									// drawings accounts, loaded on first evaluation and cached.
									var prelevements = Chiffrier.CourantInverse(lignes ?? (lignes = Chiffrier.GetLignes(new[] { Prelevements }).ToArray()));
									// Each other partner counts CalculRetrait plus their extra
									// deductions, which is their full share before the extra
									// amounts are taken off.
									var autrePrelevements = Proprietaires.GetAssocies().Where(autreAssocie => autreAssocie != premierAsssocie)
										.Select(autreAssocie => CalculRetrait(autreAssocie, prelevements) + GetAdditionnel(autreAssocie))
										.Aggregate(Montant.Zero, (m1, m2) => m1 + m2);
									// With drawings 10000 and one other partner at 0.4 with 500
									// extra: the other gets 3500 and counts 4000; with 200 extra
									// for the first, it gets 10000 - 4200 = 5800, and 5800 + 3500
									// + 700 = 10000.
									return prelevements - (autrePrelevements + GetAdditionnel(premierAsssocie));
								});
						}
						// Other partners get their rounded share minus their extra deductions.
						return new AppliedValueFormula<Montant>(() => CalculRetrait(associe, Chiffrier.CourantInverse(lignes ?? (lignes = Chiffrier.GetLignes(new[] { Prelevements }).ToArray()))));
					},
					Register = h => { Chiffrier.Handler(Prelevements).LignesChanged += h; deductionsAdditionnelAssocie.ValueChanged += h; },
					Unregister = h => { Chiffrier.Handler(Prelevements).LignesChanged -= h; deductionsAdditionnelAssocie.ValueChanged -= h; },
			});
			var prelevementsAssocies = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Prelevement des associes", "Associe");

			// The current drawings total sums the partner cells.
			this.provider.SetCell("main.Deductions.Prelevement des associes.Courant", new Value<Montant> {
				Method = new AppliedValueFormula<Montant>(() => prelevementsAssocies.GetValue<Montant>((m1, m2) => m1 + m2)),
				Register = h => { prelevementsAssocies.ValueChanged += h; },
				Unregister = h => { prelevementsAssocies.ValueChanged -= h; },
			});
			// Previous-year drawings come from the inverse comparative of the drawings accounts.
			this.provider.SetCell("main.Deductions.Prelevement des associes.Precedent", new Value<Montant>(Chiffrier.ComparatifInverseFormula(Prelevements)));

			// Eight extra deduction rows, indexed 0 to 7.
			this.provider.SetRow<int>("main.Deductions.Additionnel", new Items<int>(new ItemsFormula<int>(() => Enumerable.Range(0, 8))));
			this.provider.SetCell<Montant>("main.Deductions.Additionnel.Associe");
			this.provider.SetCell("main.Deductions.Additionnel.Courant", new ValueApplicator<Montant, int> {
				Method = i =>
				{
					var deductions = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Additionnel", i, "Associe");
					return new AppliedValueFormula<Montant>(() => {
						// The drawings partner cells subtract these extra amounts, so they are
						// invalidated each time this total is read.
						prelevementsAssocies.Invalidate();
						return deductions.GetValue<Montant>((m1, m2) => m1 + m2);
					});
				},
				Register = h => { deductionsAdditionnelAssocie.ValueChanged += h; },
				Unregister = h => { deductionsAdditionnelAssocie.ValueChanged -= h; },
			});
			this.provider.SetCell<Montant>("main.Deductions.Additionnel.Precedent");

			var soldeDebutCourant = Etat.GetCell(EtatTypes.CapitalAssocies, "main", "Solde Debut", "Courant");
			var ajouts = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Courant");
			var soldeFinAssocie = Etat.GetCell(EtatTypes.CapitalAssocies, "main", "Solde Fin", "Associe");

			// Ending balance per partner: opening balance plus every addition cell of that partner
			// minus every deduction cell of that partner.
			this.provider.SetCell("main.Solde Fin.Associe", new ValueApplicator<Montant, Associe> {
					Method = a =>
					{
						// Passing a at the section level selects the partner's cells across all
						// rows of Ajouts or Deductions.
						var soldeDebutA = Etat.GetCell(EtatTypes.CapitalAssocies, "main", "Solde Debut", "Associe", a);
						var ajoutsAssocie = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Associe", a);
						var deductionsAssocie = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Associe", a);
						return new AppliedValueFormula<Montant>(() =>
							soldeDebutA.GetValue<Montant>()
							+ ajoutsAssocie.GetValue<Montant>((m1, m2) => m1 + m2)
							- deductionsAssocie.GetValue<Montant>((m1, m2) => m1 + m2));
					},
					Register = h => { beneficeNetLocationAssocies.ValueChanged += h; beneficeNetAssocie.ValueChanged += h;  soldeDebutCourant.ValueChanged += h; ajouts.ValueChanged += h; deductionsCourant.ValueChanged += h; },
					Unregister = h => { beneficeNetLocationAssocies.ValueChanged -= h; beneficeNetAssocie.ValueChanged -= h; soldeDebutCourant.ValueChanged -= h; ajouts.ValueChanged -= h; deductionsCourant.ValueChanged -= h; },
			});

			// The current ending balance sums the partner ending balances.
			this.provider.SetCell("main.Solde Fin.Courant", new Value<Montant> {
				Method = new AppliedValueFormula<Montant>(() => soldeFinAssocie.GetValue<Montant>((m1, m2) => m1 + m2)),
				Register = h => { soldeFinAssocie.ValueChanged += h; },
				Unregister = h => { soldeFinAssocie.ValueChanged -= h; },
			});

			var soldeDebutPrecedent = Etat.GetCell(EtatTypes.CapitalAssocies, "main", "Solde Debut", "Precedent");
			var ajoutsPrecedent = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Precedent");
			var deductionsPrecedent = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Precedent");

			// The previous-year ending balance applies the same rule to the Precedent column.
			this.provider.SetCell("main.Solde Fin.Precedent", new Value<Montant> {
				Method = new AppliedValueFormula<Montant>(() =>
					soldeDebutPrecedent.GetValue<Montant>() + ajoutsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2) - deductionsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2)),
				Register = h => { soldeDebutPrecedent.ValueChanged += h; ajoutsPrecedent.ValueChanged += h; deductionsPrecedent.ValueChanged += h; },
				Unregister = h => { soldeDebutPrecedent.ValueChanged -= h; ajoutsPrecedent.ValueChanged -= h; deductionsPrecedent.ValueChanged -= h; }
			});

			// Visible keeps the opening balance row visible even when it holds zeros.
			this.provider.SetRow("main.Solde Debut", new Visibility(new AppliedVisibilityFormula(r => VisibleState.Visible)));

			// cacher si pas d'ajouts
			var titreAjouts = Etat.GetRow(EtatTypes.CapitalAssocies, "main.Ajouts");
			// The additions heading is visible when any row of the Ajouts section is visible.
			this.provider.SetRow("main.AjoutsTitre", new Visibility(Visibility.AnyVisible(VisibleState.Visible, titreAjouts)));
			var titreDeductions = Etat.GetRow(EtatTypes.CapitalAssocies, "main.Deductions");
			// The deductions heading follows the visibility of the Deductions rows in the same
			// way.
			this.provider.SetRow("main.DeductionsTitre", new Visibility(Visibility.AnyVisible(VisibleState.Visible, titreDeductions)));

		}

		/// <summary>
		/// Returns a deferred formula, so the year text is read when the cell is evaluated, not
		/// when it is registered.
		/// </summary>
		private static AppliedValueFormula<string> TitreAnnee(Func<string> anneeFormula)
		{
			return new AppliedValueFormula<string>(() => "Total\r\n" + anneeFormula());
		}

		/// <summary>
		/// Both amounts at or above zero give profit, both at or below zero give loss, and mixed
		/// signs give the combined wording; two zeros match the first test.
		/// </summary>
		private static AppliedValueFormula<string> BeneficeNetLibelle()
		{
			var courant = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Benefice net", "Courant");
			var precedent = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Benefice net", "Precedent");
			return new AppliedValueFormula<string>(() => {
				Montant courantMontant = courant.GetValue<Montant>();
				Montant precedentMontant = precedent.GetValue<Montant>();
				if (courantMontant >= Montant.Zero && precedentMontant >= Montant.Zero)
				{
					return "Bénéfice net";
				}
				if (courantMontant <= Montant.Zero && precedentMontant <= Montant.Zero)
				{
					return "Perte nette";
				}
				return "Bénéfice net (perte nette)";
			});
		}

		/// <summary>
		/// Uses the same sign rules as BeneficeNetLibelle, applied to the rental rows, with "de
		/// location" appended.
		/// </summary>
		private static AppliedValueFormula<string> BeneficeNetLocationLibelle()
		{
			var courant = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Benefice net location", "Courant");
			var precedent = Etat.GetCell(EtatTypes.CapitalAssocies, "main.Ajouts", "Benefice net location", "Precedent");
			return new AppliedValueFormula<string>(() => {
				Montant courantMontant = courant.GetValue<Montant>();
				Montant precedentMontant = precedent.GetValue<Montant>();
				return String.Format("{0} de location",
					courantMontant >= Montant.Zero && precedentMontant >= Montant.Zero ? "Bénéfice net" :
					courantMontant <= Montant.Zero && precedentMontant <= Montant.Zero ? "Perte nette" :
					"Bénéfice net (perte nette)");
			});
		}

		/// <summary>
		/// Co-ownership uses "copropriétaires"; every other entity uses "associés".
		/// </summary>
		private static string ApportAssociesLibelle()
		{
			return String.Format("Apports des {0}", Entreprise.EntiteJuridique == EntiteJuridique.Co_Exploitation ? "copropriétaires" : "associés");
		}

		/// <summary>
		/// Uses the same entity test as ApportAssociesLibelle, for the drawings label.
		/// </summary>
		private static string PrelevementAssociesLibelle()
		{
			return String.Format("Prélèvements des {0}", Entreprise.EntiteJuridique == EntiteJuridique.Co_Exploitation ? "copropriétaires" : "associés");
		}

		/// <summary>
		/// Sums one partner's cells across all eight extra deduction rows.
		/// </summary>
		private static Montant GetAdditionnel(Associe associe)
		{
			return Etat.GetCell(EtatTypes.CapitalAssocies, "main.Deductions", "Additionnel", "Associe", associe).GetValue<Montant>((m1, m2) => m1 + m2);
		}

		/// <summary>
		/// Rounded drawings share minus extra deductions: 10000 × 0.4 − 500 = 3500.
		/// </summary>
		private static Montant CalculRetrait(Associe associe, Montant prelevements)
		{
			return (prelevements * (double)associe.PourcentageRetraits - GetAdditionnel(associe)).Round();
		}
	}
}
