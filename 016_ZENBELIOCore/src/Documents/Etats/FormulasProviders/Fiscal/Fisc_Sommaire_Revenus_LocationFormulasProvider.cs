/*
 * Builds the formulas for a rental income summary statement, with Federal and Provincial columns
 * side by side. Each formula is a lambda over cells fetched once from Etat, so values are read
 * when a formula is evaluated, not when the provider is built. Book profit, the additions and the
 * deductions feed two subtotals, and these combine into net income, which also drives a warning
 * and a label. Every computed profit, addition and deduction cell returns zero when
 * Entreprise.NatureActivites is Location. The static formula properties must be set before
 * construction, because the constructor dereferences them at once.
 */
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using System.Collections.Generic;
using System.Linq;
using Commons.Utils;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal
{
	/// <summary>
	/// Holds one FormulasProvider, filled once by the constructor and exposed through the
	/// FormulasProvider property.
	/// </summary>
	public class Fisc_Sommaire_Revenus_LocationFormulasProvider
	{
		/// <summary>
		/// Account code read with Chiffrier.Courant to get the amortization added back in the
		/// additions.
		/// </summary>
		private const string AmortissementImmoLocatives = "829250";
		/// <summary>
		/// Account code whose current balance is split by sign: a positive balance goes to the
		/// additions and a negative one goes to the deductions.
		/// </summary>
		private const string CessionImmobilisation = "829750";
		/// <summary>
		/// Range string given to Chiffrier.GetLignes; the deduction cells match fixed assets
		/// against the sub-lines of every line it returns.
		/// </summary>
		private const string ImmoCorporelles = "841000-868610";

		private readonly FormulasProvider _provider;

		/// <summary>
		/// These static properties are shared by every instance, so each instance reads whatever
		/// was assigned last; Etat, Entreprise, Chiffrier, Fiscal and Visibility must all be set
		/// before the constructor runs.
		/// </summary>
		public static Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }
		public static Core.Documents.Etats.Formulas.EntrepriseFormulas Entreprise { get; set; }
		public static Core.Documents.Etats.Formulas.ChiffrierFormulas Chiffrier { get; set; }
		public static Core.Documents.Etats.Formulas.FiscalFormulas Fiscal { get; set; }
		public static Core.Documents.Etats.Formulas.VisibilityFormulas Visibility { get; set; }

		public Fisc_Sommaire_Revenus_LocationFormulasProvider()
		{
			_provider = new FormulasProvider();
			// Initialize needs _provider to exist, so it runs after the provider is created.
			Initialize();
		}

		public FormulasProvider FormulasProvider
		{
			get { return _provider; }
		}

		private void Initialize()
		{
			this._provider.SetFixedRow("main.Header");
			this._provider.SetFixedRow("main.Dollars");

			#region Avertissement

			{
				// The warning is active when either net income cell is non-zero; for example
				// Federal 0 and Provincial -500 activates it. Register and Unregister attach the
				// handler to both cells, so the state is re-evaluated when either one changes.
				var perteFed = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Revenu net", "Federal");
				var perteProv = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Revenu net", "Provincial");

				this._provider.SetEtat(new Activated
				{
					Method = () =>
					{
						return perteFed.GetValue<Montant>() != Montant.Zero || perteProv.GetValue<Montant>() != Montant.Zero;
					},
					Register = h =>
					{
						perteFed.ValueChanged += h;
						perteProv.ValueChanged += h;
					},
					Unregister = h =>
					{
						perteFed.ValueChanged -= h;
						perteProv.ValueChanged -= h;
					}
				});
			}

			#endregion
			#region Calcul des revenus net

			{
				var federal = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Benefice Net", "Federal");

				// Only the Federal profit sets the label; for example -1 200 with a non-Location
				// nature gives "PERTE NETTE SELON LES ÉTATS FINANCIERS", and a zero or positive
				// amount gives "BÉNÉFICE NET".
				this._provider.SetCell<string>("main.Benefice Net.Libelle", new Value<string>
				{
					Method = () =>
					{
						var resultat = federal.GetValue<Montant>();

						return string.Format("{0} SELON LES ÉTATS FINANCIERS", resultat < Montant.Zero && Entreprise.NatureActivites != NatureActivites.Location ? "PERTE NETTE" : "BÉNÉFICE NET");
					}
				});
			}

			{
				// Both columns read this same ResultatsLocatifs cell, so Federal and Provincial
				// book profit are always equal: both are the rental profit, or both are zero under
				// Location.
				var resultat = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Courant");

				this._provider.SetCell<Montant>("main.Benefice Net.Federal", new Value<Montant>
				{
					Method = () =>
					{
						if (Entreprise.NatureActivites == NatureActivites.Location)
						{
							return Montant.Zero;
						}

						return resultat.GetValue<Montant>();
					}
				});

				this._provider.SetCell<Montant>("main.Benefice Net.Provincial", new Value<Montant>
				{
					Method = () =>
					{
						if (Entreprise.NatureActivites == NatureActivites.Location)
						{
							return Montant.Zero;
						}

						return resultat.GetValue<Montant>();
					}
				});
			}

			#endregion
			#region Sommaire des ajouts (Revenus = Location)

			// Both columns take the personal part of the automobile expenses from Fiscal, so they
			// carry the same amount.
			this._provider.SetCell<Montant>("main.Ajouts.Frais DPA.Federal", new Value<Montant>
			{
				Method = () =>
				{
					if (Entreprise.NatureActivites == NatureActivites.Location)
					{
						return Montant.Zero;
					}

					return Fiscal.GetPartiePersonnelle(PartieType.Automobile);
				}
			});

			this._provider.SetCell<Montant>("main.Ajouts.Frais DPA.Provincial", new Value<Montant>
			{
				Method = () =>
				{
					if (Entreprise.NatureActivites == NatureActivites.Location)
					{
						return Montant.Zero;
					}

					return Fiscal.GetPartiePersonnelle(PartieType.Automobile);
				}
			});

			{
				// The same recovery cell feeds both this addition and the Perte Finale deduction,
				// split by sign. For example 500 becomes an addition of 500, and -800 becomes a
				// deduction of 800; a zero lands in neither.
				var recuperation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte", "Federal");

				this._provider.SetCell<Montant>("main.Ajouts.Recuperation Amortissement.Federal", new Value<Montant>
				{
					Method = () =>
					{
						var resultat = recuperation.GetValue<Montant>();

						return Entreprise.NatureActivites != NatureActivites.Location && resultat > Montant.Zero ? resultat : Montant.Zero;
					}
				});
			}

			{
				var recuperation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte", "Provincial");

				this._provider.SetCell<Montant>("main.Ajouts.Recuperation Amortissement.Provincial", new Value<Montant>
				{
					Method = () =>
					{
						var resultat = recuperation.GetValue<Montant>();

						return Entreprise.NatureActivites != NatureActivites.Location && resultat > Montant.Zero ? resultat : Montant.Zero;
					}
				});
			}

			// Adds back the current balance of the amortization account; there is no sign test, so
			// a negative balance would reduce the additions.
			this._provider.SetCell<Montant>("main.Ajouts.Amortissement Immo Corporelles.Federal", new Value<Montant>
			{
				Method = () =>
				{
					if (Entreprise.NatureActivites == NatureActivites.Location)
					{
						return Montant.Zero;
					}

					return Chiffrier.Courant(AmortissementImmoLocatives);
				}
			});

			this._provider.SetCell<Montant>("main.Ajouts.Amortissement Immo Corporelles.Provincial", new Value<Montant>
			{
				Method = () =>
				{
					if (Entreprise.NatureActivites == NatureActivites.Location)
					{
						return Montant.Zero;
					}

					return Chiffrier.Courant(AmortissementImmoLocatives);
				}
			});

			// A positive balance counts as a loss added back; for example 1 500 adds 1 500. The
			// matching gain cells take the negative case.
			this._provider.SetCell<Montant>("main.Ajouts.Perte Cession Immo Corporelles.Federal", new Value<Montant>
			{
				Method = () =>
				{
					var resultat = Chiffrier.Courant(CessionImmobilisation);
					return Entreprise.NatureActivites != NatureActivites.Location && resultat > Montant.Zero ? resultat : Montant.Zero;
				}
			});

			this._provider.SetCell<Montant>("main.Ajouts.Perte Cession Immo Corporelles.Provincial", new Value<Montant>
			{
				Method = () =>
				{
					var resultat = Chiffrier.Courant(CessionImmobilisation);
					return Entreprise.NatureActivites != NatureActivites.Location && resultat > Montant.Zero ? resultat : Montant.Zero;
				}
			});

			// Seven numbered input rows with no formula, for extra additions entered by hand;
			// their values still count in the subtotal.
			this._provider.SetRow("main.Ajouts.Additionnel", new Items<int>(new ItemsFormula<int>(() => Enumerable.Range(1, 7))));
			this._provider.SetCell<Montant>("main.Ajouts.Additionnel.Federal");
			this._provider.SetCell<Montant>("main.Ajouts.Additionnel.Provincial");

			{
				var ajouts = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main.Ajouts", "Federal");

				// Folds the Federal values of the rows under main.Ajouts with addition; for
				// example 300 + 500 + 0 gives 800.
				this._provider.SetCell<Montant>("main.Sous Total Ajouts.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(() => ajouts.GetValue<Montant>((m1, m2) => m1 + m2))));
			}

			{
				var ajouts = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main.Ajouts", "Provincial");

				this._provider.SetCell<Montant>("main.Sous Total Ajouts.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(() => ajouts.GetValue<Montant>((m1, m2) => m1 + m2))));
			}

			#endregion
			#region Sommaire des déductions (Revenus = Location)

			{
				var recuperation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte", "Federal");

				this._provider.SetCell<Montant>("main.Deductions.Perte Finale.Federal", new Value<Montant>
				{
					Method = () =>
					{
						var resultat = recuperation.GetValue<Montant>();

						// Turns a negative recovery result into a positive deduction; for example
						// -800 gives 800.
						return Entreprise.NatureActivites != NatureActivites.Location && resultat < Montant.Zero ? -1 * resultat : Montant.Zero;
					}
				});
			}

			{
				var recuperation = Etat.GetCell(EtatTypes.Fisc_Recup_Amortissement_Location, "main", "Perte", "Provincial");

				this._provider.SetCell<Montant>("main.Deductions.Perte Finale.Provincial", new Value<Montant>
				{
					Method = () =>
					{
						var resultat = recuperation.GetValue<Montant>();

						return Entreprise.NatureActivites != NatureActivites.Location && resultat < Montant.Zero ? -1 * resultat : Montant.Zero;
					}
				});
			}

			this._provider.SetCell<Montant>("main.Deductions.Deduction Amortissement Immo Corporelles.Federal", new Value<Montant>
			{
				Method = () =>
				{
					// The sub-line list is built before the Location check, so the chart lookup
					// runs even when the result is zero.
					var sousLignes = new List<ISousLigne>(Chiffrier.GetLignes(ImmoCorporelles).SelectMany(l => l.SousLignes));
					if (Entreprise.NatureActivites == NatureActivites.Location)
					{
						return Montant.Zero;
					}

					// Adds AmmDepense of each federal fixed asset whose accounting sub-line is in
					// the list; for example matched assets of 1 000 and 250 give 1 250.
					return Fiscal.GetImmosFederales(true).Where(i => sousLignes.Contains(i.Comptable)).Aggregate(Montant.Zero, (m, i) => m + i.AmmDepense);
				}
			});

			this._provider.SetCell<Montant>("main.Deductions.Deduction Amortissement Immo Corporelles.Provincial", new Value<Montant>
			{
				Method = () =>
				{
					var sousLignes = new List<ISousLigne>(Chiffrier.GetLignes(ImmoCorporelles).SelectMany(l => l.SousLignes));
					if (Entreprise.NatureActivites == NatureActivites.Location)
					{
						return Montant.Zero;
					}

					// Uses the provincial asset schedule, so this is the only computed deduction
					// whose columns can differ from each other.
					return Fiscal.GetImmosProvinciales(true).Where(i => sousLignes.Contains(i.Comptable)).Aggregate(Montant.Zero, (m, i) => m + i.AmmDepense);
				}
			});

			this._provider.SetCell<Montant>("main.Deductions.Gain Cession Immo Corporelles.Federal", new Value<Montant>
			{
				Method = () =>
				{
					var resultat = Chiffrier.Courant(CessionImmobilisation);
					// A negative balance becomes a positive deduction; for example -2 000 gives 2
					// 000.
					return Entreprise.NatureActivites != NatureActivites.Location && resultat < Montant.Zero ? -1 * resultat : Montant.Zero;
				}
			});

			this._provider.SetCell<Montant>("main.Deductions.Gain Cession Immo Corporelles.Provincial", new Value<Montant>
			{
				Method = () =>
				{
					var resultat = Chiffrier.Courant(CessionImmobilisation);
					return Entreprise.NatureActivites != NatureActivites.Location && resultat < Montant.Zero ? -1 * resultat : Montant.Zero;
				}
			});

			// Seven manual rows for extra deductions, summed with the computed ones in the
			// subtotal.
			this._provider.SetRow("main.Deductions.Additionnel", new Items<int>(new ItemsFormula<int>(() => Enumerable.Range(1, 7))));
			this._provider.SetCell<Montant>("main.Deductions.Additionnel.Federal");
			this._provider.SetCell<Montant>("main.Deductions.Additionnel.Provincial");

			{
				var deductions = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main.Deductions", "Federal");

				// Sums the Federal column of every row under main.Deductions, the manual rows
				// included.
				this._provider.SetCell<Montant>("main.Sous Total Deductions.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(() => deductions.GetValue<Montant>((m1, m2) => m1 + m2))));
			}

			{
				var deductions = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main.Deductions", "Provincial");

				this._provider.SetCell<Montant>("main.Sous Total Deductions.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(() => deductions.GetValue<Montant>((m1, m2) => m1 + m2))));
			}

			#endregion
			#region Revenus net

			{
				var federal = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Revenu net", "Federal");
				var provincial = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Revenu net", "Provincial");

				this._provider.SetCell<string>("main.Revenu net.Libelle", new Value<string>
				{
					Method = () =>
					{
						var f = federal.GetValue<Montant>();
						var p = provincial.GetValue<Montant>();
						// Both columns at zero or above give "Revenu net"; otherwise both at zero
						// or below give "Perte nette"; mixed signs, such as 1 000 and -200, give
						// "Revenu net (perte nette)". Two zeros take the first case.
						return string.Format("{0} à l'égard de l'impôt sur le revenu", f >= Montant.Zero && p >= Montant.Zero ? "Revenu net" : f <= Montant.Zero && p <= Montant.Zero ? "Perte nette" : "Revenu net (perte nette)");
					}
				});
			}

			{
				// Net income reads the subtotals and the profit cell of this same statement; the
				// warning and the label above in turn read this net income.
				var ajouts = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Sous Total Ajouts", "Federal");
				var deductions = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Sous Total Deductions", "Federal");
				var benefice = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Benefice Net", "Federal");

				this._provider.SetCell<Montant>("main.Revenu net.Federal", new Value<Montant>
				{
					Method = () =>
					{
						// Net income is the book profit plus additions minus deductions. For example,
						// 0 + 10 000 - 4 000 gives 6 000, and 0 + 3 000 - 5 000 gives a loss of -2 000.
						return benefice.GetValue<Montant>() + ajouts.GetValue<Montant>() - deductions.GetValue<Montant>();
					}
				});
			}

			{
				var ajouts = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Sous Total Ajouts", "Provincial");
				var deductions = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Sous Total Deductions", "Provincial");
				var benefice = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main", "Benefice Net", "Provincial");

				this._provider.SetCell<Montant>("main.Revenu net.Provincial", new Value<Montant>
				{
					Method = () =>
					{
						// Same combination for the Provincial column, so the two net amounts
						// differ only where the additions or deductions differ.
						return benefice.GetValue<Montant>() + ajouts.GetValue<Montant>() - deductions.GetValue<Montant>();
					}
				});
			}

			#endregion
			#region Sommaire des partages

			// Eight manual sharing rows; their subtotal does not enter the net income computed
			// here.
			this._provider.SetRow("main.Partage.Item", new Items<int>(new ItemsFormula<int>(() => Enumerable.Range(1, 8))));
			this._provider.SetCell<Montant>("main.Partage.Item.Federal");
			this._provider.SetCell<Montant>("main.Partage.Item.Provincial");

			{
				var partage = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main.Partage", "Federal");

				// Sums the Federal sharing rows; for example 4 000 + 2 000 gives 6 000.
				this._provider.SetCell<Montant>("main.Sous Total Partage.Federal", new Value<Montant>(new AppliedValueFormula<Montant>(() => partage.GetValue<Montant>((m1, m2) => m1 + m2))));
			}

			{
				var partage = Etat.GetCell(EtatTypes.Fisc_Sommaire_Revenus_Location, "main.Partage", "Provincial");

				this._provider.SetCell<Montant>("main.Sous Total Partage.Provincial", new Value<Montant>(new AppliedValueFormula<Montant>(() => partage.GetValue<Montant>((m1, m2) => m1 + m2))));
			}

			#endregion
			#region Visibilité

			var ajoutsRow = Etat.GetRow(EtatTypes.Fisc_Sommaire_Revenus_Location, "main.Ajouts");
			// Each header row gets a NotEmpty visibility over its section row, so the headers of
			// the additions, deductions and sharing sections follow their own sections.
			this._provider.SetRow("main.Ajouts.Header", new Visibility(Visibility.NotEmpty(VisibleState.Visible, 1, ajoutsRow)));

			var deductionsRow = Etat.GetRow(EtatTypes.Fisc_Sommaire_Revenus_Location, "main.Deductions");
			this._provider.SetRow("main.Deductions.Header", new Visibility(Visibility.NotEmpty(VisibleState.Visible, 1, deductionsRow)));

			var partages = Etat.GetRow(EtatTypes.Fisc_Sommaire_Revenus_Location, "main.Partage");
			this._provider.SetRow("main.Partage.Header", new Visibility(Visibility.NotEmpty(VisibleState.Visible, 1, partages)));

			#endregion
		}
	}
}
