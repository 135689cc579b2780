/*
 * Builds every formula of the owner's capital statement and registers it on one FormulasProvider.
 * It covers the statement's activation and title, the period headers, and the opening balance. It
 * pulls net profit from the Resultat statement and sets up two groups of nine extra rows for
 * additions and deductions. It computes the owner's contributions and withdrawals from Chiffrier
 * minus those extra rows, derives the closing balance, and sets row visibility. Each Value pairs a
 * Method with Register/Unregister lambdas, which hook the change events of exactly the cells or
 * Chiffrier lines that Method reads. The static formula sources are shared by all instances and
 * must be assigned before construction, because Initialize dereferences them.
 */
using System;
using System.Linq;

using ZENBELIO.Data;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Dao;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.FormulasProviders;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
	public class CapitalProprietaireFormulasProvider
	{
		/// <summary>
		/// Keys passed to the Chiffrier lookups. SoldeDebut only feeds the previous-period opening
		/// balance. Apports and Prelevements are used both for the amount and to fetch the handler
		/// whose LignesChanged triggers recomputation.
		/// </summary>
		private const string SoldeDebut = "301000";
		private const string Apports = "303000-303010";
		private const string Prelevements = "304000-305000";

		/// <summary>
		/// These five static sources are read inside Initialize and again whenever a formula is
		/// evaluated. If any is still null when the constructor runs, it throws
		/// NullReferenceException.
		/// </summary>
		public static AnneesFormulas Annees { get; set; }
		public static ChiffrierFormulas Chiffrier { get; set; }
		public static EtatFormulas Etat { get; set; }
		public static EntrepriseFormulas Entreprise { get; set; }
		public static VisibilityFormulas Visibility { get; set; }

		private readonly FormulasProvider _provider;

		public CapitalProprietaireFormulasProvider()
		{
			// Initialize runs inside the constructor, so FormulasProvider is fully populated by
			// the time the instance is returned.
			this._provider = new FormulasProvider();
			this.Initialize();
		}

		public FormulasProvider FormulasProvider
		{
			get
			{
				return this._provider;
			}
		}

		private void Initialize()
		{
			// The statement is active only when both ImprimerBnr is set and the legal entity is
			// Particulier_En_Affaires. The title is the Chiffrier label of section s300000 and is
			// re-evaluated when EntiteJuridiqueChanged fires.
			this._provider.SetEtat(new Activated { Method = () => Entreprise.ImprimerBnr && Entreprise.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires },
				new Titre { Method = () =>
				            	{
				            		EntiteJuridique code = Entreprise.EntiteJuridique;
				            		return Chiffrier.LibelleSection("s300000");
				            	},
				            Register = (h) => Entreprise.EntiteJuridiqueChanged += h,
				            Unregister = (h) => Entreprise.EntiteJuridiqueChanged -= h
				          });

			// Period header cells take their text straight from Annees: the year labels on one row
			// and the month counts on the next.
			this._provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
			this._provider.SetCell("main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

			this._provider.SetCell("main.PeriodeMois.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));
			this._provider.SetCell("main.PeriodeMois.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));

			this._provider.SetFixedRow("main.Periode");
			this._provider.SetFixedRow("main.PeriodeMois");
			this._provider.SetFixedRow("main.Dollars");

			//Solde debut
			ICell soldeFinPrecedent = Etat.GetCell(EtatTypes.CapitalProprietaire, "main", "Solde Fin", "Precedent");
			// The current opening balance is this same statement's previous closing balance, e.g.
			// a previous Solde Fin of 12 000 shows as a current Solde Debut of 12 000. The
			// previous opening balance instead comes from Chiffrier's comparative figure.
			this._provider.SetCell("main.Solde Debut.Courant", new Value<Montant> { Method = soldeFinPrecedent.GetValue<Montant>, Register = (h) => soldeFinPrecedent.ValueChanged += h, Unregister = (h) => soldeFinPrecedent.ValueChanged -= h});
			this._provider.SetCell("main.Solde Debut.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(CapitalProprietaireFormulasProvider.SoldeDebut)));

			//Benefice net
			ICell resultatCourant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
			ICell resultatPrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent");

			// The label depends on the signs of both periods read from the Resultat statement, not
			// on one value alone.
			this._provider.SetCell("main.Ajouts.Benefice net.Libelle", new Value<string>
			{
				Method = () =>
				{
					Montant courant = resultatCourant.GetValue<Montant>();
					Montant precedent = resultatPrecedent.GetValue<Montant>();

					// Zero counts as profit when both are non-negative, so 0 and 0 give "Bénéfice
					// net". Mixed signs, such as 5 000 and −2 000, fall through to the combined
					// label.
					if (courant >= Montant.Zero && precedent >= Montant.Zero)
					{
						return "Bénéfice net";
					}
					else if (courant <= Montant.Zero && precedent <= Montant.Zero)
					{
						return "Perte nette";
					}
					else
					{
						return "Bénéfice net (perte nette)";
					}
				},
				Register = (h) =>
				{
					// Both periods are subscribed because a sign change in either one can switch
					// the label.
					resultatCourant.ValueChanged += h;
					resultatPrecedent.ValueChanged += h;
				},
				Unregister = (h) =>
				{
					resultatCourant.ValueChanged -= h;
					resultatPrecedent.ValueChanged -= h;
				}
			});
			// These amounts mirror the Resultat cells, and AppliedValueFormula calls the cell
			// getter at each evaluation.
			this._provider.SetCell("main.Ajouts.Benefice net.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(resultatCourant.GetValue<Montant>)));
			this._provider.SetCell("main.Ajouts.Benefice net.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(resultatPrecedent.GetValue<Montant>)));

			//Autres ajouts
			this._provider.SetRow("main.Ajouts.Additionnel", new Items<int>(() => Enumerable.Range(0, 9)));
			
			// Labels for the nine rows produced by Enumerable.Range(0, 9). The array must keep at
			// least nine entries, or the indexer at the lookup below throws
			// IndexOutOfRangeException.
			string[] listeAjouts =
			{
				"Apport du conjoint",
				"Dons re\u00e7us et h\u00e9ritage",
				"Remboursement d'imp\u00f4t",
				"Prestations fiscales et allocations",
				"Revenu de pension",
				"Revenu d'emploi",
				"...",
				"...",
				"..."
			};

			this._provider.SetCell("main.Ajouts.Additionnel.Libelle", new Value<string, int>(new ItemValueFormula<string, int>((i) => listeAjouts[i])));
			// The amount columns of the extra rows are declared with only their type; no formula
			// is attached here.
			this._provider.SetCell<Montant>("main.Ajouts.Additionnel.Courant");
			this._provider.SetCell<Montant>("main.Ajouts.Additionnel.Precedent");

			// These handles address the Additionnel column across all its items. Reading them with
			// an adder folds every item into one amount.
			ICell ajoutsAdditionnelCourant = Etat.GetCell(EtatTypes.CapitalProprietaire, "main.Ajouts", "Additionnel", "Courant");
			ICell ajoutsAdditionnelPrecedent = Etat.GetCell(EtatTypes.CapitalProprietaire, "main.Ajouts", "Additionnel", "Precedent");

			// The contribution line is the Chiffrier total minus the extra additions, so that it
			// plus the extra rows adds back to the Chiffrier amount. Example: 10 000 − (1 500 +
			// 500) = 8 000.
			this._provider.SetCell("main.Ajouts.Apport du proprietaire.Courant", new Value<Montant>
			{
				Method = () => Chiffrier.Courant(CapitalProprietaireFormulasProvider.Apports) - ajoutsAdditionnelCourant.GetValue<Montant>((m1, m2) => m1 + m2),
				Register = (h) =>
				{
					// The handler is looked up again in Unregister, and the same key is used in
					// both places so that the subscription that is removed matches the one that
					// was added.
					Chiffrier.Handler(CapitalProprietaireFormulasProvider.Apports).LignesChanged += h;
					ajoutsAdditionnelCourant.ValueChanged += h;
				},
				Unregister = (h) =>
				{
					Chiffrier.Handler(CapitalProprietaireFormulasProvider.Apports).LignesChanged -= h;
					ajoutsAdditionnelCourant.ValueChanged -= h;
				}
			});

			// Same rule for the previous period, with Comparatif in place of Courant.
			this._provider.SetCell("main.Ajouts.Apport du proprietaire.Precedent", new Value<Montant>
			{
				Method = () => Chiffrier.Comparatif(CapitalProprietaireFormulasProvider.Apports) - ajoutsAdditionnelPrecedent.GetValue<Montant>((m1, m2) => m1 + m2),
				Register = (h) =>
				{
					Chiffrier.Handler(CapitalProprietaireFormulasProvider.Apports).LignesChanged += h;
					ajoutsAdditionnelPrecedent.ValueChanged += h;
				},
				Unregister = (h) =>
				{
					Chiffrier.Handler(CapitalProprietaireFormulasProvider.Apports).LignesChanged -= h;
					ajoutsAdditionnelPrecedent.ValueChanged -= h;
				}
			});

			// The deduction handles are fetched before the withdrawal cells because the withdrawal
			// formulas close over them.
			ICell deductionsAdditionnelCourant = Etat.GetCell(EtatTypes.CapitalProprietaire, "main.Deductions", "Additionnel", "Courant");
			ICell deductionsAdditionnelPrecedent = Etat.GetCell(EtatTypes.CapitalProprietaire, "main.Deductions", "Additionnel", "Precedent");

			//Prelevements du proprietaire
			this._provider.SetCell("main.Deductions.Prelevements du proprietaire.Courant", new Value<Montant>
			{
				Method = () => Chiffrier.CourantInverse(CapitalProprietaireFormulasProvider.Prelevements) - deductionsAdditionnelCourant.GetValue<Montant>((m1, m2) => m1 + m2),
				Register = (h) =>
				{
					Chiffrier.Handler(CapitalProprietaireFormulasProvider.Prelevements).LignesChanged += h;
					deductionsAdditionnelCourant.ValueChanged += h;
				},
				Unregister = (h) =>
				{
					Chiffrier.Handler(CapitalProprietaireFormulasProvider.Prelevements).LignesChanged -= h;
					deductionsAdditionnelCourant.ValueChanged -= h;
				}
			});

			this._provider.SetCell("main.Deductions.Prelevements du proprietaire.Precedent", new Value<Montant>
			{
				Method = () => Chiffrier.ComparatifInverse(CapitalProprietaireFormulasProvider.Prelevements) - deductionsAdditionnelPrecedent.GetValue<Montant>((m1, m2) => m1 + m2),
				Register = (h) =>
				{
					Chiffrier.Handler(CapitalProprietaireFormulasProvider.Prelevements).LignesChanged += h;
					deductionsAdditionnelPrecedent.ValueChanged += h;
				},
				Unregister = (h) =>
				{
					Chiffrier.Handler(CapitalProprietaireFormulasProvider.Prelevements).LignesChanged -= h;
					deductionsAdditionnelPrecedent.ValueChanged -= h;
				}
			});

			//Autres deductions
			this._provider.SetRow("main.Deductions.Additionnel", new Items<int>(() => Enumerable.Range(0, 9)));

			// Same rule as the addition labels: nine entries, indexed 0 to 8.
			string[] listeDeductions =
			{
				"Imp\u00f4ts pay\u00e9s",
				"Contribution à un REER",
				"Dons effectu\u00e9s",
				"Acquisition de biens personnels",
				"...",
				"...",
				"...",
				"...",
				"..."
			};

			this._provider.SetCell("main.Deductions.Additionnel.Libelle", new Value<string, int>(new ItemValueFormula<string, int>((i) => listeDeductions[i])));
			this._provider.SetCell<Montant>("main.Deductions.Additionnel.Courant");
			this._provider.SetCell<Montant>("main.Deductions.Additionnel.Precedent");

			//Solde fin
			ICell soldeDebutCourant = Etat.GetCell(EtatTypes.CapitalProprietaire, "main", "Solde Debut", "Courant");
			ICell soldeDebutPrecedent = Etat.GetCell(EtatTypes.CapitalProprietaire, "main", "Solde Debut", "Precedent");
			// These three-argument lookups address a column of the whole Ajouts or Deductions
			// group, and each one is summed with an adder in the closing balance.
			ICell ajoutsCourant = Etat.GetCell(EtatTypes.CapitalProprietaire, "main.Ajouts", "Courant");
			ICell ajoutsPrecedent = Etat.GetCell(EtatTypes.CapitalProprietaire, "main.Ajouts", "Precedent");
			ICell deductionsCourant = Etat.GetCell(EtatTypes.CapitalProprietaire, "main.Deductions", "Courant");
			ICell deductionsPrecedent = Etat.GetCell(EtatTypes.CapitalProprietaire, "main.Deductions", "Precedent");

			// The closing balance is opening plus all additions minus all deductions, e.g. 12 000
			// + 8 000 − 3 000 = 17 000.
			this._provider.SetCell("main.Solde Fin.Courant", new Value<Montant>
			{
				Method = () =>
				         soldeDebutCourant.GetValue<Montant>()
				         + ajoutsCourant.GetValue<Montant>((m1, m2) => m1 + m2)
				         - deductionsCourant.GetValue<Montant>((m1, m2) => m1 + m2),
				Register = (h) =>
				           	{
				           		// All three inputs are subscribed, so any edit within the
				           		// additions or deductions groups recomputes the closing balance.
				           		soldeDebutCourant.ValueChanged += h;
				           		ajoutsCourant.ValueChanged += h;
				           		deductionsCourant.ValueChanged += h;
				           	},
				Unregister = (h) =>
				             	{
				             		soldeDebutCourant.ValueChanged -= h;
				             		ajoutsCourant.ValueChanged -= h;
				             		deductionsCourant.ValueChanged -= h;
				             	}
			});
			// The previous closing balance also feeds the current opening balance, so a change to
			// a previous-period amount ripples into both closing balances.
			this._provider.SetCell("main.Solde Fin.Precedent", new Value<Montant>
			{
				Method = () =>
				         soldeDebutPrecedent.GetValue<Montant>()
				         + ajoutsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2)
				         - deductionsPrecedent.GetValue<Montant>((m1, m2) => m1 + m2),
				Register = (h) => 
				           	{
				           		soldeDebutPrecedent.ValueChanged += h;
				           		ajoutsPrecedent.ValueChanged += h;
				           		deductionsPrecedent.ValueChanged += h;
				           	},
				Unregister = (h) =>
				             	{
				             		soldeDebutPrecedent.ValueChanged -= h;
									ajoutsPrecedent.ValueChanged -= h;
									deductionsPrecedent.ValueChanged -= h;
				             	}
			});

			//Visibilites
			this._provider.SetRow("main.Solde Debut", new Visibility(new AppliedVisibilityFormula(r => VisibleState.Visible)));

			// A group title is shown when AnyVisible finds a visible row in its group, so an empty
			// additions or deductions group hides its title.
			IRow ajouts = Etat.GetRow(EtatTypes.CapitalProprietaire, "main.Ajouts");
			this._provider.SetRow("main.AjoutsTitre", new Visibility(Visibility.AnyVisible(VisibleState.Visible, new IRow[] { ajouts })));

			IRow deductions = Etat.GetRow(EtatTypes.CapitalProprietaire, "main.Deductions");
			this._provider.SetRow("main.DeductionsTitre", new Visibility(Visibility.AnyVisible(VisibleState.Visible, new IRow[] { deductions })));
		}

		/// <summary>
		/// Builds an uppercase net-result label formula. The entity type is checked once, when this
		/// method is called, not when the formula is evaluated. Societe_Capital_Action gets wording
		/// about excess or shortfall of revenue over charges.
		/// </summary>
		private static AppliedValueFormula<string> BeneficeNetLibelle()
		{
			ICell courant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
			ICell precedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent");

			if (Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action)
			{
				return new AppliedValueFormula<string>(() =>
				{
					// This uses the same three-way sign rule as the label above, but it reads each
					// cell again in each branch test, so one evaluation may call GetValue up to
					// four times.
					if (courant.GetValue<Montant>() >= Montant.Zero && precedent.GetValue<Montant>() >= Montant.Zero)
					{
						return "EXC\u00c9DENT DES PRODUITS SUR LES CHARGES";
					}
					else if (courant.GetValue<Montant>() <= Montant.Zero && precedent.GetValue<Montant>() <= Montant.Zero)
					{
						return "INSUFFISANCE DES PRODUITS SUR LES CHARGES";
					}
					else
					{
						return "EXC\u00c9DENT (INSUFFISANCE) DES PRODUITS SUR LES CHARGES";
					}
				});
			}

			return new AppliedValueFormula<string>(() =>
			{
				if (courant.GetValue<Montant>() >= Montant.Zero && precedent.GetValue<Montant>() >= Montant.Zero)
				{
					return "B\u00c9N\u00c9FICE NET";
				}
				else if (courant.GetValue<Montant>() <= Montant.Zero && precedent.GetValue<Montant>() <= Montant.Zero)
				{
					return "PERTE NETTE";
				}
				else
				{
					return "B\u00c9N\u00c9FICE NET (PERTE NETTE)";
				}
			});
		}
	}
}
